/*
 * A settings panel that shows fixed explanatory labels and a finish button. On construction it
 * asks TigerSelfPayHelper._scbHelper to load the self-pay info from the database, and clicking the
 * button asks the same helper to save the setting, closing the hosting form with OK on success.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.TigerSelfPay
{
    /// <summary>
    /// Tiger自助支付基础设置界面
    /// </summary>
    public class UBaseSet : UserControl
    {
        private IContainer components;
        private Button btn_enter;
        private Label label9;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;

        /// <summary>
        /// Tiger自助支付基础设置界面
        /// </summary>
        public UBaseSet()
        {
            this.InitializeComponent();

            try
            {
                string errCode = "";
                string errText = "";

                // A load failure only shows the helper's error text; the return ends the
                // constructor early, and the panel stays displayed.
                if (!TigerSelfPayHelper._scbHelper.GetDatabaseTigerSelfPayInfo(ref errCode, ref errText))
                {
                    MessageBox.Show(errText);
                    return;
                }
            }
            catch (Exception eX)
            {
                MessageBox.Show("初始化Tiger自助支付失败" + Environment.NewLine + eX.ToString());
            }
        }

        private void btn_enter_Click(object sender, EventArgs e)
        {
            try
            {
                string errText = "";

                // Saves with an empty first argument; on success, setting DialogResult on a
                // modally shown containing form closes it.
                if (TigerSelfPayHelper._scbHelper.SaveTigerSelfPaySetting("", ref errText))
                {
                    this.FindForm().DialogResult = DialogResult.OK;
                }

                // Runs on both outcomes, so errText is shown even after a successful save.
                MessageBox.Show(errText);
            }
            catch (Exception eX)
            {
                MessageBox.Show("保存Tiger自助支付设置失败" + Environment.NewLine + eX.ToString());
            }
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null and this branch is
            // skipped.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btn_enter = new Button();
            this.label9 = new Label();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            base.SuspendLayout();
            this.btn_enter.ForeColor = SystemColors.WindowText;
            this.btn_enter.Location = new Point(0x124, 0x171);
            this.btn_enter.Name = "btn_enter";
            this.btn_enter.Size = new Size(150, 0x31);
            this.btn_enter.TabIndex = 0x6e;
            this.btn_enter.Text = "完成";
            this.btn_enter.UseVisualStyleBackColor = true;
            this.btn_enter.Click += new EventHandler(this.btn_enter_Click);
            this.label9.AutoSize = true;
            this.label9.ForeColor = Color.Black;
            this.label9.Location = new Point(0x6b, 70);
            this.label9.Name = "label9";
            this.label9.Size = new Size(0x7d, 12);
            this.label9.TabIndex = 0x91;
            this.label9.Text = "Tiger自助支付配置";
            this.label1.AutoSize = true;
            this.label1.ForeColor = Color.Black;
            this.label1.Location = new Point(0x8b, 100);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0xe9, 12);
            this.label1.TabIndex = 0x91;
            this.label1.Text = "Tiger自助支付必须有公网IP地址(例如:“192.168.1.1”)";
            this.label2.AutoSize = true;
            this.label2.ForeColor = Color.Black;
            this.label2.Location = new Point(0x8b, 0x88);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x1cd, 12);
            this.label2.TabIndex = 0x91;
            this.label2.Text = "注意:Tiger自助支付运行电脑的IP地址，也就是TIGERLIS所在的电脑的IP地址";
            this.label3.AutoSize = true;
            this.label3.ForeColor = Color.Black;
            this.label3.Location = new Point(0x8b, 0xb2);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x1b5, 12);
            this.label3.TabIndex = 0x91;
            this.label3.Text = "此项全局配置优先于LIS服务端配置的公司网址";
            this.label4.AutoSize = true;
            this.label4.ForeColor = Color.Black;
            this.label4.Location = new Point(0x8b, 0xd7);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0x13d, 12);
            this.label4.TabIndex = 0x91;
            this.label4.Text = "此项全局配置优先于UpdateUrl.Config配置的Url地址";
            this.label5.AutoSize = true;
            this.label5.ForeColor = Color.Black;
            this.label5.Location = new Point(0x8b, 0x113);
            this.label5.Name = "label5";
            this.label5.Size = new Size(0xdd, 12);
            this.label5.TabIndex = 0x91;
            this.label5.Text = "Tiger自助支付的服务器端口设置，由管理员设置";
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.Controls.Add(this.label5);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.label9);
            base.Controls.Add(this.btn_enter);
            base.Name = "UBaseSet";
            base.Size = new Size(0x2f7, 0x251);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
