/*
 * Contract for an object that can install and remove its interface, each call reporting success as
 * a bool.
 */
using System.IO.Ports;
using WatchTestSystem.Utils.Interface.Serial;
using WatchTestSystem.Utils.param;
using WatchTestSystem.Utils.utils;
using static WatchTestSystem.Utils.utils.UtilsTools;
using SerialType = WatchTestSystem.Utils.genum.SerialType;
namespace WatchTestSystem.Utils.Interface
{
    public interface IAssembling
    {
        bool installInterface();
        bool removeInterface();
    }
}
