/*
 * Loads the stored NaHuaSuan settings into the form's fields when the control is built, and writes
 * a new settings object back when the confirm button is clicked. Saving takes the host and branch
 * addresses from system options, not from the two disabled address boxes, which only serve for
 * comparison. The open-branch checkbox decides whether the branch dialog button is enabled and
 * whether a branch address is required on save.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.MiddleWare.Business;

namespace Tiger.MiddleWare.UI.Action.NHS
{
    public partial class UBaseSet : UserControl
    {
        public UBaseSet()
        {
            InitializeComponent();
            string mesg = "";
            try
            {
                // The list holds every encoding the runtime reports, shown by name and keyed by
                // code page. Code page 61224 is the initial selection until stored settings
                // replace it.
                cmb_encoder.DataSource = Encoding.GetEncodings();
                this.cmb_encoder.DisplayMember = "Name";
                this.cmb_encoder.ValueMember = "CodePage";
                this.cmb_encoder.SelectedValue = 61224;
                NaHuaSuanSettingInfo info;
                // On failure the helper fills mesg, which the else branch shows; the fields then
                // keep their designer defaults.
                if (NaHuaSuanHelper._NaHuaSuanHelper.GetDatabaseSettingInfo(out info, ref mesg))
                {
                    // Fields are filled only when a host address was stored; the checkbox and
                    // button state below are applied in either case.
                    if (!string.IsNullOrEmpty(info.MiddleWareUrl))
                    {
                        this.cb_OpenBranch.Checked = info.IsOpenBranch;
                        this.tb_MiddleWareUrl.Text = info.MiddleWareUrl;
                        this.cmb_encoder.SelectedValue = info.Encoding.CodePage;
                        this.tb_shopKey.Text = info.ShopKey;
                        this.tb_key.Text = info.Key;
                        this.tb_mch_id.Text = info.MerchantId;
                        this.tb_submitUrl.Text = info.MainUrl;
                        this.tb_syncUrl.Text = info.SyncUrl;
                        this.tb_shopID.Text = info.ShopID;
                        this.tb_shopName.Text = info.ShopName;
                        if (!string.IsNullOrEmpty(info.BranchMiddleWareUrl))
                        { this.tb_BranchMidderWareUrl.Text = info.BranchMiddleWareUrl; }
                    }
                    this.cb_OpenBranch.Checked = info.IsOpenBranch;
                    // Setting Checked in code does not raise Click, which the toggle handler is
                    // wired to, so the button must be enabled here by hand.
                    this.btn_selectBranch.Enabled = info.IsOpenBranch;
                }
                else
                {
                   MessageBox.Show(mesg);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("历史数据获取错误:" + ex.ToString());
            }
        }

        private void btn_enter_Click(object sender, EventArgs e)
        {
            try
            { 
                // Both addresses come from system options; the confirm step cannot go on without
                // the host address.
                string openBranchMarchineUrl = GlobalHelper._Global.GetSysOptionValue("OpenOnBranch", "");
                string branchMiddleWareUrl = GlobalHelper._Global.GetSysOptionValue("BranchMiddleWareUrl", "");
                if (string.IsNullOrEmpty(openBranchMarchineUrl))
                {
                    MessageBox.Show("请选择分点");
                    return;
                }
                // An empty text box always passes, because any string contains the empty string.
                // With the option "a;" and box text "a" there is no prompt.
                if (!openBranchMarchineUrl.Contains(tb_MiddleWareUrl.Text))
                {
                    if (MessageBox.Show("是否设置[" + openBranchMarchineUrl + "]是开启分店的主机地址?", "询问", MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        return;
                    }
                }
                if (this.cb_OpenBranch.Checked)
                {
                    if (string.IsNullOrEmpty(branchMiddleWareUrl))
                    {
                        MessageBox.Show("分店MIDDLEWAREURL不能为空");
                        return;
                    }
                    if (!branchMiddleWareUrl.Contains(tb_BranchMidderWareUrl.Text))
                    {
                        if (MessageBox.Show("是否确认分店[" + branchMiddleWareUrl + "]是开启分店的主机地址?", "询问", MessageBoxButtons.YesNo) == DialogResult.No)
                        {
                            return;
                        }
                    }
                }
                // Any semicolons are stripped and exactly one is appended, so "x;" and "x" both
                // become "x;". The host address gets a semicolon appended without stripping.
                branchMiddleWareUrl = branchMiddleWareUrl.Replace(";", "");
                // The encoding is rebuilt from the selected code page, so the combo box's
                // SelectedValue must convert to an int.
                NaHuaSuanSettingInfo info = new NaHuaSuanSettingInfo()
                {
                    BranchMiddleWareUrl = string.Concat(branchMiddleWareUrl, ";"),
                    MiddleWareUrl = string.Concat(openBranchMarchineUrl, ";"), 
                    IsOpenBranch = cb_OpenBranch.Checked,
                    Version = "4.0.0.1",
                    Encoding = Encoding.GetEncoding(Convert.ToInt32(this.cmb_encoder.SelectedValue)),
                    Key = this.tb_key.Text,
                    MerchantId = this.tb_mch_id.Text,
                    MainUrl = this.tb_submitUrl.Text,
                    SyncUrl = this.tb_syncUrl.Text,
                    ShopID = this.tb_shopID.Text,
                    ShopName = this.tb_shopName.Text,
                    ShopKey = this.tb_shopKey.Text,
                };
                string mesg = "";
                
                if (NaHuaSuanHelper._NaHuaSuanHelper.SaveSetting(info, ref mesg))
                {
                    // The hosting form's result becomes OK only on a successful save; the helper's
                    // message is shown either way.
                    this.FindForm().DialogResult = DialogResult.OK ;
                }
                MessageBox.Show(mesg);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            
        }

        /// <summary>
        /// CheckBox toggles Checked before raising Click, so this reads the new state.
        /// </summary>
        private void cb_OpenBranch_CheckedChanged(object sender, EventArgs e)
        {
            this.btn_selectBranch.Enabled = this.cb_OpenBranch.Checked;
        }

        private void btn_selectBranch_Click(object sender, EventArgs e)
        {
            if (this.cb_OpenBranch.Checked)
            {
                FrmBranchDownData downData = new FrmBranchDownData(OpenToolType.NaHuaSuan);
                downData.StartPosition = FormStartPosition.CenterScreen;
                downData.ShowDialog();
            }
        }
    }
}
