/*
 * Issues electronic invoices and turns the returned QR code into printer data. A static
 * constructor runs once and loads the invoice configurations whose tax-number registration is
 * still valid into shared static fields. SendInvoic reads those fields to pick a configuration for
 * the branch. It then adds item details from the database to the item lines, runs the external
 * command-line tool, and parses its first output line. The private Esc and TSPL helpers convert
 * the QR bitmap into the byte format chosen by par1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Diagnostics;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.NewHandler.Tools;
using Tiger.Utility.DbAccess;
using Tiger.Global;
namespace Tiger.MiddleWare.Service.BLL.Invoice
{
    /// <summary>
    /// 发票功能控制器
    /// </summary>
    public class InvoiceController
    {
        /// <summary>
        /// Set to true only when the static constructor finishes without an exception. SendInvoic
        /// checks it first and returns Message while it is false.
        /// </summary>
        private static bool State = false;
        /// <summary>
        /// Holds only config entries whose tax number and invoice type match a registration row
        /// dated in the future. The type initializer runs once, so this list stays fixed for the
        /// life of the process.
        /// </summary>
        private static List<Invoice_config_data> configs = new List<Invoice_config_data>();
        /// <summary>
        /// Explains why State is false: either no option was configured or loading failed.
        /// SendInvoic returns it unchanged.
        /// </summary>
        private static string Message = "";
        /// <summary>
        /// 静态构造函数初始化数据
        /// </summary>
        static InvoiceController()
        {
            // Any exception here is caught and recorded, so the type still loads, but every later
            // SendInvoic call returns the stored failure message.
            try
            {
                // An empty option value returns early with State still false, so invoicing stays
                // disabled until the process restarts.
                string api_config = GlobalHelper._Global.GetMiddleSysOptionValue("invoice_config_datas", "");
                if (string.IsNullOrEmpty(api_config))
                {
                    Message = "未配置发票类型和税号的对应关系！";
                    return;
                }
                List<Invoice_config_data> all_configs = JsonTools.JavaJsonToObject<List<Invoice_config_data>>(api_config);
                // Each distinct tax number is queried only once, even when several config entries
                // share it.
                foreach (string head_no in all_configs.Select(P => P.invoice_head_no).Distinct().ToList())
                {
                    //查询税号的发票登记情况
                    List<Dictionary<string, object>> gets = Tiger.Global.JsonTools.JavaJsonToObject<List<Dictionary<string, object>>>(NewHandler.Tools.TigerDataHelper.GetInvoiceRegister(head_no, 1).Value.JavaObjectToJson());
                    // A config entry is kept once for each matching registration row, so the same
                    // object can appear in configs more than once. SendInvoic only ever takes the
                    // first match, so this has no effect there.
                    foreach (Dictionary<string, object> row in gets)
                    {
                        // Both fields are read through the indexer, so a row without invoice_type
                        // or opt_date throws and fails the whole load. An opt_date that cannot be
                        // parsed does the same.
                        string invoice_type = row["invoice_type"].ToString();
                        DateTime dt = DateTime.Parse(row["opt_date"].ToString());
                        if (invoice_type == "82")
                        {
                            invoice_type = "49";
                        }
                        // Registration rows with no matching config entry for this tax number are
                        // ignored without logging.
                        if (!all_configs.Exists(P => P.invoice_head_no == head_no && P.invoice_type == invoice_type))
                        {
                            continue;
                        }
                        //登记有效期内才可使用该发票类型
                        if (dt > DateTime.Now)
                        {
                            // The entry added here is the first config entry with that tax number
                            // and type. Later duplicates in the option JSON are never used.
                            configs.Add(all_configs.Find(P => P.invoice_head_no == head_no && P.invoice_type == invoice_type));
                        }
                        else
                        {
                            // An expired registration is only logged. Other valid tax numbers
                            // still load, and State still becomes true.
                            GlobalHelper._Global.WriterErrorLogToDataBase("InvoiceController", "税号" + head_no + "的发票登记已过期！");
                        }
                    }
                }
                // State is true even when every registration has expired. In that case configs is
                // empty, and SendInvoic then rejects every call with the not-configured message.
                State = true;
            }
            catch (Exception ex)
            {
                // Message keeps only ex.Message; this log line is the one place the exception is
                // written when loading fails.
                GlobalHelper._Global.WriterErrorLogToDataBase("InvoiceController", "构造：" + ex.Message);
                Message = "配置发票类型和税号的对应关系失败！" + ex.Message;
                State = false;
            }
        }
        /// <summary>
        /// 开具电子发票
        /// </summary>
        /// <param name="branch_no"></param>
        /// <param name="flow_no"></param>
        /// <param name="amount"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        public static W82RetInvoic SendInvoic(string branch_no, string flow_no, decimal amount, string body, string par1, string par2, string par3)
        {
            // Declared outside the try block and filled step by step inside it. Any failure along
            // the way ends in the catch block, which logs the full exception and returns State =
            // false.
            Invoice_config_data config;
            var dic = new Dictionary<string, object>();
            List<invoice_item> items;
            try
            {
                #region state
                if (!State)
                {
                    // Every failure result uses an empty QrImage array, so callers can read the
                    // byte fields without a null check.
                    return new W82RetInvoic { State = false, Message = Message, QrImage = new byte[0], QrImageUrl = "" };
                }
                // Passes if an entry for this branch exists or the default entry with branch_no
                // "1" exists. Otherwise the call cannot go on.
                if (configs == null || configs.Count == 0 || !(configs.Exists(P => P.branch_no == branch_no) || configs.Exists(P => P.branch_no == "1")))
                {
                    return new W82RetInvoic { State = false, Message = "未配置发票类型和税号的对应关系！", QrImage = new byte[0], QrImageUrl = "" };
                }

                //优先使用本门店的配置，否则使用默认配置
                if (configs.Exists(P => P.branch_no == branch_no))
                {
                    // For example, with entries for branches "1" and "05", branch "05" gets its
                    // own entry and branch "07" falls back to "1".
                    config = configs.First(P => P.branch_no == branch_no);
                }
                else
                {
                    config = configs.First(P => P.branch_no == "1");
                }
                // These keys form the header JSON given to the external tool. They include the
                // certificate path and password from the chosen config.
                dic.Add("appid", config.appid);
                dic.Add("invoice_head_no", config.invoice_head_no);
                dic.Add("invoice_head_name", config.invoice_head_name);
                dic.Add("invoice_org_code", config.invoice_org_code);
                dic.Add("cert_file_path", config.cert_file_path);
                dic.Add("cert_file_pwd", config.cert_file_pwd);
                dic.Add("flow_no", flow_no);
                dic.Add("amount", amount);
                items = new List<invoice_item>();
                var sb = new StringBuilder();
                // Each non-empty line of body is one item with five tab-separated fields in this
                // order: item_no, source price, real price, quantity, amount. A line with fewer
                // fields throws IndexOutOfRangeException, which turns into the exception result.
                foreach (string row in body.Split('\n'))
                {
                    if (!string.IsNullOrEmpty(row))
                    {
                        string[] subs = row.Split('\t');
                        items.Add(new invoice_item
                        {
                            item_no = subs[0],
                            source_price = subs[1],
                            real_price = subs[2],
                            qty = subs[3],
                            amount = subs[4]
                        });
                        if (sb.Length > 0)
                        {
                            sb.Append(",");
                        }
                        // Builds a quoted SQL list and doubles any single quote. For example,
                        // lines starting with A01 and B'2 produce 'A01','B''2'.
                        sb.Append($@"'{subs[0].Replace("'", "''")}'");
                    }
                }

                #endregion
                // Only basPtTicket rows with dispatched = 0 are read. The computed cx column is
                // not used below.
                foreach (DataRow dr in GlobalHelper._Global.GetDBHelper().ExecuteDataSet($@"select *,(select count(*) from basPtTicket where tic_code=base.tic_code and item_no=base.item_no) cx from basPtTicket base where dispatched=0 and item_no in({sb.ToString()}) order by item_no", null).Tables[0].Rows)
                {
                    // Every item line with the same trimmed item_no gets the same details. When
                    // several rows share an item_no, the last one in item_no order wins. Items
                    // with no row keep null names and tax fields.
                    List<invoice_item> temps = items.FindAll(P => P.item_no == dr["item_no"].ToString().Trim());
                    for (int index = 0; index < temps.Count; index++)
                    {
                        temps[index].item_name = dr["item_name"].ToString().Trim();
                        temps[index].item_size = dr["item_size"].ToString().Trim();
                        temps[index].item_unit = dr["item_unit"].ToString().Trim();
                        temps[index].tax = dr["tax"].ToString().Trim();
                        temps[index].item_tax_no = dr["item_tax_no"].ToString().Trim();
                    }
                }

                // The tool takes three arguments: the config's invoice type, then the header JSON
                // and the item JSON, each Base64-encoded. Base64 keeps each JSON value a single
                // argument with no spaces or quotes.
                var process = new Process();
                process.StartInfo.FileName = @"fjfpcli";
                process.StartInfo.Arguments = string.Concat(config.invoice_type, " ", Convert.ToBase64String(Encoding.UTF8.GetBytes(dic.JavaObjectToJson())), " ", Convert.ToBase64String(Encoding.UTF8.GetBytes(items.JavaObjectToJson())));
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.RedirectStandardInput = true;
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.RedirectStandardError = true;
                process.StartInfo.CreateNoWindow = true;

                process.Start();
                // No ErrorDataReceived handler is attached. The asynchronous read only drains
                // standard error so the tool cannot block writing to it.
                process.BeginErrorReadLine();
                process.StandardInput.AutoFlush = true;
                // Only the first line of standard output is used, and it must start with "OK"
                // followed by the result JSON. WaitForExit comes after the read. Reading first
                // keeps the tool from blocking on a full output pipe.
                string json = process.StandardOutput.ReadLine();
                // Reads and discards the rest of standard output so the tool can finish writing
                // before WaitForExit.
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                process.Close();
                // Length > 2 requires at least one character after the "OK" prefix. A null or
                // empty line, meaning the tool printed nothing, falls through to the "开票失败3"
                // result.
                if (!string.IsNullOrEmpty(json) && json.Length > 2)
                {
                    if (json.Substring(0, 2) == "OK")
                    {
                        // Everything after "OK" is parsed as JSON. For example, OK{"qrcode":"…"}
                        // yields a result_data with qrcode set.
                        result_data read = JsonTools.JavaJsonToObject<result_data>(json.Substring(2));
                        if (read == null || string.IsNullOrEmpty(read.qrcode))
                        {
                            GlobalHelper._Global.WriterErrorLogToDataBase("InvoiceController", "开票失败，未生成二维码内容" + json);
                            return new W82RetInvoic { State = false, Message = "开票失败", QrImage = new byte[0], QrImageUrl = "" };
                        }
                        string barCodeSrc = "";
                        byte[] btyes = null;
                        System.Drawing.Bitmap bm = null;
                        // On success the ref arguments return the PNG-style image bytes (btyes)
                        // and the bitmap (bm) used by the TSPL branch. On failure barCodeSrc
                        // carries the error text, which is logged and returned.
                        if (!BarCodeHelper.Create2BarCode(read.qrcode, ref barCodeSrc, ref btyes, ref bm))
                        {
                            GlobalHelper._Global.WriterErrorLogToDataBase("InvoiceController",
                               "开票失败" + json + " error:" + barCodeSrc);
                            return new W82RetInvoic { State = false, Message = "开票失败" + barCodeSrc, QrImage = new byte[0], QrPrintData = new byte[0], QrImageUrl = read.qrcode };
                        }

                        // par1 selects the print format: "TSPL", "24_2", "24_b", "8_2" or "8_b".
                        // Any other value still succeeds but returns empty QrPrintData.
                        if (par1 == "TSPL")
                        {
                            int width = 0;
                            int height = 0;
                            // width is bytes per row and height is the number of rows. Both are
                            // written as four ASCII digits before the raw bitmap. For example, a
                            // 200×200 image gives the prefix "00250200".
                            byte[] esc = TSPLImage(bm, ref width, ref height);
                            List<byte> cmd1 = new List<byte>();
                            cmd1.AddRange(Encoding.GetEncoding("GB2312").GetBytes(width.ToString().PadLeft(4, '0')));
                            cmd1.AddRange(Encoding.GetEncoding("GB2312").GetBytes(height.ToString().PadLeft(4, '0')));
                            cmd1.AddRange(esc);
                            return new W82RetInvoic { State = true, Message = "开票成功", QrImage = btyes, QrPrintData = cmd1.ToArray(), QrImageUrl = read.qrcode };
                        }
                        // Each ESC branch builds a fresh image with the single-argument
                        // Create2BarCode overload. The helpers cast its result to Image and
                        // Bitmap.
                        if (par1 == "24_2") {
                            return new W82RetInvoic { State = true, Message = "开票成功", QrImage = btyes, QrPrintData = Esc24Double(BarCodeHelper.Create2BarCode(read.qrcode)), QrImageUrl = read.qrcode };
                        }
                        if (par1 == "24_b")
                        {
                            return new W82RetInvoic { State = true, Message = "开票成功", QrImage = btyes, QrPrintData = Esc24Simple(BarCodeHelper.Create2BarCode(read.qrcode)), QrImageUrl = read.qrcode };
                        }
                        if (par1 == "8_2")
                        {
                            return new W82RetInvoic { State = true, Message = "开票成功", QrImage = btyes, QrPrintData = Esc8Double(BarCodeHelper.Create2BarCode(read.qrcode)), QrImageUrl = read.qrcode };
                        }
                        if (par1 == "8_b")
                        {
                            return new W82RetInvoic { State = true, Message = "开票成功", QrImage = btyes, QrPrintData = Esc8Simple(BarCodeHelper.Create2BarCode(read.qrcode)), QrImageUrl = read.qrcode };
                        }
                        return new W82RetInvoic { State = true, Message = "开票成功", QrImage = btyes, QrPrintData = new byte[0], QrImageUrl = read.qrcode };
                    }
                    else
                    {
                        // A line that does not start with "OK" is treated as the tool's error text
                        // and returned in Message.
                        return new W82RetInvoic { State = false, Message = "开票失败" + json, QrImage = new byte[0], QrPrintData = new byte[0], QrImageUrl = "" };
                    }
                }
                return new W82RetInvoic { State = false, Message = "开票失败3", QrImage = new byte[0], QrPrintData = new byte[0], QrImageUrl = "" };
            }
            catch (Exception ex)
            {
                // Only the log gets the full stack trace through ex.ToString(); the caller sees
                // just ex.Message.
                GlobalHelper._Global.WriterErrorLogToDataBase("InvoiceController", "开票异常：" + ex.ToString());
                return new W82RetInvoic { State = false, Message = "开票异常：" + ex.Message, QrImage = new byte[0], QrPrintData = new byte[0], QrImageUrl = "" };
            }
        }


        #region 回执打印格式4合并在一起了

        /// <summary>
        /// 24针双倍像素的ESC/POS指令生成方法
        /// </summary>
        /// <param name="bmp">待转换的二维码位图对象</param>
        /// <returns>24针双倍像素的ESC/POS指令</returns>
        private static byte[] Esc24Double(object bmp)
        {
            // Output is the line-spacing command followed by one bit-image command per 24-row
            // band, each ending in a line feed. A pixel counts as black only when its red channel
            // is exactly 0.
            var escBuf = new List<byte>();
            var image = (System.Drawing.Image)bmp;
            //行距指令
            string bit = "\u001B\u0033\u0000";
            var tmpByteS = new byte[bit.Length];
            for (var f = 0; f < bit.Length; f++)
            {
                tmpByteS[f] = (byte)bit[f];
            }
            // The same three-byte buffer is reused as the column accumulator, so it must be zeroed
            // after the spacing command is copied out.
            escBuf.AddRange(tmpByteS);
            tmpByteS[0] = 0x00;
            tmpByteS[1] = 0x00;
            tmpByteS[2] = 0x00;
            //位图模式24针双倍密度
            var escBmp = new byte[] { 0x1B, 0x2A, 0x00, 0x00, 0x00 };
            escBmp[2] = 33;
            //横向位数
            escBmp[3] = (byte)(image.Width % 256);
            // nL and nH give the column count in little-endian order. For example, width 300 gives
            // nL = 44 and nH = 1.
            escBmp[4] = (byte)(image.Width / 256);
            // Height / 24 + 1 bands cover every row. For example, height 100 gives 5 bands, or 120
            // rows, and rows 100–119 are skipped by the bounds check below, so they print white.
            for (int i = 0; i < image.Height / 24 + 1; i++)
            {
                escBuf.AddRange(escBmp);
                for (int x = 0; x < image.Width; x++)
                {
                    for (int s = 0; s < 24; s++)
                    {
                        //黑色像素对应位置1
                        if (i * 24 + s < image.Height && ((System.Drawing.Bitmap)bmp).GetPixel(x, i * 24 + s).R == 0)
                        {
                            // Row s of the band sets bit 7 - (s % 8) of byte s / 8, so the top
                            // pixel is the high bit of the first byte. For example, s = 10 adds 32
                            // to byte 1.
                            tmpByteS[s / 8] += (byte)(128 >> (s % 8));
                        }
                    }
                    //添加像素的3个字节数据
                    escBuf.AddRange(tmpByteS);
                    // Reset after each column. Otherwise bits would carry into the next column,
                    // because the bytes are only ever added to.
                    tmpByteS[0] = 0x00;
                    tmpByteS[1] = 0x00;
                    tmpByteS[2] = 0x00;
                }
                //换行指令
                escBuf.AddRange(new byte[] { 0x0A });
            }
            return escBuf.ToArray();
        }

        /// <summary>
        /// 24针单倍像素的ESC/POS指令生成方法
        /// </summary>
        /// <param name="bmp">待转换的二维码位图对象</param>
        /// <returns>24针单倍像素的ESC/POS指令</returns>
        private static byte[] Esc24Simple(object bmp)
        {
            // Same layout as Esc24Double; the only difference is mode 32 in place of 33.
            var escBuf = new List<byte>();
            var image = (System.Drawing.Image)bmp;
            //行距指令
            string bit = "\u001B\u0033\u0000";
            var tmpByteS = new byte[bit.Length];
            for (var f = 0; f < bit.Length; f++)
            {
                tmpByteS[f] = (byte)bit[f];
            }
            escBuf.AddRange(tmpByteS);
            tmpByteS[0] = 0x00;
            tmpByteS[1] = 0x00;
            tmpByteS[2] = 0x00;
            //位图模式24针单倍密度
            var escBmp = new byte[] { 0x1B, 0x2A, 0x00, 0x00, 0x00 };
            escBmp[2] = 32;
            //横向位数
            escBmp[3] = (byte)(image.Width % 256);
            escBmp[4] = (byte)(image.Width / 256);
            // For example, height 48 gives 3 bands, and the third is all white.
            for (int i = 0; i < image.Height / 24 + 1; i++)
            {
                escBuf.AddRange(escBmp);
                for (int x = 0; x < image.Width; x++)
                {
                    for (int s = 0; s < 24; s++)
                    {
                        //黑色像素对应位置1
                        if (i * 24 + s < image.Height && ((System.Drawing.Bitmap)bmp).GetPixel(x, i * 24 + s).R == 0)
                        {
                            tmpByteS[s / 8] += (byte)(128 >> (s % 8));
                        }
                    }
                    //添加像素的3个字节数据
                    escBuf.AddRange(tmpByteS);
                    tmpByteS[0] = 0x00;
                    tmpByteS[1] = 0x00;
                    tmpByteS[2] = 0x00;
                }
                //换行指令
                escBuf.AddRange(new byte[] { 0x0A });
            }
            return escBuf.ToArray();
        }
        /// <summary>
        /// 8针双倍像素打印
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        private static byte[] Esc8Double(object bmp)
        {
            // Uses one data byte per column. Only tmpByteS[0] is added to the buffer, so each
            // column writes three bytes, and bytes 1 and 2 stay zero.
            var escBuf = new List<byte>();
            var image = (System.Drawing.Image)bmp;
            //行距指令
            string bit = "\u001B\u0033\u0000";
            var tmpByteS = new byte[bit.Length];
            for (var f = 0; f < bit.Length; f++)
            {
                tmpByteS[f] = (byte)bit[f];
            }
            escBuf.AddRange(tmpByteS);
            tmpByteS[0] = 0x00;
            tmpByteS[1] = 0x00;
            tmpByteS[2] = 0x00;
            //位图模式8针双倍密度
            var escBmp = new byte[] { 0x1B, 0x2A, 0x00, 0x00, 0x00 };
            escBmp[2] = 1;
            //横向位数
            escBmp[3] = (byte)(image.Width % 256);
            escBmp[4] = (byte)(image.Width / 256);

            // (Height + 7) / 8 rounds up without adding an extra band. For example, height 100
            // gives 13 bands, and the last one holds rows 96–99.
            for (int i = 0; i < (image.Height + 7) / 8; i++)
            {
                escBuf.AddRange(escBmp);
                for (int x = 0; x < image.Width; x++)
                {
                    for (int s = 0; s < 8; s++)
                    {
                        //黑色像素对应位置1
                        if (i * 8 + s < image.Height && ((System.Drawing.Bitmap)bmp).GetPixel(x, i * 8 + s).R == 0)
                        {
                            // Row s of the band sets bit 7 - s. For example, s = 0 adds 128 and s
                            // = 7 adds 1.
                            tmpByteS[0] += (byte)(128 >> s);
                        }
                    }
                    escBuf.AddRange(tmpByteS);
                    tmpByteS[0] = 0x00;
                }
                //换行指令
                escBuf.AddRange(new byte[] { 0x0A });
            }
            return escBuf.ToArray();
        }
        /// <summary>
        /// 8针像素打印
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        private static byte[] Esc8Simple(object bmp)
        {
            // Same bit layout as Esc8Double with mode 0. Here the height check is in the loop
            // condition, so rows past the bottom are never read.
            var escBuf = new List<byte>();
            var image = (System.Drawing.Image)bmp;
            //行距指令
            string bit = "\u001B\u0033\u0000";
            var tmpByteS = new byte[bit.Length];
            for (var f = 0; f < bit.Length; f++)
            {
                tmpByteS[f] = (byte)bit[f];
            }
            escBuf.AddRange(tmpByteS);
            tmpByteS[0] = 0x00;
            tmpByteS[1] = 0x00;
            tmpByteS[2] = 0x00;
            //位图模式8针单倍密度
            var escBmp = new byte[] { 0x1B, 0x2A, 0x00, 0x00, 0x00 };
            escBmp[2] = 0;
            //横向位数
            escBmp[3] = (byte)(image.Width % 256);
            escBmp[4] = (byte)(image.Width / 256);

            for (int i = 0; i < (image.Height + 7) / 8; i++)
            {
                escBuf.AddRange(escBmp);
                for (int x = 0; x < image.Width; x++)
                {
                    // Non-black pixels are skipped with continue. Only pixels whose red channel is
                    // exactly 0 set a bit.
                    for (int s = 0; s < 8 && i * 8 + s < image.Height; s++)
                    {
                        //黑色像素对应位置1
                        if (((System.Drawing.Bitmap)bmp).GetPixel(x, i * 8 + s).R != 0)
                        {
                            continue;
                        }
                        tmpByteS[0] += (byte)(128 >> s);
                    }
                    escBuf.AddRange(tmpByteS);
                    tmpByteS[0] = 0x00;
                }
                //换行指令
                escBuf.AddRange(new byte[] { 0x0A });
            }
            return escBuf.ToArray();
        }
        /// <summary>
        /// 单色转成TSC打印口可以直接用的位图字节
        /// </summary>
        /// <param name="bmp"></param>
        /// <param name="width">每行字节数</param>
        /// <param name="height">行数</param>
        /// <returns></returns>
        private static byte[] TSPLImage(object bmp, ref int width, ref int height)
        {
            // Packs each image row into Width / 8 bytes, high bit first, with 1 for a dark pixel.
            // The ref outputs tell the caller the byte width and row count for the header.
            var buf = new List<byte>();
            int x, y;
            var strHex = "";
            height = ((System.Drawing.Image)bmp).Height;
            // Integer division drops any columns beyond the last full group of eight. For example,
            // width 205 gives 25 bytes, covering 200 pixels.
            width = ((System.Drawing.Image)bmp).Width / 8;
            for (y = 0; y < ((System.Drawing.Image)bmp).Height; y++)
            {
                for (x = 0; x < ((System.Drawing.Image)bmp).Width / 8; x++)
                {
                    // Builds an eight-character binary string and parses it in base 2. For
                    // example, dark, light, light, light, light, light, light, light gives
                    // "10000000", which is 0x80.
                    strHex = "";
                    for (var a = 0; a < 8; a++)
                        strHex = strHex + px2Byte((x * 8) + a, y, bmp);
                    //convert binary to hex
                    buf.Add(Convert.ToByte(strHex, 2));
                }
            }
            return (buf.ToArray());
        }

        /// <summary>
        /// Returns 1 for a dark pixel and 0 for a light one. Coordinates outside the image return
        /// 0, so they count as light.
        /// </summary>
        private static byte px2Byte(int x, int y, object bit)
        {
            byte b;
            if (x >= ((System.Drawing.Image)bit).Width)
                return 0;
            if (y >= ((System.Drawing.Image)bit).Height)
                return 0;

            // The weights 0.299, 0.587 and 0.114 compute luma. Values below 128 count as dark; for
            // example, RGB (100, 100, 100) gives 100, so the result is 1.
            System.Drawing.Color c = ((System.Drawing.Bitmap)bit).GetPixel(x, y);
            //灰度值
            if ((int)(0.299 * c.R + 0.587 * c.G + .114 * c.B) < 128)
                b = 1;
            else
                b = 0;
            return b;
        }
        #endregion


        /// <summary>
        /// Shape of the JSON after the "OK" prefix. SendInvoic requires a non-empty qrcode and
        /// treats anything else as a failed invoice.
        /// </summary>
        public class result_data
        {
            public string qrcode { get; set; }
            public string invoicecode { get; set; }
        }

        /// <summary>
        /// Every value is a string and is sent to the external tool as JSON. The first five come
        /// from the body lines, and the rest come from basPtTicket.
        /// </summary>
        class invoice_item
        {
            public string item_no { get; set; }
            public string item_name { get; set; }
            
            public string item_size { get; set; }
            public string source_price { get; set; }
            public string real_price { get; set; }
            public string qty { get; set; }
            public string amount { get; set; }
            public string tax { get; set; }
            public string item_tax_no { get; set; }
            public string item_unit { get; set; }
        }


    }
}
