/*
 * Turns a stored image file into printer output for a print request. Execute calls GetImg, which
 * builds a folder path from serial_no, key and oper_id, keeps the lookup inside the tempprint base
 * folder and picks a file. Execute then passes the bitmap to PrintPic and returns either the
 * result or the exception message as serialized JSON. PrintPic, PrintPic2, ESCPrintPic and
 * TSPLPrintPic each return an image_command holding the image size plus comma-separated decimal
 * byte strings, a base64 byte stream, or both. GetImg writes oper_id and filename back onto the
 * request, and PrintPic later reads filename and printer_mode from it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Utility;
using Newtonsoft.Json;
using Globals.Result;
using System.Drawing;
using System.Text;
using System.Collections;
namespace Tiger.App.Service.Request
{
    /// <summary>
    /// Its public properties are the request inputs. GetImg fills in oper_id and filename when they
    /// are missing, so PrintPic's file-mode entry names the file that was actually chosen.
    /// </summary>
    public class print_image_request : base_request, Tiger.App.Service.InterFace.IRequest
    {
        /// <summary>
        /// 直接返回文件的打印机模式
        /// </summary>
        private const string mode_file_1 = "MODE_FILE_1";
        private const string mode_file_2 = "MODE_FILE_2";
        private const string mode_file_3 = "MODE_FILE_3";
        private const string mode_file_4 = "MODE_FILE_4";
        /// <summary>
        /// 文件命令格式
        /// </summary>
        private const string file_command_format = "{0}/{1}";
        /// <summary>
        /// 可打印的文件后缀
        /// </summary>
        private const string img_suffix_1 = ".ext1";
        private const string img_suffix_2 = ".ext2";
        private const string img_suffix_3 = ".ext3";
        private const string img_suffix_4 = ".ext4";
        private const string img_suffix_5 = ".ext5";
        /// <summary>
        /// ESC初始化命令
        /// </summary>
        private const string esc_init = "\0\0\0";
        /// <summary>
        /// ESC结束命令
        /// </summary>
        private const string esc_end = "";
        /// <summary>
        /// 打印结束命令
        /// </summary>
        private const string print_tail_1 = "";
        private const string print_tail_2 = "";
        /// <summary>
        /// TSPL命令
        /// </summary>
        private const string tspl_head = "";
        private const string tspl_clear = "";
        private const string tspl_print = "";
        /// <summary>
        /// base64替换字符
        /// </summary>
        private const string base64_old = "BASE64_OLD";
        /// <summary>
        /// ESCPrintPic, TSPLPrintPic and PrintPic2 replace every occurrence of base64_old with
        /// base64_new in their base64 text before returning it.
        /// </summary>
        private const string base64_new = "BASE64_NEW";
        /// <summary>
        /// 验证字符串
        /// </summary>
        public string key { get; set; }
        /// <summary>
        /// 机构代码
        /// </summary>
        public string branch_no { get; set; }
        /// <summary>
        /// 文件名称
        /// </summary>
        public string filename { get; set; }
        /// <summary>
        /// 打印机模式
        /// </summary>
        public string printer_mode { get; set; }
        /// <summary>
        /// 执行打印
        /// </summary>
        /// <returns></returns>
        public string Execute()
        {
            // Any exception from loading or encoding, including the "无打印资源" thrown by GetImg,
            // becomes a failed TigerResult carrying the message, so callers receive JSON instead
            // of an exception.
            try
            {
                Bitmap img = GetImg();
                image_command returnData = PrintPic(img);
                // A Bitmap opened from a file keeps that file locked until it is disposed.
                img.Dispose();
                return JsonConvert.SerializeObject(new TigerResult<print_image_request.image_command>(returnData));
            }
            catch (Exception ex)
            {
                return JsonConvert.SerializeObject(new TigerResult<string>(false, ex.Message));
            }
        }
        /// <summary>
        /// 获取图片数据
        /// </summary>
        /// <returns></returns>
        public System.Drawing.Bitmap GetImg()
        {
            // A missing oper_id becomes "user10000", and that value adds no subfolder. For
            // example, key k1 with oper_id op7 gives basePath\k1\op7, while no oper_id gives
            // basePath\k1.
            if (string.IsNullOrEmpty(this.oper_id))
            {
                this.oper_id = "user10000";
            }
            string basePath = Utility.Utility.getCurrentPath(this.serial_no, "tempprint");
            string newFilePath = basePath;
            newFilePath += @"\" + this.key;
            if (this.oper_id != "user10000")
            {
                newFilePath += @"\" + this.oper_id;
            }
            //路径不存在
            if (!IsUnderFolder(basePath, newFilePath) || !Directory.Exists(newFilePath))
            {
                // Both checks are needed. IsUnderFolder rejects a key or oper_id that resolves
                // outside basePath, such as one containing "..", and Directory.Exists rejects a
                // folder that is not there.
                throw new Exception("无打印资源");
            }
            // With no filename given, the first entry from Directory.GetFiles that ends in one of
            // the five suffixes is chosen, in the order GetFiles returns them, and stored back
            // into filename.
            if (string.IsNullOrEmpty(this.filename))
            {
                string[] files = Directory.GetFiles(newFilePath);
                foreach (string f in files)
                {
                    if (f.EndsWith(img_suffix_1) || f.EndsWith(img_suffix_2) || f.EndsWith(img_suffix_3)
                        || f.EndsWith(img_suffix_4) || f.EndsWith(img_suffix_5))
                    {
                        this.filename = Path.GetFileName(f);
                        break;
                    }
                }
                // This throws only for an empty folder. If files exist but none match a suffix,
                // filename stays empty, the combined path names the folder itself, and the
                // File.Exists check below throws the same message.
                if (files.Length <= 0)
                {
                    throw new Exception("无打印资源");
                }
            }
            //文件不存在
            if (IsUnderFolder(basePath, newFilePath + @"\" + filename) && File.Exists(newFilePath + @"\" + filename))
            {
                // The containment test is repeated on the full file path because a caller-supplied
                // filename could itself climb out of the folder.
                return new Bitmap(newFilePath + @"\" + filename);
            }
            else
            {
                throw new Exception("无打印资源");
            }
        }
        /// <summary>
        /// 判断路径是否位于指定目录之内
        /// </summary>
        /// <param name="baseFolder"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private static bool IsUnderFolder(string baseFolder, string path)
        {
            // Both paths go through GetFullPath and are forced to end in a backslash, so the
            // prefix test compares whole folder names. With root C:\tmp\, the path C:\tmp\k
            // becomes C:\tmp\k\ and passes, while C:\tmpx becomes C:\tmpx\ and fails. The base
            // folder itself also passes, and case is ignored.
            string root = Path.GetFullPath(baseFolder + @"\");
            if (!root.EndsWith(@"\"))
            {
                root += @"\";
            }
            string full = Path.GetFullPath(path);
            if (!full.EndsWith(@"\"))
            {
                full += @"\";
            }
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// 图片转换为十六进制命令(旧)
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public image_command PrintPic2(System.Drawing.Bitmap bmp)
        {
            // Uses the same band layout as PrintPic, but a pixel counts as dark only when its red
            // channel is 0, and it emits no reset, line-spacing or tail entries.
            List<string> commands = new List<string>();
            if (printer_mode == mode_file_1 || printer_mode == mode_file_2 || printer_mode == mode_file_3 || printer_mode == mode_file_4)
            {
                commands.Add(string.Format(file_command_format, this.serial_no, this.filename));
                image_command file_data = new image_command();
                file_data.image_height = bmp.Height;
                file_data.image_width = bmp.Width;
                file_data.commands = commands;
                return file_data;
            }
            string init = esc_init;
            // send needs at least three bytes because x / 8 ranges over 0 to 2 for the 24 rows of
            // a band. The bytes copied from esc_init are cleared before the first column is
            // packed.
            byte[] send = new byte[init.Length];
            for (int i = 0; i < init.Length; i++)
            {
                send[i] = (byte)init[i];
            }
            send[0] = 0;
            send[1] = 0;
            send[2] = 0;
            byte[] start = { 27, 42, 0, 0, 0 }; //ESC * m nL nH
            // Mode 33 is the ESC * bit-image mode that packs 24 dots as three bytes per column,
            // matching the three bytes written for each column below.
            start[2] = 33;
            start[3] = (byte)(bmp.Width % 256);
            start[4] = (byte)(bmp.Width / 256);
            for (int y = 0; y < bmp.Height / 24 + 1; y++)
            {
                List<byte> commandList = new List<byte>();
                for (int x1 = 0; x1 < bmp.Width; x1++)
                {
                    for (int x = 0; x < 24; x++)
                    {
                        if (y * 24 + x >= bmp.Height) //如果高度大于图片高度，跳过
                            continue;
                        Color c = bmp.GetPixel(x1, y * 24 + x);
                        if (c.R == 0)
                        {
                            send[x / 8] += (byte)(128 >> (x % 8));
                        }
                    }
                    commandList.Add(send[0]);
                    commandList.Add(send[1]);
                    commandList.Add(send[2]);
                    send[0] = 0;
                    send[1] = 0;
                    send[2] = 0;
                }
                commands.Add(bytes2string(start) + "," + bytes2string(commandList.ToArray()));
            }
            string base64 = System.Convert.ToBase64String(send);
            base64 = base64.Replace(base64_old, base64_new);
            image_command data = new image_command();
            data.image_height = bmp.Height;
            data.image_width = bmp.Width;
            data.commands = commands;
            data.base64 = base64;
            return data;
        }
        /// <summary>
        /// 图片转换为十六进制命令
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public image_command PrintPic(System.Drawing.Bitmap bmp)
        {
            List<string> commands = new List<string>();
            // In the four file modes the image is not encoded. The result carries only the bitmap
            // size and one entry built as serial_no/filename, e.g. S1 and a.ext1 give S1/a.ext1.
            if (printer_mode == mode_file_1 || printer_mode == mode_file_2 || printer_mode == mode_file_3 || printer_mode == mode_file_4)
            {
                commands.Add(string.Format(file_command_format, this.serial_no, this.filename));
                image_command file_data = new image_command();
                file_data.image_height = bmp.Height;
                file_data.image_width = bmp.Width;
                file_data.commands = commands;
                return file_data;
            }
            // ESC @ resets the printer, and ESC 3 0 sets the line spacing to zero so consecutive
            // 24-dot bands print without gaps between them.
            commands.Add(bytes2string(new byte[] { 27, 64 })); //ESC @
            byte[] send = new byte[] { 27, 51, 0 }; //ESC 3 n
            commands.Add(bytes2string(send));
            // The same array is reused as the per-column buffer; its header bytes were already
            // turned into a string on the line above.
            send[0] = 0;
            send[1] = 0;
            send[2] = 0;
            byte[] start = { 27, 42, 0, 0, 0 }; //ESC * m nL nH
            // The ESC * header carries mode 33 and the column count as low and high bytes. A width
            // of 384 gives nL = 384 % 256 = 128 and nH = 384 / 256 = 1.
            start[2] = 33;
            start[3] = (byte)(bmp.Width % 256);
            start[4] = (byte)(bmp.Width / 256);
            // Bands are 24 rows tall and Height / 24 + 1 of them are emitted. A 50-row image gives
            // 3 bands covering rows 0 to 71, with rows 50 to 71 left blank. A height that is an
            // exact multiple of 24, such as 48, still gets a third band of all-zero columns.
            for (int y = 0; y < bmp.Height / 24 + 1; y++)
            {
                List<byte> commandList = new List<byte>();
                for (int x1 = 0; x1 < bmp.Width; x1++)
                {
                    for (int x = 0; x < 24; x++)
                    {
                        if (y * 24 + x >= bmp.Height) //如果高度大于图片高度，跳过
                            continue;
                        if (px2Byte(x1, y * 24 + x, bmp) == 1)
                        {
                            // Row x of the band sets bit 7 - x % 8 of byte x / 8, with the top row
                            // in the most significant bit. For example, row 10 adds 128 >> 2 = 32
                            // to send[1]. Each bit is added at most once per column, so += works
                            // as a bitwise OR.
                            send[x / 8] += (byte)(128 >> (x % 8));
                        }
                    }
                    // Each column contributes exactly three bytes, so a band holds 3 × Width data
                    // bytes, matching the column count in the header. send is cleared afterwards
                    // so the next column starts empty.
                    commandList.Add(send[0]);
                    commandList.Add(send[1]);
                    commandList.Add(send[2]);
                    send[0] = 0;
                    send[1] = 0;
                    send[2] = 0;
                }
                // A line feed ends each band to advance the paper. Header and data are joined by
                // one comma, so the entry reads as a single flat byte list such as
                // 27,42,33,128,1,0,0,0,…
                commandList.Add(10);
                commands.Add(bytes2string(start) + "," + bytes2string(commandList.ToArray()));
            }
            // After the bands come print_tail_1, another ESC @ reset, print_tail_2 and a final
            // line feed, each as its own entry. base64 stays unset in this result.
            commands.Add(bytes2string(ConverByteByString(print_tail_1)));
            commands.Add(bytes2string(new byte[] { 27, 64 }));
            commands.Add(bytes2string(ConverByteByString(print_tail_2)));
            commands.Add(bytes2string(new byte[] { 10 }));
            image_command data = new image_command();
            data.image_height = bmp.Height;
            data.image_width = bmp.Width;
            data.commands = commands;
            return data;
        }
        /// <summary>
        /// 转换string为byte[]
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private byte[] ConverByteByString(string data)
        {
            // Strings are encoded with the GBK code page, so the text constants and the TSPL lines
            // are sent as GBK bytes.
            return Encoding.GetEncoding("GBK").GetBytes(data);
        }
        /// <summary>
        /// 将图片转换为ESC命令
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public image_command ESCPrintPic(System.Drawing.Bitmap bitmap)
        {
            // Builds one raw byte stream instead of per-command strings: the init bytes, then for
            // each band the ESC * header, three bytes per column and a line feed, then esc_end.
            // The stream is returned base64-encoded, with commands left as an empty list.
            ArrayList commands = new ArrayList();
            string init = esc_init;
            byte[] send = new byte[init.Length];
            for (int i = 0; i < init.Length; i++)
            {
                send[i] = (byte)init[i];
            }
            // The esc_init bytes go into the stream before send is cleared and reused as the
            // column buffer.
            commands.AddRange(send);
            send[0] = 0;
            send[1] = 0;
            send[2] = 0;
            byte[] start = new byte[] { 27, 42, 0, 0, 0 }; //ESC * m nL nH
            start[2] = 33;
            start[3] = (byte)(bitmap.Width % 256);
            start[4] = (byte)(bitmap.Width / 256);
            for (int y = 0; y < bitmap.Height / 24 + 1; y++)
            {
                commands.AddRange(start);
                for (int x1 = 0; x1 < bitmap.Width; x1++)
                {
                    for (int x = 0; x < 24; x++)
                    {
                        if (y * 24 + x >= bitmap.Height) //如果高度大于图片高度，跳过
                            continue;
                        Color c = bitmap.GetPixel(x1, y * 24 + x);
                        if (c.R == 0)
                        {
                            send[x / 8] += (byte)(128 >> (x % 8));
                        }
                    }
                    commands.AddRange(send);
                    send[0] = 0;
                    send[1] = 0;
                    send[2] = 0;
                }
                byte[] end = new byte[] { 10 }; //换行
                commands.AddRange(end);
            }
            commands.AddRange(ConverByteByString(esc_end));
            // ToArray(typeof(byte)) requires every element to be a byte. That holds here because
            // only byte arrays are ever added through AddRange.
            string base64 = System.Convert.ToBase64String((byte[])commands.ToArray(typeof(byte)));
            base64 = base64.Replace(base64_old, base64_new);
            image_command returnData = new image_command();
            returnData.image_height = bitmap.Height;
            returnData.image_width = bitmap.Width;
            returnData.commands = new List<string>();
            returnData.base64 = base64;
            return returnData;
        }
        /// <summary>
        /// 将图片转换为TSPL命令
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public image_command TSPLPrintPic(System.Drawing.Bitmap bitmap, string tag_name)
        {
            // The stream is written in this order: a SIZE line from the template size looked up by
            // serial_no and tag_name, tspl_head, tspl_clear, a GAP line, the bitmap bytes, and
            // tspl_print.
            SizeMap size = PrintTemplateSizeMap.GetSizeMap(this.serial_no, tag_name);
            // commands is returned empty, and the whole TSPL stream travels in base64.
            List<string> commands = new List<string>();
            ArrayList command = new ArrayList();
            int height = 0;
            int width = 0;
            // The bitmap is converted first because Draw2PxPoint2 fills width and height through
            // its ref parameters, and those values are written into the GAP line below.
            byte[] a3 = BitmapExtensions.Draw2PxPoint2(bitmap, ref width, ref height);
            byte[] a2 = ConverByteByString("SIZE " + size.Width + "," + size.Height + "\r\n");
            command.AddRange(a2);
            byte[] head = ConverByteByString(tspl_head);
            command.AddRange(head);
            byte[] clear = ConverByteByString(tspl_clear);
            command.AddRange(clear);
            byte[] a1 = ConverByteByString("GAP " + width.ToString() + "," + height.ToString() + "\r\n");
            command.AddRange(a1);
            command.AddRange(a3);
            byte[] a4 = ConverByteByString(tspl_print);
            command.AddRange(a4);
            string on_command = System.Convert.ToBase64String((byte[])command.ToArray(typeof(byte)));
            on_command = on_command.Replace(base64_old, base64_new);
            image_command returnData = new image_command();
            returnData.image_height = bitmap.Height;
            returnData.image_width = bitmap.Width;
            returnData.commands = commands;
            returnData.base64 = on_command;
            return returnData;
        }
        /// <summary>
        /// 将byte[]转换为string
        /// </summary>
        /// <param name="bc"></param>
        /// <returns></returns>
        private string bytes2string(byte[] bc)
        {
            // Each byte is written as a decimal number, with a comma before every number after the
            // first. For example, {27, 64} gives "27,64" and an empty array gives an empty string.
            string result = string.Empty;
            byte[] byte_res = bc;
            for (int loop = 0; loop < byte_res.Length; loop++)
            {
                byte temb = byte_res[loop];
                if (!string.IsNullOrEmpty(result))
                {
                    result = result + ",";
                }
                result = result + temb.ToString();
            }
            return result;
        }
        /// <summary>
        /// 请求名称
        /// </summary>
        /// <returns></returns>
        public string RequestName()
        {
            // This fixed name is what the request reports through IRequest.
            return "print_image_request";
        }
        /// <summary>
        /// 像素转换
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="bit"></param>
        /// <returns></returns>
        private byte px2Byte(int x, int y, Bitmap bit)
        {
            // Returns 1 for a dark pixel and 0 otherwise. Coordinates outside the bitmap count as
            // light, so GetPixel is not called out of range.
            byte result;
            if (x < bit.Width)
            {
                if (y < bit.Height)
                {
                    Color c = bit.GetPixel(x, y);
                    // Gray below 128 counts as dark. Pure red (255,0,0) gives 0.299 × 255 = 76 and
                    // prints, while gray (128,128,128) works out at 128 and does not.
                    if (RGB2Gray(c.R, c.G, c.B) < 128)
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 0;
                    }
                }
                else
                {
                    result = 0;
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// 转换为灰度值
        /// </summary>
        /// <param name="r"></param>
        /// <param name="g"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        private int RGB2Gray(int r, int g, int b)
        {
            // The weights add up to 1, so the result stays between 0 and 255, and the cast
            // truncates. For example, pure green (0,255,0) gives 0.587 × 255 = 149.685, which
            // becomes 149.
            return (int)(0.299 * r + 0.587 * g + 0.114 * b);
        }
        /// <summary>
        /// Result shape that Execute serializes to JSON. PrintPic fills only commands, ESCPrintPic
        /// and TSPLPrintPic fill base64 with an empty commands list, and PrintPic2 fills both.
        /// </summary>
        public class image_command
        {
            /// <summary>
            /// 图片的宽度
            /// </summary>
            public int image_width { get; set; }
            /// <summary>
            /// 图片的高度
            /// </summary>
            public int image_height { get; set; }
            public List<string> commands { get; set; }
            /// <summary>
            /// base64格式的
            /// </summary>
            public string base64 { get; set; }
        }
        /// <summary>
        /// Carries the same size fields as image_command, but holds the command bytes as a raw
        /// array instead of strings.
        /// </summary>
        public class image_command_byte
        {
            /// <summary>
            /// 图片的宽度
            /// </summary>
            public int image_width { get; set; }
            /// <summary>
            /// 图片的高度
            /// </summary>
            public int image_height { get; set; }
            public byte[] commands { get; set; }
        }
    }
}
