/*
 * Forwards received serial data to a callback supplied by the caller, behind the
 * ICheckSerialTypeInterface contract. The constructor stores the callback, and HandleProtocol
 * hands each buffer straight to it without parsing.
 */
using System;
using System.Windows;
using WatchTestSystem.Utils.Interface;
using WatchTestSystem.Utils.utils;

namespace WatchTestSystem.Data.myCDCSerialInterDir
{
    public class mySerialProtHandle : ICheckSerialTypeInterface
    {
        /// <summary>
        /// Receives the raw bytes and the count of valid bytes in them.
        /// </summary>
        public delegate void cdcHandleProtocol(byte[] buffer, int count);
        /// <summary>
        /// Public field, so callers can replace or clear it after construction, which is why
        /// HandleProtocol checks it for null.
        /// </summary>
        public cdcHandleProtocol handle;
        public mySerialProtHandle(cdcHandleProtocol protocolHandle)
        {
            this.handle = new cdcHandleProtocol(protocolHandle);
        }
        public byte[] buildCheckBuffer()
        {
            throw new NotImplementedException();
        }
        public WatchTestSystem.Utils.genum.SerialType getCheckType()
        {
            throw new NotImplementedException();
        }
        public int getInterfaceID()
        {
            throw new NotImplementedException();
        }
        public bool handleBufferLow(byte[] buffer, int readCount)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// checkInterface is not used. The buffer and count go to the callback unchanged, and
        /// nothing happens when handle is null.
        /// </summary>
        public void HandleProtocol(ICheckSerialTypeInterface checkInterface, byte[] buffer, int count)
        {
            if (this.handle != null)
            {
                this.handle(buffer, count);
            }
        }

        public bool handleTypeBuffer(byte[] buffer, int bufferCount)
        {
            throw new NotImplementedException();
        }
        public void installInterfaceID()
        {
            throw new NotImplementedException();
        }
        public void interfaceIDInc()
        {
            throw new NotImplementedException();
        }
        public void uninstallInterfaceID(int interfaceID)
        {
            throw new NotImplementedException();
        }
    }
}
