/*
 * A WinForms user control that edits a list of invoice configuration entries, one per branch, held
 * in memory in configs. The constructor binds the branch list to a combo box, then parses the
 * stored JSON setting into configs, which backs the grid. Adding builds an entry from the input
 * fields, copies a newly picked certificate under the start path and replaces any entry for the
 * same branch. Clicking a row loads that entry back into the fields, and double-clicking deletes
 * it. Nothing is persisted until the save button serializes the whole list through SaveSetting.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Tiger.Global;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models.OpenToolInfo;

namespace Tiger.MiddleWare.UI.Action.Invoice
{

    public partial class UBaseSet : UserControl
    {
        /// <summary>
        /// The one list shared by every handler; the grid shows it or a filtered copy of it.
        /// Starting it empty lets the save check read Count even when loading returns early.
        /// </summary>
        List<Invoice_config_data> configs = new List<Invoice_config_data>();
        /// <summary>
        /// Empty means no new certificate is pending, so an add keeps whatever path is already in
        /// tb_cert_path.
        /// </summary>
        string select_cert_path = "";
        public UBaseSet()
        {
            InitializeComponent();
            string msg = "";
            string database = "";
            try
            {
                List<ListSource> list = new List<ListSource>();
                // Each ListSource is shown by its key, and its value becomes the branch_no stored
                // in every entry added for that branch.
                if (BaseHelper._BaseHelper.GetBranchList(ref list, ref msg))
                {
                    // 绑定数据
                    cmb_branch_type.DataSource = list;
                    cmb_branch_type.DisplayMember = "key";
                    cmb_branch_type.ValueMember = "value";
                }
                // A one-item anonymous array gives the combo a single choice; its key is what gets
                // stored as invoice_type.
                cmb_invoice_type.DataSource = new[] { new { key = "数电票", name = "数电票" } };
                cmb_invoice_type.DisplayMember = "name";
                cmb_invoice_type.ValueMember = "key";
                // 数据库地址
                database = "";
                // Returning early leaves configs empty, so saving is refused until an entry is
                // added.
                if (!BaseHelper._BaseHelper.GetDatabaseSettingInfo(ref database, ref msg))
                {
                    MessageBox.Show(msg);
                    return;
                }
                // An empty setting is not treated as a parse error; the grid simply stays unbound.
                if (!string.IsNullOrEmpty(database))
                {
                    // 获取基础配置信息
                    configs = JsonTools.JavaJsonToObject<List<Invoice_config_data>>(database);
                    // The grid is bound only when parsing succeeds; otherwise the raw setting text
                    // is shown in the message.
                    if (configs != null)
                    {
                        dg_mchs.DataSource = configs;
                    }
                    else
                    {
                        MessageBox.Show("基础配置信息解析失败:" + database);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("界面加载错误" + ex.ToString());
            }
        }
        /// <summary>
        /// 保存基础信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_enter_Click(object sender, EventArgs e)
        {
            try
            {
                // From this method, an empty list is never written.
                if (configs.Count <= 0)
                {
                    MessageBox.Show("请绑定商户信息");
                    return;
                }
                string msg = "";
                // The whole list is written on each save, so removals and replacements made in
                // memory are stored as they are.
                if (BaseHelper._BaseHelper.SaveSetting(JsonTools.JavaObjectToJson(configs), ref msg))
                {
                    this.FindForm().DialogResult = DialogResult.OK;
                    MessageBox.Show(msg);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // Only .pfx files can be picked.
            dialog.Filter = "证书文件（*.pfx）|*.pfx";
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // Remembered so that the next add copies this file; it is cleared after that copy.
            select_cert_path = dialog.FileName;
            tb_cert_path.Text = dialog.FileName;
        }
        /// <summary>
        /// 新增商户配置信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_add_Click(object sender, EventArgs e)
        {
            Invoice_config_data data = null;
            string cert_path = null;
            try
            {
                string msg = "";
                // The tax number is the only required text field; the other boxes may be empty.
                if (string.IsNullOrEmpty(tb_head_no.Text))
                {
                    MessageBox.Show("请输入发票抬头税号");
                    return;
                }
                data = new Invoice_config_data
                {
                    invoice_head_no = tb_head_no.Text,
                    invoice_head_name = tb_head_name.Text,
                    invoice_org_code = tb_org_code.Text,
                    invoice_type = cmb_invoice_type.SelectedValue.ToString(),
                    branch_no = cmb_branch_type.SelectedValue.ToString(),
                    appid = tb_appid.Text
                };
                // 如果选中证书
                if (!string.IsNullOrEmpty(select_cert_path))
                {
                    if (string.IsNullOrEmpty(tb_cert_pwd.Text))
                    {
                        MessageBox.Show("请输入证书密码");
                        return;
                    }
                    cert_path = "";
                    // The target is a relative folder keyed by branch: for branch B01 it is
                    // cert/B01/cert/. cert_path receives the copied file's location, and that
                    // location is stored instead of the file that was picked.
                    if (!FileHelper.CopyFileToStartPath(select_cert_path, string.Format(@"cert/{0}/cert/", cmb_branch_type.SelectedValue), ref cert_path, ref msg))
                    {
                        MessageBox.Show("证书复制失败:" + msg);
                        return;
                    }
                    data.cert_file_path = cert_path;
                    data.cert_file_pwd = tb_cert_pwd.Text;
                    select_cert_path = "";
                }
                else
                {
                    // With no new pick, the box still holds the path loaded from a clicked row, so
                    // editing an entry keeps its existing certificate.
                    data.cert_file_path = tb_cert_path.Text;
                    data.cert_file_pwd = tb_cert_pwd.Text;
                }
                // The branch acts as the key. Adding twice for branch B01 leaves a single B01
                // entry, the newer one, placed at the end of the list.
                if (configs.Exists(item => item.branch_no == cmb_branch_type.SelectedValue.ToString()))
                {
                    configs.RemoveAll(item => item.branch_no == cmb_branch_type.SelectedValue.ToString());
                }
                configs.Add(data);
                // The grid is bound to a new list built by FindAll, so it refreshes. Entries with
                // an empty branch_no are not shown but stay in configs and are still saved.
                dg_mchs.DataSource = configs.FindAll(item => !string.IsNullOrEmpty(item.branch_no));
            }
            catch (Exception ex)
            {
                MessageBox.Show("反更心格:" + ex.Message);
            }
        }

        /// <summary>
        /// Loads the entry into the input fields. Pressing add afterwards writes the edits back,
        /// replacing the entry for whichever branch the combo then holds.
        /// </summary>
        private void dg_mchs_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (dg_mchs.SelectedCells != null && dg_mchs.SelectedCells.Count > 0)
            {
                // Column 0 is bound to branch_no, so the clicked row's first cell is used as the
                // key to find the entry in configs. Find returns null when no entry matches, and
                // then nothing is loaded.
                Invoice_config_data select_data = configs.Find(item => item.branch_no == Convert.ToString(dg_mchs.Rows[dg_mchs.SelectedCells[0].RowIndex].Cells[0].Value));
                if (select_data == null)
                {
                    return;
                }
                tb_head_no.Text = select_data.invoice_head_no;
                tb_head_name.Text = select_data.invoice_head_name;
                tb_org_code.Text = select_data.invoice_org_code;
                cmb_invoice_type.SelectedValue=select_data.invoice_type;
                cmb_branch_type.SelectedValue = select_data.branch_no;
                tb_cert_path.Text = select_data.cert_file_path;
                tb_cert_pwd.Text = select_data.cert_file_pwd;
                tb_appid.Text = select_data.appid;

            }
        }

        private void dg_mchs_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (dg_mchs.SelectedCells != null && dg_mchs.SelectedCells.Count > 0)
            {
                // The prompt shows a one-based row number, so the first row reads as 1.
                if (MessageBox.Show("确定要删除第" + (dg_mchs.SelectedCells[0].RowIndex + 1) + "物品吗？", "是否删除", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // Every entry whose branch equals the row's first cell is removed. The grid is
                    // then rebound the same way btn_add_Click does it.
                    configs.RemoveAll(item => item.branch_no == dg_mchs.Rows[dg_mchs.SelectedCells[0].RowIndex].Cells[0].Value.ToString());
                    dg_mchs.DataSource = configs.FindAll(item => !string.IsNullOrEmpty(item.branch_no));
                }
            }
        }
    }
}
