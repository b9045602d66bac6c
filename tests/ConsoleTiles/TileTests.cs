using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.MiddleWare.UI.Action;
using Tiger.MiddleWare.UI.OpenedFunctionCheck;
using Xunit;

namespace Tests.ConsoleTiles
{
    /// <summary>
    /// The function tiles of the settings window, as FrmSvrSetting's designer places them: open
    /// (the tab in FrmOpenOption), close (Yes/No, then the helper), test (FrmFunctionTest). There
    /// is no SQL Server here, so the screens load empty and every save reports the failure.
    /// </summary>
    public class TileTests
    {
        static IFunction Handler(UFuncationButton tile)
        {
            return (IFunction)typeof(UFuncationButton).GetField("FuncationHandler", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tile);
        }

        static Control Tab(IFunction function)
        {
            return (Control)typeof(FunctionBase).GetField("OpenTab", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(function);
        }

        static System.Collections.Generic.IEnumerable<Button> Buttons(Control control)
        {
            foreach (Control c in control.Controls)
            {
                if (c is Button)
                {
                    yield return (Button)c;
                }
                foreach (Button b in Buttons(c))
                {
                    yield return b;
                }
            }
        }

        [Theory]
        [InlineData(OpenToolType.Tigerpay, "TigerPayFunction", "panel1", "UBaseSet", null)]
        [InlineData(OpenToolType.Alipay, "AlipayFunction", "pan_content", "UBaseSet2,UFQSellerSet", null)]
        [InlineData(OpenToolType.Alipay, "AlipayFunction", "pan_content", "UBaseSet,UFQSellerSet,UQueryShop", "rbtn_checkkoubei")]
        [InlineData(OpenToolType.Bestpay, "BestFunction", "pan_center", "UBaseSet", null)]
        [InlineData(OpenToolType.Bestpay, "BestFunction", "pan_center", "UBase2Set", "rbn_best2pay")]
        [InlineData(OpenToolType.Yunpay, "YunPayFunction", "panel_Context", "UBaseSet", null)]
        [InlineData(OpenToolType.Umpay, "UMpayFunction", "pnl__content", "UMPaySet", null)]
        [InlineData(OpenToolType.Wechat, "WechatFunction", "panelUserControl", "UBaseSet", null)]
        [InlineData(OpenToolType.Okpay, "OkPayFunction", "content", "OkPaySet", null)]
        [InlineData(OpenToolType.Invoice, "BaseFunction", "Main", "UBaseSet,UItemTaxSet", null)]
        [InlineData(OpenToolType.Omc, "OMCFunction", "container", "OMCSet", null)]
        [InlineData(OpenToolType.App, "MoblieAppFunction", "pnl_container", "MoblieAppSet", null)]
        [InlineData(OpenToolType.Supplierquery, "SupplierQueryFunction", "panel2", "UBaseSet", null)]
        [InlineData(OpenToolType.Mbanklimkautobuy, "TigerMobilePayFunction", "panelMainContent", "UBagsSet,UBaseSet1,UDeviceBind,UVipInitSet", null)]
        [InlineData(OpenToolType.Autobuy, "TigerSelfPayFunction", "pnlMain", "UBagsSet,UBanner,UBaseSet,UVipInitSet", null)]
        [InlineData(OpenToolType.Alipayscanbuy, "ScanCodeBuyFunction", "FrmBusinessAll", "UBaseSet", null)]
        [InlineData(OpenToolType.Wechatscanbuy, "ScanCodeBuyFunction", "UScanCodeBuyer", "UBaseSet,UVipInitSet", null)]
        [InlineData(OpenToolType.Mbanklimk, "MobileAssistantFunction", "pnMain", "UBaseSet", null)]
        [InlineData(OpenToolType.NaHuaSuan, "NHSFunction", "panel2", "UBaseSet", null)]
        [InlineData(OpenToolType.DaysumBak, "DaysumBakFunction", "plMain", "UBaseSet", null)]
        // licence gates: the tab closes before any screen
        [InlineData(OpenToolType.Lqb, "LQBFunction", "panel_main", "", null)]
        [InlineData(OpenToolType.Prize, "PrizeFunction", "tabControl", "", null)]
        [InlineData(OpenToolType.Integralpay, "IntegralPayFunction", "panel1", "", null)]
        public void Tile_BuildsItsFunction_AndItsTabOpensEachScreenInTheOptionWindow(OpenToolType type, string function, string panel, string screens, string choice)
        {
            using (var dialogs = new Dialogs())
            {
                var tile = new UFuncationButton { Checked = false, Description = "", OpenToolType = type };
                IFunction handler = Handler(tile);
                Assert.Equal(function, handler.GetType().Name);
                Assert.False(tile.Checked); // no option holds a value without the database

                Control tab = Tab(handler);
                string shown = null;
                var form = new FrmOpenOption(tab, "", tile.Title);
                form.Shown += (s, e) =>
                {
                    Panel content = form.Controls.OfType<Panel>().Single(p => p.Name == panel);
                    if (screens != "")
                    {
                        // every button of the tab but the description pages
                        foreach (Button b in Buttons(tab).Where(b => b.Visible && !b.Name.Contains("desc") && b.Name != "button1").ToList())
                        {
                            b.PerformClick();
                        }
                    }
                    shown = string.Join(",", content.Controls.Cast<Control>().Select(c => c.GetType().Name).OrderBy(n => n, StringComparer.Ordinal));
                };
                dialogs.Answer = f =>
                {
                    if (choice != null && f.Controls.Find(choice, true).Length == 1)
                    {
                        ((RadioButton)f.Controls.Find(choice, true)[0]).Checked = true;
                        ((Button)f.Controls.Find("btn_enter", true)[0]).PerformClick();
                    }
                    return f == form && shown == null ? DialogResult.None : DialogResult.OK;
                };
                form.ShowDialog();
                Assert.Equal(screens, shown);
                if (screens == "")
                {
                    Assert.StartsWith("MessageBoxForm:", dialogs.Seen[0]); // the gate's refusal
                }
            }
        }

        [Fact]
        public void Close_AsksFirst_ThenClosesThroughTheHelper_WhichReportsTheMissingDatabase()
        {
            using (var dialogs = new Dialogs())
            {
                var tile = new UFuncationButton { Checked = false, OpenToolType = OpenToolType.DaysumBak };
                Assert.False(tile.Controls["btn_close"].Enabled); // an off function offers no close
                tile.Checked = true;
                Assert.True(tile.Controls["btn_close"].Enabled && tile.Controls["btn_test"].Enabled);
                IFunction daysum = Handler(tile);
                string msg = "";

                dialogs.Answer = f => DialogResult.No;
                Assert.False(daysum.CloseFunction(ref msg));
                Assert.Equal("", msg);

                dialogs.Answer = f => DialogResult.Yes;
                Assert.False(daysum.CloseFunction(ref msg));
                Assert.NotEqual("程序正在关闭...", msg); // the close statement failed, its error is reported
                Assert.NotEmpty(msg);
                Assert.Equal(2, dialogs.Seen.Count);
            }
        }

        [Fact]
        public void Test_BestPayGetsItsTestPanel_OtherFunctionsTestTheMiddlewareService()
        {
            using (var dialogs = new Dialogs())
            {
                string bestPay = null;
                bool clicked = false;
                dialogs.Answer = f =>
                {
                    if (f is FrmFunctionTest && bestPay == null)
                    {
                        bestPay = f.Controls.OfType<UBestPay>().Count().ToString();
                    }
                    else if (f is FrmFunctionTest)
                    {
                        if (!clicked)
                        {
                            clicked = true;
                            Button test = f.Controls.OfType<Panel>().First().Controls.OfType<Button>().Single();
                            f.BeginInvoke(new MethodInvoker(test.PerformClick));
                        }
                        return dialogs.Seen.Any(s => s.StartsWith("MessageBoxForm")) ? DialogResult.OK : DialogResult.None;
                    }
                    return DialogResult.OK;
                };
                new FrmFunctionTest(OpenToolType.BestPay, "BestPay").ShowDialog();
                new FrmFunctionTest(OpenToolType.Wechat, "Wechat").ShowDialog();
                Assert.Equal("1", bestPay);
                Assert.Contains(dialogs.Seen, s => s.EndsWith("中间件服务未响应"));
            }
        }

        [Fact]
        public void PrizeSettings_SaveThroughPrizeHelper_AndDoNotReportSuccessWhenTheWriteFails()
        {
            using (var dialogs = new Dialogs())
            {
                var form = new Form();
                var prize = new Tiger.MiddleWare.UI.Action.Prize.UBaseSet();
                form.Controls.Add(prize);
                form.Show();
                ((Button)prize.Controls["btn_enter"]).PerformClick();
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
                Assert.DoesNotContain(dialogs.Seen, s => s.EndsWith("保存成功"));
                Assert.Contains(dialogs.Seen, s => s.Contains("调用PrizeSavePrizeSetting是错误"));
                form.Dispose();
            }
        }

        [Fact]
        public void AlipayPage_ShowsItsTexts_ForAnAddWithoutPid_AndASaveWithoutTheSystemUrl()
        {
            using (var dialogs = new Dialogs())
            {
                var form = new Form();
                var page = new Tiger.MiddleWare.UI.Action.Alipay.UBaseSet2();
                form.Controls.Add(page);
                form.Show();
                ((Button)page.Controls.Find("btn_add_pid", true)[0]).PerformClick();
                ((Button)page.Controls["btn_enter"]).PerformClick(); // the system option cannot be read here
                Assert.Contains("MessageBoxForm:请填写合作伙伴ID（PID）", dialogs.Seen);
                Assert.Contains("MessageBoxForm:总店必须填写支付宝总店中间件地址", dialogs.Seen);
                form.Dispose();
            }
        }

        /// <summary>The console's Alipay helper with the gateway stand-in as its client, built without the database.</summary>
        static object AlipayHelper(out Type type)
        {
            type = typeof(FrmOpenOption).Assembly.GetType("Tiger.MiddleWare.UI.Action.Alipay.AlipayHelper");
            object helper = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
            type.GetField("AlipayClient", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(helper, new Aop.Api.DefaultAopClient("http://localhost/", "app", "", "json", "1.0", "RSA2", "", "utf-8"));
            type.GetField("_AlipayInfo").SetValue(helper, new Tiger.MiddleWare.Models.OpenToolInfo.AlipaySettingInfo());
            return helper;
        }

        [Fact]
        public void AlipayBranchStateQuery_SendsTheApplyIdInAValidBody()
        {
            Type type;
            object helper = AlipayHelper(out type);
            string body = null;
            Aop.Api.DefaultAopClient.Answer = (p, r) => { body = p["biz_content"]; Aop.Api.DefaultAopClient.NotPaid(p, r); };
            try
            {
                object[] args = { "", "2017120100077000000001", "" };
                Assert.False((bool)type.GetMethod("QueryBranchState", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(helper, args));
                var json = Newtonsoft.Json.Linq.JObject.Parse(body);
                Assert.Equal("2017120100077000000001", (string)json["apply_id"]);
                Assert.Equal("20", (string)json["page_size"]);
            }
            finally
            {
                Aop.Api.DefaultAopClient.Answer = Aop.Api.DefaultAopClient.NotPaid;
            }
        }

        [Fact]
        public void AlipayShopCreation_KeepsQuotesAndBackslashesInsideTheirJsonStrings()
        {
            Type type;
            object helper = AlipayHelper(out type);
            string body = null;
            Aop.Api.DefaultAopClient.Answer = (p, r) => { body = p["biz_content"]; Aop.Api.DefaultAopClient.NotPaid(p, r); };
            try
            {
                var shop = new Tiger.MiddleWare.UI.Action.Alipay.AlipayShopInfo { BranchNo = "01", BranchShopName = "A\\B", Address = "No.5 \"East\" Rd", Wifi = true };
                object[] args = { shop, "", "", "" };
                Assert.False((bool)type.GetMethod("CreateAlipayShop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(helper, args));
                var json = Newtonsoft.Json.Linq.JObject.Parse(body);
                Assert.Equal("No.5 \"East\" Rd", (string)json["address"]);
                Assert.Equal("A\\B", (string)json["branch_shop_name"]);
                Assert.Equal("T", (string)json["wifi"]);
            }
            finally
            {
                Aop.Api.DefaultAopClient.Answer = Aop.Api.DefaultAopClient.NotPaid;
            }
        }

        [Fact]
        public void AlipayShopBinding_ReportsSuccess_WhenTheGatewayAccepts()
        {
            Type type;
            object helper = AlipayHelper(out type);
            Aop.Api.DefaultAopClient.Answer = (p, r) => { r.Code = "10000"; r.Msg = "Success"; r.Body = "{}"; };
            try
            {
                object[] args = { "2017120100077000000002", "01", "" };
                Assert.True((bool)type.GetMethod("EditAlipayShopStoreID", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(helper, args));
            }
            finally
            {
                Aop.Api.DefaultAopClient.Answer = Aop.Api.DefaultAopClient.NotPaid;
            }
        }

        [Fact]
        public void AlipayShopsToServer_StopsAfterTheLastPage_AndGoesOnPastAShopNotYetApproved()
        {
            Type type;
            object helper = AlipayHelper(out type);
            FieldInfo shared = type.GetField("_alipayHelper", BindingFlags.NonPublic | BindingFlags.Static);
            object before = shared.GetValue(null);
            shared.SetValue(null, helper);
            var pages = new System.Collections.Concurrent.ConcurrentQueue<string>();
            var shops = new System.Collections.Concurrent.ConcurrentQueue<string>();
            Aop.Api.DefaultAopClient.Answer = (p, r) =>
            {
                var list = r as Aop.Api.Response.AlipayOfflineMarketShopBatchqueryResponse;
                if (list == null) { shops.Enqueue((string)Newtonsoft.Json.Linq.JObject.Parse(p["biz_content"])["shop_id"]); r.Code = "10000"; return; } // details without an approved audit
                pages.Enqueue((string)Newtonsoft.Json.Linq.JObject.Parse(p["biz_content"])["page_no"]);
                list.Code = "10000"; list.ShopIds = new System.Collections.Generic.List<string> { "1", "2" }; list.SumPage = "2";
            };
            try
            {
                var run = new System.Threading.Thread(() => type.GetMethod("LoadAlipayShopToServer", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(helper, null)) { IsBackground = true };
                run.Start();
                Assert.True(run.Join(10000));
                Assert.Equal("1,2", string.Join(",", pages));
                Assert.Equal("1,2,1,2", string.Join(",", shops));
            }
            finally
            {
                Aop.Api.DefaultAopClient.Answer = Aop.Api.DefaultAopClient.NotPaid;
                shared.SetValue(null, before);
            }
        }

        [Fact]
        public void SoftPackageGrid_PutsAnUploadedPackageInItsColumns_AndTheDeleteButtonInTheDeleteColumn()
        {
            // A package as the upload button builds it: no version or dates yet.
            var page = new Tiger.MiddleWare.UI.USoftPackageController();
            var package = new Tiger.MiddleWare.Models.PackageInfo { Guid = "g1", Type = Tiger.MiddleWare.Models.PackageType.Tiger, Description = "TigerInstall105.exe", Author = ".exe" };
            typeof(Tiger.MiddleWare.UI.USoftPackageController).GetMethod("BindDataGrid", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { package });
            var row = ((DataGridView)page.Controls.Find("dg_object", true)[0]).Rows[0];
            Assert.Equal("Tiger,TigerInstall105.exe,.exe,,,", string.Join(",", new[] { "Category", "Feature", "FileName", "VersionNo", "PublishTime", "CreateTime" }.Select(c => row.Cells[c].Value)));
            Assert.IsType<DataGridViewCheckBoxCell>(row.Cells["checkbox"]);
            Assert.IsType<DataGridViewButtonCell>(row.Cells["Option_delete"]);
            page.Dispose();
        }

        [Fact]
        public void SoftPackageButtons_CheckEveryRow_AndDeleteTheCheckedPackagesThroughTheServer()
        {
            using (var dialogs = new Dialogs())
            {
                var form = new Form();
                var page = new Tiger.MiddleWare.UI.USoftPackageController();
                form.Controls.Add(page);
                form.Show();
                MethodInfo bind = typeof(Tiger.MiddleWare.UI.USoftPackageController).GetMethod("BindDataGrid", BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (string guid in new[] { "g1", "g2" })
                    bind.Invoke(page, new object[] { new Tiger.MiddleWare.Models.PackageInfo { Guid = guid, Type = Tiger.MiddleWare.Models.PackageType.Tiger, Description = "TigerInstall105.exe", Author = ".exe" } });
                var grid = (DataGridView)page.Controls["dg_object"];
                dialogs.Seen.Clear();

                ((Button)page.Controls["btn_all"]).PerformClick();
                Assert.All(grid.Rows.Cast<DataGridViewRow>(), row => Assert.Equal(true, row.Cells["checkbox"].Value));
                ((Button)page.Controls["btn_delete"]).PerformClick(); // the database is not here: both fail and stay
                Assert.Equal(2, dialogs.Seen.Count(s => s.Contains("删除失败")));
                Assert.DoesNotContain(dialogs.Seen, s => s.Contains("路径为空"));
                Assert.Equal(2, grid.Rows.Count);
                form.Dispose();
            }
        }

        [Fact]
        public void ScanCodeBuyPage_ShowsTheLoadedBranchesInItsNamedColumns()
        {
            using (var dialogs = new Dialogs())
            {
                var form = new Form();
                var page = new Tiger.MiddleWare.UI.Action.WechatScanCodeBuy.UBaseSet();
                form.Controls.Add(page);
                form.Show();
                var grid = (DataGridView)page.Controls.Find("dataGridView1", true)[0];
                grid.DataSource = new System.Collections.Generic.List<ScanCodeBuyBranchInfo> { new ScanCodeBuyBranchInfo { BranchNo = "01", PositionLon = "120.1", PositionLat = "30.2", ViewArea = "500" } };
                Assert.Equal("01,120.1,30.2,500", string.Join(",", new[] { "branch_no", "lon", "lat", "area" }.Select(c => grid.Rows[0].Cells[c].Value)));
                form.Dispose();
            }
        }

        [Fact]
        public void BranchDownData_LoadsTheBranchesAndSavesTheFlagsThroughItsHelper()
        {
            using (var dialogs = new Dialogs())
            {
                bool clicked = false;
                var form = new FrmBranchDownData(OpenToolType.Wechat);
                dialogs.Answer = f =>
                {
                    if (f == form && !clicked)
                    {
                        clicked = true;
                        f.BeginInvoke(new MethodInvoker(((Button)f.Controls["btn_enter"]).PerformClick));
                        return DialogResult.None;
                    }
                    return f == form && dialogs.Seen.Count(s => s.StartsWith("MessageBoxForm")) < 2 ? DialogResult.None : DialogResult.Cancel;
                };
                form.ShowDialog();
                Assert.StartsWith("MessageBoxForm:获取", dialogs.Seen[0]); // the branch list needs the database
                Assert.DoesNotContain(dialogs.Seen, s => s.EndsWith("设置成功！"));
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
            }
        }
    }
}
