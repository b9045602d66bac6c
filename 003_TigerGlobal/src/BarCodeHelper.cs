/*
 * Turns text into a QR code with QRCoder, using the same settings in all four overloads: error
 * correction level L and black-on-white rendering at 5 pixels per module with no icon or quiet
 * zone. The overloads differ only in how they hand back the result: as an Image through ref, as
 * BMP-encoded bytes together with the Bitmap, as bytes alone, or as the returned Bitmap. Each
 * rejects text equal to string.Empty. The bool overloads report that case, and caught exceptions,
 * through msg and return false, while the last overload throws.
 */
using QRCoder;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Tiger.Global
{
    /// <summary>
    /// 二维码帮助
    /// </summary>
    public class BarCodeHelper
    {
        /// <summary>
        /// 产生图片二维码
        /// </summary>
        public static bool Create2BarCode(string val,ref string msg,ref System.Drawing.Image img)
        {
            // This overload has no try block, so exceptions from QRCoder reach the caller. msg is
            // only written for empty text.
            if(val == string.Empty)
            {
                msg = "二维码内容不能为空";
                return false;
            }
            QRCodeGenerator qrGenerator = new QRCodeGenerator();//生成二维码对象
            // Level L gives the lowest error correction, about 7% recoverable, which keeps the
            // symbol smallest for a given text.
            QRCodeData qr= qrGenerator.CreateQrCode(val, QRCodeGenerator.ECCLevel.L);
            QRCode qrCode=new QRCode(qr);
            // null means no icon, so 15 (icon size percent) and 6 (icon border width) have no
            // effect. false drops the quiet zone, so a 21-module symbol gives a 105×105 pixel
            // image.
            img = qrCode.GetGraphic(5,Color.Black,Color.White,null,15,6,false);
            return true;
        }


        /// <summary>
        /// 将二维码转为byte[]
        /// </summary>
        /// <param name="val">二维码文本内容</param>
        /// <param name="msg">失败消息</param>
        /// <param name="byt">返回的二维码</param>
        /// <param name="bmp">返回的二维码图片</param>
        /// <returns>成功与失败</returns>
        public static bool Create2BarCode(string val,ref string msg,ref byte[] byt,ref Bitmap bmp)
        {
            Bitmap bMap = null;
            MemoryStream ms = null;
            bool re = false;
            try
            {
                if (val != string.Empty)
                {
                    QRCodeGenerator qrGenerator = new QRCodeGenerator();//生成二维码对象
                    QRCodeData qr = qrGenerator.CreateQrCode(val, QRCodeGenerator.ECCLevel.L);
                    QRCode qrCode = new QRCode(qr);
                    bMap = qrCode.GetGraphic(5, Color.Black, Color.White, null, 15, 6, false);
                    ms = new MemoryStream();
                    // Encoding as BMP makes byt an uncompressed bitmap file, larger than PNG for
                    // the same image.
                    bMap.Save(ms, ImageFormat.Bmp);
                    byt = ms.ToArray();
                    ms.Close();
                    // bmp is set only after the bytes were produced, so on failure the caller's
                    // bmp and byt keep their prior values.
                    bmp = bMap;
                    re = true;
                }
                else
                {
                    msg = "要转换的二维码文字内容为空";
                   
                }
            }
            catch (Exception ex)
            {
                // ex.ToString() puts the exception type and stack trace into msg, not just its
                // message.
                msg = "二维码转换失败：" + ex.ToString();
                re = false;
            }
            return re;
        }
        /// <summary>
        /// 将二维码转为byte[]
        /// </summary>
        /// <param name="val">二维码文本内容</param>
        /// <param name="msg">失败消息</param>
        /// <param name="byt">返回的二维码</param>
        /// <returns>成功与失败</returns>
        public static bool Create2BarCode(string val, ref string msg, ref byte[] byt)
        {
            MemoryStream ms = null;
            bool re = false;
            try
            {
                if (val != string.Empty)
                {
                    QRCodeGenerator qrGenerator = new QRCodeGenerator();//生成二维码对象
                    QRCodeData qr = qrGenerator.CreateQrCode(val, QRCodeGenerator.ECCLevel.L);
                    QRCode qrCode = new QRCode(qr);
                    Bitmap bMap=qrCode.GetGraphic(5, Color.Black, Color.White, null, 15, 6, false);
                     ms = new MemoryStream();
                    bMap.Save(ms, ImageFormat.Bmp);
                    byt = ms.ToArray();
                    ms.Close();
                    re=true;
                }
                else
                {
                    msg="要转换的二维码文字内容为空";
                    re=false;
                }
            }
            catch (Exception ex)
            {
                msg = "二维码转换失败：" + ex.ToString();
                re= false;
            }
            return re;
        }
        /// <summary>
        /// 二维码生成（无LOGO）
        /// </summary>
        /// <param name="val">生成的二维码内容</param>
        /// <returns>二维码图片</returns>
        public static Bitmap Create2BarCode(string val)
        {
            try
            {
                if (val == string.Empty)
                {
                    // This exception is caught by the catch below and rethrown wrapped, so callers
                    // see the failure prefix followed by this text.
                    throw new Exception("要转换的二维码文字内容为空");
                }
                QRCodeGenerator qrGenerator = new QRCodeGenerator();//生成二维码对象
                QRCodeData qr = qrGenerator.CreateQrCode(val, QRCodeGenerator.ECCLevel.L);
                QRCode qrCode = new QRCode(qr);
                return qrCode.GetGraphic(5, Color.Black, Color.White, null, 15, 6, false);
                
            }
            catch (Exception ex)
            {
               // The caught exception is turned into text only and is not passed as
               // InnerException, so callers can't inspect its original type.
               throw new Exception("二维码转换失败：" + ex.ToString());
            }
        }

    }
}
