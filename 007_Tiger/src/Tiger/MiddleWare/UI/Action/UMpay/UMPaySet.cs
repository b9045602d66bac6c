/*
 * A settings panel for the UMPay payment channel. The constructor fills two encoding lists, reads
 * the stored settings through UMpayHelper and shows them on one of two tabs. Saving reads the
 * middleware URLs from the system options, builds a UMPaySettingInfo from whichever tab is
 * selected, and hands it to UMpayHelper.SaveSetting. The selected tab is the mode switch: Type ""
 * pairs with the standard tab and "1(0)" with the unified tab, in both loading and saving.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models.OpenToolInfo;

namespace Tiger.MiddleWare.UI.Action.UMpay
{
    /// <summary>
    /// Hosted in a form; a successful save sets that form's DialogResult.
    /// </summary>
    public class UMPaySet : UserControl
    {
        /// <summary>
        /// Disposed in Dispose only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ComboBox cmb_encoder;
        private GroupBox groupBox1;
        private Label label23;
        private CheckBox cb_OpenBranch;
        private Button btn_selectBranch;
        private Label label9;
        private Label label21;
        private TextBox tb_mch_id;
        private Button btn_enter;
        private Label label3;
        private TextBox tb_PayCode;
        private Label label4;
        private TextBox tb_queryCode;
        private Label label6;
        private TextBox tb_czcode;
        private Label label10;
        private TextBox tb_returnCode;
        private Label label12;
        private Label label15;
        private Label label18;
        private Label label19;
        private Label label20;
        private Label label22;
        private Label label24;
        private Label label26;
        private TextBox tb_mainUrl;
        private Label label27;
        private Label label25;
        private Label label29;
        private Button button1;
        private Button button2;
        private TextBox tb_umPayPath;
        private TextBox tb_mch_path;
        private Label label5;
        private TextBox tb_channel;
        private Label label11;
        /// <summary>
        /// Wait time in seconds, limited to 1–30 with a default of 5 by InitializeComponent.
        /// </summary>
        private NumericUpDown num_waitTime;
        private Label label28;
        private Label label30;
        private TextBox tb_detailUrl;
        private Label label31;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private ComboBox cmb_all_encoder;
        private Label label33;
        private TextBox tb_all_mch_id;
        private Label label37;
        private Label label39;
        private TextBox tb_all_PayCode;
        private Label label40;
        private TextBox tb_all_queryCode;
        private Label label41;
        private TextBox tb_all_czcode;
        private Label label42;
        private Label label43;
        private TextBox tb_all_returnCode;
        private TextBox tb_all_mainUrl;
        private Label label44;
        private Label label45;
        private Label label46;
        private Label label47;
        private Label label48;
        private Label label49;
        private Label label50;
        private RichTextBox tb_all_key;
        private Label label32;
        /// <summary>
        /// Disabled and only displays the stored URL; on save it is compared against the system
        /// option, never read back as the value to store.
        /// </summary>
        private MaskedTextBox tb_MiddleWareUrl;
        private Label label1;
        private Label label7;
        private Label label8;
        private Label label2;
        private MaskedTextBox tb_BranchMidderWareUrl;

        /// <summary>
        /// InitializeComponent must run first, because the controls bound and filled below are
        /// created there.
        /// </summary>
        public UMPaySet()
        {
            UMPaySettingInfo info;
            string message = string.Empty;

            InitializeComponent();

            try
            {
                //设置下拉菜单
                cmb_encoder.DataSource = new[]
                    {
                        new {Text = "GBK", Value = "GBK"},
                        new {Text = "UTF-8", Value = "UTF-8"},
                        new {Text = "GB2312", Value = "GB2312"},
                    };
                // Text and Value name properties of the anonymous items, so SelectedValue matches
                // on the Value string.
                cmb_encoder.DisplayMember = "Text";
                cmb_encoder.ValueMember = "Value";
                // Standard tab defaults to GBK and the unified tab to UTF-8; loaded settings may
                // overwrite both.
                cmb_encoder.SelectedValue = "GBK";

                cmb_all_encoder.DataSource = new[]
                    {
                        new {Text = "GBK", Value = "GBK"},
                        new {Text = "UTF-8", Value = "UTF-8"},
                        new {Text = "GB2312", Value = "GB2312"},
                    };
                cmb_all_encoder.DisplayMember = "Text";
                cmb_all_encoder.ValueMember = "Value";
                cmb_all_encoder.SelectedValue = "UTF-8";

                //读取数据库配置的数据
                if (!UMpayHelper._UMPayHelper.GetDatabaseSettingInfo(out info, ref message))
                {
                    MessageBox.Show(message);
                    // Leaves every field at its designer default and the branch checkbox
                    // unchecked.
                    return;
                }

                // Tab fields are filled only when a middleware URL is stored, but the branch flag
                // below is applied either way.
                if (!string.IsNullOrEmpty(info.MiddleWareUrl))
                {
                    tb_MiddleWareUrl.Text = info.MiddleWareUrl;
                    if (!string.IsNullOrEmpty(info.BranchMiddleWareUrl))
                    {
                        tb_BranchMidderWareUrl.Text = info.BranchMiddleWareUrl;
                    }

                    // "1(0)" selects the unified tab; any other Type, including empty, falls to
                    // the standard tab.
                    switch (info.Type)
                    {
                        case "1(0)":
                            tb_channel.Text = info.Channel;
                            tb_all_key.Text = info.DataKey;
                            tb_all_queryCode.Text = info.QueryOrderCode;
                            tb_all_czcode.Text = info.ReverseOrderCode;
                            tb_all_mch_id.Text = info.MerchantId;
                            tb_all_mainUrl.Text = info.MainUrl;
                            tb_all_PayCode.Text = info.SubmitOrderPayCode;
                            tb_all_returnCode.Text = info.RefundOrderCode;
                            // Uppercased so an encoding header name such as "utf-8" matches the
                            // list value "UTF-8".
                            cmb_all_encoder.SelectedValue = info.Encoding.HeaderName.ToUpperInvariant();

                            tabControl1.SelectedTab = tabPage2;
                            break;

                        default:
                            tb_channel.Text = info.Channel;
                            tb_czcode.Text = info.ReverseOrderCode;
                            tb_mch_id.Text = info.MerchantId;
                            tb_detailUrl.Text = info.GetDetailUrl;
                            tb_mch_path.Text = info.PrivateKeyPath;
                            tb_umPayPath.Text = info.PublicKeyPath;
                            // Assigning a value outside the control's 1–30 range throws
                            // ArgumentOutOfRangeException, which lands in the catch below with
                            // later fields left unfilled.
                            num_waitTime.Value = info.WaitTime;
                            tb_mainUrl.Text = info.MainUrl;
                            tb_PayCode.Text = info.SubmitOrderPayCode;
                            tb_queryCode.Text = info.QueryOrderCode;
                            tb_returnCode.Text = info.RefundOrderCode;

                            cmb_encoder.SelectedValue = info.Encoding.HeaderName.ToUpperInvariant();
                            tabControl1.SelectedTab = tabPage1;
                            break;
                    }
                }

                cb_OpenBranch.Checked = info.IsOpenBranch;
                // Set directly as well, because CheckedChanged does not fire when Checked keeps
                // its default false.
                btn_selectBranch.Enabled = info.IsOpenBranch;
            }
            catch (Exception ex)
            {
                // Any load error is reported with a prefix, and the panel stays open with whatever
                // was filled so far.
                MessageBox.Show("支付设置界面：" + ex.ToString());
            }
        }

        /// <summary>
        /// Validates, builds the settings from the selected tab, saves, then shows the helper's
        /// message.
        /// </summary>
        private void btn_enter_Click(object sender, EventArgs e)
        {
            try
            {
                // The saved URLs come from these system options, not from the text boxes.
                string middleWareUrl = GlobalHelper._Global.GetSysOptionValue("wcfUrl", "");
                string branchMiddleWareUrl = GlobalHelper._Global.GetSysOptionValue("BranchCenterUrl", "");
                string errInfo = "";

                if (string.IsNullOrEmpty(middleWareUrl))
                {
                    MessageBox.Show("中间件地址尚未配置,请检查系统设置!");
                    return;
                }
                // A substring test, so an empty text box matches any URL and no prompt appears.
                // Otherwise, answering No cancels the save.
                if (!middleWareUrl.Contains(tb_MiddleWareUrl.Text))
                {
                    if (MessageBox.Show("您的中间件地址为:" + middleWareUrl + ";是否确认保存?", "确认", MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        return;
                    }
                }
                // The branch URL is checked only in branch mode, yet it is always stored below,
                // even when empty.
                if (cb_OpenBranch.Checked)
                {
                    if (string.IsNullOrEmpty(branchMiddleWareUrl))
                    {
                        MessageBox.Show("分中心中间件地址尚未配置,请检查系统设置!");
                        return;
                    }
                    if (!branchMiddleWareUrl.Contains(tb_BranchMidderWareUrl.Text))
                    {
                        if (MessageBox.Show("您的分中心中的中间件地址为:" + branchMiddleWareUrl + ";是否确认保存?", "确认", MessageBoxButtons.YesNo) == DialogResult.No)
                        {
                            return;
                        }
                    }
                }

                branchMiddleWareUrl = branchMiddleWareUrl.Replace("/BranchCenter", "");

                var settingInfo = new UMPaySettingInfo();

                settingInfo.BranchMiddleWareUrl = branchMiddleWareUrl + "/UMPay";
                settingInfo.MiddleWareUrl = middleWareUrl + "/UMPay";
                settingInfo.IsOpenBranch = cb_OpenBranch.Checked;

                //页签为第一页
                if (tabControl1.SelectedTab == tabPage1)
                {
                    //检测参数是否配置完整
                    if (string.IsNullOrEmpty(tb_mch_path.Text) || string.IsNullOrEmpty(tb_umPayPath.Text))
                    {
                        MessageBox.Show("支付密钥证书或者商户密钥证书地址尚未配置,请重试!");
                        return;
                    }

                    // Empty Type marks the standard interface; the constructor's switch sends it
                    // back to this tab.
                    settingInfo.Type = "";
                    settingInfo.Channel = tb_channel.Text;
                    settingInfo.ReverseOrderCode = tb_czcode.Text;
                    settingInfo.MerchantId = tb_mch_id.Text;
                    settingInfo.GetDetailUrl = tb_detailUrl.Text;
                    settingInfo.PublicKeyPath = tb_umPayPath.Text;
                    settingInfo.PrivateKeyPath = tb_mch_path.Text;
                    settingInfo.WaitTime = (int)num_waitTime.Value;
                    settingInfo.MainUrl = tb_mainUrl.Text;
                    settingInfo.SubmitOrderPayCode = tb_PayCode.Text;
                    settingInfo.QueryOrderCode = tb_queryCode.Text;
                    settingInfo.RefundOrderCode = tb_returnCode.Text;
                    settingInfo.Encoding = System.Text.Encoding.GetEncoding(cmb_encoder.SelectedValue.ToString());
                    // Cleared because the standard interface uses the certificate files, not a
                    // data key.
                    settingInfo.DataKey = "";
                }
                //统一智能化后台接口改造
                else
                {
                    // Channel, wait time, detail URL and certificate paths are not assigned in
                    // this branch.
                    settingInfo.DataKey = tb_all_key.Text;
                    settingInfo.QueryOrderCode = tb_all_queryCode.Text;
                    settingInfo.MerchantId = tb_all_mch_id.Text;
                    settingInfo.ReverseOrderCode = tb_all_czcode.Text;
                    settingInfo.MainUrl = tb_all_mainUrl.Text;
                    settingInfo.SubmitOrderPayCode = tb_all_PayCode.Text;
                    settingInfo.RefundOrderCode = tb_all_returnCode.Text;
                    settingInfo.Encoding = System.Text.Encoding.GetEncoding(cmb_all_encoder.SelectedValue.ToString());

                    // Must match the "1(0)" case in the constructor so the unified tab reopens
                    // with these values.
                    settingInfo.Type = "1(0)";
                }

                // On success the hosting form's DialogResult is set to OK, which closes it if it
                // was shown modally.
                if (UMpayHelper._UMPayHelper.SaveSetting(settingInfo, ref errInfo))
                {
                    FindForm().DialogResult = DialogResult.OK;
                }

                // Shown whether or not the save succeeded, so errInfo carries the success text as
                // well as errors.
                MessageBox.Show(errInfo);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// The dispatch button is usable only while branch mode is ticked.
        /// </summary>
        private void cb_OpenBranch_CheckedChanged(object sender, EventArgs e)
        {
            btn_selectBranch.Enabled = cb_OpenBranch.Checked;
        }

        /// <summary>
        /// Opens the branch data dispatch dialog modally for the UMPay tool type.
        /// </summary>
        private void btn_selectBranch_Click(object sender, EventArgs e)
        {
            if (cb_OpenBranch.Checked)
            {
                var frmBranch = new FrmBranchDownData(OpenToolType.UMPay);
                frmBranch.StartPosition = FormStartPosition.CenterScreen;
                frmBranch.ShowDialog();
            }
        }

        /// <summary>
        /// Fills the read-only payment certificate path. The chosen .pem file is copied into a
        /// "certificate" folder and the box gets the name the helper reports.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "pem文件(*.pem)|*.pem";

            string fileNewName = "";
            string result = "";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Both the new name and the result text are returned by reference; the result is
                // shown even if the copy failed.
                Global.FileHelper.CopyFileToStartPath(openFileDialog.FileName, @"certificate", ref fileNewName, ref result);

                tb_umPayPath.Text = fileNewName;
                MessageBox.Show(result);
            }
        }

        /// <summary>
        /// Same as button1_Click but for the merchant certificate path, which the standard tab also
        /// requires before saving.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "pem文件(*.pem)|*.pem";

            string fileNewName = "";
            string result = "";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                Global.FileHelper.CopyFileToStartPath(openFileDialog.FileName, @"certificate", ref fileNewName, ref result);

                tb_mch_path.Text = fileNewName;
                MessageBox.Show(result);
            }
        }

        /// <summary>
        /// Releases the designer container when present, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires the checkbox and button event handlers. The
        /// middleware group holds the branch controls, tabPage1 the standard fields and tabPage2
        /// the unified fields.
        /// </summary>
        private void InitializeComponent()
        {
            cmb_encoder = new ComboBox();
            groupBox1 = new GroupBox();
            label23 = new Label();
            cb_OpenBranch = new CheckBox();
            btn_selectBranch = new Button();
            label9 = new Label();
            label21 = new Label();
            tb_mch_id = new TextBox();
            btn_enter = new Button();
            label3 = new Label();
            tb_PayCode = new TextBox();
            label4 = new Label();
            tb_queryCode = new TextBox();
            label6 = new Label();
            tb_czcode = new TextBox();
            label10 = new Label();
            tb_returnCode = new TextBox();
            label12 = new Label();
            label15 = new Label();
            label18 = new Label();
            label19 = new Label();
            label20 = new Label();
            label22 = new Label();
            label24 = new Label();
            label26 = new Label();
            tb_mainUrl = new TextBox();
            label27 = new Label();
            label25 = new Label();
            label29 = new Label();
            button1 = new Button();
            button2 = new Button();
            tb_umPayPath = new TextBox();
            tb_mch_path = new TextBox();
            label5 = new Label();
            tb_channel = new TextBox();
            label11 = new Label();
            num_waitTime = new NumericUpDown();
            label28 = new Label();
            label30 = new Label();
            tb_detailUrl = new TextBox();
            label31 = new Label();
            tabControl1 = new TabControl();
            tabPage1 = new TabPage();
            tabPage2 = new TabPage();
            tb_all_key = new RichTextBox();
            cmb_all_encoder = new ComboBox();
            label32 = new Label();
            label33 = new Label();
            tb_all_mch_id = new TextBox();
            label37 = new Label();
            label39 = new Label();
            tb_all_PayCode = new TextBox();
            label40 = new Label();
            tb_all_queryCode = new TextBox();
            label41 = new Label();
            tb_all_czcode = new TextBox();
            label42 = new Label();
            label43 = new Label();
            tb_all_returnCode = new TextBox();
            tb_all_mainUrl = new TextBox();
            label44 = new Label();
            label45 = new Label();
            label46 = new Label();
            label47 = new Label();
            label48 = new Label();
            label49 = new Label();
            label50 = new Label();
            tb_MiddleWareUrl = new MaskedTextBox();
            label1 = new Label();
            label7 = new Label();
            label8 = new Label();
            label2 = new Label();
            tb_BranchMidderWareUrl = new MaskedTextBox();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)num_waitTime).BeginInit();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            tabPage2.SuspendLayout();
            SuspendLayout();
            // 
            // cmb_encoder
            // 
            cmb_encoder.DropDownStyle = ComboBoxStyle.DropDownList;
            cmb_encoder.FormattingEnabled = true;
            cmb_encoder.Location = new Point(103, 73);
            cmb_encoder.Name = "cmb_encoder";
            cmb_encoder.Size = new Size(252, 20);
            cmb_encoder.TabIndex = 161;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(label8);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(tb_BranchMidderWareUrl);
            groupBox1.Controls.Add(label23);
            groupBox1.Controls.Add(cb_OpenBranch);
            groupBox1.Controls.Add(btn_selectBranch);
            groupBox1.Controls.Add(label9);
            groupBox1.ForeColor = SystemColors.ControlText;
            groupBox1.Location = new Point(9, 37);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(846, 113);
            groupBox1.TabIndex = 160;
            groupBox1.TabStop = false;
            groupBox1.Text = "中间件设置";
            // 
            // label23
            // 
            label23.ForeColor = Color.Black;
            label23.Location = new Point(252, 86);
            label23.Name = "label23";
            label23.Size = new Size(210, 17);
            label23.TabIndex = 37;
            label23.Text = "*开启后请下发数据到分中心";
            // 
            // cb_OpenBranch
            // 
            cb_OpenBranch.AutoSize = true;
            cb_OpenBranch.ForeColor = Color.Black;
            cb_OpenBranch.Location = new Point(101, 28);
            cb_OpenBranch.Name = "cb_OpenBranch";
            cb_OpenBranch.Size = new Size(228, 16);
            cb_OpenBranch.TabIndex = 2;
            cb_OpenBranch.Text = "开启分中心模式";
            cb_OpenBranch.UseVisualStyleBackColor = true;
            cb_OpenBranch.CheckedChanged += new EventHandler(cb_OpenBranch_CheckedChanged);
            // 
            // btn_selectBranch
            // 
            btn_selectBranch.Enabled = false;
            btn_selectBranch.Location = new Point(101, 83);
            btn_selectBranch.Name = "btn_selectBranch";
            btn_selectBranch.Size = new Size(145, 23);
            btn_selectBranch.TabIndex = 36;
            btn_selectBranch.Text = "下发数据到分中心";
            btn_selectBranch.UseVisualStyleBackColor = true;
            btn_selectBranch.Click += new EventHandler(btn_selectBranch_Click);
            // 
            // label9
            // 
            label9.ForeColor = Color.Black;
            label9.Location = new Point(323, 29);
            label9.Name = "label9";
            label9.Size = new Size(234, 17);
            label9.TabIndex = 12;
            label9.Text = "*开启后由分中心转发支付请求";
            // 
            // label21
            // 
            label21.AutoSize = true;
            label21.Location = new Point(42, 76);
            label21.Name = "label21";
            label21.Size = new Size(53, 12);
            label21.TabIndex = 157;
            label21.Text = "编码：";
            // 
            // tb_mch_id
            // 
            tb_mch_id.Location = new Point(103, 12);
            tb_mch_id.Name = "tb_mch_id";
            tb_mch_id.Size = new Size(254, 21);
            tb_mch_id.TabIndex = 138;
            // 
            // btn_enter
            // 
            btn_enter.ForeColor = SystemColors.WindowText;
            btn_enter.Location = new Point(317, 550);
            btn_enter.Name = "btn_enter";
            btn_enter.Size = new Size(118, 40);
            btn_enter.TabIndex = 137;
            btn_enter.Text = "保存";
            btn_enter.UseVisualStyleBackColor = true;
            btn_enter.Click += new EventHandler(btn_enter_Click);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(43, 15);
            label3.Name = "label3";
            label3.Size = new Size(53, 12);
            label3.TabIndex = 136;
            label3.Text = "商户号：";
            // 
            // tb_PayCode
            // 
            tb_PayCode.Location = new Point(103, 170);
            tb_PayCode.Name = "tb_PayCode";
            tb_PayCode.Size = new Size(254, 21);
            tb_PayCode.TabIndex = 163;
            tb_PayCode.Text = "";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(30, 173);
            label4.Name = "label4";
            label4.Size = new Size(65, 12);
            label4.TabIndex = 162;
            label4.Text = "支付代码：";
            // 
            // tb_queryCode
            // 
            tb_queryCode.Location = new Point(103, 201);
            tb_queryCode.Name = "tb_queryCode";
            tb_queryCode.Size = new Size(254, 21);
            tb_queryCode.TabIndex = 165;
            tb_queryCode.Text = "";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(6, 204);
            label6.Name = "label6";
            label6.Size = new Size(89, 12);
            label6.TabIndex = 164;
            label6.Text = "查询订单代码：";
            // 
            // tb_czcode
            // 
            tb_czcode.Location = new Point(103, 232);
            tb_czcode.Name = "tb_czcode";
            tb_czcode.Size = new Size(254, 21);
            tb_czcode.TabIndex = 167;
            tb_czcode.Text = "";
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new Point(6, 235);
            label10.Name = "label10";
            label10.Size = new Size(89, 12);
            label10.TabIndex = 166;
            label10.Text = "冲正订单代码：";
            // 
            // tb_returnCode
            // 
            tb_returnCode.Location = new Point(103, 262);
            tb_returnCode.Name = "tb_returnCode";
            tb_returnCode.Size = new Size(254, 21);
            tb_returnCode.TabIndex = 169;
            tb_returnCode.Text = "";
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new Point(6, 265);
            label12.Name = "label12";
            label12.Size = new Size(89, 12);
            label12.TabIndex = 168;
            label12.Text = "退款订单代码：";
            // 
            // label15
            // 
            label15.ForeColor = Color.Black;
            label15.Location = new Point(362, 76);
            label15.Name = "label15";
            label15.Size = new Size(210, 17);
            label15.TabIndex = 170;
            label15.Text = "*与支付平台约定的字符编码";
            // 
            // label18
            // 
            label18.ForeColor = Color.Black;
            label18.Location = new Point(363, 174);
            label18.Name = "label18";
            label18.Size = new Size(210, 17);
            label18.TabIndex = 171;
            label18.Text = "*必填";
            // 
            // label19
            // 
            label19.ForeColor = Color.Black;
            label19.Location = new Point(363, 204);
            label19.Name = "label19";
            label19.Size = new Size(210, 17);
            label19.TabIndex = 172;
            label19.Text = "*必填";
            // 
            // label20
            // 
            label20.ForeColor = Color.Black;
            label20.Location = new Point(363, 235);
            label20.Name = "label20";
            label20.Size = new Size(210, 17);
            label20.TabIndex = 173;
            label20.Text = "*必填";
            // 
            // label22
            // 
            label22.ForeColor = Color.Black;
            label22.Location = new Point(363, 265);
            label22.Name = "label22";
            label22.Size = new Size(210, 17);
            label22.TabIndex = 174;
            label22.Text = "*必填";
            // 
            // label24
            // 
            label24.ForeColor = Color.Black;
            label24.Location = new Point(363, 15);
            label24.Name = "label24";
            label24.Size = new Size(210, 17);
            label24.TabIndex = 175;
            label24.Text = "*由支付平台分配";
            // 
            // label26
            // 
            label26.ForeColor = Color.Black;
            label26.Location = new Point(543, 108);
            label26.Name = "label26";
            label26.Size = new Size(210, 17);
            label26.TabIndex = 179;
            label26.Text = "*必填";
            // 
            // tb_mainUrl
            // 
            tb_mainUrl.ForeColor = Color.Black;
            tb_mainUrl.Location = new Point(103, 105);
            tb_mainUrl.Name = "tb_mainUrl";
            tb_mainUrl.Size = new Size(430, 21);
            tb_mainUrl.TabIndex = 178;
            tb_mainUrl.Text = "";
            // 
            // label27
            // 
            label27.AutoSize = true;
            label27.Location = new Point(42, 108);
            label27.Name = "label27";
            label27.Size = new Size(53, 12);
            label27.TabIndex = 177;
            label27.Text = "接口地址：";
            // 
            // label25
            // 
            label25.AutoSize = true;
            label25.Location = new Point(9, 294);
            label25.Name = "label25";
            label25.Size = new Size(89, 12);
            label25.TabIndex = 180;
            label25.Text = "支付密钥证书：";
            // 
            // label29
            // 
            label29.AutoSize = true;
            label29.Location = new Point(18, 323);
            label29.Name = "label29";
            label29.Size = new Size(77, 12);
            label29.TabIndex = 183;
            label29.Text = "商户密钥证书：";
            // 
            // button1
            // 
            button1.Location = new Point(365, 291);
            button1.Name = "button1";
            button1.Size = new Size(194, 23);
            button1.TabIndex = 186;
            button1.Text = "选择证书文件";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new EventHandler(button1_Click);
            // 
            // button2
            // 
            button2.Location = new Point(364, 318);
            button2.Name = "button2";
            button2.Size = new Size(195, 23);
            button2.TabIndex = 187;
            button2.Text = "选择证书文件";
            button2.UseVisualStyleBackColor = true;
            button2.Click += new EventHandler(button2_Click);
            // 
            // tb_umPayPath
            // 
            tb_umPayPath.Location = new Point(103, 291);
            tb_umPayPath.Name = "tb_umPayPath";
            tb_umPayPath.ReadOnly = true;
            tb_umPayPath.Size = new Size(254, 21);
            tb_umPayPath.TabIndex = 181;
            // 
            // tb_mch_path
            // 
            tb_mch_path.Location = new Point(103, 320);
            tb_mch_path.Name = "tb_mch_path";
            tb_mch_path.ReadOnly = true;
            tb_mch_path.Size = new Size(254, 21);
            tb_mch_path.TabIndex = 184;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(21, 45);
            label5.Name = "label5";
            label5.Size = new Size(77, 12);
            label5.TabIndex = 141;
            label5.Text = "渠道号：";
            // 
            // tb_channel
            // 
            tb_channel.Location = new Point(103, 42);
            tb_channel.Name = "tb_channel";
            tb_channel.Size = new Size(254, 21);
            tb_channel.TabIndex = 142;
            tb_channel.Text = "";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.ForeColor = Color.Black;
            label11.Location = new Point(360, 47);
            label11.Name = "label11";
            label11.Size = new Size(113, 12);
            label11.TabIndex = 188;
            label11.Text = "查询等待时间：";
            // 
            // num_waitTime
            // 
            num_waitTime.ForeColor = Color.Black;
            num_waitTime.Location = new Point(479, 42);
            num_waitTime.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            num_waitTime.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            num_waitTime.Name = "num_waitTime";
            num_waitTime.Size = new Size(90, 21);
            num_waitTime.TabIndex = 189;
            num_waitTime.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // label28
            // 
            label28.AutoSize = true;
            label28.ForeColor = Color.Black;
            label28.Location = new Point(575, 45);
            label28.Name = "label28";
            label28.Size = new Size(29, 12);
            label28.TabIndex = 190;
            label28.Text = "秒";
            // 
            // label30
            // 
            label30.ForeColor = Color.Black;
            label30.Location = new Point(543, 140);
            label30.Name = "label30";
            label30.Size = new Size(210, 17);
            label30.TabIndex = 193;
            label30.Text = "*必填";
            // 
            // tb_detailUrl
            // 
            tb_detailUrl.ForeColor = Color.Black;
            tb_detailUrl.Location = new Point(103, 136);
            tb_detailUrl.Name = "tb_detailUrl";
            tb_detailUrl.Size = new Size(430, 21);
            tb_detailUrl.TabIndex = 192;
            tb_detailUrl.Text = "";
            // 
            // label31
            // 
            label31.AutoSize = true;
            label31.Location = new Point(6, 140);
            label31.Name = "label31";
            label31.Size = new Size(89, 12);
            label31.TabIndex = 191;
            label31.Text = "明细查询地址：";
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Location = new Point(3, 154);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(755, 376);
            tabControl1.TabIndex = 194;
            // 
            // tabPage1
            // 
            tabPage1.BackColor = Color.White;
            tabPage1.Controls.Add(cmb_encoder);
            tabPage1.Controls.Add(label30);
            tabPage1.Controls.Add(label3);
            tabPage1.Controls.Add(tb_detailUrl);
            tabPage1.Controls.Add(tb_mch_id);
            tabPage1.Controls.Add(label31);
            tabPage1.Controls.Add(label5);
            tabPage1.Controls.Add(label28);
            tabPage1.Controls.Add(tb_channel);
            tabPage1.Controls.Add(num_waitTime);
            tabPage1.Controls.Add(label21);
            tabPage1.Controls.Add(label11);
            tabPage1.Controls.Add(label4);
            tabPage1.Controls.Add(button2);
            tabPage1.Controls.Add(tb_PayCode);
            tabPage1.Controls.Add(button1);
            tabPage1.Controls.Add(label6);
            tabPage1.Controls.Add(tb_mch_path);
            tabPage1.Controls.Add(tb_queryCode);
            tabPage1.Controls.Add(label29);
            tabPage1.Controls.Add(label10);
            tabPage1.Controls.Add(tb_umPayPath);
            tabPage1.Controls.Add(tb_czcode);
            tabPage1.Controls.Add(label25);
            tabPage1.Controls.Add(label12);
            tabPage1.Controls.Add(label26);
            tabPage1.Controls.Add(tb_returnCode);
            tabPage1.Controls.Add(tb_mainUrl);
            tabPage1.Controls.Add(label15);
            tabPage1.Controls.Add(label27);
            tabPage1.Controls.Add(label18);
            tabPage1.Controls.Add(label24);
            tabPage1.Controls.Add(label19);
            tabPage1.Controls.Add(label22);
            tabPage1.Controls.Add(label20);
            tabPage1.Location = new Point(4, 22);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new Padding(3);
            tabPage1.Size = new Size(747, 350);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "标准接口";
            // 
            // tabPage2
            // 
            tabPage2.BackColor = Color.White;
            tabPage2.Controls.Add(tb_all_key);
            tabPage2.Controls.Add(cmb_all_encoder);
            tabPage2.Controls.Add(label32);
            tabPage2.Controls.Add(label33);
            tabPage2.Controls.Add(tb_all_mch_id);
            tabPage2.Controls.Add(label37);
            tabPage2.Controls.Add(label39);
            tabPage2.Controls.Add(tb_all_PayCode);
            tabPage2.Controls.Add(label40);
            tabPage2.Controls.Add(tb_all_queryCode);
            tabPage2.Controls.Add(label41);
            tabPage2.Controls.Add(tb_all_czcode);
            tabPage2.Controls.Add(label42);
            tabPage2.Controls.Add(label43);
            tabPage2.Controls.Add(tb_all_returnCode);
            tabPage2.Controls.Add(tb_all_mainUrl);
            tabPage2.Controls.Add(label44);
            tabPage2.Controls.Add(label45);
            tabPage2.Controls.Add(label46);
            tabPage2.Controls.Add(label47);
            tabPage2.Controls.Add(label48);
            tabPage2.Controls.Add(label49);
            tabPage2.Controls.Add(label50);
            tabPage2.Location = new Point(4, 22);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new Padding(3);
            tabPage2.Size = new Size(747, 350);
            tabPage2.TabIndex = 1;
            tabPage2.Text = "统一接口";
            // 
            // tb_all_key
            // 
            tb_all_key.Location = new Point(103, 47);
            tb_all_key.Name = "tb_all_key";
            tb_all_key.Size = new Size(254, 49);
            tb_all_key.TabIndex = 217;
            tb_all_key.Text = "";
            // 
            // cmb_all_encoder
            // 
            cmb_all_encoder.DropDownStyle = ComboBoxStyle.DropDownList;
            cmb_all_encoder.FormattingEnabled = true;
            cmb_all_encoder.Location = new Point(103, 109);
            cmb_all_encoder.Name = "cmb_all_encoder";
            cmb_all_encoder.Size = new Size(252, 20);
            cmb_all_encoder.TabIndex = 199;
            // 
            // label32
            // 
            label32.AutoSize = true;
            label32.Location = new Point(43, 55);
            label32.Name = "label32";
            label32.Size = new Size(53, 12);
            label32.TabIndex = 194;
            label32.Text = "密钥：";
            // 
            // label33
            // 
            label33.AutoSize = true;
            label33.Location = new Point(43, 20);
            label33.Name = "label33";
            label33.Size = new Size(53, 12);
            label33.TabIndex = 194;
            label33.Text = "商户号：";
            // 
            // tb_all_mch_id
            // 
            tb_all_mch_id.Location = new Point(103, 17);
            tb_all_mch_id.Name = "tb_all_mch_id";
            tb_all_mch_id.Size = new Size(145, 21);
            tb_all_mch_id.TabIndex = 195;
            // 
            // label37
            // 
            label37.AutoSize = true;
            label37.Location = new Point(44, 112);
            label37.Name = "label37";
            label37.Size = new Size(53, 12);
            label37.TabIndex = 198;
            label37.Text = "编码：";
            // 
            // label39
            // 
            label39.AutoSize = true;
            label39.Location = new Point(30, 176);
            label39.Name = "label39";
            label39.Size = new Size(65, 12);
            label39.TabIndex = 200;
            label39.Text = "支付代码：";
            // 
            // tb_all_PayCode
            // 
            tb_all_PayCode.Location = new Point(103, 173);
            tb_all_PayCode.Name = "tb_all_PayCode";
            tb_all_PayCode.Size = new Size(254, 21);
            tb_all_PayCode.TabIndex = 201;
            tb_all_PayCode.Text = "";
            // 
            // label40
            // 
            label40.AutoSize = true;
            label40.Location = new Point(6, 209);
            label40.Name = "label40";
            label40.Size = new Size(89, 12);
            label40.TabIndex = 202;
            label40.Text = "查询订单代码：";
            // 
            // tb_all_queryCode
            // 
            tb_all_queryCode.Location = new Point(103, 206);
            tb_all_queryCode.Name = "tb_all_queryCode";
            tb_all_queryCode.Size = new Size(254, 21);
            tb_all_queryCode.TabIndex = 203;
            tb_all_queryCode.Text = "";
            // 
            // label41
            // 
            label41.AutoSize = true;
            label41.Location = new Point(6, 243);
            label41.Name = "label41";
            label41.Size = new Size(89, 12);
            label41.TabIndex = 204;
            label41.Text = "冲正订单代码：";
            // 
            // tb_all_czcode
            // 
            tb_all_czcode.Location = new Point(103, 240);
            tb_all_czcode.Name = "tb_all_czcode";
            tb_all_czcode.Size = new Size(254, 21);
            tb_all_czcode.TabIndex = 205;
            tb_all_czcode.Text = "";
            // 
            // label42
            // 
            label42.AutoSize = true;
            label42.Location = new Point(6, 276);
            label42.Name = "label42";
            label42.Size = new Size(89, 12);
            label42.TabIndex = 206;
            label42.Text = "退款订单代码：";
            // 
            // label43
            // 
            label43.ForeColor = Color.Blue;
            label43.Location = new Point(364, 145);
            label43.Name = "label43";
            label43.Size = new Size(210, 17);
            label43.TabIndex = 216;
            label43.Text = "*必填";
            // 
            // tb_all_returnCode
            // 
            tb_all_returnCode.Location = new Point(103, 273);
            tb_all_returnCode.Name = "tb_all_returnCode";
            tb_all_returnCode.Size = new Size(254, 21);
            tb_all_returnCode.TabIndex = 207;
            tb_all_returnCode.Text = "";
            // 
            // tb_all_mainUrl
            // 
            tb_all_mainUrl.Location = new Point(103, 141);
            tb_all_mainUrl.Name = "tb_all_mainUrl";
            tb_all_mainUrl.Size = new Size(254, 21);
            tb_all_mainUrl.TabIndex = 215;
            tb_all_mainUrl.Text = "";
            // 
            // label44
            // 
            label44.ForeColor = Color.Blue;
            label44.Location = new Point(364, 112);
            label44.Name = "label44";
            label44.Size = new Size(210, 17);
            label44.TabIndex = 208;
            label44.Text = "*与支付平台约定的字符编码";
            // 
            // label45
            // 
            label45.AutoSize = true;
            label45.Location = new Point(44, 144);
            label45.Name = "label45";
            label45.Size = new Size(53, 12);
            label45.TabIndex = 214;
            label45.Text = "接口地址：";
            // 
            // label46
            // 
            label46.ForeColor = Color.Blue;
            label46.Location = new Point(363, 177);
            label46.Name = "label46";
            label46.Size = new Size(210, 17);
            label46.TabIndex = 209;
            label46.Text = "*必填";
            // 
            // label47
            // 
            label47.ForeColor = Color.Blue;
            label47.Location = new Point(254, 20);
            label47.Name = "label47";
            label47.Size = new Size(210, 17);
            label47.TabIndex = 213;
            label47.Text = "*由支付平台分配";
            // 
            // label48
            // 
            label48.ForeColor = Color.Blue;
            label48.Location = new Point(363, 209);
            label48.Name = "label48";
            label48.Size = new Size(210, 17);
            label48.TabIndex = 210;
            label48.Text = "*必填";
            // 
            // label49
            // 
            label49.ForeColor = Color.Blue;
            label49.Location = new Point(363, 276);
            label49.Name = "label49";
            label49.Size = new Size(210, 17);
            label49.TabIndex = 212;
            label49.Text = "*必填";
            // 
            // label50
            // 
            label50.ForeColor = Color.Blue;
            label50.Location = new Point(363, 243);
            label50.Name = "label50";
            label50.Size = new Size(210, 17);
            label50.TabIndex = 211;
            label50.Text = "*必填";
            // 
            // tb_MiddleWareUrl
            // 
            tb_MiddleWareUrl.Enabled = false;
            tb_MiddleWareUrl.Location = new Point(110, 7);
            tb_MiddleWareUrl.Name = "tb_MiddleWareUrl";
            tb_MiddleWareUrl.Size = new Size(196, 21);
            tb_MiddleWareUrl.TabIndex = 197;
            tb_MiddleWareUrl.Text = "";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(40, 10);
            label1.Name = "label1";
            label1.Size = new Size(65, 12);
            label1.TabIndex = 195;
            label1.Text = "中间件地址：";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.ForeColor = Color.Black;
            label7.Location = new Point(312, 11);
            label7.Name = "label7";
            label7.Size = new Size(383, 12);
            label7.TabIndex = 196;
            label7.Text = "*中间件地址取自系统配置,保存前请确认与当前中间件一致";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.ForeColor = Color.Black;
            label8.Location = new Point(301, 56);
            label8.Name = "label8";
            label8.Size = new Size(407, 12);
            label8.TabIndex = 94;
            label8.Text = "*分中心中间件地址取自系统配置,保存前请确认与当前分中心一致";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(6, 56);
            label2.Name = "label2";
            label2.Size = new Size(89, 12);
            label2.TabIndex = 92;
            label2.Text = "分中心中间件：";
            // 
            // tb_BranchMidderWareUrl
            // 
            tb_BranchMidderWareUrl.Enabled = false;
            tb_BranchMidderWareUrl.Location = new Point(101, 53);
            tb_BranchMidderWareUrl.Name = "tb_BranchMidderWareUrl";
            tb_BranchMidderWareUrl.Size = new Size(194, 21);
            tb_BranchMidderWareUrl.TabIndex = 93;
            tb_BranchMidderWareUrl.Text = "";
            // 
            // UMPaySet
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            Controls.Add(tb_MiddleWareUrl);
            Controls.Add(label1);
            Controls.Add(label7);
            Controls.Add(tabControl1);
            Controls.Add(groupBox1);
            Controls.Add(btn_enter);
            Name = "UMPaySet";
            Size = new Size(870, 658);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)num_waitTime).EndInit();
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage1.PerformLayout();
            tabPage2.ResumeLayout(false);
            tabPage2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
