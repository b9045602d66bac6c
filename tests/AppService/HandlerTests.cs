using System;
using System.Drawing;
using System.IO;
using Newtonsoft.Json.Linq;
using Tiger.App.Service.Request;
using Xunit;

namespace Tests.AppService
{
    /// <summary>One rule of each group of handlers, reached through ClientService.</summary>
    public class HandlerTests
    {
        private static JObject Call(string name, string fields, out RecordingDbHelper db)
        {
            var service = AppServiceFixture.Service(out db);
            string json = "{\"serial_no\":\"S1\",\"oper_id\":\"u1\",\"uuid\":\"" + AppServiceFixture.LoggedIn() + "\"" + (fields.Length > 0 ? "," + fields : "") + "}";
            return JObject.Parse(service.Get(name, json));
        }

        [Fact]
        public void Brand_search_is_quoted_into_the_filter()
        {
            Call("ba_brand", "\"search\":\"O'Neil\"", out var db);
            Assert.Contains(db.Commands, c => c.Contains("ba_brand.brand_name like '%O''Neil%'"));
        }

        [Fact]
        public void Branch_sale_price_must_be_positive_and_goes_to_the_procedure()
        {
            var refused = Call("ba_item_edit_price", "\"item_no\":\"I1\",\"branch_no\":\"B1\",\"sale_price\":0", out var db0);
            Assert.Equal("aloha_t5_check_input_0", (string)refused["ErrKey"]);
            Assert.DoesNotContain(db0.Commands, c => c.Contains("t100_ba_item_edit_price"));

            Call("ba_item_edit_price", "\"item_no\":\"I1\",\"branch_no\":\"B1\",\"sale_price\":9.5", out var db);
            Assert.Contains(db.Commands, c => c.Contains("exec dbo.[t100_ba_item_edit_price] @item_no,@branch_no,@new_px"));
            Assert.Equal(9.5m, db.Param("new_px"));
        }

        [Fact]
        public void Purchase_approval_quotes_the_sheet_number()
        {
            Call("po_purOrder_approve", "\"sheet_no\":\"PO'1\",\"approve_id\":\"boss\"", out var db);
            Assert.Contains("exec sp_po_purOrder_approve 'PO''1','boss'", db.Commands);
        }

        [Fact]
        public void Warehouse_apply_list_without_branch_filters_branch_1900()
        {
            Call("wh_apply_master", "", out var db);
            Assert.Contains(db.Commands, c => c.Contains("output_b='1900'"));
        }

        [Fact]
        public void First_pick_writes_numeric_quantities_and_resets_the_sync_flags()
        {
            Call("ta_pick_update", "\"sheet_no\":\"T1\",\"item_no\":\"I1 \",\"flow_id\":\"F1\",\"pick_qty\":\"5\",\"pick_pack\":\"x\"", out var db);
            string sql = Assert.Single(db.Commands, c => c.Contains("TA_PICK_DTL"));
            Assert.Contains("PICK_QTY = 5,PICK_PACK = NULL where FLOW_ID = 'F1'", sql);
            Assert.Contains("UPDATE_WMS_FLG_1 = 0", sql);
            Assert.Contains("ITEM_NO = 'I1'", sql);
        }

        [Fact]
        public void Pos_sale_is_numbered_per_branch_and_terminal_and_wechat_is_stored_as_VX()
        {
            string order = "{\\\"branch_no\\\":\\\"B1\\\",\\\"terminal\\\":\\\"T2\\\",\\\"sale_no\\\":\\\"s1\\\",\\\"total_amt\\\":6," +
                "\\\"details\\\":[{\\\"item_no\\\":\\\"I1\\\",\\\"price\\\":2,\\\"order_qty\\\":3}]," +
                "\\\"payment\\\":{\\\"pay_way\\\":\\\"WX\\\",\\\"amount\\\":6,\\\"trade_no\\\":\\\"W1\\\"}}";
            var answer = Call("pos_sale_entry", "\"sheetdata\":\"" + order + "\"", out var db);
            string flowNo = "B1T2" + DateTime.Now.ToString("yyyyMMdd") + "0001";
            Assert.Equal(flowNo, (string)answer["Data"]);
            string sql = Assert.Single(db.Commands, c => c.Contains("insert into sale_flow"));
            Assert.Contains("values('1','" + flowNo + "','B1','I1','2','2','3','6'", sql);
            Assert.Contains("'" + flowNo + "','6','B1','VX'", sql);
        }

