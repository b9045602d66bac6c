using System.Drawing;
using System.Windows.Forms;
using Tiger.MiddleWare.Models.OpenToolInfo;

namespace Tiger.MiddleWare.UI.OpenedFunctionCheck
{
    /// <summary>
    /// 功能测试窗口：有测试面板的功能（翼支付）放其面板，其它功能测试中间件服务是否在运行
    /// </summary>
    public class FrmFunctionTest : FrmNewBase
    {
        public FrmFunctionTest(OpenToolType type, string title) : this(type == OpenToolType.BestPay ? new UBestPay() : null, title)
        {
        }

        public FrmFunctionTest(string type, string title) : this((Control)null, title)
        {
        }

        private FrmFunctionTest(Control test, string title)
        {
            Text = title + "测试";
            StartPosition = FormStartPosition.CenterParent;
            if (test != null)
            {
                ClientSize = new Size(test.Width + 2, test.Height + 32);
            }
            else
            {
                Button btn = new Button { Text = "测试中间件服务", Size = new Size(160, 30), Location = new Point(20, 20) };
                btn.Click += (s, e) => MessageBox.Show(WCFClient.TestServer() ? "中间件服务运行正常" : "中间件服务未响应", title);
                test = new Panel { BackColor = Color.White };
                test.Controls.Add(btn);
            }
            test.Dock = DockStyle.Fill;
            Controls.Add(test);
            test.BringToFront();
        }
    }
}
