/*
 * A WinForms control that links internal shop numbers to Alipay platform store numbers. On load it
 * binds the branch combo from AlipayHelper and starts OnLoadData on a new thread. BindData fills
 * the list view from Branchs and writes CurrentPage and SumPage into the page label. The save and
 * edit buttons validate input, ask for confirmation, call AlipayHelper through the shared message
 * field and log the outcome with Comm.AddLogMessge.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    public partial class UQueryShop : UserControl
    {
        /// <summary>
        /// 编辑/添加 支付宝 审核图片
        /// </summary>
        private void rtb_audit_images_Click(object sender, EventArgs e)
        {
            // The chooser is seeded with the current text, and the text is replaced only when the
            // dialog returns OK, so cancelling keeps the old value.
            FrmImageChoose FrmImagePath = new FrmImageChoose(rtb_audit_images.Text, true);
            if (FrmImagePath.ShowDialog() == DialogResult.OK)
            {
                rtb_audit_images.Text = FrmImagePath.ImageVal;
            }
        }

        #region 初始化数据
        /// <summary>
        /// Template taken from the label's text at the first bind. It stays null until then, and
        /// keeping it lets later binds format from the template rather than from text that was
        /// already formatted.
        /// </summary>
        private string _pageInfoFormat;

        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindData()
        {
            //清空控件
            this.listView1.Items.Clear();
            //赋值到列表
            if (Branchs != null)
            {
                // When Branchs is null, the list is only cleared and stays empty.
                foreach (string item in Branchs)
                {
                    this.listView1.Items.Add(item);
                }
            }
            // Formats the label's text as it was at the first bind, which must hold the {0} and {1}
            // placeholders for the page numbers to appear.
            if (_pageInfoFormat == null) _pageInfoFormat = lb_pageinfo.Text;
            // For example, a template of "{0}/{1}" with CurrentPage 2 and SumPage 5 becomes "2/5".
            lb_pageinfo.Text = string.Format(_pageInfoFormat, CurrentPage, SumPage);
        }
        #endregion

        /// <summary>
        /// 加载类 读取数据
        /// </summary>
        private void FrmQueryAlipayShop_Load(object sender, EventArgs e)
        {
            try
            {
                string _message = "";
                // GetBranchList fills _LocalhostBranchs by ref. The combo is bound only when it
                // returns true, and the returned message is otherwise discarded.
                if (AlipayHelper.Instance().GetBranchList(ref _LocalhostBranchs, ref _message))
                {
                    this.cmb_store_id.DataSource = _LocalhostBranchs;
                    this.cmb_store_id.DisplayMember = "Text";
                    this.cmb_store_id.ValueMember = "Value";
                }
            }
            catch (Exception ex)
            {
                // After an exception is logged, control still falls through and starts the load
                // thread.
                Comm.AddLogMessge(ex.ToString());
            }
            //启动线程
            new Thread(new ThreadStart(OnLoadData)).Start();
        }

        private void btn_Save_Click(object sender, EventArgs e)
        {
            #region 验证
            // A blank or whitespace-only entry is logged and ends the click without a confirmation
            // prompt.
            if (string.IsNullOrWhiteSpace(Convert.ToString(this.tb_shopID.Text)))
            {
                Comm.AddLogMessge("内部门店编号不允许为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(Convert.ToString(this.tb_store_id.Text)))
            {
                Comm.AddLogMessge("支付宝平台门店编号不允许为空");
                return;
            }
            #endregion
            // Only a Yes answer goes on to the insert, and No does nothing.
            if (MessageBox.Show("添加EvreRo门店(" + this.tb_shopID.Text + ")与支付宝平台门店编号(" + this.tb_store_id.Text + ")关联" , "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // On failure, InsertShopID's message goes into the shared message field and is
                // logged.
                if (!AlipayHelper.Instance().InsertShopID(this.tb_shopID.Text, this.tb_store_id.Text, ref message))
                {
                    Comm.AddLogMessge(message);
                    return;
                }
                Comm.AddLogMessge("执行添加关联,成功");
                return;
            }
        }

        /// <summary>
        /// 远程添加支付宝门店付款权限
        /// </summary>
        /// <param name="shopID">门店内部编号</param>
        /// <param name="message">返回结果信息</param>
        private bool AddAlipayOtherISVShopPayAuth(string shopID, ref string message)
        {
            try
            {
                // The remote call's State becomes the result and its Message is copied out. Any
                // exception becomes false, with the exception text as the message.
                W82NewRetMsg Val = Action.PostService.AddAlipayOtherISVShopPayAuth(GlobalHelper._Global.Find, shopID, GlobalHelper._Global._MiddleWareArgs);
                message = Val.Message;
                return Val.State;
            }
            catch (Exception ex)
            {
                message = ex.ToString();
                return false;
            }
        }

        private void btn_edit_Click(object sender, EventArgs e)
        {
            #region 验证
            if (string.IsNullOrWhiteSpace(Convert.ToString(this.tb_shopID.Text)))
            {
                Comm.AddLogMessge("内部门店编号不允许为空");
                return;
            }

            // SelectedValue is null when nothing is selected, including when the combo was never
            // bound because GetBranchList returned false.
            if (this.cmb_store_id.SelectedValue == null)
            {
                Comm.AddLogMessge("请选择关联门店");
                return;
            }
            // The edit is rejected when the chosen store equals the typed Alipay store number. The
            // update itself sends the combo value, not tb_store_id.
            if (this.tb_store_id.Text == this.cmb_store_id.SelectedValue.ToString())
            {
                Comm.AddLogMessge("支付宝平台门店编号与关联门店相同");
                return;
            }
            #endregion
            if (MessageBox.Show("修改EvreRo门店(" + this.tb_shopID.Text + ")与支付宝平台门店编号(" + this.tb_store_id.Text + ")关联的门店为(" + cmb_store_id.SelectedValue.ToString() + ")", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                if (!AlipayHelper.Instance().EditAlipayShopStoreID(this.tb_shopID.Text, this.cmb_store_id.SelectedValue.ToString(), ref message))
                {
                    Comm.AddLogMessge(message);
                    return;
                }
                Comm.AddLogMessge("执行修改关联,成功");
            }
        }

        private void btn_refresh_Click(object sender, EventArgs e)
        {
            // Each click starts a separate thread running OnLoadData.
            new Thread(new ThreadStart(OnLoadData)).Start();
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
