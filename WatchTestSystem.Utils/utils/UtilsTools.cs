using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Media;

namespace WatchTestSystem.Utils.utils
{
    /// <summary>
    /// Shared helpers: log files, byte and text conversion, the settings folder and display
    /// formats. Logs go to the "log" folder and settings to the "config" folder beside the program.
    /// </summary>
    public static class UtilsTools
    {
        private static readonly object logLock = new object();

        public static readonly string LogDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log");
        public static readonly string ConfigDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config");

        #region 日志
        /// <summary>
        /// Appends one line "time [level] content" to fileName in the log folder; a failed write is
        /// dropped so that logging never breaks the caller.
        /// </summary>
        public static void WriteLogs(string fileName, string level, string content)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}", DateTime.Now, level, content);
            System.Diagnostics.Debug.WriteLine(line);
            lock (logLock)
            {
                try
                {
                    Directory.CreateDirectory(LogDir);
                    File.AppendAllText(Path.Combine(LogDir, fileName), line + Environment.NewLine, Encoding.UTF8);
                }
                catch (Exception)
                {
                }
            }
        }

        public static void ErrorLogs(string msg)
        {
            WriteLogs("Error.log", "Error", msg);
        }

        public static void DebugLogs(string msg)
        {
            WriteLogs("Debug.log", "Debug", msg);
        }

        public static void InfoLogs(string msg)
        {
            WriteLogs("Info.log", "Info", msg);
        }

        public static void BlueLogs(int uintIndex, string msg)
        {
            WriteLogs("Blue" + uintIndex + ".log", "Blue", msg);
        }

        public static void PRINTF_HEX(string title, byte[] data)
        {
            DebugLogs(title + (data == null ? "null" : BitConverter.ToString(data).Replace("-", " ")));
        }

        public static void PrintfByte(string title, byte[] data)
        {
            DebugLogs(title + byteToString(data));
        }
        #endregion

        #region 字节与文本
        /// <summary>
        /// ASCII text of the bytes; null gives null.
        /// </summary>
        public static string byteToString(byte[] data)
        {
            if (data == null)
            {
                return null;
            }
            return Encoding.ASCII.GetString(data);
        }

        public static byte[] stringToByte(string s)
        {
            return Encoding.ASCII.GetBytes(s);
        }

        /// <summary>
        /// Copies length bytes of src from start.
        /// </summary>
        public static byte[] getArrayPart(byte[] src, int start, int length)
        {
            byte[] part = new byte[length];
            Array.Copy(src, start, part, 0, length);
            return part;
        }

        /// <summary>
        /// "FEEA21" or "FE EA 21" to bytes.
        /// </summary>
        public static byte[] ConvertHexStringToBytes(string hex)
        {
            hex = hex.Replace(" ", "");
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return bytes;
        }

        /// <summary>
        /// Big-endian UInt16 at offset: 00 01 gives 1.
        /// </summary>
        public static ushort bytesToShort(byte[] data, int offset)
        {
            return (ushort)((data[offset] << 8) | data[offset + 1]);
        }

        /// <summary>
        /// The marshalled bytes of a sequential-layout class or struct.
        /// </summary>
        public static byte[] StructToBytes(object structObj)
        {
            int size = Marshal.SizeOf(structObj);
            byte[] bytes = new byte[size];
            IntPtr ptr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(structObj, ptr, false);
                Marshal.Copy(ptr, bytes, 0, size);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
            return bytes;
        }

        /// <summary>
        /// The zero-terminated ANSI text a native call returned.
        /// </summary>
        public static string IntPtrToByteString(IntPtr ptr)
        {
            if (ptr == IntPtr.Zero)
            {
                return null;
            }
            return Marshal.PtrToStringAnsi(ptr);
        }

        public static string getSHA1PasswordString(string password)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                byte[] hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(password ?? ""));
                return BitConverter.ToString(hash).Replace("-", "");
            }
        }
        #endregion

        #region 配置文件
        /// <summary>
        /// Content of fileName in the settings folder, or null when the file does not exist.
        /// </summary>
        public static string ReadLoaclFile(string fileName)
        {
            string path = Path.Combine(ConfigDir, fileName);
            if (!File.Exists(path))
            {
                return null;
            }
            return File.ReadAllText(path, Encoding.UTF8);
        }

        public static void WriteLoaclFile(string fileName, string content)
        {
            Directory.CreateDirectory(ConfigDir);
            File.WriteAllText(Path.Combine(ConfigDir, fileName), content, Encoding.UTF8);
        }
        #endregion

        #region 界面格式
        /// <summary>
        /// "#RRGGBB" to a frozen brush, so that static brushes can be shared across threads.
        /// </summary>
        public static Brush ConvertStringColorToBrush(string color)
        {
            SolidColorBrush brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
            brush.Freeze();
            return brush;
        }

        /// <summary>
        /// Seconds as "1时2分3秒", leaving out leading zero parts: 90 gives "1分30秒".
        /// </summary>
        public static string FormateCheckTimeSec(long seconds)
        {
            long hour = seconds / 3600;
            long minute = seconds % 3600 / 60;
            long second = seconds % 60;
            if (hour > 0)
            {
                return string.Format("{0}时{1}分{2}秒", hour, minute, second);
            }
            if (minute > 0)
            {
                return string.Format("{0}分{1}秒", minute, second);
            }
            return string.Format("{0}秒", second);
        }

        /// <summary>
        /// A bare number in the stored unit (no suffix), since the editors parse the text back.
        /// </summary>
        public static string FormatCurrent_mA(double value)
        {
            return value.ToString("0.####");
        }

        public static string FormatVolt(double value)
        {
            return value.ToString("0.###");
        }
        #endregion
    }
}
