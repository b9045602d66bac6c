using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.MiddleWare.UI;
using Tiger.MiddleWare.UI.Action;
using Tiger.MiddleWare.UI.Action.NHS;
using Xunit;

namespace Tests.Console
{
    public partial class ConsoleTests
    {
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
                Control page = yunpay.Parent;
                while (!(page is TabPage)) page = page.Parent;
                tabs.SelectedTab = (TabPage)page;
                Pump(200);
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

        static bool Holds<T>(Control control)
        {
            return control is T || control.Controls.Cast<Control>().Any(Holds<T>);
        }

        [Fact]
        public void Settings_form_places_the_NaHuaSuan_tile_among_the_pay_tiles_and_its_buttons_reach_NHSFunction()
        {
            FrmSvrSetting form = new FrmSvrSetting(false);
            ShowAndPump(form);
            try
            {
                Control pay = Field<Control>(form, "ubtn_alipay").Parent;
                UFuncationButton tile = pay.Controls.OfType<UFuncationButton>().Single(t => t.OpenToolType == OpenToolType.NaHuaSuan);
                Field<TabControl>(form, "tabControl1").SelectedTab = (TabPage)pay.Parent;
                Pump(200);
                Assert.True(tile.Visible);

                using (var dialogs = new Tests.ConsoleTiles.Dialogs())
                {
                    bool nhsTab = false;
                    dialogs.Answer = f =>
                    {
                        nhsTab |= f is FrmOpenOption && Holds<UNHSTab>(f);
                        return DialogResult.No;
                    };
                    ((Button)tile.Controls["btn_open"]).PerformClick();
                    tile.Checked = true; // close and test are offered while the function is on
                    ((Button)tile.Controls["btn_close"]).PerformClick();
                    ((Button)tile.Controls["btn_test"]).PerformClick();
                    Assert.True(nhsTab);
                    Assert.Contains("MessageBoxForm:是否关闭纳华算支付功能？", dialogs.Seen);
                    Assert.Contains("FrmFunctionTest:" + tile.Title + "测试", dialogs.Seen);
                }
            }
            finally
            {
                CloseForm(form);
            }
        }

        [Fact]
        public void Other_settings_refuse_a_lock_password_other_than_network_and_keep_the_form_open()
        {
            FrmSvrSetting form = new FrmSvrSetting(false);
            ShowAndPump(form);
            try
            {
                Field<TextBox>(form, "tb_lockPass").Text = "abc";
                MethodInfo save = typeof(FrmSvrSetting).GetMethod("btn_other_save_Click", BindingFlags.Instance | BindingFlags.NonPublic);
                List<string> boxes = WithBoxes(() => save.Invoke(form, new object[] { form, System.EventArgs.Empty }));
                Assert.Contains(boxes, b => b.Contains("网络访问密码只允许为空或者为network"));
                Assert.Equal(DialogResult.None, form.DialogResult);
                Assert.False(GlobalHelper.isOpenSetting);
            }
            finally
            {
                CloseForm(form);
            }
        }

        [Fact]
        public void Settings_lock_opens_the_settings_only_with_the_lock_password()
        {
            string before = GlobalHelper.lockPass;
            GlobalHelper.lockPass = "network";
            FrmSettingLock form = new FrmSettingLock();
            try
            {
                ShowAndPump(form);
                MethodInfo enter = typeof(FrmSettingLock).GetMethod("btn_enter_Click", BindingFlags.Instance | BindingFlags.NonPublic);
                Field<TextBox>(form, "tb_password").Text = "wrong";
                List<string> boxes = WithBoxes(() => enter.Invoke(form, new object[] { form, System.EventArgs.Empty }));
                Assert.Contains(boxes, b => b.EndsWith("访问密码不正确"));
                Assert.False(GlobalHelper.isOpenSetting);
                Field<TextBox>(form, "tb_password").Text = "network";
                enter.Invoke(form, new object[] { form, System.EventArgs.Empty });
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.True(GlobalHelper.isOpenSetting);
            }
            finally
            {
                GlobalHelper.lockPass = before;
                GlobalHelper.isOpenSetting = false;
                form.Dispose();
            }
        }
    }
}
