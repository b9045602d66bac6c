using System.Windows.Forms;

namespace Tiger.MiddleWare.UI
{
    /// <summary>
    /// 后台业务执行时盖在窗体中央的等待面板（FrmNewBase.CreateThreadByBusiness 使用）
    /// </summary>
    public class ProcessBar : Form
    {
        private Label lb_message;
        private ProgressBar progressBar1;

        public ProcessBar()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lb_message = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // lb_message
            // 
            this.lb_message.Location = new System.Drawing.Point(12, 9);
            this.lb_message.Name = "lb_message";
            this.lb_message.Size = new System.Drawing.Size(276, 20);
            this.lb_message.Text = "正在处理，请稍候...";
            this.lb_message.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 35);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(276, 20);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // ProcessBar
            // 
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(300, 66);
            this.Controls.Add(this.lb_message);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ProcessBar";
            this.ShowInTaskbar = false;
            this.Text = "ProcessBar";
            this.ResumeLayout(false);
        }
    }
}
