namespace WatchTestSystem.Utils.utils
{
    /// <summary>
    /// Holder of the slot refresh callback.
    /// </summary>
    public class zlk_Delegete
    {
        public delegate void updateUint();
    }
}
