/*
 * Provides a bordered panel with two buttons. The open button shows a modal option dialog built
 * around a new UpayTab, and the test button shows a modal function-test dialog keyed "upay" and
 * titled with the label's text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Tiger.MiddleWare.UI.Action.PayService
{
    public partial class UPayService : UserControl
    {
        public UPayService()
        {
            InitializeComponent();
        }

        private void btn_open_Click(object sender, EventArgs e)
        {
            new FrmOpenOption(new UpayTab(), "U分支付开启操作", "U分支付开启须知").ShowDialog();
        }

        private void UPayService_Paint(object sender, PaintEventArgs e)
        {
            Pen p = new Pen(new System.Drawing.SolidBrush(Color.FromArgb(172, 172, 172)));
            p.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            // Vertical edges use Width - 1 and Height - 1 so the right and bottom lines fall on
            // the last visible pixel; otherwise they would be clipped.
            e.Graphics.DrawLine(p, 0, 0, this.Width,0);
            e.Graphics.DrawLine(p, 0, 0, 0, this.Height - 1);
            e.Graphics.DrawLine(p, 0, this.Height - 1, this.Width, this.Height - 1);
            e.Graphics.DrawLine(p, this.Width - 1, 0, this.Width - 1, this.Height - 1);

        }

        private void btn_test_Click(object sender, EventArgs e)
        {
            new Tiger.MiddleWare.UI.OpenedFunctionCheck.FrmFunctionTest("upay", this.lb_title.Text).ShowDialog();
        }
    }
}
