/*
 * Callbacks a Bluetooth module raises when its serial port goes online or offline.
 */
namespace WatchTestSystem.Data
{
	public interface IBlueModuleUpdate
	{
		void IBlueOnlineNotify();
		void IBlueOfflineNotify();
	}
}
