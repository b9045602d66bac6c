/*
 * Renders price-tag images for goods from a stored print template and writes each one to disk.
 * Execute fills in defaults for tag_name and page_width, then RealizeforTagname loads the template
 * header and its element rows, writes the label size, rotation and barcode flag into fields,
 * cleans up the elements, and hands off to Realize. Realize queries goods info and promotion
 * prices, draws one bitmap per goods row through PriceTag2Image, scales and flips it, saves it
 * with SaveImg and collects the results. The fields act as shared state, so getSize only works
 * after RealizeforTagname has set width and height. Execute returns either the list or any
 * exception as serialized TigerResult JSON.
 */
using Globals.Result;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Web;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    /// <summary>
    /// 条码标签据此生成图片 x29
    /// </summary>
    public class imge_tag_create_request : base_request, IRequest
    {
        /// <summary>
        /// 内容
        /// </summary>
        public string content { get; set; }
        /// <summary>
        /// 条码
        /// </summary>
        public string item_no { get; set; }
        /// <summary>
        /// Used as the search term of the goods query and as the barcode filter of the promotion
        /// query.
        /// </summary>
        public string barcode { get; set; }
        /// <summary>
        /// 门店
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// Set by RealizeforTagname from the template page size and read by getSize to derive the
        /// scale rate.
        /// </summary>
        public int width { get; set; }
        public int height { get; set; }
        /// <summary>
        /// Taken from the template's page_type column and passed to PriceTag2Image.
        /// </summary>
        public int print_rotate { get; set; }
        /// <summary>
        /// 条码模板名称
        /// </summary>
        public string tag_name { get; set; }
        /// <summary>
        /// Kept as a string because getSize compares it with "575" and "384", and RealizeforTagname
        /// appends it to the template name prefix.
        /// </summary>
        public string page_width { get; set; }

        /// <summary>
        /// 4.68 新增打印机模式字段 
        /// </summary>
        public string printer_mode { get; set; }
        /// <summary>
        /// 打印元素
        /// </summary>
        public List<PriceEle> Elss;
        /// <summary>
        /// Set from a "mw_barcode=1" entry in the template memo.
        /// </summary>
        public bool mw_barcode { get; set; }
        /// <summary>
        /// 执行请求
        /// </summary>
        /// <returns></returns>
        public string Execute()
        {
            // Any exception thrown below, including the "not found" exception from Realize,
            // becomes a failed result with ErrKey set instead of propagating.
            try
            {
                //若门店没有设置打印模板则走规则取价格标签模板
                if (string.IsNullOrEmpty(tag_name))
                    tag_name = "8026";
                if (string.IsNullOrEmpty(page_width))
                    page_width = "575";
                // Returns null when no template header or no element rows are found, which leads
                // to the "not found" result below.
                List<tmp_item_price_tag> imge = RealizeforTagname(true);
                if (imge != null)
                {
                    TigerResult<List<tmp_item_price_tag>> v = new TigerResult<List<tmp_item_price_tag>>(imge);
                    // The total carries the number of tags with page index and page count both 1,
                    // since all tags are returned at once.
                    v.Total = new Globals.Result.Total(imge.Count, 1, 1);
                    return JsonConvert.SerializeObject(v);
                }

                return JsonConvert.SerializeObject(new TigerResult<string>(false, "没有找到该条价格标签信息"));
            }
            catch (Exception er)
            {
                TigerResult<string> v = new TigerResult<string>(false, er.Message);
                v.ErrKey = "imge_tag_create_request";
                return JsonConvert.SerializeObject(v);
            }
        }

        /// <summary>
        /// 实现
        /// <param name="getimg64">是否生成base64字符串</param>
        /// </summary>
        /// <returns></returns>
        public List<tmp_item_price_tag> Realize(bool getimg64, int width_, int height_, int page_width_)
        {
            // printer_mode is only defaulted here and is not read again in this method.
            if (string.IsNullOrEmpty(printer_mode))
                printer_mode = "1";
            // Lets a caller that skips RealizeforTagname supply the elements as JSON in content
            // instead.
            if (Elss == null || Elss.Count == 0)
                Elss = JsonConvert.DeserializeObject<List<PriceEle>>(content);
            List<tmp_item_price_tag> list = new List<tmp_item_price_tag>();
            PriceTag2Image priceTagHelper = new PriceTag2Image
            {
                elss = Elss,
                print_rotate = print_rotate,//2016-09-20添加旋转
                mw_barcode = mw_barcode
            };
            //获取商品基本信息
            q_item_request query_request = new q_item_request()
            {
                accurate = "1",
                item_no = item_no,
                search = barcode,
                branch_no = branch_no,
                serial_no = serial_no,
                oper_id = oper_id,
                uuid = uuid
            };
            // Each sub-request needs its database helper set before Realize is called on it.
            query_request.SetDbHelper();
            TigerResult<DataTable> goods_info_result = query_request.Realize<DataTable>("1");

            //促销信息
            q_pm_spec_price_request query_pm_request = new q_pm_spec_price_request()
            {
                item_no = item_no,
                barcode = barcode,
                branch_no = branch_no,
                serial_no = serial_no,
                oper_id = oper_id,
                uuid = uuid
            };
            query_pm_request.SetDbHelper();
            TigerResult<DataTable> query_pm_result = query_pm_request.Realize();

            // Rebuilt for each goods row below, so PriceTag2Image only ever sees the current row
            // under "data" and, at most, one promotion row under "pm_spec".
            priceTagHelper.SourceData = new Dictionary<string, DataRow>();
            if (goods_info_result.Result && goods_info_result.Data.Rows.Count > 0)
            {
                foreach (DataRow dr in goods_info_result.Data.Rows)
                {
                    priceTagHelper.SourceData.Clear();
                    priceTagHelper.SourceData.Add("data", dr);
                    if (query_pm_result.Result)
                    {
                        // Only the first promotion row whose item_no matches the goods row is
                        // used.
                        DataRow[] pm_drs = query_pm_result.Data.Select(String.Format("item_no='{0}'", dr["item_no"].ToString()));
                        if (pm_drs.Count() > 0)
                            priceTagHelper.SourceData.Add("pm_spec", pm_drs[0]);
                    }
                    //转换成图片
                    double rate = 0;
                    // Recomputed for each row, but it depends only on fields, so every row gets
                    // the same size. For example, page_width "575" with width 151 and height 114
                    // gives rate 575/151≈3.808 and size 575×434.
                    Size p_size = getSize(out rate);
                    priceTagHelper.rate = rate;//调整比例
                    priceTagHelper.price_tag_size = new Size(p_size.Width, p_size.Height);
                    System.Drawing.Bitmap img = priceTagHelper.ToImage();
                    bool overturn = true;

                    //目前为打印前翻转  故以后用翻转后的数据
                    img = Utility.Utility.ZoomImage(img, p_size.Height, p_size.Width, overturn);
                    tmp_item_price_tag item = new tmp_item_price_tag()
                    {
                        item_no = dr["item_no"].ToString(),
                        item_name = dr["item_name"].ToString(),
                        page_width = page_width_
                    };

                    // The PNG file is always written, whether the caller asked for base64 or for
                    // the Bitmap object.
                    item.img_name = SaveImg(img);
                    if (getimg64)
                        item.img64 = Globals.TigerConver.ImageToBase64String(img);
                    else
                        item.img = img;

                    list.Add(item);

                }

            }
            else
            {
                // A failed goods query and an empty result both end here, so an empty list is
                // never returned.
                throw new Exception("未查询到商品条码信息");
            }


            return list;


        }
        /// <summary>
        /// 根据视图打印模板name realize
        /// <param name="getimg64">是否生成base64字符串</param>
        /// </summary>
        /// <returns></returns>
        public List<tmp_item_price_tag> RealizeforTagname(bool getimg64)
        {
            //根据门店加载打印模板的方法2017-01-04
            string cmds = @"select tag_name,tag_text,page_type,page,memo from part1_tag_template where tag_name like '{0}%';";
            // The second query reads the template's elements, and its aliases rename columns to
            // the PriceEle property names used by the JSON round trip below.
            cmds += @"
select type as ele_type,min_x as x,min_y as y,max_x-min_x as width,max_y-min_y as height,font as font_size,bold as font_border,autofit,font_face,font_color,extended5 as founts,point_font_size as font_name,is_centre,is_full,patch_size,patch_type,patch_x,patch_align from barcode_print_format where vlable ='{1}'";
            // Single quotes are doubled because the values are formatted straight into the SQL
            // text.
            string tag_name_sql = (tag_name ?? "").Replace("'", "''");
            // For "8026" the LIKE prefix becomes the name plus page width (for example
            // "8026575%"), while the element query still uses the bare "8026".
            if (tag_name == "8026")
            {
                //如果是数字8026 则获取当前货架位置对应的价格标签模板              
                cmds = string.Format(cmds, tag_name_sql + (page_width ?? "").Replace("'", "''"), tag_name_sql);
            }
            else
                cmds = string.Format(cmds, tag_name_sql, tag_name_sql);
            TigerResult<DataSet> ds_result = DataService.ExecuteDataSet(dbHelper, cmds, new IDbDataParameter[0]);
            // Both result sets must be non-empty; otherwise null is returned and Execute reports
            // "not found".
            if (ds_result.Result && ds_result.Data.Tables.Count >= 2 && ds_result.Data.Tables[0].Rows.Count > 0 && ds_result.Data.Tables[1].Rows.Count > 0)
            {
                // The first matching header row gives the real template name, which replaces the
                // prefix used for matching.
                tag_name = ds_result.Data.Tables[0].Rows[0]["tag_name"].ToString();//为了处理8026，因为会重新拼
                // The memo is lower-cased and split on ';'. An entry containing "mw_barcode" but
                // no '=' throws, and Execute turns that into an error result.
                string[] ss = ds_result.Data.Tables[0].Rows[0]["memo"].ToString().ToLower().Split(';');//获取特殊格式配置信息
                foreach (var item in ss)
                {
                    if (item.Contains("mw_barcode"))//标准重型打印机条码增强
                    {
                        mw_barcode = item.Split('=')[1].Trim() == "1";
                    }
                }
                string page = ds_result.Data.Tables[0].Rows[0]["page"].ToString();
                // The page value must be two integers separated by an uppercase 'X'. For
                // "400X300", width is 400*37/100+3 = 151 and height is 300*37/100+3 = 114.
                string[] sss = page.Split('X');
                width = Convert.ToInt32(sss[0]) * 37 / 100 + 3;
                height = Convert.ToInt32(sss[1]) * 37 / 100 + 3;
                print_rotate = Convert.ToInt32(ds_result.Data.Tables[0].Rows[0]["page_type"].ToString());
                // Stores the page size divided by 10 under serial_no and tag_name; "400X300" is
                // stored as Width 40, Height 30.
                PrintTemplateSizeMap.AddOrUpdate(serial_no, tag_name, new SizeMap { Height = Convert.ToInt32(sss[1]) / 10, Width = Convert.ToInt32(sss[0]) / 10 });

                //51  52 53为点线面，不支持该功能
                while (ds_result.Data.Tables[1].Select("ele_type in (51,52,53)").Count() > 0)
                {
                    ds_result.Data.Tables[1].Select("ele_type in (51,52,53)")[0].Delete();

                }
                // Commits the deletions so that the serialized table holds only the remaining
                // elements.
                ds_result.Data.Tables[1].AcceptChanges();                
                string s = JsonConvert.SerializeObject(ds_result.Data.Tables[1]);
                Elss = JsonConvert.DeserializeObject<List<PriceEle>>(s);
                // Elements whose ele_type is null or 0 keep their raw values; all others get
                // derived fields from EleHandle.
                foreach(var item in Elss)
                {
                    if (item.ele_type.HasValue && item.ele_type != 0)
                    {
                        EleHandle(item);
                    }
                }
                // The last argument is the page width divided by 10 (40 for "400X300") and becomes
                // each tag's page_width. The label size reaches getSize through the width and
                // height fields set above.
                return Realize(getimg64, width, height, Convert.ToInt32(page.Split('X')[0])/10);
            }
            return null;

        }
        /// <summary>
        /// 根据打印元素原有数据做二次处理
        /// </summary>
        /// <param name="ele"></param>
        /// <returns></returns>       
        private PriceEle EleHandle(PriceEle ele)
        {
            // Barcode, text and price-type elements (types 2 to 4) bound to a data member start
            // with empty text, so the member value replaces any design-time text.
            if (!string.IsNullOrEmpty(ele.member) && (ele.ele_type == 2 || ele.ele_type == 3 || ele.ele_type == 4))
            {
                ele.text = "";
            }
            // size and position are the "a,b" string forms of the raw numeric columns.
            ele.size = string.Format("{0},{1}", ele.width, ele.height);
            ele.position = string.Format("{0},{1}", ele.x, ele.y);
            if (ele.font_size < 0)
            {
                ele.font_size = -ele.font_size;
            }
            //打印线
            if (ele.ele_type == 6)
            {
                // For a line element, height is used as the stroke width, and the end point lies
                // width units to the right on the same y.
                ele.linewidth = (int)ele.height;
                ele.position2 = string.Format("{0},{1}", ele.x + ele.width, ele.y);
            }
            // Without a font face, font stays unset and the element keeps its other derived
            // values.
            if (string.IsNullOrEmpty(ele.founts))
                return ele;
            string bold = "";
            if (ele.font_border == "1")
                bold = ",B";
            ele.font = string.Format("{0},{1},{2}", ele.founts, ele.font_size, ele.font_border != "0", bold);
            return ele;
        }
        /// <summary>
        /// 生成图片文件
        /// </summary>
        /// <param name="img"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string SaveImg(System.Drawing.Bitmap img)
        {
            string file_name = null, dirimage = null, img1 = null;
            // The base folder is the directory of the executing assembly, or, inside a web
            // request, the folder that MapPath resolves for "../".
            file_name = System.Reflection.Assembly.GetExecutingAssembly().Location;
            if (HttpContext.Current != null)
            {
                file_name = HttpContext.Current.Server.MapPath("../");
            }
            dirimage = Path.GetDirectoryName(file_name);
            dirimage = dirimage + "\\edge";
            if (!Directory.Exists(dirimage))
            {
                Directory.CreateDirectory(dirimage);
            }
            // The trailing separator makes the prefix check match only paths inside edge itself,
            // not a sibling folder such as "edge2".
            string edge_root = Path.GetFullPath(dirimage).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            dirimage = dirimage + "\\" + serial_no;
            // Throws when serial_no resolves outside the edge folder, for example through ".."
            // segments.
            if (!Path.GetFullPath(dirimage).StartsWith(edge_root, StringComparison.OrdinalIgnoreCase))
            {
                throw new Exception("serial_no 不合法");
            }
            if (!Directory.Exists(dirimage))
            {
                Directory.CreateDirectory(dirimage);
            }
            dirimage = dirimage + "\\print_pices";
            if (!Directory.Exists(dirimage))
            {
                Directory.CreateDirectory(dirimage);
            }
            DateTime now = DateTime.Now;
            long ticks = now.Ticks;
            // The file name is the current tick count plus ".png", and only this name, not the
            // full path, is returned and stored in img_name.
            img1 = ticks.ToString() + ".png";
            img.Save(dirimage + "\\" + img1);
            return img1;
        }

        /// <summary>
        /// Returns the output pixel size and the scale factor from template units to pixels. The
        /// width is 575 or 384 for those page_width values and 500 otherwise, and the height keeps
        /// the template's aspect ratio.
        /// </summary>
        private System.Drawing.Size getSize(out double rate)
        {
            rate = 1;
            int w = 500; int h = 250;
            if (page_width == "575")
            {
                //80打印机
                w = 575;
            }
            else if (page_width == "384")
            {
                //58打印机
                w = 384;
            }

            //根据真实的门店打印模板
            rate = w * 1.0 / width;
            // Convert.ToInt32 rounds to the nearest integer, with ties going to the even value.
            h = Convert.ToInt32(rate * height);
            return new Size(w, h);
        }
        /// <summary>
        /// 打印模板价格标签行
        /// </summary>
        public class tmp_item_price_tag
        {
            /// <summary>
            /// 商品号
            /// </summary>
            public string item_no { get; set; }
            /// <summary>
            /// 商品名称
            /// </summary>
            public string item_name { get; set; }
            /// <summary>
            /// 图片
            /// </summary>
            public string img_name { get; set; }
            /// <summary>
            /// 打印机窗口宽
            /// </summary>
            public int page_width { get; set; }

            /// <summary>
            /// 图片的64位字符串
            /// </summary>
            public string img64 { get; set; }
            /// <summary>
            /// 图片
            /// </summary>
            public System.Drawing.Bitmap img { get; set; }
        }

        /// <summary>
        /// Returns the key under which this request is identified.
        /// </summary>
        public string RequestName()
        {
            return "imge_tag_create";
        }
    }
}