        [Fact]
        public void Stocktake_lines_are_added_changed_and_deleted_under_the_sheet_number()
        {
            string sheet = "[{\\\"sheet_no\\\":\\\"PD1\\\",\\\"terminal\\\":\\\"T2\\\",\\\"Details\\\":[" +
                "{\\\"item_no\\\":\\\"I1\\\",\\\"real_qty\\\":\\\"3\\\"},{\\\"item_no\\\":\\\"I2\\\",\\\"real_qty\\\":\\\"4\\\",\\\"state\\\":\\\"U\\\"},{\\\"item_no\\\":\\\"I3\\\",\\\"state\\\":\\\"D\\\"}]}]";
            Call("Import_pdj_data", "\"branch_no\":\"B1\",\"content\":\"" + sheet + "\"", out var db);
            string sql = Assert.Single(db.Commands, c => c.Contains("t_pd_jgd_flow"));
            Assert.Contains("('I1','B1','T2','PD1','3'", sql);
            Assert.Contains("where flow_no='PD1' and item_no='I2' and branch_no='B1' and machine_no ='T2'", sql);
            Assert.Contains("flow_no='PD1' and item_no='I3' and branch_no='B1' and machine_no ='T2'", sql);
        }

        [Fact]
        public void Realtime_stock_of_several_items_sends_the_item_list()
        {
            Call("q_item_realtime_stock", "\"branch_no\":\"B1\",\"query_type\":\"item_no\",\"search\":\"I1,I2,I1\"", out var db);
            Assert.Contains("exec s_get_pos_stock_data 'rt', 'item_no', 'B1', '', ' ''I1'',''I2'' '", db.Commands);
        }

        [Fact]
        public void Allocation_detail_sends_its_quantity_and_in_price()
        {
            string data = "{\\\"branch_no\\\":\\\"B1\\\",\\\"branch_no_in\\\":\\\"B2\\\",\\\"details\\\":[{\\\"item_no\\\":\\\"I1\\\",\\\"qty\\\":3,\\\"wa_out_price\\\":2,\\\"wa_in_price\\\":1.5,\\\"wa_price\\\":2.5}]}";
            Call("wh_allocate_create", "\"jsondata\":\"" + data + "\"", out var db);
            Assert.Contains(db.Commands, c => c.Contains("@qty=3,@wa_out_price=2,@wa_in_price=1.5,@wa_qty=3,@wa_amt=6,"));
        }

        [Fact]
        public void Branch_item_edit_also_updates_the_pending_sale_price_rows()
        {
            Call("ba_item_edit", "\"branch_no\":\"B1\",\"content\":\"{\\\"item_no\\\":\\\"I1\\\",\\\"sale_price\\\":\\\"9.5\\\"}\"", out var db);
            Assert.Contains(db.Commands, c => c.Contains("update ba_item_branch_sale_px set new_px='9.5',comal_modified_time=getdate() where item_no='I1' and branch_no='B1'"));
        }

        [Fact]
        public void Pos_sale_file_is_moved_to_its_cached_name_once_saved()
        {
            string dir = Tiger.App.Service.Utility.Utility.getCurrentPath("S1", "temp") + "data";
            Directory.CreateDirectory(dir);
            string order = "[{\"branch_no\":\"B1\",\"terminal\":\"T2\",\"sale_no\":\"s1\",\"total_amt\":6," +
                "\"details\":[{\"item_no\":\"I1\",\"price\":2,\"order_qty\":3}],\"payment\":{\"pay_way\":\"WX\",\"amount\":6,\"trade_no\":\"W1\"}}]";
            File.WriteAllText(dir + "\\p1_LastData.json", order);
            File.Delete(dir + "\\p1_CachedData.json");
            var answer = Call("pos_sale_entry", "\"filename\":\"p1_LastData.json\"", out var db);
            Assert.True((bool)answer["Result"], answer.ToString());
            Assert.False(File.Exists(dir + "\\p1_LastData.json"));
            Assert.True(File.Exists(dir + "\\p1_CachedData.json"));
        }

