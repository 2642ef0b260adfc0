/*
 * Internal contract to start, stop, sleep and wake unit updates.
 */
namespace WatchTestSystem.Data.InterfaceDir
{
    interface UintInterface
    {
        void SleepUintUpdate();
        void WakeUpUintUpdate();
        void StopUintUpdate();
        void StartUintUpdate();

    }
}
