/*
 * Copies a file into a folder under the running application's base directory, re-encodes an image
 * in place of a copy, or writes a byte array to disk. Both copy methods follow the same steps:
 * build the target path from the base directory and a name, return early when it equals the
 * source, delete any existing target, then stream the source across in 1024-byte blocks. The
 * banner copy can instead hand the work to GetPicThumbnail, which redraws the picture at its own
 * size and saves it with a quality setting. Most steps go through thin internal wrappers over
 * System.IO and System.Drawing, and every message string comes from LookupMessage.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;

namespace Tiger.Global
{
    public class FileHelper
    {
        /// <summary>
        /// 复制图片到发布目录
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static bool CopyBannerFileToStartPath(string fullName, string newName, bool isRar, int rate, ref string newFile, ref string message)
        {
            FileStream sourceStream = null;
            FileStream targetStream = null;
            try
            {
                FileInfo fileInfo = new FileInfo(fullName);
                // The target is the base directory and newName joined with no separator added, so
                // newName must carry any subfolder and file name exactly as the result should
                // read.
                newFile = FileHelper.ConcatStrings(FileHelper.GetBaseDirectory(FileHelper.GetCurrentDomain()), newName);
                // When source and target are the same name, continuing would delete the source at
                // the next step, so the method reports success with message 114 and leaves newFile
                // set.
                if (FileHelper.AreStringsEqual(fullName, newFile))
                {
                    message = FileHelper.LookupMessage(114);
                    return true;
                }
                // Deleting first is required because the copy opens the target with
                // FileMode.CreateNew, which throws if the file exists; the thumbnail path below
                // also starts from a removed target.
                if (FileHelper.FileExists(newFile))
                {
                    FileHelper.DeleteFile(newFile);
                }
                if (isRar)
                {
                    // Re-encodes instead of copying, with rate as the encoder quality; message is
                    // not assigned on this path, so the caller keeps the value it passed in.
                    return FileHelper.CreateThumbnail(fullName, newFile, rate);
                }
                sourceStream = new FileStream(fullName, FileMode.Open);
                targetStream = new FileStream(newFile, FileMode.CreateNew);
                int blockIndex = 0;
                // Runs length/1024 + 1 passes: each full 1024-byte block takes the first branch
                // and the last pass takes the remainder. Example: a 2500-byte file copies blocks 0
                // and 1 whole (2 * 1024 = 2048 ≤ 2500), then pass 2 copies the final 452 bytes.
                while (blockIndex <= FileHelper.GetFileLength(fileInfo) / 1024L)
                {
                    if ((blockIndex + 1) * 1024 <= FileHelper.GetFileLength(fileInfo))
                    {
                        // The array is sized to reach offset blockIndex*1024, so each block is
                        // read into the position it has in the file; only that 1024-byte slice is
                        // filled and written, while both streams advance sequentially.
                        byte[] block = new byte[blockIndex * 1024 + 1024];
                        FileHelper.ReadStream(sourceStream, block, blockIndex * 1024, 1024);
                        FileHelper.WriteStream(targetStream, block, blockIndex * 1024, 1024);
                    }
                    else
                    {
                        // For the tail an array of the whole file length is used and only the
                        // slice from blockIndex*1024 to the end is read and written; for an empty
                        // file or a length that is an exact multiple of 1024, such as 2048, that
                        // slice is zero bytes.
                        byte[] buffer = new byte[FileHelper.GetFileLength(fileInfo)];
                        FileHelper.ReadStream(sourceStream, buffer, blockIndex * 1024, buffer.Length - blockIndex * 1024);
                        FileHelper.WriteStream(targetStream, buffer, blockIndex * 1024, buffer.Length - blockIndex * 1024);
                    }
                    blockIndex++;
                }
                // Closing the target flushes its buffered writes before success is reported.
                FileHelper.CloseStream(sourceStream);
                FileHelper.CloseStream(targetStream);
                message = FileHelper.LookupMessage(114);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 获得图片的略缩图
        /// </summary>
        /// <param name="sFile">原始文件路径</param>
        /// <param name="dFile">保存文件路径</param>
        /// <param name="flag">压缩质量（数字越小压缩率越高）1-100</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetPicThumbnail(string sFile, string dFile, int flag)
        {
            try
            {
                // Image.FromFile keeps the source file open until the image is disposed in the
                // finally block below; a load failure goes to the outer catch.
                System.Drawing.Image image = System.Drawing.Image.FromFile(sFile);
                System.Drawing.Imaging.ImageFormat thisFormat = image.RawFormat;
                int towidth = 0;
                int toheight = 0;
                System.Drawing.Size thisSize = new System.Drawing.Size(image.Width, image.Height);
                // The output size equals the source size, so nothing is scaled and any size
                // reduction comes only from the encoder quality.
                towidth = thisSize.Width;
                toheight = thisSize.Height;
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(towidth, toheight);
                System.Drawing.Graphics thisGraphics = FileHelper.CreateGraphics(bitmap);
                // Filling the bitmap with WhiteSmoke first means transparent areas of the source
                // come out in that colour.
                FileHelper.ClearGraphics(thisGraphics, System.Drawing.Color.WhiteSmoke);
                FileHelper.SetCompositingQuality(thisGraphics, System.Drawing.Drawing2D.CompositingQuality.HighQuality);
                FileHelper.SetSmoothingMode(thisGraphics, System.Drawing.Drawing2D.SmoothingMode.HighQuality);
                FileHelper.SetInterpolationMode(thisGraphics, System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic);
                // The offsets (towidth - towidth) / 2 and (toheight - toheight) / 2 are always 0,
                // so the whole source is drawn over the whole bitmap.
                FileHelper.DrawScaledImage(thisGraphics, image, new System.Drawing.Rectangle((towidth - towidth) / 2, (toheight - toheight) / 2, towidth, toheight), 0, 0, image.Width, image.Height, System.Drawing.GraphicsUnit.Pixel);
                FileHelper.DisposeGraphics(thisGraphics);
                System.Drawing.Imaging.EncoderParameters encoderParams = new System.Drawing.Imaging.EncoderParameters();
                long[] quality = new long[]
                {
                flag
                };
                System.Drawing.Imaging.EncoderParameter encoderParam = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
                // The quality parameter takes effect only when the encoder search below finds a
                // match.
                encoderParams.Param[0] = encoderParam;
                bool result;
                try
                {
                    System.Drawing.Imaging.ImageCodecInfo[] arrayICI = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
                    System.Drawing.Imaging.ImageCodecInfo jpegICIinfo = null;
                    // Takes the first installed encoder whose FormatDescription equals message 148
                    // in an exact, case-sensitive comparison.
                    for (int x = 0; x < arrayICI.Length; x++)
                    {
                        if (FileHelper.GetFormatDescription(arrayICI[x]).Equals(FileHelper.LookupMessage(148)))
                        {
                            jpegICIinfo = arrayICI[x];
                            break;
                        }
                    }
                    if (jpegICIinfo != null)
                    {
                        FileHelper.SaveImageWithEncoder(bitmap, dFile, jpegICIinfo, encoderParams);
                    }
                    else
                    {
                        // Without a matching encoder the bitmap is saved in the source's raw
                        // format, and flag has no effect.
                        FileHelper.SaveImage(bitmap, dFile, thisFormat);
                    }
                    result = true;
                }
                catch
                {
                    // A save failure returns false, while failures before this block, such as
                    // loading or drawing, reach the outer catch and are thrown.
                    result = false;
                }
                finally
                {
                    // Both the source and the new bitmap are released here whether or not the save
                    // succeeded, which also frees the lock on the source file.
                    FileHelper.DisposeImage(image);
                    FileHelper.DisposeImage(bitmap);
                }
                return result;
            }
            catch (Exception ex)
            {
                // Wraps the failure in a new exception whose message is message 160 followed by
                // the full text of the original exception.
                throw new Exception(FileHelper.LookupMessage(160) + ex.ToString());
            }
        }
        /// <summary>
        /// 复制图片到发布目录
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CopyFileToStartPath(string fullName, string newName, ref string newFile, ref string message)
        {
            FileStream sourceStream = null;
            FileStream targetStream = null;
            try
            {
                FileInfo fileInfo = new FileInfo(fullName);
                // Unlike the banner copy, message 192 is placed between the base directory and
                // newName.
                newFile = FileHelper.ConcatThreeStrings(FileHelper.GetBaseDirectory(FileHelper.GetCurrentDomain()), FileHelper.LookupMessage(192), newName);
                if (FileHelper.AreStringsEqual(fullName, newFile))
                {
                    // The same-name case reports message 210; a finished copy reports message 256.
                    message = FileHelper.LookupMessage(210);
                    return true;
                }
                if (FileHelper.FileExists(newFile))
                {
                    FileHelper.DeleteFile(newFile);
                }
                sourceStream = new FileStream(fullName, FileMode.Open);
                targetStream = new FileStream(newFile, FileMode.CreateNew);
                int blockIndex = 0;
                // Same block loop as in CopyBannerFileToStartPath, with the same pass count and
                // tail handling.
                while (blockIndex <= FileHelper.GetFileLength(fileInfo) / 1024L)
                {
                    if ((blockIndex + 1) * 1024 <= FileHelper.GetFileLength(fileInfo))
                    {
                        byte[] block = new byte[blockIndex * 1024 + 1024];
                        FileHelper.ReadStream(sourceStream, block, blockIndex * 1024, 1024);
                        FileHelper.WriteStream(targetStream, block, blockIndex * 1024, 1024);
                    }
                    else
                    {
                        byte[] buffer = new byte[FileHelper.GetFileLength(fileInfo)];
                        FileHelper.ReadStream(sourceStream, buffer, blockIndex * 1024, buffer.Length - blockIndex * 1024);
                        FileHelper.WriteStream(targetStream, buffer, blockIndex * 1024, buffer.Length - blockIndex * 1024);
                    }
                    blockIndex++;
                }
                FileHelper.CloseStream(sourceStream);
                FileHelper.CloseStream(targetStream);
                message = FileHelper.LookupMessage(256);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CreateFile(string file, byte[] bytes, ref string message)
        {
            try
            {
                // FileMode.Create truncates an existing file, so the result holds exactly the
                // given bytes; message is not changed by this method.
                FileStream stream = new FileStream(file, FileMode.Create);
                stream.Write(bytes, 0, bytes.Length);
                FileHelper.CloseStream(stream);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        internal static AppDomain GetCurrentDomain()
        {
            return AppDomain.CurrentDomain;
        }

        internal static string GetBaseDirectory(AppDomain owner)
        {
            return owner.BaseDirectory;
        }

        internal static string ConcatStrings(string first, string second)
        {
            return first + second;
        }

        internal static bool FileExists(string path)
        {
            return File.Exists(path);
        }

        internal static void DeleteFile(string path)
        {
            File.Delete(path);
        }

        /// <summary>
        /// Passes quality straight through as GetPicThumbnail's flag, so it returns that method's
        /// result or lets its wrapped exception through.
        /// </summary>
        internal static bool CreateThumbnail(string sourceFile, string targetFile, int quality)
        {
            return FileHelper.GetPicThumbnail(sourceFile, targetFile, quality);
        }

        internal static long GetFileLength(FileInfo fileInfo)
        {
            return fileInfo.Length;
        }

        internal static int ReadStream(Stream stream, byte[] buffer, int offset, int count)
        {
            return stream.Read(buffer, offset, count);
        }

        internal static void WriteStream(Stream stream, byte[] buffer, int offset, int count)
        {
            stream.Write(buffer, offset, count);
        }

        internal static void CloseStream(Stream stream)
        {
            stream.Close();
        }

        /// <summary>
        /// Every message, encoder description and path segment id used in this class is resolved
        /// through this one call.
        /// </summary>
        internal static string LookupMessage(int id)
        {
            return zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(id);
        }

        internal static Image LoadImage(string sFile)
        {
            return Image.FromFile(sFile);
        }

        internal static ImageFormat GetRawFormat(Image image)
        {
            return image.RawFormat;
        }

        internal static int GetImageWidth(Image image)
        {
            return image.Width;
        }

        internal static int GetImageHeight(Image image)
        {
            return image.Height;
        }

        internal static Graphics CreateGraphics(Image image)
        {
            return Graphics.FromImage(image);
        }

        internal static Color GetBackgroundColor()
        {
            return Color.WhiteSmoke;
        }

        internal static void ClearGraphics(Graphics thisGraphics, Color thisColor)
        {
            thisGraphics.Clear(thisColor);
        }

        internal static void SetCompositingQuality(Graphics thisGraphics, CompositingQuality thisCompositingQuality)
        {
            thisGraphics.CompositingQuality = thisCompositingQuality;
        }

        internal static void SetSmoothingMode(Graphics thisGraphics, SmoothingMode thisSmoothingMode)
        {
            thisGraphics.SmoothingMode = thisSmoothingMode;
        }

        internal static void SetInterpolationMode(Graphics thisGraphics, InterpolationMode thisInterpolationMode)
        {
            thisGraphics.InterpolationMode = thisInterpolationMode;
        }

        internal static void DrawScaledImage(Graphics thisGraphics, Image image, Rectangle rectangle, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit unit)
        {
            thisGraphics.DrawImage(image, rectangle, srcX, srcY, srcWidth, srcHeight, unit);
        }

        internal static void DisposeGraphics(Graphics thisGraphics)
        {
            thisGraphics.Dispose();
        }

        internal static EncoderParameter[] GetEncoderParameters(EncoderParameters encoderParams)
        {
            return encoderParams.Param;
        }

        internal static ImageCodecInfo[] GetImageEncoders()
        {
            return ImageCodecInfo.GetImageEncoders();
        }

        internal static string GetFormatDescription(ImageCodecInfo iCI)
        {
            return iCI.FormatDescription;
        }

        /// <summary>
        /// string.Equals compares ordinally and case-sensitively, and a null first argument throws
        /// NullReferenceException.
        /// </summary>
        internal static bool StringEquals(string first, string second)
        {
            return first.Equals(second);
        }

        internal static void SaveImageWithEncoder(Image image, string dFile, ImageCodecInfo iCI, EncoderParameters encoderParams)
        {
            image.Save(dFile, iCI, encoderParams);
        }

        internal static void SaveImage(Image image, string dFile, ImageFormat thisFormat)
        {
            image.Save(dFile, thisFormat);
        }

        internal static void DisposeImage(Image image)
        {
            image.Dispose();
        }

        internal static string ConcatThreeStrings(string first, string second, string third)
        {
            return first + second + third;
        }

        /// <summary>
        /// String == is ordinal and case-sensitive, so paths that differ only in case or in form,
        /// such as relative versus absolute, count as different.
        /// </summary>
        internal static bool AreStringsEqual(string first, string second)
        {
            return first == second;
        }
    }
}
