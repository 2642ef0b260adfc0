using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace WatchTestSystem.Utils.utils
{
    /// <summary>
    /// One shared instance of T, made on the first GetInstance from whichever thread asks first.
    /// A constructor that throws leaves no instance behind, so the next call tries again; a
    /// constructor that asks for its own instance fails instead of making a second one.
    /// </summary>
    public class SingletonBase<T> where T : class, new()
    {
        private static Lazy<T> instance = NewLazy();

        private static Lazy<T> NewLazy()
        {
            return new Lazy<T>(() => new T(), LazyThreadSafetyMode.ExecutionAndPublication);
        }

        public static T GetInstance()
        {
            Lazy<T> current = instance;
            try
            {
                return current.Value;
            }
            catch (Exception ex)
            {
                // Lazy keeps a thrown exception; swap in a fresh one so that a later call retries.
                Interlocked.CompareExchange(ref instance, NewLazy(), current);
                if (ex is TargetInvocationException && ex.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
                throw;
            }
        }
    }
}
