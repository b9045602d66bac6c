/*
 * A settings panel that loads the stored middleware URLs, branch switch and per-branch merchant
 * entries into its controls, lets the user edit those entries in a grid, and saves them back. The
 * constructor fills the branch combo box and the grid from WechatHelper. btn_add_mch_Click and the
 * two grid mouse handlers keep the grid in step with the three entry text boxes, using the grid's
 * first column as the row key. btn_enter_Click takes the URLs from system options rather than from
 * the text boxes and builds a WechatSettingInfo from the grid. It saves that setting, then calls
 * WCFClient.EditPayParameter, and closes the host form only when both succeed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.MiddleWare.UI.Action.Wechat;

namespace Tiger.MiddleWare.UI.Action.Wechat
{
    public class UBaseSet : UserControl
    {
        private IContainer components;
        private GroupBox groupBox1;
        private Label label22;
        private CheckBox cb_OpenBranch;
        private Button btn_selectBranch;
        private Label label8;
        private Label label9;
        /// <summary>
        /// Disabled in the designer and never enabled, so it only shows what the constructor loads;
        /// btn_enter_Click reads it solely to compare against the branch URL option.
        /// </summary>
        private MaskedTextBox tb_BranchMidderWareUrl;
        private Button btn_enter;
        /// <summary>
        /// Disabled in the designer, so it only shows what the constructor or btn_sync_url_Click
        /// puts in; btn_enter_Click uses it only for a comparison, never as the saved value.
        /// </summary>
        private MaskedTextBox tb_MiddleWareUrl;
        private Label label1;
        private Label label7;
        private CheckBox cb_nouploadItem;
        /// <summary>
        /// Working copy of the per-branch entries. Column 0 holds the branch key from
        /// cmb_branch_type's value member, and columns 1 to 3 hold the appid and the two merchant
        /// fields. Every handler indexes cells by these positions, so the column order set in
        /// InitializeComponent must stay the same.
        /// </summary>
        private DataGridView dg_mchs;
        private GroupBox groupBox2;
        private Button btn_add_mch;
        private TextBox tb_mch2_id;
        private Label label12;
        private TextBox tb_mch1_id;
        private Label label11;
        private TextBox tb_appid;
        private Label label10;
        private ComboBox cmb_branch_type;
        private Label label6;
        private Label label3;
        private DataGridViewTextBoxColumn user_branch;
        private DataGridViewTextBoxColumn appid;
        private DataGridViewTextBoxColumn mch1_id;
        private DataGridViewTextBoxColumn mch2_id;
        private Label label4;
        private Label label5;
        private Label label15;
        private Label label18;
        private Label label19;
        private Label label20;
        private Label label2;
        private Button btn_sync_url;

        public UBaseSet()
        {
            InitializeComponent();
            string msg = "";
            try
            {
                List<ListSource> listSource = new List<ListSource>();
                // GetBranchList fills listSource by ref; if it fails, the combo box stays unbound
                // and msg is never shown.
                if (WechatHelper._WechatHelper.GetBranchList(ref listSource, ref msg))
                {
                    this.cmb_branch_type.DataSource = listSource;
                    // SelectedValue, which the other handlers use as the grid key, depends on the
                    // ValueMember set here.
                    this.cmb_branch_type.DisplayMember = GetString(24690);
                    this.cmb_branch_type.ValueMember = GetString(24702);
                }
                Tiger.MiddleWare.Models.OpenToolInfo.WechatSettingInfo wechatInfo;
                if (WechatHelper._WechatHelper.GetDatabaseWechatInfo(out wechatInfo, ref msg))
                {
                    if (!string.IsNullOrEmpty(wechatInfo.MiddleWareUrl))
                    {
                        this.cb_OpenBranch.Checked = wechatInfo.IsOpenBranch;
                        // NoUploadItem is restored only when a FeeType was saved with it.
                        if (!string.IsNullOrEmpty(wechatInfo.FeeType))
                            this.cb_nouploadItem.Checked = wechatInfo.NoUploadItem;
                        if (!string.IsNullOrEmpty(wechatInfo.MiddleWareUrl))
                            this.tb_MiddleWareUrl.Text = wechatInfo.MiddleWareUrl;
                        if (!string.IsNullOrEmpty(wechatInfo.BranchMiddleWareUrl))
                            this.tb_BranchMidderWareUrl.Text = wechatInfo.BranchMiddleWareUrl;
                        if (wechatInfo.BranchWechats != null && wechatInfo.BranchWechats.Count > 0)
                        {
                            foreach (string key in wechatInfo.BranchWechats.Keys)
                            {
                                var newRow = new DataGridViewRow();
                                // Each stored value is split on commas into the appid and the two
                                // merchant fields. Missing parts become empty and parts past the
                                // third are dropped, so "A,B" gives A, B and an empty third cell.
                                string[] strArray = wechatInfo.BranchWechats[key].Trim().Split(new char[1] { ',' });
                                var newCell = new DataGridViewTextBoxCell();
                                newCell.Value = key.Trim();
                                newRow.Cells.Add(newCell);
                                newCell = new DataGridViewTextBoxCell();
                                newCell.Value = strArray.Length != 0 ? strArray[0] : "";
                                newRow.Cells.Add(newCell);
                                newCell = new DataGridViewTextBoxCell();
                                newCell.Value = strArray.Length > 1 ? strArray[1] : "";
                                newRow.Cells.Add(newCell);
                                newCell = new DataGridViewTextBoxCell();
                                newCell.Value = strArray.Length > 2 ? strArray[2] : "";
                                newRow.Cells.Add(newCell);
                                this.dg_mchs.Rows.Add(newRow);
                            }
                        }
                    }
                    // Applied even when no middleware URL is stored, so the branch button's
                    // enabled state follows the saved flag whenever the settings load.
                    this.cb_OpenBranch.Checked = wechatInfo.IsOpenBranch;
                    this.btn_selectBranch.Enabled = wechatInfo.IsOpenBranch;
                }
            }
            catch (Exception ex)
            {
                // Any exception during loading is shown with its full text, and the control stays
                // open with whatever was filled before the failure.
                MessageBox.Show(GetString(39268) + ex.ToString());
            }
        }

        private void btn_enter_Click(object sender, EventArgs e)
        {
            string value = "";
            // A pending entry in the text boxes is committed first through the add handler, so
            // pressing save without clicking add still updates or appends that branch's row.
            if (!string.IsNullOrEmpty(this.tb_mch1_id.Text))
                btn_add_mch_Click(sender, e);
            // AllowUserToAddRows is off, so Rows.Count counts only real entries.
            if (this.dg_mchs.Rows.Count == 0)
            {
                MessageBox.Show(GetString(39310));
                return;
            }
            // The URLs that are actually saved come from these system options, not from the text
            // boxes.
            string middleWareUrl = GlobalHelper._Global.GetSysOptionValue(GetString(11706), "");
            string branchMiddleWareUrl = GlobalHelper._Global.GetSysOptionValue(GetString(11744), "");
            if (string.IsNullOrEmpty(middleWareUrl))
            {
                MessageBox.Show(GetString(39344));
                return;
            }
            // When the option doesn't contain the text box's text, the user must confirm, and No
            // aborts the save. An empty text box always passes, since every string contains the
            // empty string.
            if (!middleWareUrl.Contains(this.tb_MiddleWareUrl.Text)
                && MessageBox.Show(GetString(39482) + middleWareUrl + GetString(39610), GetString(39642), MessageBoxButtons.YesNo) == DialogResult.No)
                return;
            if (this.cb_OpenBranch.Checked)
            {
                // The branch URL option is required only while branches are enabled; otherwise
                // whatever it holds, even empty, is saved with the suffix.
                if (string.IsNullOrEmpty(branchMiddleWareUrl))
                {
                    MessageBox.Show(GetString(39654));
                    return;
                }
                if (!branchMiddleWareUrl.Contains(this.tb_BranchMidderWareUrl.Text)
                    && MessageBox.Show(GetString(39790) + branchMiddleWareUrl + GetString(39610), GetString(39642), MessageBoxButtons.YesNo) == DialogResult.No)
                    return;
            }
            // A fixed substring is removed from the branch URL before both URLs get the same
            // suffix appended.
            branchMiddleWareUrl = branchMiddleWareUrl.Replace(GetString(39912), "");

            Tiger.MiddleWare.Models.OpenToolInfo.WechatSettingInfo wechatSettingInfo = new Tiger.MiddleWare.Models.OpenToolInfo.WechatSettingInfo();
            wechatSettingInfo.BranchMiddleWareUrl = branchMiddleWareUrl + GetString(12754);
            wechatSettingInfo.MiddleWareUrl = middleWareUrl + GetString(12754);
            wechatSettingInfo.IsOpenBranch = this.cb_OpenBranch.Checked;
            wechatSettingInfo.FeeType = GetString(39942);
            wechatSettingInfo.NoUploadItem = this.cb_nouploadItem.Checked;
            wechatSettingInfo.BranchWechats = new Dictionary<string, string>();
            // Each grid row becomes one dictionary entry: the key comes from column 0 and the
            // value is the other three cells joined by the GetString(12042) separator.
            // Dictionary.Add throws on a repeated key.
            for (int index = 0; index < this.dg_mchs.Rows.Count; ++index)
            {
                DataGridViewCellCollection cells = this.dg_mchs.Rows[index].Cells;
                string branch = cells[0].Value.ToString();
                string setting = string.Concat(new string[]
                {
                    cells[1].Value.ToString(),
                    GetString(12042),
                    cells[2].Value.ToString(),
                    GetString(12042),
                    cells[3].Value.ToString()
                });
                wechatSettingInfo.BranchWechats.Add(branch, setting);
            }

            // The local save must succeed before the remote pay parameter update is tried; on
            // failure the message returned through value is shown.
            if (!WechatHelper._WechatHelper.SaveWechatSetting(wechatSettingInfo, ref value))
            {
                MessageBox.Show(value);
                return;
            }
            string result = "";
            // The remote call counts as successful only if it returns true and its result text
            // contains the expected marker; otherwise the result is shown and the form stays open.
            if (!WCFClient.EditPayParameter(GetString(39952), ref result, 1) || !result.Contains(GetString(34766)))
            {
                MessageBox.Show(GetString(39990) + result);
                return;
            }
            MessageBox.Show(GetString(39968));
            // Closes the form hosting this control, ending the dialog after a complete save.
            this.FindForm().Close();
        }

        private void btn_selectBranch_Click(object sender, EventArgs e)
        {
            // Guards against a click while branches are disabled, matching the button's enabled
            // state.
            if (!this.cb_OpenBranch.Checked)
                return;
            FrmBranchDownData frmBranchDownData = new FrmBranchDownData(OpenToolType.Wechat);
            frmBranchDownData.StartPosition = FormStartPosition.CenterScreen;
            frmBranchDownData.ShowDialog();
        }

        private void btn_add_mch_Click(object sender, EventArgs e)
        {
            // At least one of the two merchant fields must be filled; an appid alone is rejected.
            if (this.tb_mch1_id.Text.Trim() == "" && this.tb_mch2_id.Text.Trim() == "")
            {
                MessageBox.Show(GetString(40066));
                return;
            }
            // Rows are keyed by the selected branch value. A matching row is overwritten in place,
            // and the method returns without clearing the text boxes, so the entry stays visible
            // for further edits.
            for (int index = 0; index < this.dg_mchs.Rows.Count; ++index)
            {
                DataGridViewCellCollection cells = this.dg_mchs.Rows[index].Cells;
                if (cells[0].Value.ToString() == this.cmb_branch_type.SelectedValue.ToString())
                {
                    cells[1].Value = this.tb_appid.Text.Trim();
                    cells[2].Value = this.tb_mch1_id.Text.Trim();
                    cells[3].Value = this.tb_mch2_id.Text.Trim();
                    return;
                }
            }
            // With no matching row, a new row is appended in the fixed column order and the entry
            // boxes are cleared for the next branch.
            var newRow = new DataGridViewRow();
            var newCell = new DataGridViewTextBoxCell();
            newCell.Value = this.cmb_branch_type.SelectedValue.ToString();
            newRow.Cells.Add(newCell);
            newCell = new DataGridViewTextBoxCell();
            newCell.Value = this.tb_appid.Text.Trim();
            newRow.Cells.Add(newCell);
            newCell = new DataGridViewTextBoxCell();
            newCell.Value = this.tb_mch1_id.Text.Trim();
            newRow.Cells.Add(newCell);
            newCell = new DataGridViewTextBoxCell();
            newCell.Value = this.tb_mch2_id.Text.Trim();
            newRow.Cells.Add(newCell);
            this.dg_mchs.Rows.Add(newRow);
            this.tb_appid.Text = "";
            this.tb_mch1_id.Text = "";
            this.tb_mch2_id.Text = "";
        }

        private void dg_mchs_CellMouseDoubleClick(
          object sender,
          DataGridViewCellMouseEventArgs e)
        {
            // Deletes the row of the first selected cell after a Yes answer. The prompt shows the
            // 1-based row number, so row index 2 appears as 3.
            if (this.dg_mchs.SelectedCells == null || this.dg_mchs.SelectedCells.Count <= 0 || MessageBox.Show(GetString(40094) + (this.dg_mchs.SelectedCells[0].RowIndex + 1) + GetString(40112), GetString(12394), MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            this.dg_mchs.Rows.RemoveAt(this.dg_mchs.SelectedCells[0].RowIndex);
            this.tb_appid.Text = "";
            this.tb_mch1_id.Text = "";
            this.tb_mch2_id.Text = "";
        }

        private void dg_mchs_CellMouseClick(
          object sender,
          DataGridViewCellMouseEventArgs e)
        {
            if (this.dg_mchs.SelectedCells == null || this.dg_mchs.SelectedCells.Count <= 0)
                return;
            // Loads the clicked row back into the editor. Setting SelectedValue picks the combo
            // item with the matching value member, so a later add overwrites this same row.
            DataGridViewRow dataGridViewRow = this.dg_mchs.Rows[this.dg_mchs.SelectedCells[0].RowIndex];
            this.cmb_branch_type.SelectedValue = dataGridViewRow.Cells[0].Value.ToString();
            this.tb_appid.Text = dataGridViewRow.Cells[1].Value.ToString();
            this.tb_mch1_id.Text = dataGridViewRow.Cells[2].Value.ToString();
            this.tb_mch2_id.Text = dataGridViewRow.Cells[3].Value.ToString();
        }

        private void cb_OpenBranch_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the branch button usable only while branches are enabled; the branch URL box
            // stays disabled either way.
            this.btn_selectBranch.Enabled = this.cb_OpenBranch.Checked;
        }

        private void btn_sync_url_Click(object sender, EventArgs e)
        {
            try
            {
                // Reads the same system option that btn_enter_Click saves, so after a sync the
                // comparison there passes without a prompt.
                this.tb_MiddleWareUrl.Text = GlobalHelper._Global.GetSysOptionValue(GetString(11706), "");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Returns the text registered under a numeric id; every message, option name, separator
        /// and suffix outside the designer code comes from here.
        /// </summary>
        private static string GetString(int id)
        {
            return zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(id);
        }

        protected override void Dispose(bool disposing)
        {
            // The designer component container is disposed only on explicit disposal, not when
            // called from a finalizer.
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout and wires the event handlers. The grid's four read-only
        /// columns are added in the order the handlers index them, and AllowUserToAddRows is off so
        /// no blank editing row appears.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.label2 = new Label();
            this.label22 = new Label();
            this.cb_OpenBranch = new CheckBox();
            this.btn_selectBranch = new Button();
            this.label8 = new Label();
            this.label9 = new Label();
            this.tb_BranchMidderWareUrl = new MaskedTextBox();
            this.btn_enter = new Button();
            this.tb_MiddleWareUrl = new MaskedTextBox();
            this.label1 = new Label();
            this.label7 = new Label();
            this.cb_nouploadItem = new CheckBox();
            this.dg_mchs = new DataGridView();
            this.user_branch = new DataGridViewTextBoxColumn();
            this.appid = new DataGridViewTextBoxColumn();
            this.mch1_id = new DataGridViewTextBoxColumn();
            this.mch2_id = new DataGridViewTextBoxColumn();
            this.groupBox2 = new GroupBox();
            this.label4 = new Label();
            this.label3 = new Label();
            this.btn_add_mch = new Button();
            this.tb_mch2_id = new TextBox();
            this.label20 = new Label();
            this.label15 = new Label();
            this.label12 = new Label();
            this.tb_mch1_id = new TextBox();
            this.label18 = new Label();
            this.label19 = new Label();
            this.label11 = new Label();
            this.tb_appid = new TextBox();
            this.label10 = new Label();
            this.cmb_branch_type = new ComboBox();
            this.label6 = new Label();
            this.label5 = new Label();
            this.btn_sync_url = new Button();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)this.dg_mchs).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label22);
            this.groupBox1.Controls.Add(this.cb_OpenBranch);
            this.groupBox1.Controls.Add(this.btn_selectBranch);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.tb_BranchMidderWareUrl);
            this.groupBox1.ForeColor = SystemColors.ControlText;
            this.groupBox1.Location = new Point(30, 45);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(934, 138);
            this.groupBox1.TabIndex = 95;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "基本连接设置";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = Color.Black;
            this.label2.Location = new Point(310, 57);
            this.label2.Name = "label2";
            this.label2.Size = new Size(407, 12);
            this.label2.TabIndex = 88;
            this.label2.Text = "（分支机构微信支付网址，例如branch.example/coupons-inscripts-api）";
            // 
            // label22
            // 
            this.label22.ForeColor = Color.Black;
            this.label22.Location = new Point(259, 96);
            this.label22.Name = "label22";
            this.label22.Size = new Size(210, 17);
            this.label22.TabIndex = 35;
            this.label22.Text = "（接上级分支机构配置下载相关配置）";
            // 
            // cb_OpenBranch
            // 
            this.cb_OpenBranch.AutoSize = true;
            this.cb_OpenBranch.ForeColor = Color.Black;
            this.cb_OpenBranch.Location = new Point(110, 27);
            this.cb_OpenBranch.Name = "cb_OpenBranch";
            this.cb_OpenBranch.Size = new Size(228, 16);
            this.cb_OpenBranch.TabIndex = 2;
            this.cb_OpenBranch.Text = "启用分支机构（连接下一级分支机构）";
            this.cb_OpenBranch.UseVisualStyleBackColor = true;
            this.cb_OpenBranch.CheckedChanged += cb_OpenBranch_CheckedChanged;
            // 
            // btn_selectBranch
            // 
            this.btn_selectBranch.Enabled = false;
            this.btn_selectBranch.Location = new Point(108, 90);
            this.btn_selectBranch.Name = "btn_selectBranch";
            this.btn_selectBranch.Size = new Size(145, 23);
            this.btn_selectBranch.TabIndex = 34;
            this.btn_selectBranch.Text = "选择分支机构";
            this.btn_selectBranch.UseVisualStyleBackColor = true;
            this.btn_selectBranch.Click += btn_selectBranch_Click;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(15, 57);
            this.label8.Name = "label8";
            this.label8.Size = new Size(89, 12);
            this.label8.TabIndex = 3;
            this.label8.Text = "开启分支机构";
            // 
            // label9
            // 
            this.label9.ForeColor = Color.Black;
            this.label9.Location = new Point(338, 28);
            this.label9.Name = "label9";
            this.label9.Size = new Size(265, 17);
            this.label9.TabIndex = 12;
            this.label9.Text = "（开启分支机构连接请下载正规企业版源码版本）";
            // 
            // tb_BranchMidderWareUrl
            // 
            this.tb_BranchMidderWareUrl.Enabled = false;
            this.tb_BranchMidderWareUrl.Location = new Point(110, 54);
            this.tb_BranchMidderWareUrl.Name = "tb_BranchMidderWareUrl";
            this.tb_BranchMidderWareUrl.Size = new Size(194, 21);
            this.tb_BranchMidderWareUrl.TabIndex = 21;
            this.tb_BranchMidderWareUrl.Text = "http://";
            // 
            // btn_enter
            // 
            this.btn_enter.ForeColor = SystemColors.WindowText;
            this.btn_enter.Location = new Point(381, 552);
            this.btn_enter.Name = "btn_enter";
            this.btn_enter.Size = new Size(118, 40);
            this.btn_enter.TabIndex = 92;
            this.btn_enter.Text = "保存设置";
            this.btn_enter.UseVisualStyleBackColor = true;
            this.btn_enter.Click += btn_enter_Click;
            // 
            // tb_MiddleWareUrl
            // 
            this.tb_MiddleWareUrl.Enabled = false;
            this.tb_MiddleWareUrl.Location = new Point(138, 11);
            this.tb_MiddleWareUrl.Name = "tb_MiddleWareUrl";
            this.tb_MiddleWareUrl.Size = new Size(196, 21);
            this.tb_MiddleWareUrl.TabIndex = 88;
            this.tb_MiddleWareUrl.Text = "http://";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(68, 14);
            this.label1.Name = "label1";
            this.label1.Size = new Size(65, 12);
            this.label1.TabIndex = 86;
            this.label1.Text = "连接中间件";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ForeColor = Color.Black;
            this.label7.Location = new Point(467, 15);
            this.label7.Name = "label7";
            this.label7.Size = new Size(383, 12);
            this.label7.TabIndex = 87;
            this.label7.Text = "(格式形如service.example，不需要带有http:// 或https://，请不要复制试用)";
            // 
            // cb_nouploadItem
            // 
            this.cb_nouploadItem.AutoSize = true;
            this.cb_nouploadItem.ForeColor = Color.Black;
            this.cb_nouploadItem.Location = new Point(138, 530);
            this.cb_nouploadItem.Name = "cb_nouploadItem";
            this.cb_nouploadItem.Size = new Size(630, 16);
            this.cb_nouploadItem.TabIndex = 96;
            this.cb_nouploadItem.Text = "不用上传商品详细信息(开启此功能后本地上传商品详细信息，将省略上传直接取商智内商品，功能需在手机小铺开启)";
            this.cb_nouploadItem.UseVisualStyleBackColor = true;
            // 
            // dg_mchs
            // 
            this.dg_mchs.AllowUserToAddRows = false;
            this.dg_mchs.BackgroundColor = Color.White;
            this.dg_mchs.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dg_mchs.Columns.AddRange(this.user_branch, this.appid, this.mch1_id, this.mch2_id);
            this.dg_mchs.Dock = DockStyle.Top;
            this.dg_mchs.GridColor = SystemColors.Control;
            this.dg_mchs.Location = new Point(3, 17);
            this.dg_mchs.Name = "dg_mchs";
            this.dg_mchs.RowTemplate.Height = 23;
            this.dg_mchs.Size = new Size(928, 121);
            this.dg_mchs.TabIndex = 97;
            this.dg_mchs.CellMouseClick += dg_mchs_CellMouseClick;
            this.dg_mchs.CellMouseDoubleClick += dg_mchs_CellMouseDoubleClick;
            // 
            // user_branch
            // 
            this.user_branch.HeaderText = "分类";
            this.user_branch.Name = "user_branch";
            this.user_branch.ReadOnly = true;
            this.user_branch.Width = 260;
            // 
            // appid
            // 
            this.appid.HeaderText = "appid";
            this.appid.Name = "appid";
            this.appid.ReadOnly = true;
            this.appid.Width = 250;
            // 
            // mch1_id
            // 
            this.mch1_id.HeaderText = "mch2_id";
            this.mch1_id.Name = "mch1_id";
            this.mch1_id.ReadOnly = true;
            this.mch1_id.Width = 160;
            // 
            // mch2_id
            // 
            this.mch2_id.HeaderText = "mch3_id";
            this.mch2_id.Name = "mch2_id";
            this.mch2_id.ReadOnly = true;
            this.mch2_id.Width = 160;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.btn_add_mch);
            this.groupBox2.Controls.Add(this.tb_mch2_id);
            this.groupBox2.Controls.Add(this.label20);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.tb_mch1_id);
            this.groupBox2.Controls.Add(this.label18);
            this.groupBox2.Controls.Add(this.label19);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.tb_appid);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.cmb_branch_type);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.dg_mchs);
            this.groupBox2.Location = new Point(30, 189);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(934, 324);
            this.groupBox2.TabIndex = 99;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "新增分支机构";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = Color.Black;
            this.label4.Location = new Point(346, 167);
            this.label4.Name = "label4";
            this.label4.Size = new Size(257, 12);
            this.label4.TabIndex = 112;
            this.label4.Text = "（公众号支付已经废弃，目前不再提供收费服务）";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = Color.Black;
            this.label3.Location = new Point(92, 143);
            this.label3.Name = "label3";
            this.label3.Size = new Size(365, 12);
            this.label3.TabIndex = 111;
            this.label3.Text = "v3商户AppID";
            // 
            // btn_add_mch
            // 
            this.btn_add_mch.Location = new Point(174, 281);
            this.btn_add_mch.Name = "btn_add_mch";
            this.btn_add_mch.Size = new Size(166, 37);
            this.btn_add_mch.TabIndex = 110;
            this.btn_add_mch.Text = "增加分支机构配置";
            this.btn_add_mch.UseVisualStyleBackColor = true;
            this.btn_add_mch.Click += btn_add_mch_Click;
            // 
            // tb_mch2_id
            // 
            this.tb_mch2_id.ForeColor = Color.Black;
            this.tb_mch2_id.Location = new Point(174, 252);
            this.tb_mch2_id.Name = "tb_mch2_id";
            this.tb_mch2_id.Size = new Size(166, 21);
            this.tb_mch2_id.TabIndex = 109;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.ForeColor = Color.Black;
            this.label20.Location = new Point(345, 290);
            this.label20.Name = "label20";
            this.label20.Size = new Size(437, 12);
            this.label20.TabIndex = 108;
            this.label20.Text = "分支机构微信支付所需的商户号、商户密钥、Appid可以在》微信设置》公众平台设置选择分支机构联网下载";
            this.label20.TextAlign = ContentAlignment.TopRight;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.ForeColor = Color.Black;
            this.label15.Location = new Point(343, 257);
            this.label15.Name = "label15";
            this.label15.Size = new Size(281, 12);
            this.label15.TabIndex = 108;
            this.label15.Text = GetString(41302);
            this.label15.TextAlign = ContentAlignment.TopRight;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.ForeColor = Color.Black;
            this.label12.Location = new Point(74, 255);
            this.label12.Name = "label12";
            this.label12.Size = new Size(95, 12);
            this.label12.TabIndex = 108;
            this.label12.Text = "v3商户密钥key";
            this.label12.TextAlign = ContentAlignment.TopRight;
            // 
            // tb_mch1_id
            // 
            this.tb_mch1_id.ForeColor = Color.Black;
            this.tb_mch1_id.Location = new Point(174, 222);
            this.tb_mch1_id.Name = "tb_mch1_id";
            this.tb_mch1_id.Size = new Size(165, 21);
            this.tb_mch1_id.TabIndex = 107;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new Point(86, 227);
            this.label18.Name = "label18";
            this.label18.Size = new Size(83, 12);
            this.label18.TabIndex = 106;
            this.label18.Text = "（如果不需要可以空）";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new Point(346, 197);
            this.label19.Name = "label19";
            this.label19.Size = new Size(575, 12);
            this.label19.TabIndex = 106;
            this.label19.Text = "分支机构微信支付功能 该收费模块功能可以在 工具菜单》功能设置》工具仓库查看或者升级";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new Point(345, 225);
            this.label11.Name = "label11";
            this.label11.Size = new Size(365, 12);
            this.label11.TabIndex = 106;
            this.label11.Text = "商户平台设置里面，公众平台获取的开发者密码，或者公众号支付密钥";
            // 
            // tb_appid
            // 
            this.tb_appid.ForeColor = Color.Black;
            this.tb_appid.Location = new Point(174, 193);
            this.tb_appid.Name = "tb_appid";
            this.tb_appid.Size = new Size(166, 21);
            this.tb_appid.TabIndex = 105;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new Point(85, 197);
            this.label10.Name = "label10";
            this.label10.Size = new Size(83, 12);
            this.label10.TabIndex = 104;
            this.label10.Text = "v3商户号mch_id";
            // 
            // cmb_branch_type
            // 
            this.cmb_branch_type.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmb_branch_type.FormattingEnabled = true;
            this.cmb_branch_type.Location = new Point(174, 165);
            this.cmb_branch_type.Name = "cmb_branch_type";
            this.cmb_branch_type.Size = new Size(166, 20);
            this.cmb_branch_type.TabIndex = 103;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(92, 168);
            this.label6.Name = "label6";
            this.label6.Size = new Size(77, 12);
            this.label6.TabIndex = 102;
            this.label6.Text = "分支机构类型";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = Color.Black;
            this.label5.Location = new Point(518, 564);
            this.label5.Name = "label5";
            this.label5.Size = new Size(173, 12);
            this.label5.TabIndex = 111;
            this.label5.Text = "（源码版本不再授权码，故空缺）";
            // 
            // btn_sync_url
            // 
            this.btn_sync_url.Location = new Point(340, 10);
            this.btn_sync_url.Name = "btn_sync_url";
            this.btn_sync_url.Size = new Size(121, 23);
            this.btn_sync_url.TabIndex = 119;
            this.btn_sync_url.Text = "从远程商智同步";
            this.btn_sync_url.UseVisualStyleBackColor = true;
            this.btn_sync_url.Click += btn_sync_url_Click;
            // 
            // UBaseSet
            // 
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.btn_sync_url);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cb_nouploadItem);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btn_enter);
            this.Controls.Add(this.tb_MiddleWareUrl);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label7);
            this.Name = "UBaseSet";
            this.Size = new Size(1000, 640);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize)this.dg_mchs).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
