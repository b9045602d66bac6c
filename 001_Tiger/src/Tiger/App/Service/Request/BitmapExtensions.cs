/*
 * Turns a Bitmap into packed one-bit-per-pixel bytes. Each row is read left to right in groups of
 * eight pixels. Px2Byte reduces each pixel to gray and thresholds it, and the eight resulting
 * digits form one byte with the leftmost pixel in the highest bit. Draw2PxPoint2 returns all rows
 * as one flat array, while Draw2PxPointToBytes keeps rows apart and cuts them into pieces of at
 * most 45 bytes. Both report the byte width and pixel height through their ref parameters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Tiger.App.Service.Request
{
    /// <summary>  
    /// Bitmap拓展  
    /// </summary>  
    public static class BitmapExtensions
    {
        /// <summary>  
        /// Bitmap转byte[]  
        /// </summary>  
        /// <param name="source"></param>  
        /// <returns></returns>  
        public static byte[] Draw2PxPoint2(this Bitmap source, ref int width, ref int height)
        {
            var pixelBytes = new List<byte>();
            height = source.Height;
            // Integer division drops any pixels past the last full group of eight, so a
            // 100-pixel-wide image gives 12 bytes per row and loses 4 pixels.
            width = source.Width / 8;
            var x_char = "";
            for (int j = 0; j < source.Height; j++)
            {
                for (int i = 0; i < source.Width / 8; i++)
                {
                    x_char = "";
                    for (int k = 0; k < 8; k++)
                    {
                        x_char += Px2Byte(i * 8 + k, j, source).ToString();
                    }
                    // The eight-digit string is parsed as base 2, so "10110000" becomes 176; the
                    // result holds width bytes per row, with the rows one after another.
                    pixelBytes.Add(Convert.ToByte(x_char, 2));
                }
            }

            return pixelBytes.ToArray();
        }

        /// <summary>  
        /// Bitmap转byte[]  
        /// </summary>  
        /// <param name="source"></param>  
        /// <returns></returns>  
        public static List<List<byte>> Draw2PxPointToBytes(this Bitmap source, ref int width, ref int height)
        {
            var lista = new List<List<byte>>();
            height = source.Height;
            width = source.Width / 8;

            for (int j = 0; j < source.Height; j++)
            {
                var list = new List<byte>();
                for (int i = 0; i < source.Width / 8; i++)
                {
                    var x_char = "";

                    for (int k = 0; k < 8; k++)
                    {
                        x_char += Px2Byte(i * 8 + k, j, source).ToString();
                    }

                    // A new chunk starts before the 46th byte, so a 100-byte row yields chunks of
                    // 45, 45 and 10; a chunk never spans two rows.
                    if (list.Count >= 45)
                    {
                        lista.Add(list);
                        list = new List<byte>();
                    }
                    list.Add(Convert.ToByte(x_char, 2));
                }
                // Skipped when the image is narrower than 8 pixels, so no empty chunks are added
                // for such rows.
                if (list.Count > 0)
                    lista.Add(list);
            }

            return lista;
        }

        /// <summary>
        /// 位图中的一个像素转为1byte
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        private static byte Px2Byte(int x, int y, object bitmap)
        {
            byte result = 0;
            if (x < (bitmap as System.Drawing.Image).Width && y < (bitmap as System.Drawing.Image).Height)
            {
                var color = (bitmap as Bitmap).GetPixel(x, y);
                var gray = RGB2Gray(color.R, color.G, color.B);
                // Light pixels (gray 128 and above) give 1 and dark ones give 0; for example RGB
                // (200, 100, 50) gives gray 124 and thus 0.
                if (gray >= 128)
                {
                    result = 1; //0得不到值只能一个一个试  想要得到0就比较<127设置为<128就会返回0
                }
                else
                {
                    result = 0;
                }
            }
            else
            {
                result = 0; //空白区用0来填充
            }

            return result;
        }

        /// <summary>  
        /// 颜色转灰度 这个公式得出的颜色深度低  
        /// </summary>  
        /// <param name="r"></param>  
        /// <param name="g"></param>  
        /// <param name="b"></param>  
        /// <returns></returns>  
        private static int RGB2Gray(int r, int g, int b)
        {
            // The weights sum to 1, so byte channels stay roughly within 0 to 255; the cast
            // truncates, so 124.2 becomes 124.
            return (int)(0.299 * r + 0.587 * g + 0.114 * b);
        }
    }
}
