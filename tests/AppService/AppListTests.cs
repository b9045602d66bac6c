using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tiger.MiddleWare.Service;
using Xunit;

namespace Tests.AppService
{
    /// <summary>Paged lists and downloads, posted to the app service's AppExecute as the app sends them.</summary>
    public class AppListTests
    {
        private static JObject Post(string opeType, string serial, string fields, RecordingDbHelper db, DataTable rows, int count)
        {
            var total = new DataTable();
            total.Columns.Add("total_count", typeof(int));
            total.Rows.Add(count);
            db.Tables["select count(1)"] = total;
            db.Tables["select top"] = rows;
            string data = "{\"serial_no\":\"" + serial + "\",\"oper_id\":\"u1\",\"uuid\":\"" + AppServiceFixture.LoggedIn() + "\"," + fields + "}";
            string body = JsonConvert.SerializeObject(new { OpeType = opeType, OtherData = data });
            return JObject.Parse(new TigerAppService().AppExecute(new MemoryStream(Encoding.UTF8.GetBytes(body))));
        }

        /// <summary>Runs the test as a new client of the recording database, then removes the client's folder.</summary>
        private static void AsNewClient(Action<RecordingDbHelper, string> test)
        {
            AppServiceFixture.Service(out var db);
            string serial = "S" + Guid.NewGuid().ToString("N");
            try
            {
                test(db, serial);
            }
            finally
            {
                Directory.Delete(Tiger.App.Service.Utility.Utility.getCurrentPath(serial, ""), true);
            }
        }

        private static DataTable Rows(params string[] columns)
        {
            var table = new DataTable();
            foreach (string c in columns) table.Columns.Add(c);
            table.Rows.Add(columns.Select(c => (object)(c + "_1")).ToArray());
            return table;
        }

        /// <summary>The text is one T-SQL statement, a select, that SQL Server parses.</summary>
        private static void AssertOneSelect(string sql)
        {
            IList<ParseError> errors;
            var script = (TSqlScript)new TSql160Parser(true).Parse(new StringReader(sql), out errors);
            Assert.True(errors.Count == 0, sql + "\n" + string.Join("\n", errors.Select(e => e.Message)));
            Assert.IsAssignableFrom<SelectStatement>(Assert.Single(Assert.Single(script.Batches).Statements));
        }

