namespace WatchTestSystem.Utils.utils
{
    /// <summary>
    /// One shared instance of T, made under a lock on the first GetInstance.
    /// </summary>
    public class SingletonBase<T> where T : class, new()
    {
        private static T instance;
        private static readonly object locker = new object();

        public static T GetInstance()
        {
            lock (locker)
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }
}
