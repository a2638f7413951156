// Stand-in for the game engine's SystemInfo: answers from this machine. There is no graphics device
// here, so its memory and texture size are 0; a desktop has no accelerometer or gyroscope.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        /// <summary>A stable hex id of this machine (a hash of its machine id, else of its name).</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string source = ReadFirstLine("/etc/machine-id") ?? Environment.MachineName;
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(source));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }

        public static string deviceModel
        {
            get { return ReadFirstLine("/sys/devices/virtual/dmi/id/product_name") ?? Environment.MachineName; }
        }

        public static int graphicsMemorySize
        {
            get { return 0; }
        }

        public static int maxTextureSize
        {
            get { return 0; }
        }

        public static bool supportsAccelerometer
        {
            get { return false; }
        }

        public static bool supportsGyroscope
        {
            get { return false; }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription + (Environment.Is64BitOperatingSystem ? " 64bit" : " 32bit"); }
        }

        /// <summary>The memory available to this program, in megabytes.</summary>
        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }

        private static string ReadFirstLine(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    string line = File.ReadAllText(path).Trim();
                    return line.Length > 0 ? line : null;
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            return null;
        }
    }
}
