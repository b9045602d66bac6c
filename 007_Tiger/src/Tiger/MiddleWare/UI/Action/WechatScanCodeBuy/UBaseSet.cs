/*
 * A WinForms control that loads, checks and saves scan-code-buy settings: an app id, a link, and a
 * grid of branches with longitude, latitude and area. The constructor fills the grid and text
 * boxes through ScanCodeBuyHelper._scbHelper. The check button posts the app id to a remote
 * endpoint and keeps the returned count in Number. The enter button validates the rows, may run
 * that check, and saves through the same helper. Number is the only state the two buttons share.
 */
namespace Tiger.MiddleWare.UI.Action.WechatScanCodeBuy
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using Tiger.Global;
    using Tiger.MiddleWare.Models.OpenToolInfo;

    public class UBaseSet : UserControl
    {
        private Button btn_enter;
        private Button btn_check;
        /// <summary>
        /// Branch count from the last check. It is zero until a check succeeds and is set back to
        /// zero when the request fails.
        /// </summary>
        private int Number;
        private IContainer components;
        private DataGridView dataGridView1;
        private Label label1;
        private Label label10;
        private Label label2;
        private Label label3;
        private Label label30;
        private Label label32;
        private Label label34;
        private Label label35;
        private Label label4;
        private Label label6;
        private Label label7;
        private Label label8;
        private Label label9;
        private LinkLabel linkLabel1;
        private TextBox tb_scbUrl;
        private TextBox tb_wechatAppid;
        private DataGridViewTextBoxColumn branch_no;
        private DataGridViewTextBoxColumn lon;
        private DataGridViewTextBoxColumn lat;
        private DataGridViewTextBoxColumn area;
        private DataGridViewTextBoxColumn BranchName;

        public UBaseSet()
        {
            // Must run first, because the load below writes into controls created here.
            InitializeComponent();
            try
            {
                ScanCodeBuySettingInfo info;
                string message = "";
                // On failure only the helper's message is shown. The text boxes are filled only
                // when the stored link is non-empty, so a stored app id without a link stays
                // hidden.
                if (ScanCodeBuyHelper._scbHelper.GetDatabaseScanCodeBuyInfo(out info, ref message))
                {
                    this.dataGridView1.DataSource = info.OpenBranchs;
                    if (!string.IsNullOrEmpty(info.ScbUrl))
                    {
                        this.tb_wechatAppid.Text = info.AppID;
                        this.tb_scbUrl.Text = info.ScbUrl;
                    }
                }
                else
                {
                    MessageBox.Show(message);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("获取异业信息出错:" + ex.ToString());
            }
        }

        private void btn_check_Click(object sender, EventArgs e)
        {
            try
            {
                string message = "";
                // Posts the form body appid=<text> as UTF-8, using the global TLS setting. The
                // response body comes back in message.
                if (!HttpHelper.PostWebRequest("http://xcx.scb-service.example/enterprise/ACCSI/GetBalancePrice", "appid=" + this.tb_wechatAppid.Text, Encoding.UTF8, ref message, GlobalHelper._Global._MiddleWareArgs.HttpsTls))
                {
                    MessageBox.Show("校验异业链接失败");
                    this.Number = 0;
                    return;
                }
                // A non-numeric response makes int.Parse throw. The catch reports it, and Number
                // keeps its previous value.
                this.Number = int.Parse(message);
                MessageBox.Show(string.Format("可用网点数量:{0}", this.Number));
            }
            catch (Exception exception)
            {
                MessageBox.Show("检验异业链接出错:" + exception.ToString());
            }
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://xcx.scb-service.example/help");
        }

        private void btn_enter_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the link is required; an empty app id is still saved.
                if (string.IsNullOrEmpty(this.tb_scbUrl.Text))
                {
                    MessageBox.Show("异业网点链接不能为空");
                }
                else
                {
                    ScanCodeBuySettingInfo info = new ScanCodeBuySettingInfo {
                        AppID = this.tb_wechatAppid.Text,
                        ScbUrl = this.tb_scbUrl.Text,
                        OpenBranchs = new List<ScanCodeBuyBranchInfo>()
                    };
                    int rowNumber = 0;
                    foreach (DataGridViewRow row in this.dataGridView1.Rows)
                    {
                        double parsedValue;
                        rowNumber++;
                        // A cell holding null reads as blank here. Rows with any blank coordinate or
                        // area are skipped rather than saved, though they still count toward the
                        // row number.
                        if ((Convert.ToString(row.Cells["lon"].Value) == "") || (Convert.ToString(row.Cells["lat"].Value) == "") || (Convert.ToString(row.Cells["area"].Value) == ""))
                        {
                            continue;
                        }
                        // Any of the three columns failing to parse as a double, for example lat
                        // "abc" on row 2, aborts the whole save with one message naming that row,
                        // and nothing is saved.
                        if (!double.TryParse(row.Cells["lon"].Value.ToString(), out parsedValue) || !double.TryParse(row.Cells["lat"].Value.ToString(), out parsedValue) || !double.TryParse(row.Cells["area"].Value.ToString(), out parsedValue))
                        {
                            MessageBox.Show("第" + rowNumber + "行经度格式错误");
                            return;
                        }
                        // A null branch number throws here, and the outer catch reports the error.
                        info.OpenBranchs.Add(new ScanCodeBuyBranchInfo {
                            BranchNo = row.Cells["branch_no"].Value.ToString(),
                            PositionLon = row.Cells["lon"].Value.ToString(),
                            PositionLat = row.Cells["lat"].Value.ToString(),
                            ViewArea = row.Cells["area"].Value.ToString()
                        });
                    }
                    // Only while no count is held, the check runs inline; its null arguments are
                    // unused. For example, 3 kept rows against a count of 2 stops the save. If the
                    // check fails, Number is 0, so any kept row stops it, while zero rows still
                    // pass.
                    if (this.Number == 0)
                    {
                        this.btn_check_Click(null, null);
                        if (info.OpenBranchs.Count > this.Number)
                        {
                            MessageBox.Show("当前开通异业网点已超出可使用数量");
                            return;
                        }
                    }
                    string message = "";
                    if (ScanCodeBuyHelper._scbHelper.SaveScanCodeBuySetting(info, ref message))
                    {
                        // A successful save sets OK on the hosting form. The helper's message is
                        // shown either way.
                        this.FindForm().DialogResult = DialogResult.OK;
                    }
                    MessageBox.Show(message);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show("设置异业信息出错:" + exception.ToString());
            }
        }

        /// <summary>
        /// Releases the designer container before the base cleanup.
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
        /// Designer layout. Each column's DataPropertyName binds it to a property of the
        /// OpenBranchs items. Its Name is the key btn_enter_Click uses to read cells. Disabling
        /// user-added rows keeps the placeholder new row out of Rows.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new Label();
            this.label6 = new Label();
            this.label8 = new Label();
            this.label9 = new Label();
            this.label10 = new Label();
            this.label30 = new Label();
            this.tb_wechatAppid = new TextBox();
            this.tb_scbUrl = new TextBox();
            this.btn_enter = new Button();
            this.dataGridView1 = new DataGridView();
            this.label32 = new Label();
            this.label34 = new Label();
            this.label35 = new Label();
            this.linkLabel1 = new LinkLabel();
            this.label1 = new Label();
            this.label3 = new Label();
            this.label7 = new Label();
            this.label4 = new Label();
            this.btn_check = new Button();
            this.branch_no = new DataGridViewTextBoxColumn();
            this.lon = new DataGridViewTextBoxColumn();
            this.lat = new DataGridViewTextBoxColumn();
            this.area = new DataGridViewTextBoxColumn();
            this.BranchName = new DataGridViewTextBoxColumn();
            ((ISupportInitialize) this.dataGridView1).BeginInit();
            base.SuspendLayout();
            this.label2.AutoSize = true;
            this.label2.Location = new Point(0x39, 70);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x5f, 12);
            this.label2.TabIndex = 134;
            this.label2.Text = "微信appid:";
            this.label6.AutoSize = true;
            this.label6.ForeColor = Color.Black;
            this.label6.Location = new Point(194, 449);
            this.label6.Name = "label6";
            this.label6.Size = new Size(0x173, 12);
            this.label6.TabIndex = 142;
            this.label6.Text = "异业链接";
            this.label8.AutoSize = true;
            this.label8.ForeColor = Color.Black;
            this.label8.Location = new Point(0x4b, 0x1c1);
            this.label8.Name = "label8";
            this.label8.Size = new Size(0x71, 12);
            this.label8.TabIndex = 140;
            this.label8.Text = "网点信息";
            this.label9.AutoSize = true;
            this.label9.ForeColor = Color.Black;
            this.label9.Location = new Point(0x13d, 0x20);
            this.label9.Name = "label9";
            this.label9.Size = new Size(0x95, 12);
            this.label9.TabIndex = 145;
            this.label9.Text = "公众号应用绑定的商户号:";
            this.label10.AutoSize = true;
            this.label10.Location = new Point(0x2d, 0x20);
            this.label10.Name = "label10";
            this.label10.Size = new Size(0x65, 12);
            this.label10.TabIndex = 143;
            this.label10.Text = "异业链接:";
            this.label30.AutoSize = true;
            this.label30.ForeColor = Color.Black;
            this.label30.Location = new Point(90, 300);
            this.label30.Name = "label30";
            this.label30.Size = new Size(0x21b, 36);
            this.label30.TabIndex = 132;
            this.label30.Text = "使用场景: 1、服务网点与微信支付的门店一致的将无法兑换折扣商品。";
            this.label30.TextAlign = ContentAlignment.MiddleLeft;
            this.tb_wechatAppid.ForeColor = Color.Black;
            this.tb_wechatAppid.Location = new Point(0x9b, 67);
            this.tb_wechatAppid.Name = "tb_wechatAppid";
            this.tb_wechatAppid.Size = new Size(0x9c, 0x15);
            this.tb_wechatAppid.TabIndex = 135;
            this.tb_scbUrl.ForeColor = Color.Black;
            this.tb_scbUrl.Location = new Point(0x9b, 0x1d);
            this.tb_scbUrl.Name = "tb_scbUrl";
            this.tb_scbUrl.Size = new Size(0x9c, 0x15);
            this.tb_scbUrl.TabIndex = 144;
            this.tb_scbUrl.Text = "";
            this.btn_enter.ForeColor = Color.Black;
            this.btn_enter.Location = new Point(0x10c, 0x1fd);
            this.btn_enter.Name = "btn_enter";
            this.btn_enter.Size = new Size(0x76, 40);
            this.btn_enter.TabIndex = 110;
            this.btn_enter.Text = "确定";
            this.btn_enter.UseVisualStyleBackColor = true;
            this.btn_enter.Click += new EventHandler(this.btn_enter_Click);
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.BackgroundColor = Color.White;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] { this.branch_no, this.lon, this.lat, this.area, this.BranchName });
            this.dataGridView1.Location = new Point(0x2f, 0x83);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowTemplate.Height = 0x17;
            this.dataGridView1.Size = new Size(0x291, 0x99);
            this.dataGridView1.TabIndex = 148;
            this.label32.AutoSize = true;
            this.label32.ForeColor = Color.Black;
            this.label32.Location = new Point(0xc2, 0x19d);
            this.label32.Name = "label32";
            this.label32.Size = new Size(0x167, 12);
            this.label32.TabIndex = 133;
            this.label32.Text = "异业网点信息需要额外向微信申请开通!";
            this.label34.AutoSize = true;
            this.label34.ForeColor = Color.Black;
            this.label34.Location = new Point(0xc2, 0x1e3);
            this.label34.Name = "label34";
            this.label34.Size = new Size(0x119, 12);
            this.label34.TabIndex = 125;
            this.label34.Text = "纬度以及区域为必填项，区域";
            this.label35.AutoSize = true;
            this.label35.Location = new Point(0x4b, 0x1e3);
            this.label35.Name = "label35";
            this.label35.Size = new Size(0x35, 12);
            this.label35.TabIndex = 123;
            this.label35.Text = "异业需求：";
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.ForeColor = Color.Black;
            this.linkLabel1.LinkColor = Color.Black;
            this.linkLabel1.Location = new Point(591, 0x19d);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new Size(0x71, 12);
            this.linkLabel1.TabIndex = 146;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "$7946701$";
            this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            this.label1.AutoSize = true;
            this.label1.ForeColor = Color.Black;
            this.label1.Location = new Point(90, 0x160);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x1df, 0x30);
            this.label1.TabIndex = 147;
            this.label1.Text = "说明:异业指的是商户公众号分享支付，用户需要关注公众号后扫支付码，向您的账户余额付款，再换成其它公司的优惠券进行商品标签的兑换\\n\\r可以设置供用户使用的服务网点，配置异业信息中的网点列表，选择具体网点的方式为开启GPS定位，用户扫描后自动选取最优网点。\\n异业中的网点数量是额外收费的。";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            this.label3.AutoSize = true;
            this.label3.ForeColor = Color.Black;
            this.label3.Location = new Point(0x13d, 70);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x95, 12);
            this.label3.TabIndex = 136;
            this.label3.Text = "公众号名称:";
            this.label7.AutoSize = true;
            this.label7.ForeColor = Color.Black;
            this.label7.Location = new Point(0x4b, 0x19d);
            this.label7.Name = "label7";
            this.label7.Size = new Size(0x71, 12);
            this.label7.TabIndex = 126;
            this.label7.Text = "服务商户号:";
            this.label4.ForeColor = Color.Black;
            this.label4.Location = new Point(0x145, 0x6b);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0x163, 12);
            this.label4.TabIndex = 136;
            this.btn_check.ForeColor = Color.Black;
            this.btn_check.Location = new Point(0x9b, 0x66);
            this.btn_check.Name = "btn_check";
            this.btn_check.Size = new Size(0x9c, 0x17);
            this.btn_check.TabIndex = 149;
            this.btn_check.Text = "校验异业链接";
            this.btn_check.UseVisualStyleBackColor = true;
            this.btn_check.Click += new EventHandler(this.btn_check_Click);
            this.branch_no.DataPropertyName = "branch_no";
            this.branch_no.HeaderText = "网点编号";
            this.branch_no.Name = "branch_no";
            this.branch_no.ReadOnly = true;
            this.lon.DataPropertyName = "lon";
            this.lon.HeaderText = "经度";
            this.lon.Name = "lon";
            this.lon.Width = 150;
            this.lat.DataPropertyName = "lat";
            this.lat.HeaderText = "纬度";
            this.lat.Name = "lat";
            this.lat.Width = 150;
            this.area.DataPropertyName = "area";
            this.area.HeaderText = "区域";
            this.area.Name = "area";
            this.BranchName.DataPropertyName = "BranchName";
            this.BranchName.HeaderText = "BranchName";
            this.BranchName.Name = "BranchName";
            this.BranchName.ReadOnly = true;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.BackColor = Color.White;
            base.Controls.Add(this.btn_check);
            base.Controls.Add(this.dataGridView1);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.linkLabel1);
            base.Controls.Add(this.label9);
            base.Controls.Add(this.tb_scbUrl);
            base.Controls.Add(this.label10);
            base.Controls.Add(this.label6);
            base.Controls.Add(this.label8);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.tb_wechatAppid);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label32);
            base.Controls.Add(this.label30);
            base.Controls.Add(this.label7);
            base.Controls.Add(this.label34);
            base.Controls.Add(this.label35);
            base.Controls.Add(this.btn_enter);
            base.Name = "UChildSet";
            base.Size = new Size(0x2f7, 0x251);
            ((ISupportInitialize) this.dataGridView1).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