        [Theory]
        // a table, its where with the keyword, the star in the order's place and the order among the conditions
        [InlineData("q_item", "\"branch_no\":\"001\",\"item_no\":\"I1\",\"page\":2", "\"TotalCount\":45,\"TotalPage\":3",
            "select top 20 * from sql001 where 1=1  and article_bar.item_no LIKE 'I1%' and item_no not in (select top 20 item_no from sql001 where 1=1  and article_bar.item_no LIKE 'I1%' order by price_date desc) order by price_date desc")]
        // a table, its from and where, columns, an order with its keyword, a key
        [InlineData("ba_brand", "\"brand_no\":\"B1\",\"page\":2", "\"TotalCount\":45,\"TotalPage\":3",
            "select top 20 id,brand_no,brand_name,cons_spell,admin,remark from ba_brand where 1=1  AND (ba_brand.brand_no = 'B1') and id not in (select top 20 id from ba_brand where 1=1  AND (ba_brand.brand_no = 'B1') ORDER BY id DESC) ORDER BY id DESC")]
        // a table, a bare where and a bare order
        [InlineData("wh_apply_master", "\"flow_ids\":\"\",\"page\":2", "\"TotalCount\":45,\"TotalPage\":3",
            "select top 20 * from wh_apply_master where 1=1 AND output_b='1900' and sheet_no not in (select top 20 sheet_no from wh_apply_master where 1=1 AND output_b='1900' order by sheet_no DESC) order by sheet_no DESC")]
        // a table, an and-where, the order before the star, no key: the row number is the page's key;
        // the branch rows of the page are read unpaged
        [InlineData("wh_apply_item", "\"approve\":\"false\",\"search\":\"I\",\"page\":2", "\"TotalCount\":45,\"TotalPage\":3",
            "select top 20 * from (select row_number() over(order by approve_date,item_no) row_key,* from erp_wh_apply_item_view where QTY<>0 and STOCK_QTY<>0  and item_no Like '%I%') t where row_key not in (select top 20 row_key from (select row_number() over(order by approve_date,item_no) row_key,* from erp_wh_apply_item_view where QTY<>0 and STOCK_QTY<>0  and item_no Like '%I%') t order by row_key) order by row_key",
            "select  * from erp_wh_apply_branch_view where (1=2 or (item_no='item_no_1' and approve_date='approve_date_1'))")]
        // a select with its own where, an and-where, the order before an empty column list
        [InlineData("allot_branch_item", "\"complete\":\"0\"", "\"TotalCount\":45,\"TotalPage\":3",
            "select top 20 * from (select row_number() over(order by item.dbvalue asc , a.dirty desc) row_key,isnull(a.cstm_no,'') cstm_no,",
            "left join customer as cus on cus.no = a.cstm_no where 1=1 and qty != 0) t order by row_key")]
        // a select, a where with the keyword, an order with it, a database in the key's place
        [InlineData("user_clock_query", "\"page\":2", "\"TotalCount\":45,\"TotalPage\":3",
            "select top 20 * from (select row_number() over(order by reg_date desc,reg_time desc) row_key,[oper_id],[latitude],[longitude],[address],[remark],[reg_date],[reg_time],[uuid] from clock where 1=1 and oper_id='u1') t where row_key not in (select top 20 row_key from")]
        // a select with joins, a where with the keyword, the count SQL in the key's place
        [InlineData("ba_cust", "\"cust_no\":\"C1\"", "\"TotalCount\":45,\"TotalPage\":3",
            "select top 20 * from (select row_number() over(order by (select 0)) row_key,card_id,cust_no,cust_name,mobile,startdate,contr_level,areas_name,phone,address,discount_value,score,money,deposit from ba_cust a LEFT JOIN ba_areas b  ON a.areas_code = b.areas_Code where cust_no ='C1') t order by row_key")]
        // a search and a customer number go into one where
        [InlineData("ba_cust", "\"search\":\"A\",\"cust_no\":\"C1\"", "\"TotalCount\":45,\"TotalPage\":3",
            "where (cust_name like '%A%' or mobile like '%A%' or card_id like '%A%') and cust_no ='C1') t order by row_key")]
        // the select with its where in the second place, the order with its keyword
        [InlineData("ta_pick_query", "\"branch_no\":\"B1\"", "\"TotalCount\":45,\"TotalPage\":3",
            "select top 20 * from (select row_number() over(ORDER BY retail_no,create_time DESC) row_key,* from ta_pick_site where ISNULL(spilt_flag,'')  = ''  AND is_end = '1' AND int_in_branch_no = 'B1' and item_branch=1) t order by row_key")]
        // a grouped select: its where, then its GROUP BY/HAVING, numbered in the order of its grouped columns;
        // the caller's columns are read from the numbered rows and the total counts the groups
        [InlineData("select_item", "\"branch_no\":\"001\",\"class_no\":\"\",\"search\":\"I1\",\"page\":2", "\"TotalCount\":45,\"TotalPage\":3",
            "select top 20 WH_NO,ITEMNO,OLD_ITEMNO,", "from (select row_number() over(order by A.ITEMNO, A.MEASURES, A.VIRTUAL_ITEM_MARK, A.TAX_TYPE, A.SPECIAL_PRICE_MARK, A.BRANCH_NO) row_key,'' AS WH_NO,",
            "from POS_BARCODE A WITH (NOLOCK) where A.BRANCH_NO = '001' GROUP BY A.ITEMNO, A.MEASURES, A.VIRTUAL_ITEM_MARK, A.TAX_TYPE, A.SPECIAL_PRICE_MARK, A.BRANCH_NO Having (A.ITEMNO = 'I1' OR MIN(A.BARCODE) LIKE '%I1%')) t where row_key not in",
            "select count(1) as total_count from (select row_number()")]
        // a select, then its column list in the where's place; ordered by its key
        [InlineData("down_ba_unit", "\"filters\":\"\"", "\"allow_updates\":true",
            "select top 10000 s.serial_no,s.corp_id,fc.corp_cd,s.location_id,l.location_cd,l.location_name from ba_unit_cn_qty s",
            "ba_unit u ON b.unit_id = u.unit_id order by last_modified")]
        public void Paged_list_sends_one_select_and_answers_its_rows_with_the_total(string opeType, string fields, string total, params string[] sql)
        {
            AsNewClient((db, serial) =>
            {
                var answer = Post(opeType, serial, fields, db, Rows("item_no", "sheet_no", "branch_no", "approve_date", "last_modified"), 45);

                Assert.True((bool)answer["Result"], answer.ToString());
                Assert.Contains(total, answer.ToString(Formatting.None));
                if (answer["Data"] is JArray data) Assert.Single(data);
                foreach (string part in sql) Assert.Contains(Regex.Replace(part, @"\s+", " "), Regex.Replace(db.All, @"\s+", " "));
                string page = Assert.Single(db.Commands, c => c.StartsWith("select top"));
                AssertOneSelect(page);
                AssertOneSelect(Assert.Single(db.Commands, c => c.StartsWith("select count(1)")));
            });
        }

