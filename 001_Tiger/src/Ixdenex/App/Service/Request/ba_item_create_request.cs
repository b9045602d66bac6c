/*
 * Creates, updates or deletes item records from JSON that comes either from the itemobj property
 * or from files in an upload folder. Execute picks the source, Correcting fills in defaults and
 * generated item numbers, and DataOper joins the text from add, update or delete for each item, by
 * its state, into one SQL batch. DataOper then runs the batch and reads errKey and errMsg from the
 * first result row. SetDbHelper must run first, because getItemNo and DataOper both use dbHelper.
 * Results go back to the caller as serialized TigerResult JSON.
 */
namespace Tiger.App.Service.Request
{
    using Globals.Result;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Text;
    using Tiger.App.Service.InterFace;
    using Tiger.App.Service.Models;
    using Tiger.App.Service.Tool;
    using Tiger.App.Service.Utility;
    using Tiger.DataAccessEx;

    public class ba_item_create_request : base_request, IRequest
    {
        private string vz;
        private string wa;
        /// <summary>
        /// Only Execute sets this, through the private setter, so it reflects the
        /// GenerateItemNoType seen at the start of the latest Execute call.
        /// </summary>
        private bool wb;
        private string wc;

        public string filename
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return vz;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                vz = value;
            }
        }

        public string itemobj
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {

                return wa;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                wa = value;
            }
        }

        ///<summary>
        ///自动生成商品编号
        ///</summary>
        public bool DynamicGenerateItemNo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return wb;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set
            {
                wb = value;
            }
        }

        ///<summary>
        ///自动生成商品编号类型
        ///</summary>
        public string GenerateItemNoType
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return wc;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                wc = value;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string Execute()
        {

            string returnJson = default(string);

            // Must come before Correcting, which can call getItemNo and so needs dbHelper.
            SetDbHelper();

            // A given GenerateItemNoType turns on generated item numbers; add() refuses a
            // create without one.
            if (!string.IsNullOrEmpty(GenerateItemNoType))
            {
                DynamicGenerateItemNo = true;
            }
            else
            {
                DynamicGenerateItemNo = false;
            }

            try
            {
                // An empty itemobj switches to batch mode, where each matching file in the upload
                // folder is read as a JSON array of items.
                if (string.IsNullOrEmpty(itemobj))
                {
                    string GetPath = Tiger.App.Service.Utility.Utility.getCurrentPath(serial_no, "Upload\\BaItem\\");

                    // A null filename becomes empty, because Directory.GetFiles throws
                    // ArgumentNullException for a null search pattern.
                    if (string.IsNullOrEmpty(filename))
                    {
                        filename = "";
                    }

                    string[] xmlFile = Directory.GetFiles(GetPath, filename);
                    // Each file is sent as its own SQL batch. The first failing file ends the loop
                    // and its result is returned, so earlier files stay processed and later ones
                    // are not touched.
                    for (int i = 0; i < xmlFile.Length; i++)
                    {
                        string filepath = xmlFile[i];
                        List<ItemCreate> itemCreateList = JsonConvert.DeserializeObject<List<ItemCreate>>(File.ReadAllText(filepath));
                        Correcting(itemCreateList);
                        TigerResult<string> res = DataOper(itemCreateList);
                        if (!res.Result)
                        {
                            return JsonConvert.SerializeObject(res);
                        }

                        FileInfo file = new FileInfo(filepath);
                        // A file is moved only after its batch succeeds, and ".xml" in its name is
                        // replaced by ".error" in the new name.
                        file.MoveTo(GetPath + file.Name.Replace(".xml", ".error"));
                    }

                    // In batch mode success is reported as an empty string, not as a serialized
                    // TigerResult.
                    returnJson = "";
                }
                else
                {
                    // The single item is wrapped in a list so that both modes share the same
                    // Correcting and DataOper path.
                    List<ItemCreate> itemCreateList = new List<ItemCreate>();
                    itemCreateList.Add(JsonConvert.DeserializeObject<ItemCreate>(itemobj));
                    Correcting(itemCreateList);
                    returnJson = JsonConvert.SerializeObject(DataOper(itemCreateList));
                }
            }
            catch (Exception ex)
            {
                // Any exception from file access, JSON parsing or the database ends up here and is
                // returned as a failed result with ErrKey err_test instead of being thrown.
                Tiger.App.Service.Tool.Logs.Error("err_test", ex.Message);
                TigerResult<string> zxs = new TigerResult<string>(false, ex.Message);
                zxs.ErrKey = "err_test";
                returnJson = JsonConvert.SerializeObject(zxs);
            }

            return returnJson;
        }

        ///<summary>
        ///数据库执行操作
        ///</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private TigerResult<string> DataOper(List<ItemCreate> items)
        {
            // The text for every item is appended into one string and sent in one call, so the
            // whole list gets a single success or failure.
            StringBuilder sb = new StringBuilder();

            foreach (var item in items)
            {
                // State "0" adds, "1" updates and "-1" deletes, and any other value adds nothing.
                // Correcting has already turned an empty state into "0".
                if (item.state == "0")
                {
                    sb.Append(@add(item));
                }

                if (item.state == "1")
                {
                    sb.Append(update(item));
                }

                if (item.state == "-1")
                {
                    sb.Append(delete(item));
                }
            }

            // Only the first row of the returned table is read.
            TigerResult<DataTable> res = DataService.GetDataForSql<DataTable>(dbHelper, sb.ToString());
            if (res.Result == true)
            {
                // An empty errKey means success, and otherwise errMsg becomes the failure message.
                // A table with no rows throws on Rows[0], and Execute's catch turns that into a
                // failed result.
                if (res.Data.Rows[0]["errKey"].ToString() == "")
                {
                    return new TigerResult<string>("");
                }
                else
                {
                    return new TigerResult<string>(false, res.Data.Rows[0]["errMsg"].ToString());
                }
            }
            else
            {
                // When the query itself fails, the data layer's message and ErrKey are passed on.
                return new TigerResult<string>(false, res.ErrMessage)
                {
                    ErrKey = res.ErrKey,
                };
            }
        }

        ///<summary>
        ///拼接插入语句
        ///</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string @add(ItemCreate obj)
        {
            if (string.IsNullOrEmpty(GenerateItemNoType))
            {
                Globals.Result.TigerResult<string> res2 = new Globals.Result.TigerResult<string>(false, "ZILONGAPI缺少GenerateItemNoType 参数");
                res2.ErrKey = "err_test";
                return JsonConvert.SerializeObject(res2);
            }

            string itemNo = "";
            // With generation on, this fetches a new number even when Correcting already filled
            // one or the caller supplied one.
            if (DynamicGenerateItemNo)
            {
                obj.item_no = getItemNo(obj.class_no, obj.sup_no, obj.item_subno);
            }

            // item_subname is the first 8 characters of item_name. For example, a 12-character
            // name keeps characters 0 to 7, while a null, empty or 8-or-fewer-character name is
            // used unchanged.
            obj.item_subname = string.IsNullOrEmpty(obj.item_name) || obj.item_name.Length <= 8 ? obj.item_name : obj.item_name.Substring(0, 8);

            // The argument order decides which {n} placeholder each value fills. Here oper_id is
            // {14} and weight_flag is {15}, so reordering the list moves values into other
            // columns.
            return string.Format(itemNo, EscapeSqlValues(obj.item_no, obj.item_name, obj.item_subno, obj.item_subname, obj.class_no, obj.brand_no, obj.sup_no, obj.item_size,
                 obj.unit_no, obj.base_price, obj.in_price, obj.sale_price, obj.vip_price, obj.product_area, oper_id, obj.weight_flag, obj.grade,
                  obj.init_qty, obj.sale_type, obj.counter_no, obj.shelf_day, obj.buy_cycle, obj.arrive_cycle, obj.buy_tax, obj.sale_tax, obj.bind_flag,
                   obj.item_son_no, obj.item_son_qty, obj.flag1, obj.flag2, obj.stock_flag, obj.sub_price_flag, obj.changepx_flag, obj.branch_buy,
                    obj.other1, obj.other2, obj.num1, obj.num2, obj.num3, obj.num4, obj.num5));
        }

        ///<summary>
        ///拼接修改语句
        ///</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string update(ItemCreate obj)
        {
            // Unlike add, this list has no weight_flag, so every value from grade onward sits one
            // index lower than in add. For example, grade is {15} here but {16} in add.
            return string.Format(" ", EscapeSqlValues(obj.item_no, obj.item_name, obj.item_subno, obj.item_subname, obj.class_no, obj.brand_no, obj.sup_no, obj.item_size,
               obj.unit_no, obj.base_price, obj.in_price, obj.sale_price, obj.vip_price, obj.product_area, oper_id, obj.grade, obj.init_qty, obj.sale_type,
                obj.counter_no, obj.shelf_day, obj.buy_cycle, obj.arrive_cycle, obj.buy_tax, obj.sale_tax, obj.bind_flag, obj.item_son_no, obj.item_son_qty, obj.flag1,
                 obj.flag2, obj.stock_flag, obj.sub_price_flag, obj.changepx_flag, obj.branch_buy, obj.other1, obj.other2, obj.num1, obj.num2, obj.num3, obj.num4, obj.num5));
        }

        ///<summary>
        ///拼接删除语句
        ///</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string delete(ItemCreate obj)
        {
            // Only item_no is passed, so it can only be {0} in the format.
            return string.Format("", EscapeSqlValues(obj.item_no));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Correcting(List<ItemCreate> items)
        {
            foreach (var obj in items)
            {
                // A number is fetched only when the item has none and generation is on.
                if (string.IsNullOrEmpty(obj.item_no) && DynamicGenerateItemNo)
                {
                    obj.item_no = getItemNo(obj.class_no, obj.sup_no, obj.item_subno);
                }

                // An item with no state is treated as a new item.
                if (string.IsNullOrEmpty(obj.state))
                {
                    obj.state = "0";
                }

                if (string.IsNullOrEmpty(obj.base_price))
                {
                    obj.base_price = "0";
                }

                if (string.IsNullOrEmpty(obj.in_price))
                {
                    obj.in_price = "0";
                }

                if (string.IsNullOrEmpty(obj.sale_price))
                {
                    obj.sale_price = "0";
                }

                if (string.IsNullOrEmpty(obj.vip_price))
                {
                    obj.vip_price = "0";
                }

            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string getItemNo(string class_no, string sup_no, string item_subno)
        {
            // The class, supplier and sub-number are escaped before formatting, in that order, as
            // {0}, {1} and {2}.
            string sql = string.Format("", EscapeSqlValues(class_no, sup_no, item_subno));

            // Returns the first column of the first row. A scalar that is not a string, such as
            // DBNull or a number, becomes null through the as cast.
            return dbHelper.ExecuteScalar(sql) as string;
        }

        ///<summary>
        ///转义SQL语句中的单引号
        ///</summary>
        private static object[] EscapeSqlValues(params object[] values)
        {
            // The result keeps the length and order of the input, so placeholder indexes still
            // match.
            object[] escaped = new object[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                string text = values[i] as string;
                // Only string values change, with each ' doubled, so it's becomes it''s. Null and
                // non-string values pass through unchanged.
                escaped[i] = text != null ? text.Replace("'", "''") : values[i];
            }
            return escaped;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string RequestName()
        {
            return "ba_item_create_request";
        }
    }
}
