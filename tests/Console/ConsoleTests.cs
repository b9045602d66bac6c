using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Tiger.MiddleWare.UI;
using Xunit;

namespace Tests.Console
{
    /// <summary>
    /// MiddleWare.exe（控制台）：窗体在 Xvfb 下打开，没有有效配置、没有数据库时显示代码给出的状态
    /// </summary>
    public partial class ConsoleTests
    {
        static T Field<T>(object form, string name)
        {
            for (Type t = form.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(form);
            }
            throw new MissingFieldException(form.GetType().Name, name);
        }

        /// <summary>
        /// 显示窗体并处理消息，期间弹出的提示框被记下并关闭（提示框是模态的，否则测试会停住）
        /// </summary>
        static List<string> ShowAndPump(Form form)
        {
            return WithBoxes(() => { form.Show(); Pump(500); });
        }

        /// <summary>
        /// 执行 action，期间弹出的提示框（“类型:正文”）被记下并关闭
        /// </summary>
        static List<string> WithBoxes(System.Action action)
        {
            using (var dialogs = new Tests.ConsoleTiles.Dialogs())
            {
                action();
                return dialogs.Seen;
            }
        }

        static void Pump(int milliseconds)
        {
            DateTime until = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < until) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
        }

        static void CloseForm(FrmNewBase form)
        {
            // 关闭按钮默认是“隐藏到托盘”，子进程方式下会结束整个进程
            form.BtnCloseIsExit = true;
            form.Close();
            form.Dispose();
        }

        [Fact]
        public void Main_window_without_settings_shows_the_failure_and_disables_the_server_buttons()
        {
            FrmMain form = new FrmMain();
            ShowAndPump(form);
            try
            {
                Assert.False(GlobalHelper._GlobalState);
                string message = GlobalHelper._GlobalMsg.ToString();
                Assert.Equal(message.Contains("数据库连接失败") ? "数据库连接失败，系统将自动重新连接数据库" : message, Field<Label>(form, "lblErrMsg").Text);
                Assert.False(Field<ToolStripButton>(form, "tsb_stop").Enabled);
                Assert.False(Field<ToolStripButton>(form, "tsb_register").Enabled);
                Assert.False(Field<ToolStripButton>(form, "tsb_log").Enabled);
                Assert.False(Field<ToolStripButton>(form, "tsb_start").Enabled);
                // timer1 每 3 秒按服务端进程刷新按钮：子进程方式下没有服务端在运行，“启动系统”重新可用
                Pump(3500);
                Assert.True(Field<ToolStripButton>(form, "tsb_start").Enabled);
                Assert.False(Field<ToolStripButton>(form, "tsb_stop").Enabled);
            }
            finally
            {
                CloseForm(form);
            }
        }

        [Fact]
        public void Upgrade_form_runs_the_update_tool_named_in_the_upgrade_info_and_stops_at_the_missing_settings()
        {
            // 没有有效配置时不能去云端下载：先确认这一点，测试就不会连到外部地址
            Assert.Null(GlobalHelper._Global._MiddleWareArgs);
            string tool = "AutoUpgrade.test.exe";
            System.IO.File.WriteAllText(AppDomain.CurrentDomain.BaseDirectory + tool, "");
            FrmUpgradePackage form = new FrmUpgradePackage("3.8.0.0", new TigerData.Client.Model.ClientDataModels.TigerSoftWareInfo { FileMd5 = tool, VersionNo = "0" });
            try
            {
                ShowAndPump(form);
                Pump(1000);
                // 更新工具存在，于是走到下载；缺少配置，错误显示在界面上而不是“更新信息不完整”
                Assert.Contains("NullReferenceException", Field<Label>(form, "lb_message").Text);
            }
            finally
            {
                CloseForm(form);
                System.IO.File.Delete(AppDomain.CurrentDomain.BaseDirectory + tool);
            }
        }

        [Fact]
        public void Start_without_settings_asks_for_the_settings_instead_of_starting_the_server()
        {
            FrmMain form = new FrmMain();
            ShowAndPump(form);
            try
            {
                Field<ToolStripButton>(form, "tsb_start").PerformClick();
                Assert.Equal("您输入的参数无效，请点击工具栏“工具设置”，配置合法的参数", Field<Label>(form, "lblErrMsg").Text);
            }
            finally
            {
                CloseForm(form);
            }
        }

        [Fact]
        public void Wsdl_export_while_the_service_is_not_reachable_shows_the_failure_and_keeps_the_console_running()
        {
            Tiger.MiddleWare.Models.MiddleWareArgs before = GlobalHelper._Global._MiddleWareArgs;
            GlobalHelper._Global._MiddleWareArgs = new Tiger.MiddleWare.Models.MiddleWareArgs { Port = Tests.Server.UpgradeServiceTests.FreePort() };
            string file = System.IO.Path.GetTempFileName();
            System.IO.File.Delete(file);
            FrmMain form = new FrmMain();
            try
            {
                // 导出按钮在新线程上运行 GenerateSingleWSDL，其中未处理的异常会结束整个控制台
                MethodInfo export = typeof(FrmMain).GetMethod("GenerateSingleWSDL", BindingFlags.Instance | BindingFlags.NonPublic);
                List<string> boxes = WithBoxes(() => export.Invoke(form, new object[] { file }));
                Assert.Contains(boxes, b => b.Contains("导出WSDL过程中出错"));
                Assert.False(System.IO.File.Exists(file));
            }
            finally
            {
                GlobalHelper._Global._MiddleWareArgs = before;
                form.Dispose();
            }
        }

        [Fact]
        public void Announcement_fades_in_and_disposes_itself_after_its_keep_time()
        {
            AlertForm alert = new AlertForm();
            alert.Show("标题", "内容", true, (int)AlertForm.ShowWindowType.CenterFade, 300, 200, 100, 100, 100);
            Assert.Equal("标题", Field<Label>(alert, "lb_title").Text);
            Pump(1500);
            Assert.True(alert.IsDisposed);
        }

        [Fact]
        public void Register_form_appends_the_rights_to_the_serial_and_reads_them_back_from_the_register_no()
        {
            FrmRegister form = new FrmRegister
            {
                MainSerialNo = "M",
                SerialNo = "ABC",
                RegisterNo = "0000000000000000" + "8000",
                Rights = "1"
            };
            ShowAndPump(form);
            try
            {
                Assert.Equal("ABC8000", Field<TextBox>(form, "tb_serialNo").Text);
                Assert.Equal(Field<Label>(form, "lblRegisteredFunctions").Text, Field<Label>(form, "label4").Text);
                Assert.NotEqual("", Field<Label>(form, "label4").Text);
            }
            finally
            {
                CloseForm(form);
            }
        }
    }
}
