/*
 * Drives a store-creation user control. It fills combo boxes with areas, categories and branches,
 * copies a saved branch's fields into the form, lets the user pick images and map coordinates
 * through dialogs, and queries the review state of a submitted store. The Load handler binds the
 * branch list to cmb_store_id before it starts a worker thread, and OnLoadData uses that selection
 * as its key into alipayHelper.AlipayBranchs. branchAlipayFlow maps a store's selected value to a
 * flow record. The query button refreshes this map, queries the state, and on either outcome
 * removes the flow record; when an ID comes back it also stores it in ShopID and saves it with
 * InsertShopID. GetShopID uses the same map but keeps waiting while the returned ID is empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;


namespace Tiger.MiddleWare.UI.Action.Alipay
{
    /// <summary>
    /// 创建门店
    /// </summary>
    public partial class UCreateShop : UserControl
    {
        /// <summary>
        /// Fills the province and first-level category lists. Then, when the selected store value
        /// is a key of AlipayBranchs, it copies that branch's saved fields into every input. Any
        /// exception is shown in a message box instead of being thrown.
        /// </summary>
        private void OnLoadData()
        {
            try
            {
                cmb_province_code.DataSource = alipayHelper.GetAreas("");//省份下拉
                cmb_province_code.ValueMember = "";
                cmb_province_code.DisplayMember = "";
                cmb_category1.DataSource = alipayHelper.GetCategories(1, "");//门店类目下拉
                // Reads the selection bound in the Load handler, trimmed so that surrounding
                // spaces do not miss the key.
                string key = cmb_store_id.SelectedValue.ToString().Trim();
                if (alipayHelper.AlipayBranchs.ContainsKey(key))
                {
                    var branch = alipayHelper.AlipayBranchs[key];
                    cmb_store_id.SelectedValue = branch.store_id;//门店编号
                    cmb_province_code.SelectedValue = branch.province_code;//省份
                    cmb_city_code.SelectedValue = branch.city_code;//城市
                    // The category item found from the stored third-level category supplies the
                    // two parent category names; when it is null, the three category boxes keep
                    // their current values.
                    var itemType = alipayHelper.GetCategoryItem(branch.category3);
                    if (itemType != null)
                    {
                        cmb_category1.Text = itemType.category1;//门店类目
                        cmb_category2.Text = itemType.category2;//门店类目2
                        cmb_category3.SelectedValue = branch.category3;//门店类目3
                    }
                    tb_brandName.Text = branch.brand_name;//品牌名
                    tb_logo_image.Text = branch.logo_image;//门户logo
                    tb_mainBranchName.Text = branch.branch_name;//门店名
                    cmb_district_code.SelectedValue = branch.district_code;//区县
                    rtb_address.Text = branch.address;//门店详细地址
                    // Coordinates are joined as "longitude,latitude", so 112.9 and 28.2 become
                    // "112.9,28.2".
                    tb_longitudeAndlatitude.Text = branch.longitude + "," + branch.latitude;//经纬度坐标
                    tb_contact_number.Text = branch.contact_number;//门店营业联系电话
                    tb_notify_mobile.Text = branch.notify_mobile;//门店店长接收短信手机号
                    tb_main_image.Text = branch.main_image;//门店外景照
                    rtb_audit_images.Text = branch.audit_images;//审核附加图片
                    tb_business_time.Text = branch.business_time;//经营时间
                    cb_wifi.Checked = branch.is_wifi;//是否提供免费wifi  0不提供1提供
                    cb_parking.Checked = branch.is_parking;//门店是否有停车位0无1有
                    tb_value_added.Text = branch.value_added;//增值业务
                    tb_avg_price.Text = branch.avg_price.ToString();
                    tb_licence.Text = branch.licence;//营业执照
                    tb_licence_code.Text = branch.licence_code;//营业执照编号
                    tb_licence_name.Text = branch.licence_name;//协议名称
                    tb_business_certificate.Text = branch.business_certificate;//营业证书
                    tb_business_certificate_expires.Text = branch.business_certificate_expires;//营业证书过期
                    tb_auth_letter.Text = branch.auth_letter;//提供商指定授权函
                    cb_is_operating_online.Checked = branch.is_operating_online;
                    tb_other_authorization.Text = branch.other_authorization;//其他签约方指定授权函
                    cb_no_smoking.Checked = branch.is_no_smoking;//是否允许抽烟0允许1不允许
                    cb_box.Checked = branch.is_label;//门店为包间时必填 0否1是
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// 显示事件
        /// </summary>
        private void FrmCreateAlipayShop_Load(object sender, EventArgs e)
        {
            // GetBranchList fills source and Error by reference; when it fails, the store combo
            // gets no data source and Error is not shown.
            List<Models.ListSource> source = new List<Models.ListSource>();
            string Error = "";
            if (alipayHelper.GetBranchList(ref source, ref Error))//获取支付宝分店列表
            {
                cmb_store_id.DataSource = source;//渲染至选择区域
                cmb_store_id.ValueMember = "Value";
                cmb_store_id.DisplayMember = "Lable";
            }
            // The thread starts only after the store list has been bound, and it starts on every
            // load whatever GetBranchList returned.
            new Thread(new ThreadStart(LoadDataThread)).Start();
        }
        #region ==========图片数据源=========
        private void rtb_audit_images_Click(object sender, EventArgs e)//审核附加图片
        {
            // Passing true lets the dialog return several images; its ImageVal replaces the text
            // only when the user confirms with OK.
            FrmImageChoose form = new FrmImageChoose(rtb_audit_images.Text, true);//支持多张
            if (form.ShowDialog() == DialogResult.OK)
            {
                rtb_audit_images.Text = form.ImageVal;
            }
        }
        /// <summary>
        /// Shared click handler for image buttons: the target control's name is the button name
        /// without its first three characters, so "btntb_main_image" maps to "tb_main_image".
        /// </summary>
        private void ChooseImage_Click(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            // Find with false searches only the direct children of this control, and the first
            // match receives the chosen image; when nothing matches, the derived name is shown so
            // the button name can be traced.
            Control[] cons = Controls.Find("" + btn.Name.Substring(3, btn.Name.Length - 3), false);
            if (cons != null && cons.Count() > 0)
            {
                FrmImageChoose form = new FrmImageChoose(cons[0].Text, false);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    cons[0].Text = form.ImageVal;
                }
            }
            else MessageBox.Show("  不存在!" + btn.Name.Substring(3, btn.Name.Length - 3));
        }
        #endregion
        #region ============地图数据源=============
        private void btn_longitudeAndlatitude_Click(object sender, EventArgs e)//地图坐标
        {
            // An empty coordinate box passes a fixed place name to the map form instead of
            // coordinates; the picked Point replaces the text only on OK.
            var form = new FrmMap(string.IsNullOrEmpty(tb_longitudeAndlatitude.Text) ? "长沙" : tb_longitudeAndlatitude.Text);
            if (form.ShowDialog() == DialogResult.OK)
            {
                tb_longitudeAndlatitude.Text = form.Point;
            }
        }
        #endregion
        /// <summary>
        /// 获取门店ID，睡眠20分钟
        /// </summary>
        private void GetShopID()
        {
            // Returns at once when the selected store has no flow record. A failed state query
            // ends the call without a retry; a non-empty ID is stored in ShopID and saved for the
            // selected store.
            try
            {
                string Error = "";
                string queriedShopID = "";
                if (!branchAlipayFlow.Keys.Contains(cmb_store_id.SelectedValue.ToString()))
                {
                    return;
                }
                if (alipayHelper.QueryBranchState(ref queriedShopID, branchAlipayFlow[cmb_store_id.SelectedValue.ToString()], ref Error))
                {
                    // While the queried shop ID is still empty, this sleeps 1,200,000 ms (20 minutes)
                    // and calls itself again. That blocks the calling thread, and each retry adds
                    // a stack frame.
                    if (string.IsNullOrEmpty(queriedShopID))
                    {
                        Thread.Sleep(1200000);//睡眠20分钟之后去查询支付宝门店ID
                        GetShopID();
                    }
                    else
                    {
                        ShopID = queriedShopID;
                        alipayHelper.InsertShopID(ShopID, cmb_store_id.SelectedValue.ToString(), ref Error);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        #region ==============门店状态查询===============
        /// <summary>
        /// 门店状态查询
        /// </summary>
        private void btn_queryState_Click(object sender, EventArgs e)
        {
            string Error = "", queriedShopID;
            // Both AppId and PrivateKey must be non-empty before any query is made; if either is
            // missing, the same message is shown.
            if (string.IsNullOrEmpty(alipayHelper._AlipayInfo.AppId))
            {
                MessageBox.Show("本地文件获取参数失败");
                return;
            }
            if (string.IsNullOrEmpty(alipayHelper._AlipayInfo.PrivateKey))
            {
                MessageBox.Show("本地文件获取参数失败");
                return;
            }
            // Reloads branchAlipayFlow so the lookup below sees the current flow records, not
            // those cached by an earlier query.
            alipayHelper.GetAlipayFlowID(ref branchAlipayFlow, ref Error);//获取响应流水表数据
            if (!branchAlipayFlow.Keys.Contains(cmb_store_id.SelectedValue.ToString()))
            {
                MessageBox.Show("非创建当前门店，开始查询");
                return;
            }
            queriedShopID = "";
            if (alipayHelper.QueryBranchState(ref queriedShopID, branchAlipayFlow[cmb_store_id.SelectedValue.ToString()], ref Error))
            {
                // A non-empty ID means the store was accepted: the flow record is deleted through
                // DeleteAlipayFlowID and removed from the map, then the ID is saved, and a save
                // failure shows Error.
                if (!string.IsNullOrEmpty(queriedShopID))
                {
                    alipayHelper.DeleteAlipayFlowID(branchAlipayFlow[cmb_store_id.SelectedValue.ToString()].ToString(), ref Error);
                    branchAlipayFlow.Remove(cmb_store_id.SelectedValue.ToString());
                    ShopID = queriedShopID;//查询得到门店ID
                    if (!alipayHelper.InsertShopID(ShopID, cmb_store_id.SelectedValue.ToString(), ref Error))
                    {
                        MessageBox.Show(Error);
                        return;
                    }
                }
                else
                {
                    // An empty ID is treated as a failed review: the flow record is deleted and
                    // removed from the map and the user is told, so a later query finds no entry
                    // for this store.
                    alipayHelper.DeleteAlipayFlowID(branchAlipayFlow[cmb_store_id.SelectedValue.ToString()].ToString(), ref Error);
                    MessageBox.Show("门店" + cmb_store_id.Text.ToString() + "审核失败删除对应流水");
                    branchAlipayFlow.Remove(cmb_store_id.SelectedValue.ToString());
                    return;
                }
            }
            else
            {
                // The state query itself failed, so the flow record stays in the map and the query
                // can be repeated.
                MessageBox.Show(Error);
            }
        }
        #endregion
    }
}
