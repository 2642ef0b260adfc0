using WatchTestSystem.Utils.genum;
using WatchTestSystem.Utils.Interface.Serial;
using WatchTestSystem.Utils.utils;
using static WatchTestSystem.Utils.utils.UtilsTools;

namespace WatchTestSystem.Utils.Interface
{
    /// <summary>
    /// Contract for each serial device type used during port detection: build the probe, judge
    /// whether a reply is complete, then handle the full reply.
    /// </summary>
    public interface ICheckSerialTypeInterface
    {
        SerialType getCheckType();
        // check serialDevice connect used setting we
        byte[] buildCheckBuffer();

        // check buffer init 
        bool handleTypeBuffer(byte[] buffer,int bufferCount);

        // if read data count less fixed len
        bool handleBufferLow(byte[] buffer, int readCount);

        int getInterfaceID();
        void interfaceIDInc();
        void installInterfaceID();
        void uninstallInterfaceID(int interfaceID);

        void HandleProtocol(ICheckSerialTypeInterface checkInterface, byte[] buffer, int count);
    }
}
