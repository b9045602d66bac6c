/*
 * Turns a JSON item-edit payload into one batch of SQL statements and runs it as a single
 * non-query. Execute deserializes content, checks the barcode pair, then asks update for the SQL
 * text. When branch_no is "00", update writes the changed columns into ba_item. For any other
 * branch it writes only the prices into that branch's ba_item_branch row, inserting the row first
 * if it is absent, and also copies a new sale price into pending branch price-adjustment rows.
 * Each string value passes through Escape before it is placed between quotes.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text;
using Tiger.App.Service.InterFace;

namespace Tiger.App.Service.Request
{
    public class ba_item_edit_request : base_request, IRequest
    {
        /// <summary>
        /// JSON text that is deserialized into Models.ItemCreate; branch_no "00" selects the
        /// ba_item path and any other value selects the per-branch path.
        /// </summary>
        public string content { get; set; }
        public string branch_no { get; set; }

        /// <summary>
        /// Returns a serialized TigerResult failure when the barcode check fails; otherwise returns
        /// the serialized result of ExecuteNonQuery for the whole batch. Malformed content makes
        /// DeserializeObject throw before any SQL is built.
        /// </summary>
        public string Execute()
        {
            Models.ItemCreate obj;
            string sql = "";
            obj = JsonConvert.DeserializeObject<Models.ItemCreate>(content);
            if (validataBarcode(obj.item_no, obj.item_subno) == false)
            {
                Globals.Result.TigerResult<string> result2 = new Globals.Result.TigerResult<string>(false, "条码相同，请检查");
                // nameof yields the variable name, so ErrKey is the literal "result2".
                result2.ErrKey = nameof(result2);
                return JsonConvert.SerializeObject(result2);
            }
            else
                sql = update(obj);

            // The batch can consist only of line breaks, for example a non-"00" branch edit with
            // no price fields; it is still sent.
            return JsonConvert.SerializeObject(Utility.DataService.ExecuteNonQuery(dbHelper, sql));
        }
        /// <summary>
        /// Each present field adds ",column='value'". Null or empty strings are skipped, so a
        /// column cannot be cleared to an empty value through this method.
        /// </summary>
        private string update(Models.ItemCreate obj)
        {
            StringBuilder strSql=new StringBuilder();
            string sql = "";

            if (string.IsNullOrEmpty(obj.item_name) == false)
            {
                strSql.Append(",item_name='" + Escape(obj.item_name) + "'");
            }

            if (string.IsNullOrEmpty(obj.item_subname) == false)
            {
                // Only the first 10 characters are kept; a 12-character subname loses its last 2.
                string result = obj.item_subname.Length > 10 ? obj.item_subname.Substring(0, 10) : obj.item_subname;
                strSql.Append(",item_subname='" + Escape(result) + "'");
            }

            if (string.IsNullOrEmpty(obj.item_subno) == false)
                strSql.Append(",item_subno='" + Escape(obj.item_subno) + "'");

            if (string.IsNullOrEmpty(obj.class_no) == false)
            {
                strSql.Append(",class_no='" + Escape(obj.class_no) + "'");
            }

            if (string.IsNullOrEmpty(obj.unit_no) == false)
            {
                strSql.Append(",unit_no='" + Escape(obj.unit_no) + "'");
            }

            if (string.IsNullOrEmpty(obj.weight_flag) == false)
                strSql.Append(",weight_flag='" + Escape(obj.weight_flag) + "'");

            if (string.IsNullOrEmpty(obj.item_size) == false)
                strSql.Append(",item_size='" + Escape(obj.item_size) + "'");

            if (string.IsNullOrEmpty(obj.brand_no) == false)
                strSql.Append(",brand_no='" + Escape(obj.brand_no) + "'");

            if (string.IsNullOrEmpty(obj.base_price) == false)
            {
                strSql.Append(",base_price='" + Escape(obj.base_price) + "'");
            }

            if (string.IsNullOrEmpty(obj.in_price) == false)
            {
                strSql.Append(",in_price='" + Escape(obj.in_price) + "'");
            }

            if (string.IsNullOrEmpty(obj.sale_price) == false)
            {
                strSql.Append(",sale_price='" + Escape(obj.sale_price) + "'");
            }

            if (string.IsNullOrEmpty(obj.vip_price) == false)
                strSql.Append(",vip_price='" + Escape(obj.vip_price) + "'");

            if (string.IsNullOrEmpty(obj.product_area) == false)
                strSql.Append(",product_area='" + Escape(obj.product_area) + "'");

            if (string.IsNullOrEmpty(obj.grade) == false)
                strSql.Append(",grade='" + Escape(obj.grade) + "'");

            // Numeric values are appended unquoted and unescaped. Zero and negative values are
            // left out, so init_qty, shelf_day, buy_cycle, arrive_cycle, buy_tax, sale_tax and
            // item_son_qty cannot be set to 0 here.
            if (obj.init_qty>0)
                strSql.Append(",init_qty=" + obj.init_qty + "");

            if (string.IsNullOrEmpty(obj.sale_type) == false)
                strSql.Append(",sale_type='" + Escape(obj.sale_type)+"'");

            if (string.IsNullOrEmpty(obj.counter_no) == false)
                strSql.Append(",counter_no='" + Escape(obj.counter_no) + "'");

            if (obj.shelf_day>0)
                strSql.Append(",shelf_day=" + obj.shelf_day + "");

            if (obj.buy_cycle > 0)
                strSql.Append(",buy_cycle=" + obj.buy_cycle + "");

            if (obj.arrive_cycle > 0)
                strSql.Append(",arrive_cycle=" + obj.arrive_cycle + "");

            if (string.IsNullOrEmpty(obj.sup_no) == false)
            {
                strSql.Append(",sup_no='" + Escape(obj.sup_no) + "'");
            }

            if (obj.buy_tax > 0)
                strSql.Append(",buy_tax=" + obj.buy_tax + "");

            if (obj.sale_tax > 0)
                strSql.Append(",sale_tax=" + obj.sale_tax + "");

            if (string.IsNullOrEmpty(obj.bind_flag) == false)
                strSql.Append(",bind_flag='" + Escape(obj.bind_flag) + "'");

            if (string.IsNullOrEmpty(obj.item_son_no) == false)
                strSql.Append(",item_son_no='" + Escape(obj.item_son_no) + "'");

            if (obj.item_son_qty>0)
                strSql.Append(",item_son_qty=" + obj.item_son_qty + "");

            // These flag fields map to differently named columns: flag1 to use_flag, flag2 to
            // eco_flag, stock_flag to is_stock and sub_price_flag to can_sub_price.
            if (string.IsNullOrEmpty(obj.flag1) == false)
                strSql.Append(",use_flag='" + Escape(obj.flag1) + "'");

            if (string.IsNullOrEmpty(obj.flag2) == false)
                strSql.Append(",eco_flag='" + Escape(obj.flag2) + "'");

            if (string.IsNullOrEmpty(obj.stock_flag) == false)
                strSql.Append(",is_stock='" + Escape(obj.stock_flag) + "'");

            if (string.IsNullOrEmpty(obj.sub_price_flag) == false)
                strSql.Append(",can_sub_price='" + Escape(obj.sub_price_flag) + "'");

            if (string.IsNullOrEmpty(obj.changepx_flag) == false)
                strSql.Append(",changepx_flag='" + Escape(obj.changepx_flag) + "'");

            if (string.IsNullOrEmpty(obj.branch_buy) == false)
                strSql.Append(",branch_buy='" + Escape(obj.branch_buy) + "'");

            if (string.IsNullOrEmpty(obj.other1) == false)
                strSql.Append(",other1='" + Escape(obj.other1) + "'");

            if (string.IsNullOrEmpty(obj.other2) == false)
                strSql.Append(",other2='" + Escape(obj.other2) + "'");
            
            // num1 to num5 use >= 0, so zero is written and only negative values are skipped.
            if (obj.num1>=0)
                strSql.Append(",num1=" + obj.num1 + "");

            if (obj.num2 >= 0)
                strSql.Append(",num2=" + obj.num2 + "");

            if (obj.num3 >= 0)
                strSql.Append(",num3=" + obj.num3 + "");

            if (obj.num4 >= 0)
                strSql.Append(",num4=" + obj.num4 + "");

            if (obj.num5>=0)
                strSql.Append(",num5=" + obj.num5 + "");

            // Substring(1) drops the leading comma, so ",item_name='Cola',sale_price='3.5'"
            // becomes "item_name='Cola',sale_price='3.5'". For branches other than "00", these
            // ba_item changes are built but discarded.
            if (strSql.Length > 0)
            {
                string str = strSql.ToString();

                if (branch_no == "00")
                    sql += "update ba_item set " + str.Substring(1)
					+ ",comal_modified_time=getdate(),modify_oper_id='" + Escape(oper_id) + "'"
					+ " where item_no='" + Escape(obj.item_no) + "'";
            }

            string branch_sql = "";
            // This path runs only when at least one of the four prices is present. That guarantees
            // branchSql is non-empty, so the Substring(1) call below has a comma to drop.
            if (branch_no != "00"
                && (string.IsNullOrEmpty(obj.sale_price) == false || string.IsNullOrEmpty(obj.in_price) == false
                    || string.IsNullOrEmpty(obj.vip_price) == false || string.IsNullOrEmpty(obj.base_price) == false))
            {
                // {0} and {1} each appear twice, so the insert creates the item/branch pair only
                // when it is missing. The update that follows then always has a row to change.
                branch_sql = string.Format("if not exists(select 1 from ba_item_branch where item_no='{0}' and branch_no='{1}') insert into ba_item_branch(item_no,branch_no) values('{0}','{1}')",
                    Escape(obj.item_no), Escape(branch_no));

                StringBuilder branchSql = new StringBuilder();

                if (string.IsNullOrEmpty(obj.base_price) == false)
                    branchSql.Append(",base_price='" + Escape(obj.base_price) + "'");

                if (string.IsNullOrEmpty(obj.in_price) == false)
                    branchSql.Append(",in_price='" + Escape(obj.in_price) + "'");

                if (string.IsNullOrEmpty(obj.sale_price) == false)
                    branchSql.Append(",sale_price='" + Escape(obj.sale_price) + "'");

                if (string.IsNullOrEmpty(obj.vip_price) == false)
                    branchSql.Append(",vip_price='" + Escape(obj.vip_price) + "'");

                // The insert and the update are separated by a line break and travel in the same
                // batch.
                branch_sql += "\r\n";
                branch_sql += "update ba_item_branch set " + branchSql.ToString().Substring(1)
                    + ",comal_modified_time=getdate(),modify_oper_id='" + Escape(oper_id) + "'"
                    + " where item_no='" + Escape(obj.item_no) + "' and branch_no='" + Escape(branch_no) + "'";
            }

            // A new sale price is also copied into ba_item_branch_sale_px rows for this item and
            // branch whose use_flag is 'Y' and whose note in ba_item_sale_px_note has verify_flag
            // 'N'; other rows keep their price.
            if (branch_no != "00" && string.IsNullOrEmpty(obj.sale_price) == false)
                branch_sql += "\r\n" + EditbranchSalePriceSql(Escape(obj.item_no), Escape(branch_no), Escape(obj.sale_price));// 门店调价单的同步门店商品表

            // The ba_item statement comes first. For branch "00" branch_sql is empty, and for
            // other branches sql is empty, so only one side contributes statements.
            return sql + "\r\n" + branch_sql + "\r\n";
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside its quoted SQL literal; for example
        /// O'Brien becomes O''Brien. Null is returned unchanged.
        /// </summary>
        private static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private bool validataBarcode(string item_no, string item_subno)
        {
            if (string.IsNullOrEmpty(item_subno)) return true;

            return true;
        }
        //纠正输入数据
        private void Correcting(Models.ItemCreate obj)
        {
            if(string.IsNullOrEmpty( obj.state))
                obj.state = "";

            if (string.IsNullOrEmpty(obj.base_price))
                obj.base_price = "";

            if (string.IsNullOrEmpty(obj.in_price))
                obj.in_price = "";

            if(string.IsNullOrEmpty( obj.sale_price))
                obj.sale_price = "";

            if (string.IsNullOrEmpty(obj.vip_price))
                obj.vip_price = "";
        }

        /// <summary>
        /// Callers pass values that are already escaped, because string.Format inserts them
        /// verbatim into the quoted literals.
        /// </summary>
        private string EditbranchSalePriceSql(string item_no,string branch_no,string new_px)
        {
            return string.Format(@" update ba_item_branch_sale_px set new_px='{2}',comal_modified_time=getdate() where item_no='{0}' and branch_no='{1}' and ( (select verify_flag from ba_item_sale_px_note where note_no=ba_item_branch_sale_px.note_no)='N') and use_flag='Y'", item_no, branch_no, new_px);
        }

        /// <summary>
        /// Returns the class name as a fixed string.
        /// </summary>
        public string RequestName()
        {
            return "ba_item_edit_request";
        }
    }
}
