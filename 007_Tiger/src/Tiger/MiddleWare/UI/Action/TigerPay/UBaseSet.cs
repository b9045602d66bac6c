/*
 * Loads the stored payment settings into this panel and saves them back. The constructor leaves
 * only the ls tab visible, binds the branch list to the combo box, then reads the stored settings
 * and re-adds the tab named by first_pay. Saving checks the middleware addresses against the
 * system options, takes first_pay from whichever tab is selected, and rebuilds ls_branch_machs
 * from the grid rows before persisting. The grid, combo box and merchant text box share one
 * editing cycle: a click loads a row into the editors, the add button updates or inserts by branch
 * key, and a double-click deletes a row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using TigerData.Client.Model;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.UI.Action.TigerPay
{
    public partial class UBaseSet : UserControl
    {
        public UBaseSet()
        {
            // Receives the helpers' error text, but the constructor never shows it; failures only
            // skip the matching block.
            string msg = "";
            InitializeComponent();

            try
            {
                // Selecting tab_ls before the other three tabs are removed means the control opens
                // on the only tab that stays visible when no stored setting names another bank.
                this.tabControl1.SelectedTab = this.tab_ls;
                this.tabControl1.TabPages.Remove(this.tab_teltevan);
                this.tabControl1.TabPages.Remove(this.tab_fy);
                this.tabControl1.TabPages.Remove(this.tab_cib);

                List<ListSource> lsite = new List<ListSource>();
                if (TigerPayHelper._TigerPayHelper.GetBranchList(ref lsite, ref msg))
                {
                    // DisplayMember is the item's key and ValueMember its value, so the grid and
                    // the add button work with the value, while the user sees the key.
                    this.cmb_branch_type.DataSource = lsite;
                    this.cmb_branch_type.DisplayMember = "key";
                    this.cmb_branch_type.ValueMember = "value";
                }
                TigerPaySettingInfo tigerpaysetting;
                if (TigerPayHelper._TigerPayHelper.GetDatabaseTigerPayInfo(out tigerpaysetting, ref msg))
                {
                    // All bank fields, the grid and the tab choice are loaded only when a
                    // middleware address was stored. On a fresh setup the controls keep their
                    // designer defaults.
                    if (string.IsNullOrEmpty(tigerpaysetting.MiddleWareUrl) == false)
                    {

                        this.cb_OpenBranch.Checked = tigerpaysetting.IsOpenBranch;
                        this.tb_teltevan_branchno.Text = tigerpaysetting.teltevan_branchno;
                        this.tb_teltevan_mchid.Text = tigerpaysetting.teltevan_mchid;
                        this.tb_teltevan_posid.Text = tigerpaysetting.teltevan_posid;
                        this.rtb_teltevan_key.Text = tigerpaysetting.teltevan_mchkey;

                        this.tb_fy_mchid.Text = tigerpaysetting.fy_mchid;
                        this.tb_ls_mchid.Text = tigerpaysetting.ls_mchid;
                        this.tb_cib_mchid.Text = tigerpaysetting.cib_mchid;
                        this.cb_nouploadItem.Checked = tigerpaysetting.nouploaditem;
                        this.tb_cib_mchkey.Text = tigerpaysetting.cib_mchkey;

                        // Each known first_pay value re-adds its tab and selects it, so saving
                        // again without switching tabs writes back the same first_pay. For
                        // "fybank", or any unrecognised value, only the ls tab is left.
                        switch(tigerpaysetting.first_pay)
                        {
                            case "teltevan":
                                if (!this.tabControl1.TabPages.Contains(this.tab_teltevan))
                                {
                                    this.tabControl1.TabPages.Add(this.tab_teltevan);
                                }
                                this.tabControl1.SelectedTab = this.tab_teltevan;
                                break;
                            case "fy":
                                if (!this.tabControl1.TabPages.Contains(this.tab_fy))
                                {
                                    this.tabControl1.TabPages.Add(this.tab_fy);
                                }
                                this.tabControl1.SelectedTab = this.tab_fy;
                                break;
                            case "fybank":
                                this.tabControl1.SelectedTab = this.tab_ls;
                                if (this.tabControl1.TabPages.Contains(this.tab_cib))
                                {
                                    this.tabControl1.TabPages.Remove(this.tab_cib);
                                }
                                if (this.tabControl1.TabPages.Contains(this.tab_teltevan))
                                {
                                    this.tabControl1.TabPages.Remove(this.tab_teltevan);
                                }
                                if (this.tabControl1.TabPages.Contains(this.tab_fy))
                                {
                                    this.tabControl1.TabPages.Remove(this.tab_fy);
                                }
                                break;
                            case "cib":
                                if (!this.tabControl1.TabPages.Contains(this.tab_cib))
                                {
                                    this.tabControl1.TabPages.Add(this.tab_cib);
                                }
                                this.tabControl1.SelectedTab = this.tab_cib;
                                break;
                            default:
                                break;
                        }

                        if (string.IsNullOrEmpty(tigerpaysetting.MiddleWareUrl) == false)
                        {
                            this.tb_MiddleWareUrl.Text = tigerpaysetting.MiddleWareUrl;
                        }

                        if (string.IsNullOrEmpty(tigerpaysetting.BranchMiddleWareUrl) == false)
                        {
                            this.tb_BranchMidderWareUrl.Text = tigerpaysetting.BranchMiddleWareUrl;
                        }

                        if (tigerpaysetting.ls_branch_machs != null && tigerpaysetting.ls_branch_machs.Count>0)
                        {
                            foreach (string key in tigerpaysetting.ls_branch_machs.Keys)
                            {
                                // Only the first comma-separated item of the stored merchant
                                // string is shown. For example, " M1,M2 " is trimmed and split
                                // into M1 and M2, and the grid cell gets M1.
                                string[] branchs = tigerpaysetting.ls_branch_machs[key].Trim().Split(',');

                                DataGridViewRow row = new DataGridViewRow();
                                DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                                cell.Value = key.Trim();
                                row.Cells.Add(cell);

                                cell = new DataGridViewTextBoxCell();
                                cell.Value = branchs.Length == 0 ? "" : branchs[0];
                                row.Cells.Add(cell);

                                this.dg_mchs.Rows.Add(row);

                            }
                        }
                    }
                    // This runs whenever the settings read succeeds, even with no stored address,
                    // so the branch checkbox and its button always match IsOpenBranch.
                    this.cb_OpenBranch.Checked = tigerpaysetting.IsOpenBranch;
                    this.btn_selectBranch.Enabled = tigerpaysetting.IsOpenBranch;
                }
            }
            catch (Exception err)
            {
                // Any exception during loading is shown in a message box, so the control is still
                // created, possibly half filled.
                MessageBox.Show("语音列表初始化失败:" + err.ToString());
            }
        }

        private void btn_enter_Click(object sender, EventArgs e)
        {
            string msg = "";
            // The addresses that get saved come from these system options, not from the text
            // boxes. The text boxes only serve the consistency check below.
            string url = GlobalHelper._Global.GetSysOptionValue("TigerPictureServer", "");
            string branch_midder_url = GlobalHelper._Global.GetSysOptionValue("TigerBranchPictureServer", "");
            string first_pay;

            if (string.IsNullOrEmpty(url))
            {
                MessageBox.Show("配置工具中未设置中间件地址");
                return;
            }

            // The check passes when the option value contains the text box text, so a shorter text
            // box value such as a prefix of the option still counts as a match. On a mismatch the
            // user can still choose to continue.
            if (!url.Contains(this.tb_MiddleWareUrl.Text)
                && MessageBox.Show("配置工具中的中间件地址(" + url + ")与当前设置不一致，是否继续保存?", "提示", MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }

            // The branch address is required and checked only when the branch service is enabled.
            // It is still stored either way, possibly as just "/".
            if (this.cb_OpenBranch.Checked)
            {
                if (string.IsNullOrEmpty(branch_midder_url))
                {
                    MessageBox.Show("配置工具中未设置分行中间件地址");
                    return;
                }

                if (!branch_midder_url.Contains(this.tb_BranchMidderWareUrl.Text)
                    && MessageBox.Show("配置工具中的分行中间件地址(" + branch_midder_url + ")与当前设置不一致，是否继续保存?", "提示", MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return;
                }
            }

            // Only the branch address has "/Picture" removed. The main address is stored as read,
            // with a trailing slash added.
            branch_midder_url = branch_midder_url.Replace("/Picture", "");

            // The visible tab decides which bank is stored as first_pay. Any tab other than teltevan,
            // fy or cib, which includes the ls tab, falls through to "fybank".
            first_pay = "fybank";
            // Validation covers only the selected tab's bank, but the fields of every bank are
            // saved whatever tab is active.
            if (this.tabControl1.SelectedTab == this.tab_teltevan)
            {
                if (string.IsNullOrEmpty(this.tb_teltevan_posid.Text)
                    || string.IsNullOrEmpty(this.tb_teltevan_mchid.Text)
                    || string.IsNullOrEmpty(this.rtb_teltevan_key.Text))
                {
                    MessageBox.Show("中行配置信息不完整");
                    return;
                }
                first_pay = "teltevan";
            }
            else if (this.tabControl1.SelectedTab == this.tab_fy)
            {
                if (string.IsNullOrEmpty(this.tb_fy_mchid.Text))
                {
                    MessageBox.Show("分银商户号不能为空");
                    return;
                }
                first_pay = "fy";
            }
            else if (this.tabControl1.SelectedTab == this.tab_cib)
            {
                if (string.IsNullOrEmpty(this.tb_cib_mchid.Text)
                    || string.IsNullOrEmpty(this.tb_cib_mchkey.Text))
                {
                    MessageBox.Show("兴业配置信息不完整");
                    return;
                }
                first_pay = "cib";
            }
            else
            {
                if (string.IsNullOrEmpty(this.tb_ls_mchid.Text) == false)
                {
                    // A merchant still typed in the text box is first committed to the grid
                    // through the add handler, so the row count below includes it. Adding a new
                    // row clears the text box, so ls_mchid is then saved empty.
                    btn_add_mch_Click(sender, e);
                }

                if (this.dg_mchs.Rows.Count == 0)
                {
                    MessageBox.Show("福建区银行分行机构所需添加的商户不能为空");
                    return;
                }
                first_pay = "fybank";
            }

            TigerPaySettingInfo tigerpaysetting;
            tigerpaysetting = new TigerPaySettingInfo
            {
                MiddleWareUrl = url + "/",
                BranchMiddleWareUrl = branch_midder_url + "/",
                IsOpenBranch = this.cb_OpenBranch.Checked,

                teltevan_branchno = this.tb_teltevan_branchno.Text,
                teltevan_mchid = this.tb_teltevan_mchid.Text,
                teltevan_mchkey = this.rtb_teltevan_key.Text,
                teltevan_posid = this.tb_teltevan_posid.Text,

                fy_mchid = this.tb_fy_mchid.Text,
                ls_mchid = this.tb_ls_mchid.Text,
                cib_mchid = this.tb_cib_mchid.Text,
                cib_mchkey = this.tb_cib_mchkey.Text,
                first_pay = first_pay,
                nouploaditem=this.cb_nouploadItem.Checked
            };

            // The dictionary is rebuilt from scratch, so rows removed from the grid are dropped
            // from the stored settings. Dictionary.Add throws on a repeated branch code, but the
            // add handler keeps codes unique by updating existing rows instead of inserting.
            // AllowUserToAddRows is false, so there is no empty placeholder row with null cells.
            tigerpaysetting.ls_branch_machs = new Dictionary<string, string>();
            for (int i = 0; i < this.dg_mchs.Rows.Count; i++)
            {
                string code = this.dg_mchs.Rows[i].Cells[0].Value.ToString();
                string value = this.dg_mchs.Rows[i].Cells[1].Value.ToString();


                tigerpaysetting.ls_branch_machs.Add(code, value);
            }

            // If persisting fails, the helper's message is shown and nothing else happens: no
            // operation record and no dialog result.
            if (!TigerPayHelper._TigerPayHelper.SaveTigerPaySetting(tigerpaysetting, ref msg))
            {
                MessageBox.Show(msg);
                return;
            }

            // Only the fybank choice also records the change through WCFClient. Success needs a
            // true return and a reply text containing "成功". The host form is then closed directly,
            // not given a DialogResult.
            if (first_pay == "fybank")
            {
                string itemname = "";
                if (WCFClient.EditPayParameter("修改支付系统参数", ref itemname, 1) && itemname.Contains("成功"))
                {
                    MessageBox.Show("保存成功");
                    this.FindForm().Close();
                    return;
                }

                MessageBox.Show("修改参数操作记录数据失败" + itemname);
                return;
            }

            MessageBox.Show("保存成功");
            // Setting DialogResult on a form shown modally closes it and reports OK to its caller.
            this.FindForm().DialogResult = DialogResult.OK;
        }

        private void btn_selectBranch_Click(object sender, EventArgs e)
        {
            // The button is normally enabled only while the checkbox is checked, and this check
            // repeats that rule before the modal branch picker opens.
            if (this.cb_OpenBranch.Checked)
            {
                var selectBranch = new FrmBranchDownData(OpenToolType.tigerpay);
                selectBranch.StartPosition = FormStartPosition.CenterScreen;
                selectBranch.ShowDialog();
            }
        }

        private void cb_OpenBranch_CheckedChanged(object sender, EventArgs e)
        {
            // This keeps the picker button in step with the checkbox, including when the
            // constructor sets Checked in code.
            this.btn_selectBranch.Enabled = this.cb_OpenBranch.Checked;
        }

        /// <summary>
        /// Works as an upsert keyed on the combo's selected value. When a row with that branch code
        /// exists, only its merchant is replaced and the text box keeps its text. Otherwise a new
        /// row is appended and the text box is cleared.
        /// </summary>
        private void btn_add_mch_Click(object sender, EventArgs e)
        {
            int index;
            for (index = 0; index < this.dg_mchs.Rows.Count; index++)
            {
                // Column 0 holds the combo's value member, and the click handler maps it back with
                // SelectedValue. Both columns must keep this meaning.
                if (this.dg_mchs.Rows[index].Cells[0].Value.ToString() == this.cmb_branch_type.SelectedValue.ToString())
                {
                    this.dg_mchs.Rows[index].Cells[1].Value = this.tb_ls_mchid.Text.Trim();
                    return;
                }
            }

            DataGridViewRow row = new DataGridViewRow();
            DataGridViewTextBoxCell cell;


            cell = new DataGridViewTextBoxCell();
            cell.Value = this.cmb_branch_type.SelectedValue.ToString();
            row.Cells.Add(cell);

            cell = new DataGridViewTextBoxCell();
            cell.Value = this.tb_ls_mchid.Text.Trim();
            row.Cells.Add(cell);

            this.dg_mchs.Rows.Add(row);

            this.tb_ls_mchid.Text = "";
        }

        private void dg_mchs_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (this.dg_mchs.SelectedCells == null || this.dg_mchs.SelectedCells.Count <= 0)
            {
                return;
            }
            // The row to delete comes from the first selected cell, not from the event's row
            // index. The prompt shows it 1-based, so grid row 0 appears as row 1.
            if (MessageBox.Show("是否确认删除第" + (this.dg_mchs.SelectedCells[0].RowIndex + 1) + "行数据?", "info", MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }
            this.dg_mchs.Rows.RemoveAt(this.dg_mchs.SelectedCells[0].RowIndex);
            // The text box is cleared so that a later save does not add the deleted merchant back
            // through the add handler.
            this.tb_ls_mchid.Text = "";

        }

        /// <summary>
        /// Loads the clicked row into the editors, so the add button then updates that branch's
        /// merchant instead of adding a duplicate.
        /// </summary>
        private void dg_mchs_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (this.dg_mchs.SelectedCells == null || this.dg_mchs.SelectedCells.Count <= 0)
            {
                return;
            }

            DataGridViewRow row = this.dg_mchs.Rows[this.dg_mchs.SelectedCells[0].RowIndex];
            this.cmb_branch_type.SelectedValue = row.Cells[0].Value.ToString();
            this.tb_ls_mchid.Text = row.Cells[1].Value.ToString();
        }

        /// <summary>
        /// Double-clicking the tab strip reveals the cib tab. Apart from a stored first_pay of
        /// "cib", this is the only way the shown code brings it back.
        /// </summary>
        private void tabControl1_DoubleClick(object sender, EventArgs e)
        {
            if (!this.tabControl1.TabPages.Contains(this.tab_cib))
            {
                this.tabControl1.TabPages.Add(this.tab_cib);
            }
        }

        /// <summary>
        /// tb_MiddleWareUrl is disabled in the designer, so this button is how its text gets
        /// changed. It copies the same system option that saving checks against.
        /// </summary>
        private void btn_sync_url_Click(object sender, EventArgs e)
        {
            try
            {
                this.tb_MiddleWareUrl.Text = GlobalHelper._Global.GetSysOptionValue("TigerPictureServer", "");

            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }
    }
}
