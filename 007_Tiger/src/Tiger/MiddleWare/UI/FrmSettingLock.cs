using System;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI
{
    /// <summary>
    /// 设置锁：输入的访问密码与 GlobalHelper.GetLockPass() 一致才允许打开工具设置
    /// </summary>
    public class FrmSettingLock : Form
    {
        private Label label1;
        private TextBox tb_password;
        private Button btn_enter;
        private Button btn_cancel;

        public FrmSettingLock()
        {
            InitializeComponent();
        }

        private void btn_enter_Click(object sender, EventArgs e)
        {
            if (tb_password.Text.Trim() != GlobalHelper.GetLockPass())
            {
                MessageBox.Show("访问密码不正确");
                return;
            }
            GlobalHelper.isOpenSetting = true;
            this.DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.tb_password = new System.Windows.Forms.TextBox();
            this.btn_enter = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 24);
            this.label1.Name = "label1";
            this.label1.Text = "访问密码：";
            // 
            // tb_password
            // 
            this.tb_password.Location = new System.Drawing.Point(90, 20);
            this.tb_password.Name = "tb_password";
            this.tb_password.PasswordChar = '*';
            this.tb_password.Size = new System.Drawing.Size(180, 21);
            // 
            // btn_enter
            // 
            this.btn_enter.Location = new System.Drawing.Point(90, 60);
            this.btn_enter.Name = "btn_enter";
            this.btn_enter.Size = new System.Drawing.Size(80, 28);
            this.btn_enter.Text = "确定";
            this.btn_enter.Click += new System.EventHandler(this.btn_enter_Click);
            // 
            // btn_cancel
            // 
            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.Location = new System.Drawing.Point(190, 60);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(80, 28);
            this.btn_cancel.Text = "取消";
            // 
            // FrmSettingLock
            // 
            this.AcceptButton = this.btn_enter;
            this.CancelButton = this.btn_cancel;
            this.ClientSize = new System.Drawing.Size(300, 110);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tb_password);
            this.Controls.Add(this.btn_enter);
            this.Controls.Add(this.btn_cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSettingLock";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "工具设置已加锁";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
