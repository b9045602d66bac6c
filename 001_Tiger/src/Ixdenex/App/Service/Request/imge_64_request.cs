/*
 * Saves a base64-encoded image sent by a client as a file under a per-serial_no image store and
 * then passes the same image's bytes to user_clock_request.SaveImg under the request's id. Execute
 * validates the input, asks PathCombine for the target folder, picks a file name, checks that the
 * final path stays inside that folder, decodes and writes the image, and only then records it.
 * IsUnder is the shared guard against client-supplied names that climb out of the store. Every
 * outcome is returned as a JSON string.
 */
using System;
using System.IO;
using System.Drawing;
using Globals;
using Tiger.App.Service.Utility;
namespace Tiger.App.Service.Request
{
    public class imge_64_request : base_request, Tiger.App.Service.InterFace.IRequest
    {
        public string cdir { get; set; }
        public string filename { get; set; }
        public string img64 { get; set; }
        public string id { get; set; }
        public string branch_no { get; set; }
        public string Execute()
        {
            string path = "", ret = "";
            if (string.IsNullOrEmpty(img64))
            {
                return new { Result = false, Description = "参数丢失", ErrCode = "0" }.JsonString();
            }
            path = PathCombine();
            if (path == null)
            {
                return new { Result = false, Description = "路径无效", ErrCode = "0" }.JsonString();
            }
            var now = DateTime.Now;
            // Default name is the date as eight digits followed by a new Guid, so repeated uploads
            // on the same day never collide.
            ret = now.ToString("yyyyMMdd") + Guid.NewGuid();
            if (!string.IsNullOrEmpty(filename))
            {
                // Splits at the last dot only: "a.b.png" gives stem "a.b" and extension ".png";
                // with no dot the whole name is the stem and the extension is empty.
                int dot = filename.LastIndexOf(".");
                if (dot < 0) dot = filename.Length;
                string type = filename.Substring(0, dot);
                now = DateTime.Now;
                // The date goes between stem and extension, so "photo.png" becomes "photo" plus
                // the eight-digit date plus ".png"; a second upload of the same name that day
                // overwrites the first.
                ret = type + now.ToString("yyyyMMdd") + filename.Substring(dot);
            }
            // With cdir and a filename set, the caller's filename is used as is and any existing file of that
            // name is replaced, so the dated name above is discarded.
            if (!string.IsNullOrEmpty(cdir) && !string.IsNullOrEmpty(filename))
            {
                string existing = Path.Combine(path, filename);
                if (!IsUnder(path, existing))
                {
                    return new { Result = false, Description = "路径无效", ErrCode = "0" }.JsonString();
                }
                if (File.Exists(existing))
                {
                    File.Delete(existing);
                }
                ret = filename;
            }
            string target = Path.Combine(path, ret);
            // Checked against the folder that PathCombine already confined, because filename may
            // still hold ".." or separators.
            if (!IsUnder(path, target))
            {
                return new { Result = false, Description = "路径无效", ErrCode = "0" }.JsonString();
            }
            // Only a PNG data-URL prefix is stripped; any other prefix is left in the string
            // passed to the decoder.
            Image image = Globals.TigerConver.Base64StringToImage(img64.Replace("data:image/png;base64,", string.Empty));
            image.Save(target);

            // Copies the caller's identity fields so the stored record is attributed to the same
            // operator and serial number.
            user_clock_request user_Logger = new user_clock_request();
            user_Logger.uuid = uuid;
            user_Logger.serial_no = serial_no;
            user_Logger.oper_id = oper_id;
            user_Logger.SaveImg(id, Globals.TigerConver.ImageToBytes(image));
            return new { Result = true, Description = "成功",ErrCode="0" }.JsonString();
        }

        public string RequestName()
        {
            return "image";
        }

        private string PathCombine()
        {
            // The root is chosen by serial_no; cdir and then oper_id are appended as nested
            // folders, each created on demand.
            string dir = Utility.Utility.getCurrentPath(serial_no, "存储图片");
            string root = dir;
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            if (!string.IsNullOrEmpty(cdir))
            {
                dir = dir + "\\" + cdir;
                // The check runs before the folder is created, so a cdir such as "..\x" is refused
                // and creates nothing outside the root.
                if (!IsUnder(root, dir))
                {
                    return null;
                }
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
            }
            if (!string.IsNullOrEmpty(oper_id))
            {
                dir = dir + "\\" + oper_id;
                if (!IsUnder(root, dir))
                {
                    return null;
                }
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
            }
            return dir;
        }

        private static bool IsUnder(string baseDir, string path)
        {
            // Adding a trailing separator to both paths stops a sibling like "C:\img2" matching
            // root "C:\img"; a path equal to the base counts as inside.
            string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
