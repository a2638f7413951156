// Stand-in for the game engine's Resources: Load(path, type) gives a blank Texture2D named after
// the file when a file of that path (any extension) lies under the program's Resources folder
// (AppContext.BaseDirectory/Resources/<path>.*), else null. A PNG gives its own width and height.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            // Any asset type but Texture2D and its bases gives null here; the engine also loads
            // text, prefabs and other assets.
            if (string.IsNullOrEmpty(path) || !systemTypeInstance.IsAssignableFrom(typeof(Texture2D)))
            {
                return null;
            }
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
            string folder = Path.GetDirectoryName(full);
            string fileName = Path.GetFileName(full);
            if (!Directory.Exists(folder) || fileName.Length == 0)
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(folder, fileName + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) != fileName || file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                // Non-PNG files give a 1 x 1 texture here; the engine gives the imported image's
                // size.
                int width = 1;
                int height = 1;
                ReadPngSize(file, ref width, ref height);
                Texture2D texture = new Texture2D(width, height);
                texture.name = fileName;
                return texture;
            }
            return null;
        }

        private static void ReadPngSize(string file, ref int width, ref int height)
        {
            byte[] header = new byte[24];
            using (FileStream stream = File.OpenRead(file))
            {
                if (stream.Read(header, 0, 24) < 24)
                {
                    return;
                }
            }
            if (header[0] != 0x89 || header[1] != (byte)'P' || header[2] != (byte)'N' || header[3] != (byte)'G')
            {
                return;
            }
            width = (header[16] << 24) | (header[17] << 16) | (header[18] << 8) | header[19];
            height = (header[20] << 24) | (header[21] << 16) | (header[22] << 8) | header[23];
        }
    }
}
