namespace Globals
{
    using System.IO;
    using System.IO.Compression;

    public static class ZipHelper
    {
        /// <summary>
        /// Compresses or decompresses a whole buffer with gzip.
        /// </summary>
        public static byte[] GZipCompression(byte[] data, CompressionMode mode)
        {
            using (MemoryStream output = new MemoryStream())
            {
                if (mode == CompressionMode.Compress)
                {
                    using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
                        zip.Write(data, 0, data.Length);
                }
                else
                {
                    using (GZipStream zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
                        zip.CopyTo(output);
                }
                return output.ToArray();
            }
        }

        /// <summary>
        /// Packs every file under a folder into a new zip file; false when that fails.
        /// </summary>
        public static bool ZipDirectory(string directory, string zipFile)
        {
            try
            {
                if (File.Exists(zipFile)) File.Delete(zipFile);
                ZipFile.CreateFromDirectory(directory, zipFile);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }

    public static class AppConfig
    {
        public const string DEFAULTTABLENAME = "temp";
    }

    public static class Constant
    {
        public const string PARAM_SPLITTER = "=";
    }
}
