using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.OMC
{
    /// <summary>
    /// OMC 基本设置：OMC 网页服务随中间件启动，监听中间件端口
    /// </summary>
    public class OMCSet : UserControl
    {
        public OMCSet()
        {
            BackColor = Color.White;
            var args = GlobalHelper._Global._MiddleWareArgs;
            string url = "http://localhost:" + (args == null ? 0 : args.Port) + "/";
            Label label = new Label { Text = "OMC 网页服务随中间件启动，地址：", AutoSize = true, Location = new Point(20, 20) };
            LinkLabel link = new LinkLabel { Text = url, AutoSize = true, Location = new Point(20, 50) };
            link.LinkClicked += (s, e) => Process.Start(url);
            Controls.Add(label);
            Controls.Add(link);
        }
    }
}
