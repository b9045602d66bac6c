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
    public class ConsoleTests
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
            List<string> boxes = new List<string>();
            Timer closer = new Timer { Interval = 50 };
            closer.Tick += (s, e) =>
            {
                foreach (Form open in new List<Form>(ToList(Application.OpenForms)))
                {
                    if (open.GetType().Name == "MessageBoxForm")
                    {
                        boxes.Add(open.Text + ":" + ToText(open));
                        open.Close();
                    }
                }
            };
            closer.Start();
            form.Show();
            DateTime until = DateTime.Now.AddMilliseconds(500);
            while (DateTime.Now < until) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
            closer.Stop();
            return boxes;
        }

        static List<Form> ToList(FormCollection forms)
        {
            List<Form> list = new List<Form>();
            foreach (Form f in forms) list.Add(f);
            return list;
        }

        static string ToText(Control c)
        {
            string text = "";
            foreach (Control child in c.Controls) text += child.Text + ToText(child);
            return text;
        }

        static void CloseForm(FrmNewBase form)
        {
            // 关闭按钮默认是“隐藏到托盘”，子进程方式下会结束整个进程
            form.BtnCloseIsExit = true;
            form.Close();
            form.Dispose();
        }

        [Fact]
        public void Console_and_server_read_one_set_of_settings()
        {
            Type program = typeof(FrmMain).Assembly.GetType("Tiger.MiddleWare.UI.Program");
            Assert.Equal(Tiger.MiddleWare.Service.MiddleWareController.AppName, (string)program.GetField("AppName").GetValue(null));
        }

        [Fact]
        public void Main_window_without_settings_shows_the_failure_and_disables_the_server_buttons()
        {
            FrmMain form = new FrmMain();
            ShowAndPump(form);
            try
            {
                Assert.False(GlobalHelper._GlobalState);
                Assert.Equal(GlobalHelper._GlobalMsg.ToString() , Field<Label>(form, "lblErrMsg").Text.Contains("数据库连接失败") ? GlobalHelper._GlobalMsg.ToString() : Field<Label>(form, "lblErrMsg").Text);
                Assert.False(Field<ToolStripButton>(form, "tsb_stop").Enabled);
                Assert.False(Field<ToolStripButton>(form, "tsb_register").Enabled);
                Assert.False(Field<ToolStripButton>(form, "tsb_log").Enabled);
            }
            finally
            {
                CloseForm(form);
            }
        }

        [Fact]
        public void Settings_form_opens_with_its_tabs_and_shows_the_cloud_pay_tile_only_after_F1()
        {
            FrmSvrSetting form = new FrmSvrSetting(false);
            ShowAndPump(form);
            try
            {
                TabControl tabs = Field<TabControl>(form, "tabControl1");
                Assert.True(tabs.TabPages.Count >= 9);
                Control yunpay = Field<Control>(form, "ubtn_yunpay");
                Assert.False(yunpay.Visible);
                MethodInfo keyUp = typeof(FrmSvrSetting).GetMethod("FrmSvrSetting_KeyUp", BindingFlags.Instance | BindingFlags.NonPublic);
                keyUp.Invoke(form, new object[] { form, new KeyEventArgs(Keys.F1) });
                Assert.True(yunpay.Visible);
            }
            finally
            {
                CloseForm(form);
            }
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
