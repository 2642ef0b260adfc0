namespace WatchTestSystem.Utils.utils
{
    /// <summary>
    /// Holder of the slot refresh callback; zlk_Delegete.updateUint is the same type.
    /// </summary>
    public class lormezo_Delegete
    {
        public delegate void updateUint();
    }

    public class zlk_Delegete : lormezo_Delegete
    {
    }
}
