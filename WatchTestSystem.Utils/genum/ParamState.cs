/*
 * Parameter states starting at 13, with larger variants at 256 and 257.
 */
namespace WatchTestSystem.Utils.genum
{
    public enum ParamState
    {
        Device_Not_HaveParam = 13,
        Device_HaveParam = 14,
        Device_HaveBusy = 15,
        Device_HaveBusyLarge = 256,
        Device_Not_HaveParamLarge = 257,
    }
}
