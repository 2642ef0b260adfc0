using System;

namespace WatchTestSystem.Utils.utils
{
    /// <summary>
    /// An error of this program with its code; inner is the cause and data what was being handled,
    /// when the thrower has them.
    /// </summary>
    public class BaseException : Exception
    {
        public ERROR_CODE Code { get; }
        public object ErrorData { get; }

        public BaseException(ERROR_CODE code, Exception inner, object data, string message) : base(message, inner)
        {
            Code = code;
            ErrorData = data;
        }
    }
}
