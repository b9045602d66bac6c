using System.Reflection;
using System.Windows.Forms;
using Tiger.MiddleWare.UI;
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
    }
}
