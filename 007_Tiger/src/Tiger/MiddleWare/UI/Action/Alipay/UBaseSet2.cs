/*
 * Lets a user set up Alipay payment settings: the server URLs, multi-branch mode, two option flags
 * and a grid of branches with their partner IDs (PIDs) and tokens. The constructor fills the
 * branch combo box. When the stored settings carry a server URL, it also restores the flags and
 * the grid rows. Users add or update rows with the PID box and the Add button, click a row to load
 * it back into the inputs, and double-click a row to delete it. Save checks the URLs from the
 * system options, refreshes each row's token, stores the settings, sends them on through WCFClient
 * and closes the host form on success.
 */
using System;
using OpenToolInfo = Tiger.MiddleWare.Models.OpenToolInfo;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.Utility;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    public class UBaseSet2 : UserControl
    {
        public UBaseSet2()
            : base()
        {
            InitializeComponent();
            try
            {
                List<ListSource> branch_type = new List<ListSource>();
                string strmsg = "";
                // The combo's Value member becomes the branch key written into grid column 0. If
                // this lookup fails, the combo stays unbound and the text in strmsg is not shown.
                if (Alipay2Helper._AlipayHelper.GetBranchList(ref branch_type, ref strmsg))
                {
                    cmb_branch_type.DataSource = branch_type;
                    cmb_branch_type.DisplayMember = "Display";
                    cmb_branch_type.ValueMember = "Value";
                }
                OpenToolInfo.AlipaySettingInfo _info;
                // Stored settings are applied only when the read succeeds and has a non-empty
                // server URL. Otherwise every control keeps its designer default.
                if (Alipay2Helper._AlipayHelper.GetDatabaseAlipayInfo(out _info, ref strmsg) && !string.IsNullOrEmpty(_info.MiddleWareUrl))
                {
                    cb_OpenBranch.Checked = _info.IsOpenBranch;
                    cb_miniShop.Checked = _info.IsMiniMch;
                    cb_nouploadItem.Checked = _info.NoUploadItem;
                    tb_MiddleWareUrl.Text = _info.MiddleWareUrl;
                    if (!string.IsNullOrEmpty(_info.BranchMiddleWareUrl))
                    {
                        tb_BranchMidderWareUrl.Text = _info.BranchMiddleWareUrl;
                    }
                    if (_info.BranchTokens != null && _info.BranchTokens.Count > 0)
                    {
                        foreach (var branch in _info.BranchTokens.Keys)
                        {
                            DataGridViewRow drow = new DataGridViewRow();
                            // Each stored value has the form "pid,token". For example, "p1,t1"
                            // gives the cells p1 and t1. A value with no comma gives an empty
                            // token cell, and any parts after a second comma are dropped.
                            string[] _values = _info.BranchTokens[branch].Trim().Split(',');
                            DataGridViewTextBoxCell dcell = new DataGridViewTextBoxCell();
                            dcell.Value = branch.Trim();
                            drow.Cells.Add(dcell);
                            dcell = new DataGridViewTextBoxCell();
                            dcell.Value = _values.Length > 0 ? _values[0] : "";
                            drow.Cells.Add(dcell);
                            dcell = new DataGridViewTextBoxCell();
                            dcell.Value = _values.Length > 1 ? _values[1] : "";
                            drow.Cells.Add(dcell);
                            dg_mchs.Rows.Add(drow);
                        }
                    }
                    // Setting Checked above already raises CheckedChanged when it turns true. This
                    // line sets the button state in both cases.
                    btn_selectBranch.Enabled = _info.IsOpenBranch;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Tiger.Utility.ResourcerHelper.GetString("Exception") + ex.ToString());
            }
        }

        #region Event

        public EventHandler NextAction;

        #endregion

        private IContainer components;
        private GroupBox groupBox1;
        private Label label23;
        private Button btn_selectBranch;
        private CheckBox cb_OpenBranch;
        private Label label9;
        private Button btn_enter;
        private Label label10;
        private Button btn_GetAuth;
        private Label label18;
        private Label label5;
        private CheckBox cb_miniShop;
        private CheckBox cb_nouploadItem;
        private GroupBox groupBox2;
        private MaskedTextBox tb_PID;
        private Label label2;
        private Button btn_add_pid;
        private ComboBox cmb_branch_type;
        private Label label20;
        /// <summary>
        /// Each row holds a branch, a PID and a token. The grid is the only source of BranchTokens
        /// at save time, and an empty grid blocks saving.
        /// </summary>
        private DataGridView dg_mchs;
        private Label label11;
        private DataGridViewTextBoxColumn user_branch;
        private DataGridViewTextBoxColumn pid;
        private DataGridViewTextBoxColumn token;
        private MaskedTextBox tb_token;
        private Label label4;
        private Label label15;
        private Label label3;
        private Label label6;
        private Label label19;
        private MaskedTextBox tb_MiddleWareUrl;
        private Label label1;
        private Label label7;
        private Label label8;
        private Label label12;
        private MaskedTextBox tb_BranchMidderWareUrl;
        private Button btn_sync_url;

        /// <summary>
        /// Opens the branch download dialog only while multi-branch is checked.
        /// </summary>
        private void btn_selectBranch_Click(object sender, EventArgs e)
        {
            if (cb_OpenBranch.Checked)
            {
                FrmBranchDownData f = new FrmBranchDownData(OpenToolInfo.OpenToolType.Alipay);
                f.StartPosition = FormStartPosition.CenterScreen;
                f.ShowDialog();
            }
        }

        /// <summary>
        /// The steps run in order: merge any typed PID into the grid, check the server and branch
        /// URLs, require at least one grid row, then build, store and send the settings. Any
        /// exception ends in the Tip2 message.
        /// </summary>
        private void btn_enter_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(tb_PID.Text))
                {
                    // A PID still typed in the box is added or merged into the grid before saving.
                    // If that add is refused, the save goes on with the existing rows.
                    btn_add_pid_Click(null, null);
                }

                OpenToolInfo.AlipaySettingInfo _info = new OpenToolInfo.AlipaySettingInfo();
                string _msgInfo = "";
                var url = GlobalHelper._Global.GetSysOptionValue("request_url", "");
                var branchUrl = GlobalHelper._Global.GetSysOptionValue("branch_request_url", "");
                if (string.IsNullOrEmpty(url))
                {
                    MessageBox.Show(ResourcerHelper.GetString("RequestUrlRequire"));
                    return;
                }

                // An empty text box always passes, because Contains with an empty string returns
                // true. A mismatch only asks for confirmation, and answering No stops the save.
                if (!url.Contains(tb_MiddleWareUrl.Text))
                {
                    var res = MessageBox.Show(string.Format("{0}\n{1}，{2}", ResourcerHelper.GetString("Warn"), url, ResourcerHelper.GetString("DifferentFromTips")), ResourcerHelper.GetString("Close"), MessageBoxButtons.YesNo);
                    if (res == DialogResult.No) return;
                }

                if (cb_OpenBranch.Checked)
                {
                    if (string.IsNullOrEmpty(branchUrl))
                    {
                        MessageBox.Show(ResourcerHelper.GetString("BranchRequestUrlRequire"));
                        return;
                    }
                    if (!branchUrl.Contains(tb_BranchMidderWareUrl.Text))
                    {
                        var res = MessageBox.Show(string.Format("{0}\n{1}，{2}", ResourcerHelper.GetString("BranchWarn"), branchUrl, ResourcerHelper.GetString("DifferentFromTips")), ResourcerHelper.GetString("Close"), MessageBoxButtons.YesNo);
                        if (res == DialogResult.No) return;
                    }
                }

                // The ApiInside resource text is removed from the branch URL, then the ApiSuffix
                // resource is appended to both URLs. The saved URLs therefore come from the system
                // options, not from the text boxes.
                branchUrl = branchUrl.Replace(ResourcerHelper.GetString("ApiInside"), "");
                if (dg_mchs.Rows.Count == 0)
                {
                    MessageBox.Show(ResourcerHelper.GetString("UBaseSet2.Tip1"));
                    return;
                }

                _info.BranchMiddleWareUrl = branchUrl + ResourcerHelper.GetString("ApiSuffix");
                _info.MiddleWareUrl = url + ResourcerHelper.GetString("ApiSuffix");
                _info.IsOpenBranch = cb_OpenBranch.Checked;
                _info.IsUserMainBranch = true;
                _info.IsMiniMch = cb_miniShop.Checked;
                _info.NoUploadItem = cb_nouploadItem.Checked;

                // IsEdit is set before the save call and stays set even if the save fails.
                Alipay2Helper._AlipayHelper.IsEdit = true;

                _info.BranchTokens = new Dictionary<string, string>();
                for (int i = 0; i < dg_mchs.Rows.Count; i++)
                {
                    var branch = dg_mchs.Rows[i].Cells[0].Value.ToString();
                    var value = dg_mchs.Rows[i].Cells[1].Value.ToString() + "," + dg_mchs.Rows[i].Cells[2].Value.ToString();
                    // Each row's token is fetched again using its PID. The fresh token replaces
                    // the grid token only when the call succeeds with a non-empty value. For
                    // example, grid values "p1" and "t1" with a fresh token "t2" are stored as
                    // "p1,t2".
                    var r = GlobalHelper._Global.TigerDataHelper.GetAlipayAuth(dg_mchs.Rows[i].Cells[1].Value.ToString(), GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                    if (r.State && !string.IsNullOrEmpty(r.RetValue))
                    {
                        value = dg_mchs.Rows[i].Cells[1].Value.ToString() + "," + r.RetValue;
                    }
                    // Dictionary.Add throws on a repeated branch key, which lands in the catch
                    // below. btn_add_pid_Click prevents repeats by updating a row whose branch
                    // already matches.
                    _info.BranchTokens.Add(branch, value);
                }

                if (Alipay2Helper._AlipayHelper.SaveAlipaySetting(_info, ref _msgInfo))
                {
                    string result = "";
                    // The host form closes only when the local save succeeds, EditPayParameter
                    // returns true and its reply contains "success". Otherwise the reply is shown
                    // and the form stays open.
                    if (WCFClient.EditPayParameter("Alipay", ref result, 1) && result.Contains("success"))
                    {
                        MessageBox.Show(ResourcerHelper.GetString("UBaseSet2.Tip5"));
                        FindForm().Close();
                    }
                    else
                    {
                        MessageBox.Show(ResourcerHelper.GetString("UBaseSet2.Tip6") + result);
                    }
                }
                else
                {
                    MessageBox.Show(_msgInfo);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ResourcerHelper.GetString("UBaseSet2.Tip2") +  ex.Message);
            }

        }

        private void cb_OpenBranch_CheckedChanged(object sender, EventArgs e)
        {
            btn_selectBranch.Enabled = cb_OpenBranch.Checked;
        }

        /// <summary>
        /// The authorization window opens only after the confirmation dialog returns OK.
        /// </summary>
        private void btn_GetAuth_Click(object sender, EventArgs e)
        {
            if (new FrmAuthConfirm().ShowDialog() == DialogResult.OK)
            {
                new FrmAuth().ShowDialog();
            }
        }

        /// <summary>
        /// Looks up a token for the typed PID, then writes the branch, PID and token into the grid.
        /// The row is keyed by the branch currently selected in the combo box.
        /// </summary>
        private void btn_add_pid_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(tb_PID.Text))
            {
                MessageBox.Show(ResourcerHelper.GetString("PartnerIDRequire"));
                return;
            }
            else
            {
                var rmsg = GlobalHelper._Global.TigerDataHelper.GetAlipayAuth(tb_PID.Text.Trim(), GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                // A failed lookup can still be accepted by answering Yes, and the row then takes
                // whatever RetValue the result holds. A successful lookup with an empty token is
                // rejected.
                if (!rmsg.State)
                {
                    string str = string.Format("{0}\n{1}{2}", ResourcerHelper.GetString("AddBranchFailTip"), rmsg.Message, ResourcerHelper.GetString("AddBranchConfirmTip"));
                    var res = MessageBox.Show(str, Tiger.Utility.ResourcerHelper.GetString("Info"), MessageBoxButtons.YesNo);
                    if (res != DialogResult.Yes)
                    {
                        return;
                    }
                }
                else if (string.IsNullOrEmpty(rmsg.RetValue))
                {
                    MessageBox.Show(ResourcerHelper.GetString("TokenEmptyTip"), ResourcerHelper.GetString("Info"));
                    return;
                }

                tb_token.Text = rmsg.RetValue;
                // When a row already has the selected branch, its PID and token are overwritten
                // and the method returns, leaving the input boxes filled. Only a newly appended
                // row clears them.
                for (int i = 0; i < dg_mchs.Rows.Count; i++)
                {
                    if (dg_mchs.Rows[i].Cells[0].Value.ToString() == cmb_branch_type.SelectedValue.ToString())
                    {
                        dg_mchs.Rows[i].Cells[1].Value = tb_PID.Text.Trim();
                        dg_mchs.Rows[i].Cells[2].Value = rmsg.RetValue;
                        return;
                    }
                }

                DataGridViewRow drow = new DataGridViewRow();
                DataGridViewTextBoxCell dcell = new DataGridViewTextBoxCell();
                dcell.Value = cmb_branch_type.SelectedValue.ToString();
                drow.Cells.Add(dcell);
                dcell = new DataGridViewTextBoxCell();
                dcell.Value = tb_PID.Text.Trim();
                drow.Cells.Add(dcell);
                dcell = new DataGridViewTextBoxCell();
                dcell.Value = rmsg.RetValue;
                drow.Cells.Add(dcell);
                dg_mchs.Rows.Add(drow);

                tb_PID.Text = "";
                tb_token.Text = "";
            }
        }

        /// <summary>
        /// After a Yes, deletes the row of the first selected cell. The prompt shows that row index
        /// plus one, so index 0 appears as 1. The inputs are cleared because the single click that
        /// comes before a double-click loaded this row into them.
        /// </summary>
        private void dg_mchs_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (dg_mchs.SelectedCells!=null && dg_mchs.SelectedCells.Count>0)
            {
                var res = MessageBox.Show(ResourcerHelper.GetString("UBaseSet2.Tip3") + (dg_mchs.SelectedCells[0].RowIndex + 1) + ResourcerHelper.GetString("UBaseSet2.Tip4"), ResourcerHelper.GetString("Info"), MessageBoxButtons.YesNo);
                if (res == DialogResult.Yes)
                {
                    dg_mchs.Rows.RemoveAt(dg_mchs.SelectedCells[0].RowIndex);
                    tb_PID.Text = "";
                    tb_token.Text = "";
                }
            }
        }

        /// <summary>
        /// Copies the clicked row back into the combo and text boxes. Pressing Add afterwards then
        /// updates that same row through its matching branch key.
        /// </summary>
        private void dg_mchs_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (dg_mchs.SelectedCells != null && dg_mchs.SelectedCells.Count > 0)
            {
                var _row = dg_mchs.Rows[dg_mchs.SelectedCells[0].RowIndex];
                cmb_branch_type.SelectedValue = _row.Cells[0].Value.ToString();
                tb_PID.Text = _row.Cells[1].Value.ToString();
                tb_token.Text = _row.Cells[2].Value.ToString();
            }
        }

        /// <summary>
        /// Fills the disabled server URL box from the request_url system option. This is the same
        /// value btn_enter_Click compares against.
        /// </summary>
        private void btn_sync_url_Click(object sender, EventArgs e)
        {
            try
            {
                tb_MiddleWareUrl.Text = GlobalHelper._Global.GetSysOptionValue("request_url", "");
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Disposes the designer components container together with the control.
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
        /// Creates and places the controls and wires their events. The grid columns are added as
        /// branch, PID and token, which matches the Cells[0], Cells[1] and Cells[2] indexes used
        /// elsewhere. AllowUserToAddRows is off, so Rows.Count counts only rows whose cell values
        /// have been set. Both URL boxes and the branch-select button start disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.tb_BranchMidderWareUrl = new System.Windows.Forms.MaskedTextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.btn_selectBranch = new System.Windows.Forms.Button();
            this.cb_OpenBranch = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.btn_enter = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.btn_GetAuth = new System.Windows.Forms.Button();
            this.label18 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cb_miniShop = new System.Windows.Forms.CheckBox();
            this.cb_nouploadItem = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.tb_token = new System.Windows.Forms.MaskedTextBox();
            this.tb_PID = new System.Windows.Forms.MaskedTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btn_add_pid = new System.Windows.Forms.Button();
            this.cmb_branch_type = new System.Windows.Forms.ComboBox();
            this.label20 = new System.Windows.Forms.Label();
            this.dg_mchs = new System.Windows.Forms.DataGridView();
            this.user_branch = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.token = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label4 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.tb_MiddleWareUrl = new System.Windows.Forms.MaskedTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.btn_sync_url = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dg_mchs)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.tb_BranchMidderWareUrl);
            this.groupBox1.Controls.Add(this.label23);
            this.groupBox1.Controls.Add(this.btn_selectBranch);
            this.groupBox1.Controls.Add(this.cb_OpenBranch);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.ForeColor = System.Drawing.Color.Black;
            this.groupBox1.Location = new System.Drawing.Point(9, 39);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(935, 125);
            this.groupBox1.TabIndex = 52;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Branch settings";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.Location = new System.Drawing.Point(305, 55);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(407, 12);
            this.label8.TabIndex = 91;
            this.label8.Text = "Server address used for the branches";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(10, 55);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(89, 12);
            this.label12.TabIndex = 89;
            this.label12.Text = "Branch URL:";
            // 
            // tb_BranchMidderWareUrl
            // 
            this.tb_BranchMidderWareUrl.Enabled = false;
            this.tb_BranchMidderWareUrl.Location = new System.Drawing.Point(105, 52);
            this.tb_BranchMidderWareUrl.Name = "tb_BranchMidderWareUrl";
            this.tb_BranchMidderWareUrl.Size = new System.Drawing.Size(194, 21);
            this.tb_BranchMidderWareUrl.TabIndex = 90;
            this.tb_BranchMidderWareUrl.Text = "";
            // 
            // label23
            // 
            this.label23.ForeColor = System.Drawing.Color.Black;
            this.label23.Location = new System.Drawing.Point(255, 90);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(210, 17);
            this.label23.TabIndex = 39;
            this.label23.Text = "Choose the branches to sync";
            // 
            // btn_selectBranch
            // 
            this.btn_selectBranch.Enabled = false;
            this.btn_selectBranch.ForeColor = System.Drawing.Color.Black;
            this.btn_selectBranch.Location = new System.Drawing.Point(105, 85);
            this.btn_selectBranch.Name = "btn_selectBranch";
            this.btn_selectBranch.Size = new System.Drawing.Size(144, 23);
            this.btn_selectBranch.TabIndex = 38;
            this.btn_selectBranch.Text = "Select branches";
            this.btn_selectBranch.UseVisualStyleBackColor = true;
            this.btn_selectBranch.Click += new System.EventHandler(this.btn_selectBranch_Click);
            // 
            // cb_OpenBranch
            // 
            this.cb_OpenBranch.AutoSize = true;
            this.cb_OpenBranch.ForeColor = System.Drawing.Color.Black;
            this.cb_OpenBranch.Location = new System.Drawing.Point(105, 26);
            this.cb_OpenBranch.Name = "cb_OpenBranch";
            this.cb_OpenBranch.Size = new System.Drawing.Size(264, 16);
            this.cb_OpenBranch.TabIndex = 2;
            this.cb_OpenBranch.Text = "Enable multi-branch";
            this.cb_OpenBranch.UseVisualStyleBackColor = true;
            this.cb_OpenBranch.CheckedChanged += new System.EventHandler(this.cb_OpenBranch_CheckedChanged);
            // 
            // label9
            // 
            this.label9.ForeColor = System.Drawing.Color.Black;
            this.label9.Location = new System.Drawing.Point(372, 27);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(250, 17);
            this.label9.TabIndex = 12;
            this.label9.Text = "Check when the merchant has several branches";
            // 
            // btn_enter
            // 
            this.btn_enter.ForeColor = System.Drawing.Color.Black;
            this.btn_enter.Location = new System.Drawing.Point(247, 530);
            this.btn_enter.Name = "btn_enter";
            this.btn_enter.Size = new System.Drawing.Size(117, 41);
            this.btn_enter.TabIndex = 45;
            this.btn_enter.Text = "Save";
            this.btn_enter.UseVisualStyleBackColor = true;
            this.btn_enter.Click += new System.EventHandler(this.btn_enter_Click);
            // 
            // label10
            // 
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.Location = new System.Drawing.Point(310, 155);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(591, 20);
            this.label10.TabIndex = 55;
            this.label10.Text = "Authorize first, then add each branch with its partner ID";
            // 
            // btn_GetAuth
            // 
            this.btn_GetAuth.ForeColor = System.Drawing.Color.Black;
            this.btn_GetAuth.Location = new System.Drawing.Point(110, 150);
            this.btn_GetAuth.Name = "btn_GetAuth";
            this.btn_GetAuth.Size = new System.Drawing.Size(196, 23);
            this.btn_GetAuth.TabIndex = 56;
            this.btn_GetAuth.Text = "Get authorization";
            this.btn_GetAuth.UseVisualStyleBackColor = true;
            this.btn_GetAuth.Click += new System.EventHandler(this.btn_GetAuth_Click);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.label18.ForeColor = System.Drawing.Color.Black;
            this.label18.Location = new System.Drawing.Point(368, 545);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(525, 15);
            this.label18.TabIndex = 58;
            this.label18.Text = "Please check the settings before saving";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.Location = new System.Drawing.Point(373, 127);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(557, 12);
            this.label5.TabIndex = 57;
            this.label5.Text = "Click a row to edit it, double-click a row to delete it";
            // 
            // cb_miniShop
            // 
            this.cb_miniShop.AutoSize = true;
            this.cb_miniShop.ForeColor = System.Drawing.Color.Black;
            this.cb_miniShop.Location = new System.Drawing.Point(114, 479);
            this.cb_miniShop.Name = "cb_miniShop";
            this.cb_miniShop.Size = new System.Drawing.Size(522, 16);
            this.cb_miniShop.TabIndex = 59;
            this.cb_miniShop.Text = "Mini-program merchant";
            this.cb_miniShop.UseVisualStyleBackColor = true;
            // 
            // cb_nouploadItem
            // 
            this.cb_nouploadItem.AutoSize = true;
            this.cb_nouploadItem.ForeColor = System.Drawing.Color.Black;
            this.cb_nouploadItem.Location = new System.Drawing.Point(114, 506);
            this.cb_nouploadItem.Name = "cb_nouploadItem";
            this.cb_nouploadItem.Size = new System.Drawing.Size(654, 16);
            this.cb_nouploadItem.TabIndex = 59;
            this.cb_nouploadItem.Text = "Do not upload items";
            this.cb_nouploadItem.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label19);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.tb_token);
            this.groupBox2.Controls.Add(this.tb_PID);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.btn_add_pid);
            this.groupBox2.Controls.Add(this.cmb_branch_type);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label20);
            this.groupBox2.Controls.Add(this.btn_GetAuth);
            this.groupBox2.Controls.Add(this.dg_mchs);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Location = new System.Drawing.Point(9, 170);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(934, 293);
            this.groupBox2.TabIndex = 100;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Authorization";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(311, 182);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(257, 12);
            this.label3.TabIndex = 114;
            this.label3.Text = "Branch to authorize";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.Location = new System.Drawing.Point(624, 242);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(179, 12);
            this.label6.TabIndex = 113;
            this.label6.Text = "Filled in automatically";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.ForeColor = System.Drawing.Color.Black;
            this.label19.Location = new System.Drawing.Point(311, 271);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(227, 12);
            this.label19.TabIndex = 113;
            this.label19.Text = "Add or update the branch";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.ForeColor = System.Drawing.Color.Black;
            this.label15.Location = new System.Drawing.Point(308, 212);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(161, 12);
            this.label15.TabIndex = 113;
            this.label15.Text = "Partner ID of the branch";
            // 
            // tb_token
            // 
            this.tb_token.ForeColor = System.Drawing.Color.Black;
            this.tb_token.Location = new System.Drawing.Point(110, 238);
            this.tb_token.Name = "tb_token";
            this.tb_token.Size = new System.Drawing.Size(512, 21);
            this.tb_token.TabIndex = 112;
            // 
            // tb_PID
            // 
            this.tb_PID.ForeColor = System.Drawing.Color.Black;
            this.tb_PID.Location = new System.Drawing.Point(110, 208);
            this.tb_PID.Name = "tb_PID";
            this.tb_PID.Size = new System.Drawing.Size(196, 21);
            this.tb_PID.TabIndex = 112;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(7, 127);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(365, 12);
            this.label2.TabIndex = 111;
            this.label2.Text = "Authorized branches:";
            // 
            // btn_add_pid
            // 
            this.btn_add_pid.Location = new System.Drawing.Point(109, 264);
            this.btn_add_pid.Name = "btn_add_pid";
            this.btn_add_pid.Size = new System.Drawing.Size(197, 25);
            this.btn_add_pid.TabIndex = 110;
            this.btn_add_pid.Text = "Add";
            this.btn_add_pid.UseVisualStyleBackColor = true;
            this.btn_add_pid.Click += new System.EventHandler(this.btn_add_pid_Click);
            // 
            // cmb_branch_type
            // 
            this.cmb_branch_type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_branch_type.FormattingEnabled = true;
            this.cmb_branch_type.Location = new System.Drawing.Point(110, 179);
            this.cmb_branch_type.Name = "cmb_branch_type";
            this.cmb_branch_type.Size = new System.Drawing.Size(196, 20);
            this.cmb_branch_type.TabIndex = 103;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(19, 182);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(89, 12);
            this.label20.TabIndex = 102;
            this.label20.Text = "Branch:";
            // 
            // dg_mchs
            // 
            this.dg_mchs.AllowUserToAddRows = false;
            this.dg_mchs.BackgroundColor = System.Drawing.Color.White;
            this.dg_mchs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dg_mchs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.user_branch,
            this.pid,
            this.token});
            this.dg_mchs.Dock = System.Windows.Forms.DockStyle.Top;
            this.dg_mchs.GridColor = System.Drawing.SystemColors.Control;
            this.dg_mchs.Location = new System.Drawing.Point(3, 17);
            this.dg_mchs.Name = "dg_mchs";
            this.dg_mchs.RowTemplate.Height = 23;
            this.dg_mchs.Size = new System.Drawing.Size(928, 107);
            this.dg_mchs.TabIndex = 97;
            this.dg_mchs.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dg_mchs_CellMouseClick);
            this.dg_mchs.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dg_mchs_CellMouseDoubleClick);
            // 
            // user_branch
            // 
            this.user_branch.HeaderText = "Branch";
            this.user_branch.Name = "user_branch";
            this.user_branch.ReadOnly = true;
            this.user_branch.Width = 260;
            // 
            // pid
            // 
            this.pid.HeaderText = "PID";
            this.pid.Name = "pid";
            this.pid.ReadOnly = true;
            this.pid.Width = 250;
            // 
            // token
            // 
            this.token.HeaderText = "Token";
            this.token.Name = "token";
            this.token.ReadOnly = true;
            this.token.Width = 340;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Location = new System.Drawing.Point(41, 242);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 41;
            this.label4.Text = "Token:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.Location = new System.Drawing.Point(2, 212);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(107, 12);
            this.label11.TabIndex = 41;
            this.label11.Text = "Partner ID (PID):";
            // 
            // tb_MiddleWareUrl
            // 
            this.tb_MiddleWareUrl.Enabled = false;
            this.tb_MiddleWareUrl.Location = new System.Drawing.Point(114, 12);
            this.tb_MiddleWareUrl.Name = "tb_MiddleWareUrl";
            this.tb_MiddleWareUrl.Size = new System.Drawing.Size(196, 21);
            this.tb_MiddleWareUrl.TabIndex = 117;
            this.tb_MiddleWareUrl.Text = "";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(44, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 115;
            this.label1.Text = "Server URL:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.Location = new System.Drawing.Point(441, 17);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(383, 12);
            this.label7.TabIndex = 116;
            this.label7.Text = "Takes the server address from the system settings";
            // 
            // btn_sync_url
            // 
            this.btn_sync_url.Location = new System.Drawing.Point(316, 11);
            this.btn_sync_url.Name = "btn_sync_url";
            this.btn_sync_url.Size = new System.Drawing.Size(121, 23);
            this.btn_sync_url.TabIndex = 118;
            this.btn_sync_url.Text = "Sync URL";
            this.btn_sync_url.UseVisualStyleBackColor = true;
            this.btn_sync_url.Click += new System.EventHandler(this.btn_sync_url_Click);
            // 
            // UBaseSet2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btn_sync_url);
            this.Controls.Add(this.tb_MiddleWareUrl);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.cb_nouploadItem);
            this.Controls.Add(this.cb_miniShop);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btn_enter);
            this.Name = "UBaseSet2";
            this.Size = new System.Drawing.Size(1062, 640);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dg_mchs)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
