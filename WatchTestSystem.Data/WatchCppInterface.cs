/*
 * Exposes exports of the native WatchTestCppLib.dll, all declared with the Cdecl calling
 * convention, through public instance methods that each forward to one export. Strings go out as
 * ANSI pointers. Native strings and the K3 value come back as pointers that are copied into
 * managed strings. Byte arrays are caller-allocated buffers that the native side reads or, where
 * marked Out, fills.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using WatchTestSystem.Utils.utils;

namespace WatchTestSystem.Data
{
    public  class WatchCppInterface
    {
        public WatchCppInterface() 
        {
        }

        [DllImport("WatchTestCppLib.dll", EntryPoint = "StrCat", CallingConvention = CallingConvention.Cdecl)]
        private static extern void StrCat(
            [MarshalAs(UnmanagedType.LPStr)] string str1,
            [MarshalAs(UnmanagedType.LPStr)] string str2,
            StringBuilder newStr);

        [DllImport("WatchTestCppLib.dll", EntryPoint = "encryptionTest", CallingConvention = CallingConvention.Cdecl)]
        private static extern int encryptionTest();
        [DllImport("WatchTestCppLib.dll", EntryPoint = "getPasswordFile", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr getPasswordFile();
        [DllImport("WatchTestCppLib.dll", EntryPoint = "getFC_TAG", CallingConvention = CallingConvention.Cdecl)]
        private static extern ulong getFC_TAG();
        [DllImport("WatchTestCppLib.dll", EntryPoint = "processBin", CallingConvention = CallingConvention.Cdecl)]
        private static extern int processBin(
            [MarshalAs(UnmanagedType.LPStr)] string fileNameRead,
            [MarshalAs(UnmanagedType.LPStr)] string fileNameOut,
            byte[] realID,byte[] calID);
        [DllImport("WatchTestCppLib.dll", EntryPoint = "SetK3", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetK3(
             byte[] K3ID);
        [DllImport("WatchTestCppLib.dll", EntryPoint = "GetK3", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetK3();
        [DllImport("WatchTestCppLib.dll", EntryPoint = "encryptByte", CallingConvention = CallingConvention.Cdecl)]
        private static extern void encryptByte(
             byte[] codeString,
             [Out]byte[] result);
        [DllImport("WatchTestCppLib.dll", EntryPoint = "getRandEncryptByte", CallingConvention = CallingConvention.Cdecl)]
        private static extern void getRandEncryptByte(
            [Out]byte[] result);
        [DllImport("WatchTestCppLib.dll", EntryPoint = "marthRandEncryptByte", CallingConvention = CallingConvention.Cdecl)]
        private static extern int marthRandEncryptByte([In]byte[] decryptResult);
        /// <summary>
        /// The caller allocates result and the native function writes into it, so the array must be
        /// at least as long as what the native side writes.
        /// </summary>
        public void cppGetRandEncryptByte(byte[] result)
        {
            getRandEncryptByte(result);
        }
        public int cppMarthRandEncryptByte(byte[] decryptResult)
        {
            // Returns the native integer result unchanged; its meaning is set by the native
            // library.
            return marthRandEncryptByte(decryptResult);
        }

        public string getRealPasswordFile()
        {
            IntPtr temp = getPasswordFile();

            // PtrToStringAnsi returns null for a zero pointer, so this method can return null.
            string strName  = Marshal.PtrToStringAnsi(temp);//4.5之后用该函数封送将非托管内存块中的内容复制到新分配的托管字符串，然后将其返回。   
            return strName;
        }
        public string getGetK3Code()
        {
            IntPtr K3Real = GetK3();
            // The pointer GetK3 returns is turned into text by UtilsTools.IntPtrToByteString.
            return UtilsTools.IntPtrToByteString(K3Real);
        }
        public void setK3Code(byte[] K3ID)
        {
            // The array goes out with no length, so how many bytes are read is decided on the
            // native side.
            SetK3(K3ID);
        }
        public void cppEncryptByte(byte[] codeString,byte[] result)
        {
            encryptByte(codeString, result);
        }

        public bool processUpdateBin(string fileNameRead, string fileNameOut,byte[] realID, byte[] calID)
        {
            //等于0
            int sre = processBin(fileNameRead, fileNameOut, realID,calID);
            // Only a status of 0 gives true; any other value from processBin gives false.
            if (sre != 0)
            {
                return false;
            }
            return true;
        }

        public ulong getCode()
        {
            // Returns the native 64-bit value as it is.
            return getFC_TAG();
        }

        public void TestStrCat()
        {
            StringBuilder newStr = new StringBuilder();
            int rre = encryptionTest();
        }


        /// <summary>
        /// Marked Cdecl so native code can call an instance; a delegate handed to native code must
        /// stay referenced on the managed side as long as native code may call it, or the garbage
        /// collector can reclaim it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int WatchTestEventCB(int ev, int grade_id, double val);   //允许C#C++函数进行调用
    }
}
