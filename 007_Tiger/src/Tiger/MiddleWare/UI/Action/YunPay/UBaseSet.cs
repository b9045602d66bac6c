/*
 * A settings panel for the YunPay payment option. The constructor fills its fields from the saved
 * YunPaySettingInfo. The confirm handler checks the input against the notify addresses from the
 * system options, builds a new YunPaySettingInfo and saves it through YunPayHelper. Which tab is
 * selected decides both the required fields and the AccessType code that is stored. The
 * certificate button copies a .pfx file into the program folder, and the branch checkbox enables
 * the branch selection dialog.
 */
namespace Tiger.MiddleWare.UI.Action.YunPay
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Tiger.Global;
    using Tiger.MiddleWare.Models;
    using Tiger.MiddleWare.Models.OpenToolInfo;

    public class UBaseSet : UserControl
    {
        /// <summary>
        /// Disposed in Dispose when not null; InitializeComponent never assigns it.
        /// </summary>
        private IContainer components;
        private GroupBox groupBox1;
        private Label label22;
        private CheckBox cb_OpenBranch;
        private Button btn_selectBranch;
        private Label label9;
        private Button btn_enter;
        private TabPage tab_special;
        private TabPage tab_normal;
        private TabControl tabControl1;
        private TextBox tb_MerName;
        private Label label4;
        private TextBox tb_MerId;
        private Label label3;
        private TextBox tb_SubMerAbbr;
        private Label label11;
        private TextBox tb_SubMerName;
        private Label label5;
        private TextBox tb_SubMerId;
        private Label label6;
        private TextBox tb_SignCertPath;
        private Label label10;
        private TextBox tb_SignCertPwd;
        private Label label12;
        private Button btn_findSignCertPath;
        private TextBox tb_yunPayUrl;
        private Label label20;
        private TextBox tb_AccInsCode;
        private Label label21;
        private TextBox tb_MerCatCode;
        private Label label23;
        /// <summary>
        /// Disabled in the designer and filled only from loaded settings; btn_enter_Click tests
        /// whether the system notify URL contains this text.
        /// </summary>
        private MaskedTextBox tb_MiddleWareUrl;
        private Label label1;
        private Label label7;
        private Label label2;
        private Label label8;
        /// <summary>
        /// Branch counterpart of tb_MiddleWareUrl, also disabled; it is compared with the branch
        /// notify URL only when cb_OpenBranch is checked.
        /// </summary>
        private MaskedTextBox tb_BranchMidderWareUrl;

        public UBaseSet()
        {
            this.InitializeComponent();
            string sqlException = "";
            try
            {
                // The special tab is taken out of the tab strip before the saved settings are
                // applied.
                this.tabControl1.TabPages.Remove(this.tab_special);
                YunPaySettingInfo yunPayInfo = null;
                if (YunPayHelper._YunPayHelper.GetDatabaseYunPayInfo(out yunPayInfo, ref sqlException))
                {
                    // The text fields are filled only when a middleware URL was saved, but the
                    // branch checkbox below is applied whenever loading succeeds.
                    if (!string.IsNullOrEmpty(yunPayInfo.MiddleWareUrl))
                    {
                        this.tb_AccInsCode.Text = yunPayInfo.AccInsCode;
                        this.tb_MerCatCode.Text = yunPayInfo.MerCatCode;
                        this.tb_MerId.Text = yunPayInfo.MerId;
                        this.tb_MerName.Text = yunPayInfo.MerName;
                        this.tb_SignCertPath.Text = yunPayInfo.SignCertPath;
                        this.tb_SignCertPwd.Text = yunPayInfo.SignCertPwd;
                        this.tb_SubMerAbbr.Text = yunPayInfo.SubMerAbbr;
                        this.tb_SubMerId.Text = yunPayInfo.SubMerId;
                        this.tb_SubMerName.Text = yunPayInfo.SubMerName;
                        if (!string.IsNullOrEmpty(yunPayInfo.YunPayUrl))
                        {
                            this.tb_yunPayUrl.Text = yunPayInfo.YunPayUrl;
                        }
                        string accessType = yunPayInfo.AccessType;
                        // "1810" selects the normal tab; any other value, including null, selects
                        // the special tab.
                        if (accessType == "1810")
                        {
                            this.tabControl1.SelectedTab = this.tab_normal;
                        }
                        else
                        {
                            this.tabControl1.SelectedTab = this.tab_special;
                        }
                        this.tb_MiddleWareUrl.Text = yunPayInfo.MiddleWareUrl;
                        if (!string.IsNullOrEmpty(yunPayInfo.BranchMiddleWareUrl))
                        {
                            this.tb_BranchMidderWareUrl.Text = yunPayInfo.BranchMiddleWareUrl;
                        }
                    }
                    this.cb_OpenBranch.Checked = yunPayInfo.IsOpenBranch;
                    // Keeps the branch button in step with the checkbox, because assigning Checked
                    // may not raise CheckedChanged if the value is unchanged.
                    this.btn_selectBranch.Enabled = this.cb_OpenBranch.Checked;
                }
            }
            catch (Exception ex)
            {
                // Any failure during loading is shown as a message, and the control is still
                // constructed.
                MessageBox.Show("云闪付初始化" + ex.ToString());
            }
        }

        private void btn_enter_Click(object sender, EventArgs e)
        {
            string error = "";
            string notifyUrl = GlobalHelper._Global.GetSysOptionValue("YunPayUrl", "");
            string branchNotifyUrl = GlobalHelper._Global.GetSysOptionValue("BranchMiddleWareUrl", "");
            if (string.IsNullOrEmpty(notifyUrl))
            {
                MessageBox.Show("未获取到云闪付通知地址");
                return;
            }
            if (!notifyUrl.Contains(this.tb_MiddleWareUrl.Text) && (MessageBox.Show("当前云闪付通知地址为:" + notifyUrl + "修改地址将影响线上交易执行,是否确认?", "提示", MessageBoxButtons.YesNo) == DialogResult.No))
            {
                return;
            }
            if (this.cb_OpenBranch.Checked)
            {
                if (string.IsNullOrEmpty(branchNotifyUrl))
                {
                    MessageBox.Show("未获取到云闪付分公司通知地址");
                    return;
                }
                if (!branchNotifyUrl.Contains(this.tb_BranchMidderWareUrl.Text) && (MessageBox.Show("当前云闪付分公司通知地址为:" + branchNotifyUrl + "修改地址将影响线上交易执行,是否确认?", "提示", MessageBoxButtons.YesNo) == DialogResult.No))
                {
                    return;
                }
            }
            branchNotifyUrl = branchNotifyUrl.Replace("CallBackBranchNotifyNews.aspx", "");
            // The normal tab requires the merchant id and name. Any other tab requires all five
            // sub-merchant and institution fields.
            if (this.tabControl1.SelectedTab == this.tab_normal)
            {
                if (string.IsNullOrEmpty(this.tb_MerId.Text) || string.IsNullOrEmpty(this.tb_MerName.Text))
                {
                    MessageBox.Show("请录入产品公开码");
                    return;
                }
            }
            else if (string.IsNullOrEmpty(this.tb_MerCatCode.Text) || string.IsNullOrEmpty(this.tb_SubMerId.Text) || string.IsNullOrEmpty(this.tb_SubMerName.Text) || string.IsNullOrEmpty(this.tb_SubMerAbbr.Text) || string.IsNullOrEmpty(this.tb_AccInsCode.Text))
            {
                MessageBox.Show("请录入机构号");
                return;
            }
            if (string.IsNullOrEmpty(this.tb_SignCertPath.Text) || string.IsNullOrEmpty(this.tb_SignCertPwd.Text) || string.IsNullOrEmpty(this.tb_yunPayUrl.Text))
            {
                MessageBox.Show("请录入签名证书");
                return;
            }
            // Merchant ids longer than 14 characters must first pass the online authorization
            // call. A failed State stops the save and shows the returned message.
            if (this.tb_MerId.Text.Length > 14)
            {
                W82NewRetMsg retMsg = GlobalHelper._Global.TigerDataHelper.AddAlipayOtherISVShopPayAuth(this.tb_MerId.Text, GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                if (!retMsg.State)
                {
                    MessageBox.Show("请先录入线上授权启用此支付方式" + retMsg.Message);
                    return;
                }
            }
            // The URLs come from the system options, not from the disabled text boxes. The main
            // notify URL has the page name appended without any stripping.
            YunPaySettingInfo target = new YunPaySettingInfo {
                BranchMiddleWareUrl = branchNotifyUrl + "CallBackNotifyNews.aspx",
                MiddleWareUrl = notifyUrl + "CallBackNotifyNews.aspx",
                IsOpenBranch = this.cb_OpenBranch.Checked,
                AccessType = (this.tabControl1.SelectedTab == this.tab_normal) ? "1810" : "1840",
                AccInsCode = this.tb_AccInsCode.Text,
                MerCatCode = this.tb_MerCatCode.Text,
                MerId = this.tb_MerId.Text,
                MerName = this.tb_MerName.Text,
                SignCertPath = this.tb_SignCertPath.Text,
                SignCertPwd = this.tb_SignCertPwd.Text,
                SubMerAbbr = this.tb_SubMerAbbr.Text,
                SubMerId = this.tb_SubMerId.Text,
                SubMerName = this.tb_SubMerName.Text,
                YunPayUrl = this.tb_yunPayUrl.Text
            };
            if (YunPayHelper._YunPayHelper.SaveYunPaySetting(target, ref error))
            {
                // When the save succeeds, the host form's DialogResult is set to OK; for a modal
                // form this closes it.
                this.FindForm().DialogResult = DialogResult.OK;
            }
            MessageBox.Show(error);
        }

        /// <summary>
        /// Opens the branch download dialog modally, and only while branch handling is checked.
        /// </summary>
        private void btn_selectBranch_Click(object sender, EventArgs e)
        {
            if (this.cb_OpenBranch.Checked)
            {
                FrmBranchDownData data = new FrmBranchDownData(OpenToolType.YunPay);
                data.StartPosition = FormStartPosition.CenterScreen;
                data.ShowDialog();
            }
        }

        /// <summary>
        /// The branch button is usable only while branch handling is checked.
        /// </summary>
        private void cb_OpenBranch_CheckedChanged(object sender, EventArgs e)
        {
            this.btn_selectBranch.Enabled = this.cb_OpenBranch.Checked;
        }

        /// <summary>
        /// Lets the user pick a .pfx file and copies it under the start path's Certificates folder.
        /// tb_SignCertPath is read-only, so this button and the loaded settings are the only ways
        /// to fill it.
        /// </summary>
        private void btn_findSignCertPath_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog {
                    Filter = "证书文件(*.pfx)|*.pfx"
                };
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    string error = "";
                    string str = "";
                    // On a failed copy the helper's error text is shown and the path field is left
                    // unchanged.
                    if (FileHelper.CopyFileToStartPath(dialog.FileName, @"\Certificates", ref str, ref error))
                    {
                        this.tb_SignCertPath.Text = @"\Certificates\YunPay\";
                        MessageBox.Show("证书导入成功");
                    }
                    else
                    {
                        MessageBox.Show(error);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Releases the component container only on an explicit dispose, then lets the base class
        /// release the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and positions all child controls, suspending layout until they are all added.
        /// tab_normal is added to the tab control first, so it is index 0 and selected by default.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.label22 = new Label();
            this.cb_OpenBranch = new CheckBox();
            this.btn_selectBranch = new Button();
            this.label9 = new Label();
            this.btn_enter = new Button();
            this.tab_special = new TabPage();
            this.tb_MerCatCode = new TextBox();
            this.label23 = new Label();
            this.tb_AccInsCode = new TextBox();
            this.label21 = new Label();
            this.tb_SubMerAbbr = new TextBox();
            this.label11 = new Label();
            this.tb_SubMerName = new TextBox();
            this.label5 = new Label();
            this.tb_SubMerId = new TextBox();
            this.label6 = new Label();
            this.tab_normal = new TabPage();
            this.tb_MerName = new TextBox();
            this.label4 = new Label();
            this.tb_MerId = new TextBox();
            this.label3 = new Label();
            this.tabControl1 = new TabControl();
            this.tb_SignCertPath = new TextBox();
            this.label10 = new Label();
            this.tb_SignCertPwd = new TextBox();
            this.label12 = new Label();
            this.btn_findSignCertPath = new Button();
            this.tb_yunPayUrl = new TextBox();
            this.label20 = new Label();
            this.tb_MiddleWareUrl = new MaskedTextBox();
            this.label1 = new Label();
            this.label7 = new Label();
            this.label2 = new Label();
            this.label8 = new Label();
            this.tb_BranchMidderWareUrl = new MaskedTextBox();
            this.groupBox1.SuspendLayout();
            this.tab_special.SuspendLayout();
            this.tab_normal.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();

            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.tb_BranchMidderWareUrl);
            this.groupBox1.Controls.Add(this.label22);
            this.groupBox1.Controls.Add(this.cb_OpenBranch);
            this.groupBox1.Controls.Add(this.btn_selectBranch);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.ForeColor = SystemColors.ControlText;
            this.groupBox1.Location = new System.Drawing.Point(30, 0x2c);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(891, 130);
            this.groupBox1.TabIndex = 95;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "基础设置";

            this.label22.ForeColor = Color.Blue;
            this.label22.Location = new System.Drawing.Point(0x103, 0x61);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(210, 17);
            this.label22.TabIndex = 35;
            this.label22.Text = "支持分公司处理支付结果及退款操作";

            this.cb_OpenBranch.AutoSize = true;
            this.cb_OpenBranch.Location = new System.Drawing.Point(110, 0x1b);
            this.cb_OpenBranch.Name = "cb_OpenBranch";
            this.cb_OpenBranch.Size = new System.Drawing.Size(0xe4, 0x10);
            this.cb_OpenBranch.TabIndex = 2;
            this.cb_OpenBranch.Text = "开启后云闪付交易将不能枢纽端下载及受理";
            this.cb_OpenBranch.UseVisualStyleBackColor = true;
            this.cb_OpenBranch.CheckedChanged += new EventHandler(this.cb_OpenBranch_CheckedChanged);

            this.btn_selectBranch.Enabled = false;
            this.btn_selectBranch.Location = new System.Drawing.Point(108, 91);
            this.btn_selectBranch.Name = "btn_selectBranch";
            this.btn_selectBranch.Size = new System.Drawing.Size(0x91, 0x17);
            this.btn_selectBranch.TabIndex = 34;
            this.btn_selectBranch.Text = "请选择需要分公司下载的企业";
            this.btn_selectBranch.UseVisualStyleBackColor = true;
            this.btn_selectBranch.Click += new EventHandler(this.btn_selectBranch_Click);

            this.label9.ForeColor = Color.Blue;
            this.label9.Location = new System.Drawing.Point(0x152, 0x1c);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(237, 17);
            this.label9.TabIndex = 12;
            this.label9.Text = "选择分公司后将启用分公司处理功能";

            this.btn_enter.ForeColor = SystemColors.WindowText;
            this.btn_enter.Location = new System.Drawing.Point(0x182, 0x1c4);
            this.btn_enter.Name = "btn_enter";
            this.btn_enter.Size = new System.Drawing.Size(0x76, 40);
            this.btn_enter.TabIndex = 92;
            this.btn_enter.Text = "确认";
            this.btn_enter.UseVisualStyleBackColor = true;
            this.btn_enter.Click += new EventHandler(this.btn_enter_Click);

            this.tab_special.BackColor = Color.White;
            this.tab_special.Controls.Add(this.tb_MerCatCode);
            this.tab_special.Controls.Add(this.label23);
            this.tab_special.Controls.Add(this.tb_AccInsCode);
            this.tab_special.Controls.Add(this.label21);
            this.tab_special.Controls.Add(this.tb_SubMerAbbr);
            this.tab_special.Controls.Add(this.label11);
            this.tab_special.Controls.Add(this.tb_SubMerName);
            this.tab_special.Controls.Add(this.label5);
            this.tab_special.Controls.Add(this.tb_SubMerId);
            this.tab_special.Controls.Add(this.label6);
            this.tab_special.Location = new System.Drawing.Point(4, 0x22);
            this.tab_special.Name = "tab_special";
            this.tab_special.Padding = new Padding(3);
            this.tab_special.Size = new System.Drawing.Size(0x377, 0x93);
            this.tab_special.TabIndex = 1;
            this.tab_special.Text = "特约商户代码模式";

            this.tb_MerCatCode.Location = new System.Drawing.Point(108, 120);
            this.tb_MerCatCode.Name = "tb_MerCatCode";
            this.tb_MerCatCode.Size = new System.Drawing.Size(0xfc, 0x15);
            this.tb_MerCatCode.TabIndex = 115;

            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(0x31, 0x7e);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(0x35, 12);
            this.label23.TabIndex = 114;
            this.label23.Text = "中间件";

            this.tb_AccInsCode.Location = new System.Drawing.Point(108, 5);
            this.tb_AccInsCode.Name = "tb_AccInsCode";
            this.tb_AccInsCode.Size = new System.Drawing.Size(252, 21);
            this.tb_AccInsCode.TabIndex = 113;

            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(26, 8);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(77, 12);
            this.label21.TabIndex = 112;
            this.label21.Text = "接入机构代码";

            this.tb_SubMerAbbr.Location = new System.Drawing.Point(108, 93);
            this.tb_SubMerAbbr.Name = "tb_SubMerAbbr";
            this.tb_SubMerAbbr.Size = new System.Drawing.Size(0xfc, 0x15);
            this.tb_SubMerAbbr.TabIndex = 111;

            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(0x19, 0x60);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(0x4d, 12);
            this.label11.TabIndex = 110;
            this.label11.Text = "机构名称";

            this.tb_SubMerName.Location = new System.Drawing.Point(108, 62);
            this.tb_SubMerName.Name = "tb_SubMerName";
            this.tb_SubMerName.Size = new System.Drawing.Size(0xfc, 0x15);
            this.tb_SubMerName.TabIndex = 109;

            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(0x1c, 0x41);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(0x4d, 12);
            this.label5.TabIndex = 108;
            this.label5.Text = "机构号";

            this.tb_SubMerId.Location = new System.Drawing.Point(108, 32);
            this.tb_SubMerId.Name = "tb_SubMerId";
            this.tb_SubMerId.Size = new System.Drawing.Size(0xfc, 0x15);
            this.tb_SubMerId.TabIndex = 107;

            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(0x1a, 0x23);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(0x4d, 12);
            this.label6.TabIndex = 106;
            this.label6.Text = "机构简称";

            this.tab_normal.BackColor = Color.White;
            this.tab_normal.Controls.Add(this.tb_MerName);
            this.tab_normal.Controls.Add(this.label4);
            this.tab_normal.Controls.Add(this.tb_MerId);
            this.tab_normal.Controls.Add(this.label3);
            this.tab_normal.Location = new System.Drawing.Point(4, 0x22);
            this.tab_normal.Name = "tab_normal";
            this.tab_normal.Padding = new Padding(3);
            this.tab_normal.Size = new System.Drawing.Size(887, 147);
            this.tab_normal.TabIndex = 0;
            this.tab_normal.Text = "条码模式";

            this.tb_MerName.Location = new System.Drawing.Point(108, 65);
            this.tb_MerName.Name = "tb_MerName";
            this.tb_MerName.Size = new System.Drawing.Size(0xfe, 0x15);
            this.tb_MerName.TabIndex = 103;

            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(0x33, 0x44);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(0x35, 12);
            this.label4.TabIndex = 102;
            this.label4.Text = "商户名";

            this.tb_MerId.Location = new System.Drawing.Point(108, 22);
            this.tb_MerId.Name = "tb_MerId";
            this.tb_MerId.Size = new System.Drawing.Size(0xfe, 0x15);
            this.tb_MerId.TabIndex = 101;

            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(50, 0x19);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(0x35, 12);
            this.label3.TabIndex = 100;
            this.label3.Text = "产品码";

            this.tabControl1.Controls.Add(this.tab_normal);
            this.tabControl1.Controls.Add(this.tab_special);
            this.tabControl1.ItemSize = new System.Drawing.Size(60, 0x1e);
            this.tabControl1.Location = new System.Drawing.Point(0x1a, 180);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(0x37f, 0xb9);
            this.tabControl1.TabIndex = 108;

            this.tb_SignCertPath.Location = new System.Drawing.Point(138, 402);
            this.tb_SignCertPath.Name = "tb_SignCertPath";
            this.tb_SignCertPath.ReadOnly = true;
            this.tb_SignCertPath.Size = new System.Drawing.Size(0xca, 0x15);
            this.tb_SignCertPath.TabIndex = 110;

            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(0x3a, 0x196);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(0x4d, 12);
            this.label10.TabIndex = 109;
            this.label10.Text = "签名证书密码";

            this.tb_SignCertPwd.Location = new System.Drawing.Point(0x8a, 0x1ad);
            this.tb_SignCertPwd.Name = "tb_SignCertPwd";
            this.tb_SignCertPwd.Size = new System.Drawing.Size(0xfe, 0x15);
            this.tb_SignCertPwd.TabIndex = 112;

            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(0x3a, 0x1b0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(0x4d, 12);
            this.label12.TabIndex = 111;
            this.label12.Text = "PFX安全证书";

            this.btn_findSignCertPath.Location = new System.Drawing.Point(0x15a, 400);
            this.btn_findSignCertPath.Name = "btn_findSignCertPath";
            this.btn_findSignCertPath.Size = new System.Drawing.Size(0x2e, 0x17);
            this.btn_findSignCertPath.TabIndex = 113;
            this.btn_findSignCertPath.Tag = "安全证书_选择";
            this.btn_findSignCertPath.Text = "...";
            this.btn_findSignCertPath.UseVisualStyleBackColor = true;
            this.btn_findSignCertPath.Click += new EventHandler(this.btn_findSignCertPath_Click);

            this.tb_yunPayUrl.Location = new System.Drawing.Point(138, 372);
            this.tb_yunPayUrl.Name = "tb_yunPayUrl";
            this.tb_yunPayUrl.Size = new System.Drawing.Size(0xfe, 0x15);
            this.tb_yunPayUrl.TabIndex = 124;
            this.tb_yunPayUrl.Text = "https://qra.95516.com/pay/gateway";

            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(0x2d, 0x177);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(0x59, 12);
            this.label20.TabIndex = 123;
            this.label20.Text = "云闪付请求地址";

            this.tb_MiddleWareUrl.Enabled = false;
            this.tb_MiddleWareUrl.Location = new System.Drawing.Point(0x8a, 12);
            this.tb_MiddleWareUrl.Name = "tb_MiddleWareUrl";
            this.tb_MiddleWareUrl.Size = new System.Drawing.Size(196, 21);
            this.tb_MiddleWareUrl.TabIndex = 177;
            this.tb_MiddleWareUrl.Text = "http://";

            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(68, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 175;
            this.label1.Text = "中间件";

            this.label7.AutoSize = true;
            this.label7.ForeColor = Color.Black;
            this.label7.Location = new System.Drawing.Point(340, 0x10);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(0x17f, 12);
            this.label7.TabIndex = 176;
            this.label7.Text = "使用云闪付结算时,需要签订结算签约合同并向银联申请,此中间件独立使用,不可被其他支付所依赖";

            this.label2.AutoSize = true;
            this.label2.ForeColor = Color.Black;
            this.label2.Location = new System.Drawing.Point(0x134, 60);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(0x197, 12);
            this.label2.TabIndex = 103;
            this.label2.Text = "只有打开分公司之后才启用相关功能,新增公司,调整模式,以及下载";

            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(13, 60);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(89, 12);
            this.label8.TabIndex = 101;
            this.label8.Text = "分公司";

            this.tb_BranchMidderWareUrl.Enabled = false;
            this.tb_BranchMidderWareUrl.Location = new System.Drawing.Point(108, 57);
            this.tb_BranchMidderWareUrl.Name = "tb_BranchMidderWareUrl";
            this.tb_BranchMidderWareUrl.Size = new System.Drawing.Size(0xc2, 0x15);
            this.tb_BranchMidderWareUrl.TabIndex = 102;
            this.tb_BranchMidderWareUrl.Text = "http://";

            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.tb_MiddleWareUrl);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.tb_yunPayUrl);
            this.Controls.Add(this.label20);
            this.Controls.Add(this.btn_findSignCertPath);
            this.Controls.Add(this.tb_SignCertPwd);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.tb_SignCertPath);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btn_enter);
            this.Name = "UBaseSet";
            this.Size = new System.Drawing.Size(940, 0x238);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tab_special.ResumeLayout(false);
            this.tab_special.PerformLayout();
            this.tab_normal.ResumeLayout(false);
            this.tab_normal.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
