/*
 * Finds an image file for a request under a configured image root and returns its address wrapped
 * in a TigerResult as JSON. address() builds root/key, adding /oper_id when one is given, and
 * rejects any path that resolves outside the root. If no filename is given, it picks the first
 * image file in the directory. It returns "" whenever a check fails. Execute calls address and
 * serializes the result, and address writes back into oper_id and filename.
 */
using System;
using System.IO;
using Globals.Result;
using Tiger.App.Service.InterFace;
using Newtonsoft.Json;

namespace Tiger.App.Service.Request
{
    public class imge_query_request : base_request, IRequest
    {
        public string key { get; set; }
        public string branch_no { get; set; }

        public string filename { get; set; }

        public string address()
        {
            // A null oper_id becomes "" so later checks only need to compare against "".
            if (string.IsNullOrEmpty(oper_id))
            {
                oper_id = "";
            }

            string root = Utility.Utility.getCurrentPath(serial_no, "img_root");
            string address = root;
            address += "/" + key;

            if (oper_id != "")
            {
                address += "/" + oper_id;
            }

            // key and oper_id come from the request, so a value such as "../x" could climb out of
            // root; the resolved path must stay under it.
            if (!IsInside(root, address))
            {
                return "";
            }

            if (!Directory.Exists(address))
            {
                return "";
            }

            if (string.IsNullOrEmpty(filename))
            {
                // The first file in Directory.GetFiles order with one of these extensions is used;
                // if none matches, filename stays empty and the File.Exists check below returns
                // "".
                string[] files = Directory.GetFiles(address);

                for (int i = 0; i < files.Length; i++)
                {
                    string name = files[i];

                    if (name.EndsWith(".jpg") || name.EndsWith(".png") || name.EndsWith(".gif") || name.EndsWith(".jpeg") || name.EndsWith(".bmp"))
                    {
                        filename = Path.GetFileName(name);
                        break;
                    }
                }

                if (files.Length == 0)
                {
                    return "";
                }
            }

            // Guards filename the same way against segments such as "../".
            if (!IsInside(address, address + "/" + filename))
            {
                return "";
            }

            if (!File.Exists(address + "/" + filename))
            {
                return "";
            }

            if (oper_id == "")
            {
                return String.Format("img_url_address1", key, serial_no, filename);
            }
            return String.Format("img_url_address", key, serial_no, oper_id, filename);
        }

        private static bool IsInside(string baseDir, string path)
        {
            try
            {
                // Adding "/" before comparing keeps "/img/ab" from counting as a prefix of
                // "/img/abc"; the second test accepts the base directory itself. Any exception
                // while resolving returns false.
                string full = Path.GetFullPath(baseDir + "/");
                string target = Path.GetFullPath(path);
                return target.StartsWith(full, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(target + Path.DirectorySeparatorChar, full, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// 执行command
        /// </summary>
        /// <returns>Json字符串</returns>
        public string Execute()
        {
            // An empty string from address still gets wrapped and serialized as the result.
            var img = new TigerResult<string>(address());
            return JsonConvert.SerializeObject(img);
        }

        public string RequestName()
        {
            return "image_query";

        }
    }
}
