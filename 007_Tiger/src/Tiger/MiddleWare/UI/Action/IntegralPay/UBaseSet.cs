/*
 * Edits the integral-payment settings in a WinForms user control. The constructor loads the stored
 * settings through IntegralPayHelper into four numeric boxes, the branch check box and two
 * disabled URL boxes. The enter button builds a new IntegralPaySettingInfo and saves it. The URLs
 * it saves come from the system options read through GlobalHelper, not from the text boxes; the
 * boxes serve only as the comparison for a confirmation prompt. The branch check box decides
 * whether the branch-selection button is enabled, both on load and when clicked, and a successful
 * save sets DialogResult.OK on the hosting form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models.OpenToolInfo;
using TigerData.Client.Model;

namespace Tiger.MiddleWare.UI.Action.IntegralPay
{
    public class UBaseSet : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown num_allow_use_integral;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Button btn_selectBranch;
        private System.Windows.Forms.CheckBox cb_OpenBranch;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button btn_enter;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown num_OrderAmountRate;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown num_Integral;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown num_vip_integral;
        /// <summary>
        /// Disabled in the designer, so it only shows the stored URL; btn_enter_Click checks
        /// whether the system option still contains this text.
        /// </summary>
        private System.Windows.Forms.MaskedTextBox tb_MiddleWareUrl;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.MaskedTextBox tb_BranchMidderWareUrl;

        public UBaseSet()
        {
            string msg = "";

            InitializeComponent();

            try
            {
                IntegralPaySettingInfo _IntegralPaySettingInfo;

                // On failure the helper's message is shown and every control keeps its designer
                // default.
                if (IntegralPayHelper._IntegralPayHelper.GetDatabaseIntegralPayInfo(out _IntegralPaySettingInfo, ref msg))
                {
                    // Numeric values are loaded only when a main URL was stored; otherwise
                    // designer defaults such as 100 and 1 stay. A Value outside a box's
                    // Minimum..Maximum throws. For example, a stored Integral of 20000 exceeds the
                    // maximum of 10000, so control jumps to the catch below and the later fields
                    // are never set.
                    if (!string.IsNullOrEmpty(_IntegralPaySettingInfo.MiddleWareUrl))
                    {
                        num_Integral.Value = _IntegralPaySettingInfo.Integral;
                        num_OrderAmountRate.Value = _IntegralPaySettingInfo.OrderAmountRate;
                        num_allow_use_integral.Value = _IntegralPaySettingInfo.AllowUseMinAmount;
                        num_vip_integral.Value = _IntegralPaySettingInfo.IntegralAllowUse;
                        cb_OpenBranch.Checked = _IntegralPaySettingInfo.IsOpenBranch;

                        //中间件
                        if (!string.IsNullOrEmpty(_IntegralPaySettingInfo.MiddleWareUrl))
                        {
                            tb_MiddleWareUrl.Text = _IntegralPaySettingInfo.MiddleWareUrl;
                        }

                        //分店配置
                        if (!string.IsNullOrEmpty(_IntegralPaySettingInfo.BranchMiddleWareUrl))
                        {
                            tb_BranchMidderWareUrl.Text = _IntegralPaySettingInfo.BranchMiddleWareUrl;
                        }
                    }

                    //开启分店配置
                    cb_OpenBranch.Checked = _IntegralPaySettingInfo.IsOpenBranch;
                    btn_selectBranch.Enabled = _IntegralPaySettingInfo.IsOpenBranch;
                }
                else
                {
                    MessageBox.Show(msg);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("加载积分支付失败：" + ex.ToString());
            }
        }

        private void btn_enter_Click(object sender, EventArgs e)
        {
            try
            {
                string msg = "";
                string tb_MidderWareUrl = GlobalHelper._Global.GetSysOptionValue("InterfaceAddress", "");
                string tb_BranchMidderWareUrl2 = GlobalHelper._Global.GetSysOptionValue("InterfaceAddressBranch", "");

                if (string.IsNullOrEmpty(tb_MidderWareUrl))
                {
                    MessageBox.Show("URL地址（长连接地址）是基础地址，不需要带'/Api_v1'");
                    return;
                }

                // Contains with empty box text returns true, so an empty display skips the prompt;
                // answering No aborts without saving.
                if (!tb_MidderWareUrl.Contains(tb_MiddleWareUrl.Text))
                {
                    if (MessageBox.Show("在配置中心系统的接口地址已经发生变化，是否更新?" + System.Environment.NewLine + "配置中心为:" + tb_MidderWareUrl
                        , "prompt", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
                    {
                        return;
                    }
                }

                // The branch option is validated only when branches are enabled, but whatever
                // value it has is saved either way.
                if (cb_OpenBranch.Checked)
                {
                    if (string.IsNullOrEmpty(tb_BranchMidderWareUrl2))
                    {
                        MessageBox.Show("分店URL地址（长连接地址）是基础地址，不需要带'/BranchApi_v1'");
                        return;
                    }

                    if (!tb_BranchMidderWareUrl2.Contains(tb_BranchMidderWareUrl.Text))
                    {
                        if (MessageBox.Show("在配置中心系统的接口地址已经发生变化，是否更新?" + System.Environment.NewLine + "配置中心为:" + tb_BranchMidderWareUrl2
                            , "prompt", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
                        {
                            return;
                        }
                    }
                }

                // Only the branch URL has this suffix stripped; the main URL is saved exactly as
                // read.
                tb_BranchMidderWareUrl2 = tb_BranchMidderWareUrl2.Replace("/BranchApi_v1", "");

                IntegralPaySettingInfo _IntegralPaySetting = new IntegralPaySettingInfo();
                _IntegralPaySetting.BranchMiddleWareUrl = tb_BranchMidderWareUrl2 + "";
                _IntegralPaySetting.MiddleWareUrl = tb_MidderWareUrl + "";
                _IntegralPaySetting.IsOpenBranch = cb_OpenBranch.Checked;
                _IntegralPaySetting.OrderAmountRate = num_OrderAmountRate.Value;
                _IntegralPaySetting.Integral = num_Integral.Value;
                _IntegralPaySetting.AllowUseMinAmount = num_allow_use_integral.Value;
                _IntegralPaySetting.IntegralAllowUse = num_vip_integral.Value;

                if (IntegralPayHelper._IntegralPayHelper.SaveIntegralPaySetting(_IntegralPaySetting, ref msg))
                {
                    // Setting DialogResult closes the hosting form when it is shown modally; the
                    // helper's message is displayed whether or not the save succeeded.
                    this.FindForm().DialogResult = System.Windows.Forms.DialogResult.OK;
                }

                MessageBox.Show(msg);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("保存积分支付失败：" + ex.ToString());
            }
        }

        /// <summary>
        /// Wired to the Click event in InitializeComponent, which fires after a user click has
        /// already toggled Checked.
        /// </summary>
        private void cb_OpenBranch_CheckedChanged(object sender, EventArgs e)
        {
            btn_selectBranch.Enabled = cb_OpenBranch.Checked;
        }

        private void btn_selectBranch_Click(object sender, EventArgs e)
        {
            if (cb_OpenBranch.Checked)
            {
                // Opens the branch download dialog for OpenToolType.Ytx modally; nothing it
                // returns is read here.
                FrmBranchDownData fbdd = new FrmBranchDownData(OpenToolType.Ytx);
                fbdd.StartPosition = FormStartPosition.CenterScreen;
                fbdd.ShowDialog();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: both URL boxes and the branch button start disabled, and the numeric
        /// boxes show four decimal places. BeginInit/EndInit and Suspend/ResumeLayout batch the
        /// property setup so layout runs once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.num_allow_use_integral = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.tb_BranchMidderWareUrl = new System.Windows.Forms.MaskedTextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.btn_selectBranch = new System.Windows.Forms.Button();
            this.cb_OpenBranch = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.btn_enter = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.num_OrderAmountRate = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.num_Integral = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.num_vip_integral = new System.Windows.Forms.NumericUpDown();
            this.tb_MiddleWareUrl = new System.Windows.Forms.MaskedTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.num_allow_use_integral)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_OrderAmountRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_Integral)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_vip_integral)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(358, 218);
            this.label2.Name = "";
            this.label2.Size = new System.Drawing.Size(113, 12);
            this.label2.TabIndex = 103;
            this.label2.Text = "";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(114, 218);
            this.label3.Name = "";
            this.label3.Size = new System.Drawing.Size(89, 12);
            this.label3.TabIndex = 102;
            this.label3.Text = "";
            // 
            // num_allow_use_integral
            // 
            this.num_allow_use_integral.DecimalPlaces = 4;
            this.num_allow_use_integral.ForeColor = System.Drawing.Color.Black;
            this.num_allow_use_integral.Location = new System.Drawing.Point(206, 214);
            this.num_allow_use_integral.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.num_allow_use_integral.Name = "";
            this.num_allow_use_integral.Size = new System.Drawing.Size(146, 21);
            this.num_allow_use_integral.TabIndex = 101;
            this.num_allow_use_integral.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.tb_BranchMidderWareUrl);
            this.groupBox1.Controls.Add(this.label22);
            this.groupBox1.Controls.Add(this.btn_selectBranch);
            this.groupBox1.Controls.Add(this.cb_OpenBranch);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.ForeColor = System.Drawing.Color.Black;
            this.groupBox1.Location = new System.Drawing.Point(96, 48);
            this.groupBox1.Name = "";
            this.groupBox1.Size = new System.Drawing.Size(801, 122);
            this.groupBox1.TabIndex = 100;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.Location = new System.Drawing.Point(310, 55);
            this.label8.Name = "";
            this.label8.Size = new System.Drawing.Size(407, 12);
            this.label8.TabIndex = 100;
            this.label8.Text = "";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(15, 55);
            this.label12.Name = "";
            this.label12.Size = new System.Drawing.Size(89, 12);
            this.label12.TabIndex = 98;
            this.label12.Text = "";
            // 
            // tb_BranchMidderWareUrl
            // 
            this.tb_BranchMidderWareUrl.Enabled = false;
            this.tb_BranchMidderWareUrl.Location = new System.Drawing.Point(110, 52);
            this.tb_BranchMidderWareUrl.Name = "";
            this.tb_BranchMidderWareUrl.Size = new System.Drawing.Size(194, 21);
            this.tb_BranchMidderWareUrl.TabIndex = 99;
            this.tb_BranchMidderWareUrl.Text = "";
            // 
            // label22
            // 
            this.label22.ForeColor = System.Drawing.Color.Black;
            this.label22.Location = new System.Drawing.Point(262, 87);
            this.label22.Name = "";
            this.label22.Size = new System.Drawing.Size(210, 17);
            this.label22.TabIndex = 39;
            this.label22.Text = "";
            // 
            // btn_selectBranch
            // 
            this.btn_selectBranch.Enabled = false;
            this.btn_selectBranch.Location = new System.Drawing.Point(110, 82);
            this.btn_selectBranch.Name = "";
            this.btn_selectBranch.Size = new System.Drawing.Size(146, 23);
            this.btn_selectBranch.TabIndex = 38;
            this.btn_selectBranch.Text = "";
            this.btn_selectBranch.UseVisualStyleBackColor = true;
            this.btn_selectBranch.Click += new System.EventHandler(this.btn_selectBranch_Click);
            // 
            // cb_OpenBranch
            // 
            this.cb_OpenBranch.AutoSize = true;
            this.cb_OpenBranch.ForeColor = System.Drawing.Color.Black;
            this.cb_OpenBranch.Location = new System.Drawing.Point(110, 27);
            this.cb_OpenBranch.Name = "";
            this.cb_OpenBranch.Size = new System.Drawing.Size(204, 16);
            this.cb_OpenBranch.TabIndex = 2;
            this.cb_OpenBranch.Text = "";
            this.cb_OpenBranch.UseVisualStyleBackColor = true;
            this.cb_OpenBranch.Click += new System.EventHandler(this.cb_OpenBranch_CheckedChanged);
            // 
            // label9
            // 
            this.label9.ForeColor = System.Drawing.Color.Black;
            this.label9.Location = new System.Drawing.Point(332, 28);
            this.label9.Name = "";
            this.label9.Size = new System.Drawing.Size(210, 17);
            this.label9.TabIndex = 12;
            this.label9.Text = "";
            // 
            // btn_enter
            // 
            this.btn_enter.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_enter.Location = new System.Drawing.Point(335, 298);
            this.btn_enter.Name = "";
            this.btn_enter.Size = new System.Drawing.Size(118, 40);
            this.btn_enter.TabIndex = 99;
            this.btn_enter.Text = "";
            this.btn_enter.UseVisualStyleBackColor = true;
            this.btn_enter.Click += new System.EventHandler(this.btn_enter_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.Location = new System.Drawing.Point(359, 272);
            this.label5.Name = "";
            this.label5.Size = new System.Drawing.Size(11, 12);
            this.label5.TabIndex = 98;
            this.label5.Text = "";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.Location = new System.Drawing.Point(42, 272);
            this.label6.Name = "";
            this.label6.Size = new System.Drawing.Size(161, 12);
            this.label6.TabIndex = 97;
            this.label6.Text = "";
            // 
            // num_OrderAmountRate
            // 
            this.num_OrderAmountRate.DecimalPlaces = 4;
            this.num_OrderAmountRate.ForeColor = System.Drawing.Color.Black;
            this.num_OrderAmountRate.Location = new System.Drawing.Point(207, 268);
            this.num_OrderAmountRate.Name = "";
            this.num_OrderAmountRate.Size = new System.Drawing.Size(146, 21);
            this.num_OrderAmountRate.TabIndex = 96;
            this.num_OrderAmountRate.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Location = new System.Drawing.Point(358, 245);
            this.label4.Name = "";
            this.label4.Size = new System.Drawing.Size(59, 12);
            this.label4.TabIndex = 95;
            this.label4.Text = "";
            // 
            // num_Integral
            // 
            this.num_Integral.DecimalPlaces = 4;
            this.num_Integral.ForeColor = System.Drawing.Color.Black;
            this.num_Integral.Location = new System.Drawing.Point(206, 241);
            this.num_Integral.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.num_Integral.Name = "";
            this.num_Integral.Size = new System.Drawing.Size(146, 21);
            this.num_Integral.TabIndex = 94;
            this.num_Integral.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.Location = new System.Drawing.Point(358, 191);
            this.label10.Name = "";
            this.label10.Size = new System.Drawing.Size(77, 12);
            this.label10.TabIndex = 106;
            this.label10.Text = "";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.Location = new System.Drawing.Point(138, 191);
            this.label11.Name = "";
            this.label11.Size = new System.Drawing.Size(65, 12);
            this.label11.TabIndex = 105;
            this.label11.Text = "";
            // 
            // num_vip_integral
            // 
            this.num_vip_integral.DecimalPlaces = 4;
            this.num_vip_integral.ForeColor = System.Drawing.Color.Black;
            this.num_vip_integral.Location = new System.Drawing.Point(206, 187);
            this.num_vip_integral.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.num_vip_integral.Name = "";
            this.num_vip_integral.Size = new System.Drawing.Size(146, 21);
            this.num_vip_integral.TabIndex = 104;
            this.num_vip_integral.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // tb_MiddleWareUrl
            // 
            this.tb_MiddleWareUrl.Enabled = false;
            this.tb_MiddleWareUrl.Location = new System.Drawing.Point(206, 13);
            this.tb_MiddleWareUrl.Name = "";
            this.tb_MiddleWareUrl.Size = new System.Drawing.Size(196, 21);
            this.tb_MiddleWareUrl.TabIndex = 171;
            this.tb_MiddleWareUrl.Text = "";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(136, 16);
            this.label1.Name = "";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 169;
            this.label1.Text = "";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.Location = new System.Drawing.Point(408, 17);
            this.label7.Name = "";
            this.label7.Size = new System.Drawing.Size(383, 12);
            this.label7.TabIndex = 170;
            this.label7.Text = "";
            // 
            // UBaseSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tb_MiddleWareUrl);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.num_vip_integral);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.num_allow_use_integral);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btn_enter);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.num_OrderAmountRate);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.num_Integral);
            this.Name = "";
            this.Size = new System.Drawing.Size(904, 400);
            ((System.ComponentModel.ISupportInitialize)(this.num_allow_use_integral)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_OrderAmountRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_Integral)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_vip_integral)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
