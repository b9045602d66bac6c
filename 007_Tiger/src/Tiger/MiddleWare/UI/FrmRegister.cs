/*
 * Lets the user confirm a serial number and a registration number, check the pair through the
 * shared GlobalHelper._Global, and save it with ProductUtility.ValueAddSoftSaveRegister. The
 * caller sets SerialNo, MainSerialNo, RegisterNo and Rights before the form loads. Load turns
 * Rights into four hex digits appended to SerialNo, fills the text boxes, and shows feature
 * descriptions decoded from Rights and from the last four hex digits of RegisterNo. The confirm
 * button checks, saves and closes with OK, and cancel closes with No. The second tab, which
 * registers up to three numbers against one serial, is removed from the tab control during Load.
 */
using Tiger.Utility.Product;
using Tiger.MiddleWare.Business;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI
{
    /// <summary>
    /// A dialog whose outcome reaches the caller through DialogResult (OK or No) and through the
    /// SerialNo and RegisterNo properties, which the confirm handler overwrites with the trimmed
    /// text box values.
    /// </summary>
    public class FrmRegister : FrmNewBase
    {
        /// <summary>
        /// 系统序列号
        /// </summary>
        public string SerialNo { get; set; }

        /// <summary>
        /// 主序列号
        /// </summary>
        public string MainSerialNo { get; set; }

        /// <summary>
        /// 注册号
        /// </summary>
        public string RegisterNo { get; set; }

        /// <summary>
        /// A string of '0'/'1' flags read by position, and only its first 16 characters are used.
        /// Load pads it on the right with '0' to at least 16 characters, so a null value throws
        /// there and the catch block reports it.
        /// </summary>
        public string Rights { get; set; }

        public FrmRegister()
        {
            InitializeComponent();
        }

        #region 事件

        private void btn_enter_Click(object sender, EventArgs e)
        {
            // The serial box is read-only, so it is normally empty only when Load could not fill
            // it.
            if (string.IsNullOrEmpty(tb_serialNo.Text))
            {
                MessageBox.Show("请输入系统序列号");
                return;
            }

            if (string.IsNullOrEmpty(tb_registerNo.Text))
            {
                MessageBox.Show("请输入注册号");
                return;
            }

            // The check gets the untrimmed text, but the trimmed values are the ones stored and
            // saved. The ref argument overwrites the shared GlobalHelper._GlobalMsg.
            if (GlobalHelper._Global.CheckSerailRegister(tb_serialNo.Text, tb_registerNo.Text, ref GlobalHelper._GlobalMsg))
            {
                SerialNo = tb_serialNo.Text.Trim();
                RegisterNo = tb_registerNo.Text.Trim();

                // SerialNo and RegisterNo are already updated before this prompt, so answering No
                // leaves the form open with the new values stored.
                if (MessageBox.Show("是否确认注册?", "系统提示", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                {
                    #region 增值软件登记
                    // The form closes with OK after this call, whatever the call returns.
                    ProductUtility.ValueAddSoftSaveRegister(GlobalHelper._Global.GetDBHelper(), GlobalHelper._Global._MiddleWareArgs.Product.ProductType, SerialNo, RegisterNo);//增值软件登记
                    #endregion

                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                }
            }
            else
            {
                MessageBox.Show(GlobalHelper._GlobalMsg.ToString());
            }
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            // The caller sees DialogResult.No on cancel, not DialogResult.Cancel.
            this.DialogResult = System.Windows.Forms.DialogResult.No;
            this.Close();
        }

        /// <summary>
        /// 获取权限描述
        /// </summary>
        /// <param name="rights"></param>
        /// <returns></returns>
        private string GetRightDescrption(string rights)
        {
            StringBuilder sb = new StringBuilder();
            if (rights.Substring(0, 1) + "" == "1")
            {
                sb.Append("，会员折扣购物自助推荐功能【微信会员】！");
            }
            if (rights.Substring(1, 1) + "" == "1")
            {
                sb.Append("，获得客流数据的权限！");
            }
            if (rights.Substring(2, 1) + "" == "1")
            {
                sb.Append("");
            }
            if (rights.Substring(3, 1) + "" == "1")
            {
                sb.Append("");
            }
            if (rights.Substring(4, 1) + "" == "1")
            {
                sb.Append("，客流终端！");
            }
            if (rights.Substring(5, 1) + "" == "1")
            {
                sb.Append("，条码秤！");
            }
            if (rights.Substring(6, 1) + "" == "1")
            {
                sb.Append("，微信会员服务！");
            }
            if (rights.Substring(7, 1) + "" == "1")
            {
                sb.Append("，水果秤接入服务！");
            }
            if (rights.Substring(8, 1) + "" == "1")
            {
                sb.Append("，缴费平台自助缴费功能！");
            }
            if (rights.Substring(9, 1) + "" == "1")
            {
                sb.Append("，零售行业云通用业务接口服务！");
            }
            if (rights.Substring(10, 1) + "" == "1")
            {
                sb.Append("，称重平台服务！");
            }
            if (rights.Substring(11, 1) + "" == "1")
            {
                sb.Append("，定单通知！");
            }
            if (rights.Substring(12, 1) + "" == "1")
            {
                sb.Append("，支付平台服务！");
            }
            if (rights.Substring(13, 1) + "" == "1")
            {
                sb.Append("，会员折扣购物自助推荐功能【第三方会员】！");
            }
            if (rights.Substring(14, 1) + "" == "1")
            {
                sb.Append("，会员折扣购物自助推荐功能【支付宝会员】！");
            }
            if (rights.Substring(15, 1) + "" == "1")
            {
                sb.Append("收银软件、");
            }

            if (sb.Length <= 0)
            {
                return "不明确的权限！";
            }

            // Drops the last two characters of the built text. Any non-empty result is at least
            // two characters, so the Remove cannot go below zero.
            sb.Remove(sb.Length - 2, 2);
            return sb.ToString();
        }

        private void FrmRegister_Load(object sender, EventArgs e)
        {
            try
            {
                this.tabControl1.TabPages.Remove(this.tab_selfpos);
                // After padding, Rights has at least the 16 characters that GetRightDescrption and
                // the Substring below need.
                Rights = Rights.PadRight(16, '0');
                if (!string.IsNullOrEmpty(Rights))
                {
                    lblRegisteredFunctions.Text = GetRightDescrption(Rights);
                    this.tb_selfSerialNo.Text = MainSerialNo;
                    // Reads the 16 flags as a binary number and appends it as four upper-case hex
                    // digits. For example, "1000000000000000" gives 32768, which is hex "8000".
                    // "0000000000000001" gives 1, which is "1" and pads to "0001".
                    SerialNo = SerialNo + Convert.ToString(Convert.ToInt32(Rights.Substring(0, 16), 2), 16).PadLeft(4, '0').ToUpper();
                    tb_serialNo.Text = SerialNo;
                    this.tb_registerNo.Text = RegisterNo;
                }

                if (RegisterNo.Length >= 20)
                {
                    // Reverses the encoding used for the serial suffix: the last four hex digits
                    // become a 16-character binary flag string. For example, "8000" gives 32768,
                    // which is "1000000000000000", so only the first flag is described. Non-hex
                    // digits throw FormatException, and the catch block shows it.
                    string rights_bin_t = Convert.ToString(Convert.ToInt32(RegisterNo.Substring(RegisterNo.Length - 4, 4), 16), 2).PadLeft(16, '0');
                    label4.Text = GetRightDescrption(rights_bin_t);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("记录初始化出错，错误详情：" + ex.ToString());
            }
        }

        private void FrmRegister_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void btn_selfEnter_Click(object sender, EventArgs e)
        {
            // The self-service serial box is read-only, and Load fills it from MainSerialNo.
            if (string.IsNullOrEmpty(tb_selfSerialNo.Text))
            {
                MessageBox.Show("请扫描系统序列号...");
                return;
            }

            // At least one of the three registration numbers is needed. Each one given is checked
            // and saved in turn (the Tiger number first, then Alipay, then WeChat).
            if (string.IsNullOrEmpty(tb_selfTigerRegeditNo.Text) && string.IsNullOrEmpty(tb_selfWechatRegeditNo.Text) && string.IsNullOrEmpty(tb_selfAlipayRegeditNo.Text))
            {
                MessageBox.Show("请输入注册号...");
                return;
            }

            if (!string.IsNullOrEmpty(tb_selfTigerRegeditNo.Text))
            {
                // The first failing check or save stops the handler. Numbers saved earlier in the
                // same click stay saved.
                if (!GlobalHelper._Global.CheckSerailRegisterBySelfPos(tb_selfSerialNo.Text, tb_selfTigerRegeditNo.Text, ref GlobalHelper._GlobalMsg))
                {
                    MessageBox.Show(GlobalHelper._GlobalMsg.ToString());
                    return;
                }

                if (!ProductUtility.ValueAddSoftSaveRegister(GlobalHelper._Global.GetDBHelper(), GlobalHelper._Global._MiddleWareArgs.Product.ProductType, tb_selfSerialNo.Text, tb_selfTigerRegeditNo.Text))//增值软件登记
                {
                    MessageBox.Show("注册虎符序列号失败...");
                    return;
                }
            }

            if (!string.IsNullOrEmpty(tb_selfAlipayRegeditNo.Text))
            {
                if (!GlobalHelper._Global.CheckSerailRegisterBySelfPos(tb_selfSerialNo.Text, tb_selfAlipayRegeditNo.Text, ref GlobalHelper._GlobalMsg))
                {
                    MessageBox.Show(GlobalHelper._GlobalMsg.ToString());
                    return;
                }

                if (!ProductUtility.ValueAddSoftSaveRegister(GlobalHelper._Global.GetDBHelper(), GlobalHelper._Global._MiddleWareArgs.Product.ProductType, tb_selfSerialNo.Text, tb_selfAlipayRegeditNo.Text))//增值软件登记
                {
                    MessageBox.Show("注册支付宝的序列号失败...");
                    return;
                }
            }

            if (!string.IsNullOrEmpty(tb_selfWechatRegeditNo.Text))
            {
                if (!GlobalHelper._Global.CheckSerailRegisterBySelfPos(tb_selfSerialNo.Text, tb_selfWechatRegeditNo.Text, ref GlobalHelper._GlobalMsg))
                {
                    MessageBox.Show(GlobalHelper._GlobalMsg.ToString());
                    return;
                }

                if (!ProductUtility.ValueAddSoftSaveRegister(GlobalHelper._Global.GetDBHelper(), GlobalHelper._Global._MiddleWareArgs.Product.ProductType, tb_selfSerialNo.Text, tb_selfWechatRegeditNo.Text))//增值软件登记
                {
                    MessageBox.Show("注册微信的序列号失败...");
                    return;
                }
            }

            // Only a Yes answer closes the form with OK. No keeps it open with the entered numbers
            // already saved.
            if (MessageBox.Show("注册序列号成功，是否继续？", "系统提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
        }

        #endregion

        #region Windows 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer's component container, if one was created, before the base form is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds both tabs. tb_serialNo is read-only, so the serial shown comes only from Load.
        /// KeyPreview sends key presses to the form's KeyUp handler before the focused control gets
        /// them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmRegister));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tab_base = new System.Windows.Forms.TabPage();
            this.tb_serialNo = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblRegisteredFunctions = new System.Windows.Forms.Label();
            this.tb_registerNo = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btn_enter = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.tab_selfpos = new System.Windows.Forms.TabPage();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.btn_selfEnter = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.tb_selfTigerRegeditNo = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tb_selfWechatRegeditNo = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tb_selfAlipayRegeditNo = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tb_selfSerialNo = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.tab_base.SuspendLayout();
            this.tab_selfpos.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tab_base);
            this.tabControl1.Controls.Add(this.tab_selfpos);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.ItemSize = new System.Drawing.Size(60, 30);
            this.tabControl1.Location = new System.Drawing.Point(1, 30);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(620, 382);
            this.tabControl1.TabIndex = 19;
            // 
            // tab_base
            // 
            this.tab_base.BackColor = System.Drawing.Color.White;
            this.tab_base.Controls.Add(this.tb_serialNo);
            this.tab_base.Controls.Add(this.label4);
            this.tab_base.Controls.Add(this.label1);
            this.tab_base.Controls.Add(this.label5);
            this.tab_base.Controls.Add(this.label2);
            this.tab_base.Controls.Add(this.lblRegisteredFunctions);
            this.tab_base.Controls.Add(this.tb_registerNo);
            this.tab_base.Controls.Add(this.label3);
            this.tab_base.Controls.Add(this.btn_enter);
            this.tab_base.Controls.Add(this.btn_cancel);
            this.tab_base.Location = new System.Drawing.Point(4, 34);
            this.tab_base.Name = "tab_base";
            this.tab_base.Padding = new System.Windows.Forms.Padding(3);
            this.tab_base.Size = new System.Drawing.Size(612, 344);
            this.tab_base.TabIndex = 0;
            this.tab_base.Text = "";
            // 
            // tb_serialNo
            // 
            this.tb_serialNo.BackColor = System.Drawing.SystemColors.Window;
            this.tb_serialNo.Location = new System.Drawing.Point(97, 35);
            this.tb_serialNo.Name = "tb_serialNo";
            this.tb_serialNo.ReadOnly = true;
            this.tb_serialNo.Size = new System.Drawing.Size(238, 21);
            this.tb_serialNo.TabIndex = 20;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font(this.Font.FontFamily, 10F, System.Drawing.FontStyle.Bold);
            this.label4.ForeColor = System.Drawing.Color.Red;
            this.label4.Location = new System.Drawing.Point(95, 145);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(467, 47);
            this.label4.TabIndex = 27;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(50, 38);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 12);
            this.label1.TabIndex = 19;
            this.label1.Text = "";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font(this.Font.FontFamily, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.Location = new System.Drawing.Point(14, 147);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(83, 12);
            this.label5.TabIndex = 28;
            this.label5.Text = "";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(50, 120);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(47, 12);
            this.label2.TabIndex = 21;
            this.label2.Text = "";
            // 
            // lblRegisteredFunctions
            // 
            this.lblRegisteredFunctions.Font = new System.Drawing.Font(this.Font.FontFamily, 10F, System.Drawing.FontStyle.Bold);
            this.lblRegisteredFunctions.ForeColor = System.Drawing.Color.Red;
            this.lblRegisteredFunctions.Location = new System.Drawing.Point(95, 64);
            this.lblRegisteredFunctions.Name = "lblRegisteredFunctions";
            this.lblRegisteredFunctions.Size = new System.Drawing.Size(467, 47);
            this.lblRegisteredFunctions.TabIndex = 25;
            // 
            // tb_registerNo
            // 
            this.tb_registerNo.Location = new System.Drawing.Point(97, 117);
            this.tb_registerNo.Name = "tb_registerNo";
            this.tb_registerNo.Size = new System.Drawing.Size(238, 21);
            this.tb_registerNo.TabIndex = 22;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font(this.Font.FontFamily, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(14, 66);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(83, 12);
            this.label3.TabIndex = 26;
            this.label3.Text = "";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btn_enter
            // 
            this.btn_enter.Location = new System.Drawing.Point(52, 198);
            this.btn_enter.Name = "btn_enter";
            this.btn_enter.Size = new System.Drawing.Size(92, 42);
            this.btn_enter.TabIndex = 23;
            this.btn_enter.Text = "";
            this.btn_enter.UseVisualStyleBackColor = true;
            this.btn_enter.Click += new System.EventHandler(this.btn_enter_Click);
            // 
            // btn_cancel
            // 
            this.btn_cancel.Location = new System.Drawing.Point(260, 198);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(92, 42);
            this.btn_cancel.TabIndex = 24;
            this.btn_cancel.Text = "";
            this.btn_cancel.UseVisualStyleBackColor = true;
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // tab_selfpos
            // 
            this.tab_selfpos.BackColor = System.Drawing.Color.White;
            this.tab_selfpos.Controls.Add(this.label12);
            this.tab_selfpos.Controls.Add(this.label11);
            this.tab_selfpos.Controls.Add(this.label10);
            this.tab_selfpos.Controls.Add(this.btn_selfEnter);
            this.tab_selfpos.Controls.Add(this.button2);
            this.tab_selfpos.Controls.Add(this.tb_selfTigerRegeditNo);
            this.tab_selfpos.Controls.Add(this.label9);
            this.tab_selfpos.Controls.Add(this.tb_selfWechatRegeditNo);
            this.tab_selfpos.Controls.Add(this.label8);
            this.tab_selfpos.Controls.Add(this.tb_selfAlipayRegeditNo);
            this.tab_selfpos.Controls.Add(this.label7);
            this.tab_selfpos.Controls.Add(this.tb_selfSerialNo);
            this.tab_selfpos.Controls.Add(this.label6);
            this.tab_selfpos.Location = new System.Drawing.Point(4, 34);
            this.tab_selfpos.Name = "tab_selfpos";
            this.tab_selfpos.Padding = new System.Windows.Forms.Padding(3);
            this.tab_selfpos.Size = new System.Drawing.Size(614, 345);
            this.tab_selfpos.TabIndex = 1;
            this.tab_selfpos.Text = "";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.ForeColor = System.Drawing.Color.Red;
            this.label12.Location = new System.Drawing.Point(402, 137);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(119, 12);
            this.label12.TabIndex = 33;
            this.label12.Text = "";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.ForeColor = System.Drawing.Color.Red;
            this.label11.Location = new System.Drawing.Point(402, 191);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(167, 12);
            this.label11.TabIndex = 32;
            this.label11.Text = "";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.ForeColor = System.Drawing.Color.Red;
            this.label10.Location = new System.Drawing.Point(402, 85);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(167, 12);
            this.label10.TabIndex = 31;
            this.label10.Text = "";
            // 
            // btn_selfEnter
            // 
            this.btn_selfEnter.Location = new System.Drawing.Point(140, 267);
            this.btn_selfEnter.Name = "btn_selfEnter";
            this.btn_selfEnter.Size = new System.Drawing.Size(75, 23);
            this.btn_selfEnter.TabIndex = 29;
            this.btn_selfEnter.Text = "";
            this.btn_selfEnter.UseVisualStyleBackColor = true;
            this.btn_selfEnter.Click += new System.EventHandler(this.btn_selfEnter_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(348, 267);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 30;
            this.button2.Text = "";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // tb_selfTigerRegeditNo
            // 
            this.tb_selfTigerRegeditNo.BackColor = System.Drawing.SystemColors.Window;
            this.tb_selfTigerRegeditNo.Location = new System.Drawing.Point(158, 187);
            this.tb_selfTigerRegeditNo.Name = "tb_selfTigerRegeditNo";
            this.tb_selfTigerRegeditNo.Size = new System.Drawing.Size(238, 21);
            this.tb_selfTigerRegeditNo.TabIndex = 28;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(34, 191);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(119, 12);
            this.label9.TabIndex = 27;
            this.label9.Text = "";
            // 
            // tb_selfWechatRegeditNo
            // 
            this.tb_selfWechatRegeditNo.BackColor = System.Drawing.SystemColors.Window;
            this.tb_selfWechatRegeditNo.Location = new System.Drawing.Point(158, 132);
            this.tb_selfWechatRegeditNo.Name = "tb_selfWechatRegeditNo";
            this.tb_selfWechatRegeditNo.Size = new System.Drawing.Size(238, 21);
            this.tb_selfWechatRegeditNo.TabIndex = 26;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(34, 135);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(119, 12);
            this.label8.TabIndex = 25;
            this.label8.Text = "";
            // 
            // tb_selfAlipayRegeditNo
            // 
            this.tb_selfAlipayRegeditNo.BackColor = System.Drawing.SystemColors.Window;
            this.tb_selfAlipayRegeditNo.Location = new System.Drawing.Point(158, 81);
            this.tb_selfAlipayRegeditNo.Name = "tb_selfAlipayRegeditNo";
            this.tb_selfAlipayRegeditNo.Size = new System.Drawing.Size(238, 21);
            this.tb_selfAlipayRegeditNo.TabIndex = 24;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(22, 84);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(131, 12);
            this.label7.TabIndex = 23;
            this.label7.Text = "";
            // 
            // tb_selfSerialNo
            // 
            this.tb_selfSerialNo.BackColor = System.Drawing.SystemColors.Window;
            this.tb_selfSerialNo.Location = new System.Drawing.Point(158, 31);
            this.tb_selfSerialNo.Name = "tb_selfSerialNo";
            this.tb_selfSerialNo.ReadOnly = true;
            this.tb_selfSerialNo.Size = new System.Drawing.Size(238, 21);
            this.tb_selfSerialNo.TabIndex = 22;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(58, 34);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(83, 12);
            this.label6.TabIndex = 21;
            this.label6.Text = "";
            // 
            // FrmRegister
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BtnCloseVisible = true;
            this.BtnHelpVisible = true;
            this.BtnMinVisible = true;
            this.ClientSize = new System.Drawing.Size(622, 413);
            this.Controls.Add(this.tabControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "FrmRegister";
            this.Text = "";
            this.TopMost = false;
            this.TsbVisible = true;
            this.Load += new System.EventHandler(this.FrmRegister_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FrmRegister_KeyUp);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.tabControl1.ResumeLayout(false);
            this.tab_base.ResumeLayout(false);
            this.tab_base.PerformLayout();
            this.tab_selfpos.ResumeLayout(false);
            this.tab_selfpos.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// label4 shows the flags decoded from RegisterNo, and lblRegisteredFunctions shows the
        /// flags decoded from Rights. Both are filled only in Load.
        /// </summary>
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tab_base;
        private System.Windows.Forms.TabPage tab_selfpos;
        private System.Windows.Forms.TextBox tb_serialNo;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblRegisteredFunctions;
        private System.Windows.Forms.TextBox tb_registerNo;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btn_enter;
        private System.Windows.Forms.Button btn_cancel;
        private System.Windows.Forms.Button btn_selfEnter;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.TextBox tb_selfTigerRegeditNo;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tb_selfWechatRegeditNo;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tb_selfAlipayRegeditNo;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tb_selfSerialNo;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;

        #endregion

    }

}