        [Fact]
        public void Item_query_selects_its_own_list_from_its_from_and_where_keyed_by_item_no()
        {
            AsNewClient((db, serial) =>
            {
                var rows = Rows("item_no", "dept3");
                rows.Columns.Add("promo_amt", typeof(decimal));
                rows.Rows[0]["promo_amt"] = 9.5m;
                var answer = Post("ba_item", serial, "\"item_no\":\"I1\",\"page\":2", db, rows, 45);

                Assert.True((bool)answer["Result"], answer.ToString());
                Assert.Equal(9.5m, (decimal)answer["Data"][0]["promo_amt"]);
                Assert.Equal("dept3_1", (string)answer["Data"][0]["dept3"]);
                string page = Assert.Single(db.Commands, c => c.StartsWith("select top"));
                Assert.StartsWith("select top 20 item.item_no,item.plu_no,", page);
                Assert.Contains("at03.attri_name as dept3,file_name,item.use_qty as qty from ba_item item left join ba_attri at03", page);
                Assert.Contains("and item_no not in (select top 20 item_no from ba_item item", page);
                Assert.EndsWith("order by item_no", page);
                AssertOneSelect(page);
                AssertOneSelect(Assert.Single(db.Commands, c => c.StartsWith("select count(1)")));
            });
        }

        [Fact]
        public void Apply_item_without_purchases_counts_zero_purchased()
        {
            AsNewClient((db, serial) =>
            {
                var none = new DataTable();
                none.Columns.Add("wait_purch_qty", typeof(decimal));
                none.Rows.Add(DBNull.Value);
                db.Tables["erp_pur_item_view"] = none;
                var answer = Post("wh_apply_item", serial, "\"approve\":\"true\"", db, Rows("item_no", "approve_date"), 1);

                Assert.True((bool)answer["Result"], answer.ToString());
                Assert.Equal(0m, (decimal)answer["Data"][0]["wait_purch_qty"]);
            });
        }

        private static List<string> Packed(string serial, string folder, JObject answer)
        {
            Assert.True((bool)answer["Result"], answer.ToString());
            Assert.True((bool)answer["Data"]["allow_updates"], answer.ToString());
            string zip = Tiger.App.Service.Utility.Utility.getCurrentPath(serial, "WRITE_KEY_PLACEHOLDER" + folder) + "\\" + (string)answer["Data"]["filename"];
            using (var archive = ZipFile.OpenRead(zip))
                return archive.Entries.Select(e => new StreamReader(e.Open()).ReadToEnd()).ToList();
        }

        [Fact]
        public void Class_item_download_packs_each_class_page_the_database_returns()
        {
            AsNewClient((db, serial) =>
            {
                db.Tables["cls_item_save"] = Rows("item_no", "item_name");
                var answer = Post("down_cls_item", serial, "\"branch_no\":\"B1\"", db, Rows("class_name"), 1);

                Assert.Equal("DownLoad\\B1\\check\\", (string)answer["Data"]["key"]);
                Assert.Contains("_B1_cls_item_save 'class_name_1';'class_name_1';", db.Commands);
                var pages = Packed(serial, "\\DownLoad\\B1", answer);
                Assert.Contains(pages, p => p.Contains("\"item_name\":\"item_name_1\""));
                Assert.Contains(pages, p => p.Contains("class_name_1"));
            });
        }

        [Fact]
        public void Supplier_download_packs_the_suppliers_the_database_returns()
        {
            AsNewClient((db, serial) =>
            {
                db.Tables["from ba_sup"] = Rows("sup_no", "sup_name");
                var answer = Post("down_ba_sup", serial, "\"version\":\"\"", db, new DataTable(), 0);

                Assert.Equal("{\"text\":\"sup_name_1\",\"value\":\"sup_no_1\"}", Assert.Single(Packed(serial, "", answer)).Trim('[', ']'));
            });
        }

        [Fact]
        public void Class_download_packs_the_classes_the_database_returns()
        {
            AsNewClient((db, serial) =>
            {
                var answer = Post("down_ba_cls", serial, "\"version\":\"\"", db, Rows("cls_no", "cls_name", "FRWCSJ"), 1);

                var pages = Packed(serial, "", answer);
                Assert.Equal("ba_cls", (string)answer["Data"]["key"]);
                Assert.Contains("select top 10000 rowid, * from ba_cls where deleted=0 order by FRWCSJ asc", db.Commands);
                Assert.Contains("select count(1) as total_count from ba_cls where deleted=0", db.Commands);
                Assert.Contains(pages, p => p.Contains("\"cls_name\":\"cls_name_1\""));
                Assert.Contains(pages, p => p.Contains("FRWCSJ_1"));
            });
        }
    }
}
