using System;

namespace WatchTestSystem.Utils.utils
{
    /// <summary>
    /// An error of this program with its code; inner is the cause, when the thrower has one. The
    /// data argument is what was being handled; every thrower passes null.
    /// </summary>
    public class BaseException : Exception
    {
        public ERROR_CODE Code { get; }

        public BaseException(ERROR_CODE code, Exception inner, object data, string message) : base(message, inner)
        {
            Code = code;
        }
    }
}
