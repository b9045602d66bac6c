namespace Globals
{
    using Newtonsoft.Json;
    using System;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.IO.Compression;
    using System.Text;

    /// <summary>
    /// Conversions of the byte form that replies travel in: gzip-compressed UTF-8 JSON.
    /// </summary>
    public static class TigerConver
    {
        public static T BytesToData<T>(byte[] data)
        {
            string json = Encoding.UTF8.GetString(ZipHelper.GZipCompression(data, CompressionMode.Decompress));
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static byte[] TableToByte(DataTable dt)
        {
            return ZipHelper.GZipCompression(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(dt)), CompressionMode.Compress);
        }

        public static Image BytesToImage(byte[] bytes)
        {
            return Image.FromStream(new MemoryStream(bytes));
        }

        public static byte[] ImageToBytes(Image image)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        public static Image Base64StringToImage(string base64)
        {
            return BytesToImage(Convert.FromBase64String(base64));
        }

        public static string ImageToBase64String(Image image)
        {
            return Convert.ToBase64String(ImageToBytes(image));
        }
    }
}