        [Fact]
        public void Item_number_check_refuses_an_approved_number()
        {
            var service = AppServiceFixture.Service(out var db);
            var found = new System.Data.DataTable();
            found.Columns.Add("x", typeof(int));
            found.Rows.Add(1);
            db.Tables["from tbitem"] = found;
            string json = "{\"serial_no\":\"S1\",\"oper_id\":\"u1\",\"uuid\":\"" + AppServiceFixture.LoggedIn() + "\",\"aciton\":\"query\",\"item_no\":\"I1\"}";
            var answer = JObject.Parse(service.Get("q_item_validate", json));
            Assert.False((bool)answer["Result"]);
        }

        [Fact]
        public void Clock_in_saves_the_operator_as_a_parameter()
        {
            var answer = Call("user_clock", "\"address\":\"Main st\",\"longitude\":\"1\",\"latitude\":\"2\"", out var db);
            Assert.True((bool)answer["Result"]);
            Assert.Contains(db.Commands, c => c.StartsWith("insert into [clock]("));
            Assert.Equal("u1", db.Param("oper_id"));
            Assert.Equal("Main st", db.Param("address"));
        }

        [Fact]
        public void Clearing_the_cache_removes_the_downloaded_data_files()
        {
            string dir = Tiger.App.Service.Utility.Utility.getCurrentPath("S1", "tmsconline");
            string file = dir + "\\old.json";
            File.WriteAllText(file, "[]");
            var answer = Call("sys_clear_cache", "", out var db);
            Assert.True((bool)answer["Result"]);
            Assert.False(File.Exists(file));

            // A data folder that cannot be opened (a file stands in its place) is reported as a failure.
            string day = Tiger.App.Service.Utility.Utility.getCurrentPath("S1", "") + "\\tmscdayonline";
            Directory.Delete(day, true);
            File.WriteAllText(day, "");
            try
            {
                Assert.False((bool)Call("sys_clear_cache", "", out db)["Result"]);
            }
            finally
            {
                File.Delete(day);
            }
        }

        [Fact]
        public void Bitmap_becomes_esc_star_24_dot_bands()
        {
            using (var bmp = new Bitmap(2, 2))
            {
                bmp.SetPixel(0, 0, Color.Black); bmp.SetPixel(0, 1, Color.Black);
                bmp.SetPixel(1, 0, Color.White); bmp.SetPixel(1, 1, Color.White);
                var command = new print_image_request().PrintPic(bmp);
                Assert.Equal("27,64", command.commands[0]);
                Assert.Equal("27,51,0", command.commands[1]);
                Assert.Equal("27,42,33,2,0,192,0,0,0,0,0,10", command.commands[2]);
            }
        }

        [Fact]
        public void Price_tag_draws_its_line_element_and_turns_with_print_rotate()
        {
            var tag = new Tiger.App.Service.Tool.PriceTag2Image();
            tag.price_tag_size = new Size(40, 20);
            tag.elss = new System.Collections.Generic.List<Tiger.App.Service.Tool.PriceEle>
            {
                new Tiger.App.Service.Tool.PriceEle { display = "1", ele_type = 6, linewidth = 2, position = "{x=0,y=10}", position2 = "{x=39,y=10}" }
            };
            using (var img = tag.ToImage())
            {
                Assert.Equal(0, img.GetPixel(20, 10).R);
                Assert.Equal(255, img.GetPixel(20, 2).R);
            }
            tag.print_rotate = 90;
            using (var turned = tag.ToImage())
            {
                Assert.Equal(new Size(20, 40), turned.Size);
            }
        }
    }
}
