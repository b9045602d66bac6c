/*
 * Lets an operator look up store records through AlipayShopFacade, list those whose process code
 * is in ReturnCodes, and edit and resubmit a selected record. Refresh and the paging buttons all
 * go through QueryAlipayShop. It clears and refills listView1, collects the other records' error
 * info into errList and shows that list in a dialog. errList is replaced only on a first-mode
 * query, so paging queries add to it. Selecting a row copies its AlipayShop into the form through
 * ShowShopInfo, which also keeps the store id in h_store_id. Save runs ValidateText, then
 * SaveModify reloads the record by that id, overlays the form values with setAlipayShop and sends
 * it with SaleShopUpdate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Linq.Expressions;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    /// <summary>
    /// 门店资料修改界面
    /// </summary>
    public partial class UQueryShop : UserControl
    {
        public UQueryShop()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 该控件有效返回码
        /// </summary>
        private readonly List<string> ReturnCodes = new List<string> {
                KoubeiQualityTemplateWriteConst.OPERATE,
                KoubeiQualityTemplateWriteConst.OPERATOR_INVALID,
                KoubeiQualityTemplateWriteConst.SYSTEM_ERROR
        };

        private void FrmQueryAlipayShop_Load(object sender, EventArgs e)
        {
            AlipayShopFacade facade = new AlipayShopFacade();
        }

        /// <summary>
        /// Starts again at page index 0 in first mode, the only mode that replaces errList, so
        /// errors gathered by earlier queries are dropped.
        /// </summary>
        private void btn_refresh_Click(object sender, EventArgs e)
        {
            this.pagenum = 0;
             
            QueryAlipayShop(0,PROCESS_MODA.PROCESS_FIRST);
        }

        /// <summary>
        /// index only decides whether the query runs at all and is handed to ShowPageinfo. The
        /// facade query takes only the three filter texts, so every page index issues the same
        /// query. enumPROCESS_MODA decides whether errList is replaced and whether an empty result
        /// is reported.
        /// </summary>
        private void QueryAlipayShop(int index,PROCESS_MODA enumPROCESS_MODA)
        {

            if (index < 0) return;
            // A shop or store id that NumberUtil.StringIsZero accepts stops the query silently,
            // before the list is cleared. An empty box skips this check and applies no filter.
            if (!string.IsNullOrEmpty(tb_shopID.Text.Trim()))
            { if (NumberUtil.StringIsZero(tb_shopID.Text.Trim())) { return; } }
            if (!string.IsNullOrEmpty(tb_store_id.Text.Trim()))
            { if (NumberUtil.StringIsZero(tb_store_id.Text.Trim())) { return; } }

            //保留本次查询返回的错误信息
            if (PROCESS_MODA.PROCESS_FIRST == enumPROCESS_MODA) { errList = new List<ErrorInfoSTKoubeiMerchantBaseInfoQueryResponse>(); }
            string shopID = string.IsNullOrEmpty(tb_shopID.Text.Trim()) ? "" : tb_shopID.Text.Trim();
            string storeID = string.IsNullOrEmpty(tb_store_id.Text.Trim()) ? "" : tb_store_id.Text.Trim();
            string licenceCode = string.IsNullOrEmpty(tb_licence_code.Text.Trim()) ? "" : tb_licence_code.Text.Trim();
            // The list is cleared before the query, so it stays empty when the facade returns
            // null.
            listView1.Items.Clear();
            AlipayShopFacade facade = new AlipayShopFacade();
            List<AlipayShop> alipayShops = facade.QueryAlipayShops(shopID,storeID, licenceCode);

            
            //过滤待生效状态
            if (alipayShops != null)
            {
                // Records whose ProcessInfo equals OPERATE are dropped here, so of the three
                // ReturnCodes only OPERATOR_INVALID and SYSTEM_ERROR can still match in the loop
                // below.
                alipayShops = alipayShops.Where(c => !c.ProcessInfo.Equals(KoubeiQualityTemplateWriteConst.OPERATE)).ToList();
            }

            if (alipayShops != null)
            {
                // Only the first record's sub_msg goes to the status strip, and only when that
                // record carries an error response.
                if (alipayShops.Count > 0 && alipayShops[0].ErrorInfo != null && alipayShops[0].ErrorInfo.error_response != null)
                {
                    StatusStrip(alipayShops[0].ErrorInfo.error_response.sub_msg);
                }


                foreach (var item in alipayShops)
                {
                    // A record with a listed code becomes a row whose Tag holds the AlipayShop,
                    // which btn_edit_Click and listView1_SelectedIndexChanged cast back. Any other
                    // record adds its ErrorInfo, when present, to errList.
                    if (ReturnCodes.Contains(item.ProcessInfo))
                    {
                        

                        ListViewItem lvi = new ListViewItem(new string[] { item.ShopId, item.StoreId, item.StoreName, item.Licence, item.LicenceCode, item.ProcessInfoView });
                        lvi.Tag = item;
                        listView1.Items.Add(lvi);
                    }
                    else
                    {
                        if (item.ErrorInfo != null)
                        {
                            errList.Add(item.ErrorInfo);
                        }                      
                    }
                }

                // errList can also hold entries from earlier non-first queries. The dialog is
                // modal, so ShowPageinfo runs only after it is closed.
                if (errList.Count > 0)
                {
                    UErrorInfoView uerrorview = new UErrorInfoView(errList);
                    FrmQueryAlipayShop_dialog dialog = new FrmQueryAlipayShop_dialog(uerrorview);
                    dialog.ShowDialog(this);
                }
                
                this.ShowPageinfo(index);
            }
            else
            {
                // A null result is reported only on a first-mode query. Paging into a null result
                // leaves the emptied list with no message.
                if (PROCESS_MODA.PROCESS_FIRST == enumPROCESS_MODA)
                { MessageBox.Show("没有查询到记录！"); }
            }

        }


        /// <summary>
        /// Only a single selected row is accepted; its Tag is cast to AlipayShop, copied into the
        /// form, and Editshow(true) is applied.
        /// </summary>
        private void btn_edit_Click(object sender, EventArgs e)
        {
            //获取跳转
            ListView.SelectedIndexCollection c = listView1.SelectedIndices;
            if (c.Count == 1)
            {
                AlipayShop alipayShop = (AlipayShop)listView1.Items[c[0]].Tag;
                ShowShopInfo(alipayShop);
                Editshow(true);
            }
            else
            {
                MessageBox.Show("请选中一条记录");
            }

        }
        /// <summary>
        /// 门店资料信息
        /// </summary>
        /// <param name="alipayShop"></param>
        private void ShowShopInfo(AlipayShop alipayShop)
        {
            tb_mainBranchName.Text = alipayShop.MainShopName;//主店名称
            tb_shopID.Text = alipayShop.ShopId;//商户端门点点编
            cmb_store_id.Text = alipayShop.StoreId;
            // h_store_id keeps the StoreId apart from the visible boxes, and SaveModify reloads
            // the record by this value.
            h_store_id.Value = alipayShop.StoreId;
            tb_store_id.Text = alipayShop.StoreId;
            tb_licence_name.Text = alipayShop.Licence;
            tb_licence_code.Text = alipayShop.LicenceCode;
            tb_licence.Text = alipayShop.LicencePhoto;
            tb_business_certificate.Text = alipayShop.BusinessCertificate;
            tb_business_certificate_expires.Text = alipayShop.BusinessCertificateExpires;
            tb_contact_number.Text = alipayShop.MobilePhoneNo;
            rtb_address.Text = alipayShop.Address;
            tb_longitudeAndlatitude.Text = alipayShop.LongitudeAndlatitude;
            tb_auth_letter.Text = alipayShop.AuthLetter;
            // An empty Parking string leaves the box unchecked without calling helper.chk_parking.
            // The raw string also goes to tb_value_added, and setAlipayShop rebuilds Parking from
            // both.
            cb_parking.Checked = string.IsNullOrEmpty(alipayShop.Parking) ? false : helper.chk_parking(alipayShop.Parking);
            tb_value_added.Text = alipayShop.Parking;
            tb_main_image.Text = alipayShop.MainShopPhoto;
            // Coupon is shown in tb_page, the same box btn_jumpPage_Click parses as a page number,
            // and setAlipayShop reads Coupon back from it.
            tb_page.Text = alipayShop.Coupon;
            tb_logo_image.Text = alipayShop.Logo;
            tb_brandName.Text = alipayShop.BrandName;
            tb_notify_mobile.Text = alipayShop.NotifyMobile;
            rtb_audit_images.Text = alipayShop.AuditImages;
            label20.Text = "状态：" + alipayShop.ProcessInfoView;
            tb_business_time.Text = alipayShop.BusinessTime;
            tb_avg_price.Text = alipayShop.AvgPrice;


            


        }

        #region[修改]


        /// <summary>
        /// Nothing is sent unless every check in ValidateText passes.
        /// </summary>
        private void btn_Save_Click(object sender, EventArgs e)
        {
            if (!ValidateText()){ return; }
            SaveModify();
        }
         

        /// <summary>
        /// 必要项验空
        /// </summary>
        /// <returns></returns>
        private bool ValidateText()
        {

            // Checks run in this order and the first failing field ends validation, so later
            // fields are not checked on that attempt.
            if (!ValidationHelper.knowSaveEmpty(tb_shopID, "门店ID")) { return false; }
            if (!ValidationHelper.knowSaveEmpty(cmb_store_id, "门店唯一标示(参照身份证)")) { return false; }
            if (!ValidationHelper.knowSaveEmpty(tb_store_id, "门店内部操作的唯一键")) { return false; }
            if (!ValidationHelper.knowSaveEmpty(tb_contact_number, "商户手机号")) { return false; }
            if (!ValidationHelper.knowSaveEmpty(rtb_address, "门店地址")) { return false; }
            if (!ValidationHelper.knowSaveEmpty(tb_longitudeAndlatitude, "门店经纬度")) { return false; }
            if (!ValidationHelper.knowSaveEmpty(tb_auth_letter, "商户授权函")) { return false; }
            if (!ValidationHelper.knowSaveEmpty(tb_licence, "营业执照名称")) { return false; }
            if (!ValidationHelper.knowSaveEmpty(tb_licence_code, "营业执照编码")) { return false; }
            if (!ValidationHelper.knowSaveEmpty(tb_main_image, "门店实景照片")) { return false; }
            if (!ValidationHelper.knowSaveEmpty(tb_brandName, "门店品牌名称")) { return false; }
            if (!ValidationHelper.knowSaveEmpty(tb_notify_mobile, "操作通知手机号")) { return false; }
            // Unlike the empty checks above, a true result from RegexIntAverageprice rejects the
            // save.
            if (ValidationHelper.RegexIntAverageprice(tb_avg_price.Text.Trim(), "门店人均价格")) { return false; }

            

            return true;
        }

        /// <summary>
        /// 保存门店资料修改
        /// </summary>
        private void SaveModify()
        {
            AlipayShopFacade facade = new AlipayShopFacade();
            // The record is fetched again by the hidden store id, with no shop id or licence
            // filter, and the first result is used. Fields that setAlipayShop does not set keep
            // the values of this fresh copy.
            List<AlipayShop> alipayShops = facade.QueryAlipayShops(null, h_store_id.Value, null);
            AlipayShop alipayShop = alipayShops[0];
            setAlipayShop(alipayShop);

            try
            {
                //门店资料修改接口
                var rsp = facade.SaleShopUpdate(alipayShop);

                //修改成功
                if (rsp.IsSuccess())
                {
                    // On success the edit button's visual style is turned back on and the user is
                    // told the change is still syncing. A failed response puts its sub_msg in the
                    // status strip instead.
                    btn_edit.UseVisualStyleBackColor = true;
                    MessageBox.Show("正在同步到支付宝，修改成功，请稍后查询！");
                }
                else
                {
                    StatusStrip(rsp.Response.sub_msg);

                }



            }
            catch (Exception ex)
            {
                // Any exception from the update or from reading its response is shown with its
                // stack trace in the status strip rather than propagating.
                StatusStrip(ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Copies the form fields, trimmed, onto the given record in place without validating them;
        /// btn_Save_Click runs ValidateText before this is reached.
        /// </summary>
        private void setAlipayShop(AlipayShop alipayShop)
        {
            alipayShop.ShopId = tb_shopID.Text.Trim();//终端号
            alipayShop.StoreId = cmb_store_id.Text.Trim();//门店唯一标示(参照身份证)
            // StoreName takes the text of tb_store_id, which ShowShopInfo filled with StoreId,
            // while StoreId itself comes from the combo box.
            alipayShop.StoreName = tb_store_id.Text.Trim();//门店内部操作的唯一键
            alipayShop.MobilePhoneNo = tb_contact_number.Text.Trim();//商户手机号
            alipayShop.Address = rtb_address.Text.Trim();//门店地址
            alipayShop.LongitudeAndlatitude = tb_longitudeAndlatitude.Text.Trim();//门店经纬度
            alipayShop.AuthLetter = tb_auth_letter.Text.Trim();//商户授权函
            alipayShop.Licence = tb_licence_name.Text.Trim();//营业执照Licence
            alipayShop.LicenceCode = tb_licence_code.Text.Trim();//营业执照编码
            alipayShop.LicencePhoto = tb_licence.Text.Trim();//营业执照照片
            alipayShop.MainShopName = tb_mainBranchName.Text.Trim();//门店主名
            alipayShop.MainShopPhoto = tb_main_image.Text.Trim();//门店实景照片
            alipayShop.Parking = tb_value_added.Text.Trim();//停车位
            alipayShop.Parking = helper.convert_chk(cb_parking.Checked);//停车位
            // The final Parking value is helper.text_chk applied to the checkbox value from
            // helper.convert_chk and the value-added text.
            alipayShop.Parking = helper.text_chk(alipayShop.Parking, tb_value_added.Text.Trim());//停车位tb
            alipayShop.Coupon = tb_page.Text.Trim();//抵扣券二维码
            alipayShop.Logo = tb_logo_image.Text.Trim();//商户logo
            alipayShop.BrandName = tb_brandName.Text.Trim();//品牌名称
            alipayShop.NotifyMobile = tb_notify_mobile.Text.Trim();//操作通知手机号
            alipayShop.AuditImages = rtb_audit_images.Text.Trim();//补传资料图片
            alipayShop.BusinessTime = tb_business_time.Text.Trim();//门店营业时间
            alipayShop.BusinessCertificate =tb_business_certificate.Text.Trim();//证件编号
            alipayShop.BusinessCertificateExpires =tb_business_certificate_expires.Text.Trim();//证件有效期
            alipayShop.AvgPrice = tb_avg_price.Text.Trim();//人均消费



        }

        #endregion

        /// <summary>
        /// At page 0 nothing happens. In NORMAL state this moves back one page. Otherwise it moves
        /// back PAGE_STEP pages, clamped at 0, and returns to NORMAL; with pagenum 3 and a step of
        /// 5, 3 - 5 is negative, so pagenum becomes 0.
        /// </summary>
        private void btn_onPage_Click(object sender, EventArgs e)
        {
            if (this.pagenum == 0) { return; }
            if (BtnState.NORMAL == this.pagebtnState)
            {
                this.pagenum--;
                this.QueryAlipayShop(this.pagenum, PROCESS_MODA.PROCESS_PLUS);
            }
            else
            {
                if (this.pagenum - PAGE_STEP < 0)
                {
                    this.pagenum = 0;
                }
                else
                {
                    this.pagenum -= PAGE_STEP;
                }
                this.pagebtnState = BtnState.NORMAL;
                this.QueryAlipayShop(this.pagenum, PROCESS_MODA.PROCESS_MINUS);

            }
        }

        /// <summary>
        /// pagenum grows by 1, or by PAGE_STEP when not in NORMAL state, with no upper limit here.
        /// Both cases query in PLUS mode, so errList is kept.
        /// </summary>
        private void btn_nextPage_Click(object sender, EventArgs e)
        {
            if (BtnState.NORMAL == this.pagebtnState)
            {
                this.pagenum++;
                this.QueryAlipayShop(this.pagenum, PROCESS_MODA.PROCESS_PLUS);
            }
            else
            {
                this.pagenum += PAGE_STEP;
                this.pagebtnState = BtnState.NORMAL;
                this.QueryAlipayShop(this.pagenum, PROCESS_MODA.PROCESS_PLUS);

            }
        }

        private void btn_jumpPage_Click(object sender, EventArgs e)
        {
            if (0 == tb_page.Text.Trim().Length) { MessageBox.Show("页码为空"); return; }

            // The box is 1-based and pagenum is 0-based, so entering 3 queries index 2. A 0 entry
            // is ignored. A negative entry leaves a negative pagenum, on which QueryAlipayShop
            // returns at once. Convert.ToInt32 throws on text that is not an integer, such as a
            // coupon value put here by ShowShopInfo.
            int pageNo = Convert.ToInt32(tb_page.Text.Trim());
            if (0 == pageNo) { return; }
            this.pagenum = pageNo - 1;
            this.pagebtnState = BtnState.NORMAL;
            QueryAlipayShop(this.pagenum, PROCESS_MODA.PROCESS_PLUS);
             

        }

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListView.SelectedIndexCollection c = listView1.SelectedIndices;
            if (c.Count == 1)
            {
                ShowShopInfo((AlipayShop)listView1.Items[c[0]].Tag);
            }
            // Runs on every selection change, including when the selection is cleared, while the
            // form is refilled only for a single selected row.
            Editshow(false);
        }

        /// <summary>
        /// b true shows the edit and paging buttons, hides Save and passes false to Editabled; b
        /// false does the reverse. The edit button passes true and every list selection change
        /// passes false.
        /// </summary>
        private void Editshow(bool b)
        {
            Editabled(!b);
            btn_edit.Visible = b;
            btn_jumpPage.Visible = b;
            btn_nextPage.Visible = b;
            btn_onPage.Visible = b;
            btn_refresh.Visible = b;
            btn_Save.Visible = !b;
        }

        /// <summary>
        /// Builds and lays out the controls and wires the list selection, button click and Load
        /// handlers. Most form inputs start disabled or read-only. listView1 uses List view with
        /// HideSelection off, so the selected row stays highlighted after focus leaves it.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.listView1 = new System.Windows.Forms.ListView();
            this.btn_refresh = new System.Windows.Forms.Button();
            this.tb_page = new System.Windows.Forms.MaskedTextBox();
            this.lb_pageinfo = new System.Windows.Forms.Label();
            this.btn_jumpPage = new System.Windows.Forms.Button();
            this.btn_nextPage = new System.Windows.Forms.Button();
            this.btn_onPage = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tb_store_id = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.tb_shopID = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tb_licence_code = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.tb_licence_name = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.tb_business_certificate_expires = new System.Windows.Forms.MaskedTextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.tb_licence = new System.Windows.Forms.TextBox();
            this.tb_business_certificate = new System.Windows.Forms.TextBox();
            this.tb_logo_image = new System.Windows.Forms.TextBox();
            this.tb_auth_letter = new System.Windows.Forms.TextBox();
            this.cb_box = new System.Windows.Forms.CheckBox();
            this.cb_no_smoking = new System.Windows.Forms.CheckBox();
            this.label23 = new System.Windows.Forms.Label();
            this.cb_is_operating_online = new System.Windows.Forms.CheckBox();
            this.cb_parking = new System.Windows.Forms.CheckBox();
            this.cb_wifi = new System.Windows.Forms.CheckBox();
            this.tb_notify_mobile = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tb_brandName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tb_main_image = new System.Windows.Forms.TextBox();
            this.tb_longitudeAndlatitude = new System.Windows.Forms.MaskedTextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.tb_contact_number = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.rtb_address = new System.Windows.Forms.RichTextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tb_mainBranchName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btn_edit = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.btn_Save = new System.Windows.Forms.Button();
            this.cmb_store_id = new System.Windows.Forms.ComboBox();
            this.tb_business_time = new System.Windows.Forms.MaskedTextBox();
            this.tb_avg_price = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.tb_value_added = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rtb_audit_images = new System.Windows.Forms.RichTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox4.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.listView1);
            this.groupBox4.ForeColor = System.Drawing.Color.Black;
            this.groupBox4.Location = new System.Drawing.Point(2, 16);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(226, 415);
            this.groupBox4.TabIndex = 211;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "";
            // 
            // listView1
            // 
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.ForeColor = System.Drawing.Color.Black;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(3, 17);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(220, 395);
            this.listView1.TabIndex = 1;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.List;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // btn_refresh
            // 
            this.btn_refresh.ForeColor = System.Drawing.Color.Black;
            this.btn_refresh.Location = new System.Drawing.Point(187, 437);
            this.btn_refresh.Name = "btn_refresh";
            this.btn_refresh.Size = new System.Drawing.Size(42, 23);
            this.btn_refresh.TabIndex = 210;
            this.btn_refresh.Text = "";
            this.btn_refresh.UseVisualStyleBackColor = true;
            this.btn_refresh.Click += new System.EventHandler(this.btn_refresh_Click);
            // 
            // tb_page
            // 
            this.tb_page.ForeColor = System.Drawing.Color.Black;
            this.tb_page.Location = new System.Drawing.Point(102, 437);
            this.tb_page.Mask = "";
            this.tb_page.Name = "tb_page";
            this.tb_page.PromptChar = ' ';
            this.tb_page.Size = new System.Drawing.Size(29, 21);
            this.tb_page.TabIndex = 209;
            this.tb_page.Text = "";
            this.tb_page.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tb_page.ValidatingType = typeof(int);
            // 
            // lb_pageinfo
            // 
            this.lb_pageinfo.ForeColor = System.Drawing.Color.Black;
            this.lb_pageinfo.Location = new System.Drawing.Point(13, 469);
            this.lb_pageinfo.Name = "lb_pageinfo";
            this.lb_pageinfo.Size = new System.Drawing.Size(182, 12);
            this.lb_pageinfo.TabIndex = 208;
            this.lb_pageinfo.Tag = "";
            this.lb_pageinfo.Text = "";
            // 
            // btn_jumpPage
            // 
            this.btn_jumpPage.ForeColor = System.Drawing.Color.Black;
            this.btn_jumpPage.Location = new System.Drawing.Point(139, 437);
            this.btn_jumpPage.Name = "btn_jumpPage";
            this.btn_jumpPage.Size = new System.Drawing.Size(42, 23);
            this.btn_jumpPage.TabIndex = 207;
            this.btn_jumpPage.Text = "";
            this.btn_jumpPage.UseVisualStyleBackColor = true;
            this.btn_jumpPage.Click += new System.EventHandler(this.btn_jumpPage_Click);
            // 
            // btn_nextPage
            // 
            this.btn_nextPage.ForeColor = System.Drawing.Color.Black;
            this.btn_nextPage.Location = new System.Drawing.Point(50, 437);
            this.btn_nextPage.Name = "btn_nextPage";
            this.btn_nextPage.Size = new System.Drawing.Size(42, 23);
            this.btn_nextPage.TabIndex = 206;
            this.btn_nextPage.Text = "";
            this.btn_nextPage.UseVisualStyleBackColor = true;
            this.btn_nextPage.Click += new System.EventHandler(this.btn_nextPage_Click);
            // 
            // btn_onPage
            // 
            this.btn_onPage.ForeColor = System.Drawing.Color.Black;
            this.btn_onPage.Location = new System.Drawing.Point(2, 437);
            this.btn_onPage.Name = "btn_onPage";
            this.btn_onPage.Size = new System.Drawing.Size(42, 23);
            this.btn_onPage.TabIndex = 205;
            this.btn_onPage.Text = "";
            this.btn_onPage.UseVisualStyleBackColor = true;
            this.btn_onPage.Click += new System.EventHandler(this.btn_onPage_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tb_store_id);
            this.groupBox1.Controls.Add(this.label26);
            this.groupBox1.Controls.Add(this.tb_shopID);
            this.groupBox1.Controls.Add(this.label25);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Controls.Add(this.tb_logo_image);
            this.groupBox1.Controls.Add(this.tb_auth_letter);
            this.groupBox1.Controls.Add(this.cb_box);
            this.groupBox1.Controls.Add(this.cb_no_smoking);
            this.groupBox1.Controls.Add(this.label23);
            this.groupBox1.Controls.Add(this.cb_is_operating_online);
            this.groupBox1.Controls.Add(this.cb_parking);
            this.groupBox1.Controls.Add(this.cb_wifi);
            this.groupBox1.Controls.Add(this.tb_notify_mobile);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.tb_brandName);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.tb_main_image);
            this.groupBox1.Controls.Add(this.tb_longitudeAndlatitude);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.tb_contact_number);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.rtb_address);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.tb_mainBranchName);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.btn_edit);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.btn_Save);
            this.groupBox1.Controls.Add(this.cmb_store_id);
            this.groupBox1.Controls.Add(this.tb_business_time);
            this.groupBox1.Controls.Add(this.tb_avg_price);
            this.groupBox1.Controls.Add(this.label18);
            this.groupBox1.Controls.Add(this.tb_value_added);
            this.groupBox1.Controls.Add(this.label17);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.ForeColor = System.Drawing.Color.Black;
            this.groupBox1.Location = new System.Drawing.Point(234, 16);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(699, 529);
            this.groupBox1.TabIndex = 204;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "";
            // 
            // tb_store_id
            // 
            this.tb_store_id.ForeColor = System.Drawing.Color.Black;
            this.tb_store_id.Location = new System.Drawing.Point(95, 49);
            this.tb_store_id.Name = "tb_store_id";
            this.tb_store_id.ReadOnly = true;
            this.tb_store_id.Size = new System.Drawing.Size(241, 21);
            this.tb_store_id.TabIndex = 209;
            this.tb_store_id.Tag = "";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.ForeColor = System.Drawing.Color.Black;
            this.label26.Location = new System.Drawing.Point(6, 52);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(83, 12);
            this.label26.TabIndex = 208;
            this.label26.Text = "";
            // 
            // tb_shopID
            // 
            this.tb_shopID.ForeColor = System.Drawing.Color.Black;
            this.tb_shopID.Location = new System.Drawing.Point(95, 22);
            this.tb_shopID.Name = "tb_shopID";
            this.tb_shopID.ReadOnly = true;
            this.tb_shopID.Size = new System.Drawing.Size(241, 21);
            this.tb_shopID.TabIndex = 207;
            this.tb_shopID.Tag = "";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.ForeColor = System.Drawing.Color.Black;
            this.label25.Location = new System.Drawing.Point(32, 25);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(59, 12);
            this.label25.TabIndex = 206;
            this.label25.Text = "";
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("", 9F);
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.Location = new System.Drawing.Point(380, 481);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(306, 46);
            this.label8.TabIndex = 204;
            this.label8.Text = "";
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("", 9F);
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.Location = new System.Drawing.Point(93, 495);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(249, 37);
            this.label6.TabIndex = 203;
            this.label6.Text = "";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.tb_licence_code);
            this.groupBox3.Controls.Add(this.label19);
            this.groupBox3.Controls.Add(this.label20);
            this.groupBox3.Controls.Add(this.label21);
            this.groupBox3.Controls.Add(this.tb_licence_name);
            this.groupBox3.Controls.Add(this.label22);
            this.groupBox3.Controls.Add(this.tb_business_certificate_expires);
            this.groupBox3.Controls.Add(this.label24);
            this.groupBox3.Controls.Add(this.tb_licence);
            this.groupBox3.Controls.Add(this.tb_business_certificate);
            this.groupBox3.ForeColor = System.Drawing.Color.Black;
            this.groupBox3.Location = new System.Drawing.Point(354, 130);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(345, 145);
            this.groupBox3.TabIndex = 202;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "";
            // 
            // tb_licence_code
            // 
            this.tb_licence_code.Enabled = false;
            this.tb_licence_code.ForeColor = System.Drawing.Color.Black;
            this.tb_licence_code.Location = new System.Drawing.Point(91, 39);
            this.tb_licence_code.Name = "tb_licence_code";
            this.tb_licence_code.Size = new System.Drawing.Size(241, 21);
            this.tb_licence_code.TabIndex = 42;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.ForeColor = System.Drawing.Color.Black;
            this.label19.Location = new System.Drawing.Point(26, 14);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(59, 12);
            this.label19.TabIndex = 39;
            this.label19.Text = "";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.ForeColor = System.Drawing.Color.Black;
            this.label20.Location = new System.Drawing.Point(6, 42);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(83, 12);
            this.label20.TabIndex = 41;
            this.label20.Text = "";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.ForeColor = System.Drawing.Color.Black;
            this.label21.Location = new System.Drawing.Point(6, 71);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(83, 12);
            this.label21.TabIndex = 43;
            this.label21.Text = "";
            // 
            // tb_licence_name
            // 
            this.tb_licence_name.Enabled = false;
            this.tb_licence_name.ForeColor = System.Drawing.Color.Black;
            this.tb_licence_name.Location = new System.Drawing.Point(91, 68);
            this.tb_licence_name.Name = "tb_licence_name";
            this.tb_licence_name.Size = new System.Drawing.Size(241, 21);
            this.tb_licence_name.TabIndex = 44;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.ForeColor = System.Drawing.Color.Black;
            this.label22.Location = new System.Drawing.Point(14, 98);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(71, 12);
            this.label22.TabIndex = 45;
            this.label22.Text = "";
            // 
            // tb_business_certificate_expires
            // 
            this.tb_business_certificate_expires.Enabled = false;
            this.tb_business_certificate_expires.ForeColor = System.Drawing.Color.Black;
            this.tb_business_certificate_expires.Location = new System.Drawing.Point(91, 124);
            this.tb_business_certificate_expires.Mask = "";
            this.tb_business_certificate_expires.Name = "tb_business_certificate_expires";
            this.tb_business_certificate_expires.Size = new System.Drawing.Size(241, 21);
            this.tb_business_certificate_expires.TabIndex = 69;
            this.tb_business_certificate_expires.ValidatingType = typeof(System.DateTime);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.ForeColor = System.Drawing.Color.Black;
            this.label24.Location = new System.Drawing.Point(2, 127);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(83, 12);
            this.label24.TabIndex = 49;
            this.label24.Text = "";
            // 
            // tb_licence
            // 
            this.tb_licence.Enabled = false;
            this.tb_licence.ForeColor = System.Drawing.Color.Black;
            this.tb_licence.Location = new System.Drawing.Point(91, 10);
            this.tb_licence.Name = "tb_licence";
            this.tb_licence.ReadOnly = true;
            this.tb_licence.Size = new System.Drawing.Size(241, 21);
            this.tb_licence.TabIndex = 70;
            this.tb_licence.Tag = "";
            // 
            // tb_business_certificate
            // 
            this.tb_business_certificate.Enabled = false;
            this.tb_business_certificate.ForeColor = System.Drawing.Color.Black;
            this.tb_business_certificate.Location = new System.Drawing.Point(91, 94);
            this.tb_business_certificate.Name = "tb_business_certificate";
            this.tb_business_certificate.ReadOnly = true;
            this.tb_business_certificate.Size = new System.Drawing.Size(241, 21);
            this.tb_business_certificate.TabIndex = 70;
            this.tb_business_certificate.Tag = "";
            // 
            // tb_logo_image
            // 
            this.tb_logo_image.ForeColor = System.Drawing.Color.Black;
            this.tb_logo_image.Location = new System.Drawing.Point(95, 343);
            this.tb_logo_image.Name = "tb_logo_image";
            this.tb_logo_image.ReadOnly = true;
            this.tb_logo_image.Size = new System.Drawing.Size(241, 21);
            this.tb_logo_image.TabIndex = 198;
            this.tb_logo_image.Tag = "";
            // 
            // tb_auth_letter
            // 
            this.tb_auth_letter.ForeColor = System.Drawing.Color.Black;
            this.tb_auth_letter.Location = new System.Drawing.Point(95, 370);
            this.tb_auth_letter.Name = "tb_auth_letter";
            this.tb_auth_letter.ReadOnly = true;
            this.tb_auth_letter.Size = new System.Drawing.Size(241, 21);
            this.tb_auth_letter.TabIndex = 199;
            this.tb_auth_letter.Tag = "";
            // 
            // cb_box
            // 
            this.cb_box.AutoSize = true;
            this.cb_box.Enabled = false;
            this.cb_box.ForeColor = System.Drawing.Color.Black;
            this.cb_box.Location = new System.Drawing.Point(261, 400);
            this.cb_box.Name = "cb_box";
            this.cb_box.Size = new System.Drawing.Size(72, 16);
            this.cb_box.TabIndex = 197;
            this.cb_box.Text = "";
            this.cb_box.UseVisualStyleBackColor = true;
            // 
            // cb_no_smoking
            // 
            this.cb_no_smoking.AutoSize = true;
            this.cb_no_smoking.Enabled = false;
            this.cb_no_smoking.ForeColor = System.Drawing.Color.Black;
            this.cb_no_smoking.Location = new System.Drawing.Point(95, 425);
            this.cb_no_smoking.Name = "cb_no_smoking";
            this.cb_no_smoking.Size = new System.Drawing.Size(84, 16);
            this.cb_no_smoking.TabIndex = 196;
            this.cb_no_smoking.Text = "";
            this.cb_no_smoking.UseVisualStyleBackColor = true;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.ForeColor = System.Drawing.Color.Black;
            this.label23.Location = new System.Drawing.Point(18, 373);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(71, 12);
            this.label23.TabIndex = 195;
            this.label23.Text = "";
            // 
            // cb_is_operating_online
            // 
            this.cb_is_operating_online.AutoSize = true;
            this.cb_is_operating_online.Enabled = false;
            this.cb_is_operating_online.ForeColor = System.Drawing.Color.Black;
            this.cb_is_operating_online.Location = new System.Drawing.Point(185, 425);
            this.cb_is_operating_online.Name = "cb_is_operating_online";
            this.cb_is_operating_online.Size = new System.Drawing.Size(120, 16);
            this.cb_is_operating_online.TabIndex = 194;
            this.cb_is_operating_online.Text = "";
            this.cb_is_operating_online.UseVisualStyleBackColor = true;
            // 
            // cb_parking
            // 
            this.cb_parking.AutoSize = true;
            this.cb_parking.Enabled = false;
            this.cb_parking.ForeColor = System.Drawing.Color.Black;
            this.cb_parking.Location = new System.Drawing.Point(95, 401);
            this.cb_parking.Name = "cb_parking";
            this.cb_parking.Size = new System.Drawing.Size(72, 16);
            this.cb_parking.TabIndex = 193;
            this.cb_parking.Text = "";
            this.cb_parking.UseVisualStyleBackColor = true;
            // 
            // cb_wifi
            // 
            this.cb_wifi.AutoSize = true;
            this.cb_wifi.Enabled = false;
            this.cb_wifi.ForeColor = System.Drawing.Color.Black;
            this.cb_wifi.Location = new System.Drawing.Point(185, 400);
            this.cb_wifi.Name = "cb_wifi";
            this.cb_wifi.Size = new System.Drawing.Size(60, 16);
            this.cb_wifi.TabIndex = 192;
            this.cb_wifi.Text = "";
            this.cb_wifi.UseVisualStyleBackColor = true;
            // 
            // tb_notify_mobile
            // 
            this.tb_notify_mobile.Enabled = false;
            this.tb_notify_mobile.ForeColor = System.Drawing.Color.Black;
            this.tb_notify_mobile.Location = new System.Drawing.Point(95, 283);
            this.tb_notify_mobile.Name = "tb_notify_mobile";
            this.tb_notify_mobile.Size = new System.Drawing.Size(241, 21);
            this.tb_notify_mobile.TabIndex = 191;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.ForeColor = System.Drawing.Color.Black;
            this.label13.Location = new System.Drawing.Point(34, 286);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(59, 12);
            this.label13.TabIndex = 190;
            this.label13.Text = "";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Location = new System.Drawing.Point(32, 346);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(59, 12);
            this.label4.TabIndex = 189;
            this.label4.Text = "";
            // 
            // tb_brandName
            // 
            this.tb_brandName.Enabled = false;
            this.tb_brandName.ForeColor = System.Drawing.Color.Black;
            this.tb_brandName.Location = new System.Drawing.Point(95, 316);
            this.tb_brandName.Name = "tb_brandName";
            this.tb_brandName.Size = new System.Drawing.Size(241, 21);
            this.tb_brandName.TabIndex = 188;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(32, 319);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(59, 12);
            this.label3.TabIndex = 187;
            this.label3.Text = "";
            // 
            // tb_main_image
            // 
            this.tb_main_image.ForeColor = System.Drawing.Color.Black;
            this.tb_main_image.Location = new System.Drawing.Point(95, 104);
            this.tb_main_image.Name = "tb_main_image";
            this.tb_main_image.ReadOnly = true;
            this.tb_main_image.Size = new System.Drawing.Size(241, 21);
            this.tb_main_image.TabIndex = 184;
            this.tb_main_image.Tag = "";
            // 
            // tb_longitudeAndlatitude
            // 
            this.tb_longitudeAndlatitude.ForeColor = System.Drawing.Color.Black;
            this.tb_longitudeAndlatitude.Location = new System.Drawing.Point(95, 197);
            this.tb_longitudeAndlatitude.Name = "tb_longitudeAndlatitude";
            this.tb_longitudeAndlatitude.ReadOnly = true;
            this.tb_longitudeAndlatitude.Size = new System.Drawing.Size(158, 21);
            this.tb_longitudeAndlatitude.TabIndex = 183;
            this.tb_longitudeAndlatitude.Tag = "";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.ForeColor = System.Drawing.Color.Black;
            this.label14.Location = new System.Drawing.Point(32, 107);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(59, 12);
            this.label14.TabIndex = 182;
            this.label14.Text = "";
            // 
            // tb_contact_number
            // 
            this.tb_contact_number.Enabled = false;
            this.tb_contact_number.ForeColor = System.Drawing.Color.Black;
            this.tb_contact_number.Location = new System.Drawing.Point(95, 169);
            this.tb_contact_number.Name = "tb_contact_number";
            this.tb_contact_number.Size = new System.Drawing.Size(241, 21);
            this.tb_contact_number.TabIndex = 181;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.ForeColor = System.Drawing.Color.Black;
            this.label12.Location = new System.Drawing.Point(32, 172);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(59, 12);
            this.label12.TabIndex = 180;
            this.label12.Text = "";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.Location = new System.Drawing.Point(32, 200);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(59, 12);
            this.label11.TabIndex = 179;
            this.label11.Text = "";
            // 
            // rtb_address
            // 
            this.rtb_address.Enabled = false;
            this.rtb_address.ForeColor = System.Drawing.Color.Black;
            this.rtb_address.Location = new System.Drawing.Point(95, 256);
            this.rtb_address.MaxLength = 50;
            this.rtb_address.Name = "rtb_address";
            this.rtb_address.Size = new System.Drawing.Size(241, 21);
            this.rtb_address.TabIndex = 178;
            this.rtb_address.Text = "";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.Location = new System.Drawing.Point(32, 259);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(59, 12);
            this.label10.TabIndex = 177;
            this.label10.Text = "";
            // 
            // tb_mainBranchName
            // 
            this.tb_mainBranchName.Enabled = false;
            this.tb_mainBranchName.ForeColor = System.Drawing.Color.Black;
            this.tb_mainBranchName.Location = new System.Drawing.Point(95, 140);
            this.tb_mainBranchName.Name = "tb_mainBranchName";
            this.tb_mainBranchName.Size = new System.Drawing.Size(241, 21);
            this.tb_mainBranchName.TabIndex = 172;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.Location = new System.Drawing.Point(32, 143);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(59, 12);
            this.label5.TabIndex = 171;
            this.label5.Text = "";
            // 
            // btn_edit
            // 
            this.btn_edit.ForeColor = System.Drawing.Color.Black;
            this.btn_edit.Location = new System.Drawing.Point(95, 469);
            this.btn_edit.Name = "btn_edit";
            this.btn_edit.Size = new System.Drawing.Size(241, 23);
            this.btn_edit.TabIndex = 170;
            this.btn_edit.Text = "";
            this.btn_edit.UseVisualStyleBackColor = true;
            this.btn_edit.Click += new System.EventHandler(this.btn_edit_Click);
            // 
            // label15
            // 
            this.label15.Font = new System.Drawing.Font("", 9F);
            this.label15.ForeColor = System.Drawing.Color.Black;
            this.label15.Location = new System.Drawing.Point(382, 434);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(314, 46);
            this.label15.TabIndex = 169;
            this.label15.Text = "";
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("", 10F);
            this.label9.ForeColor = System.Drawing.Color.Black;
            this.label9.Location = new System.Drawing.Point(379, 400);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(314, 38);
            this.label9.TabIndex = 169;
            this.label9.Text = "";
            // 
            // btn_Save
            // 
            this.btn_Save.ForeColor = System.Drawing.Color.Black;
            this.btn_Save.Location = new System.Drawing.Point(382, 361);
            this.btn_Save.Name = "btn_Save";
            this.btn_Save.Size = new System.Drawing.Size(304, 37);
            this.btn_Save.TabIndex = 168;
            this.btn_Save.Tag = "";
            this.btn_Save.Text = "";
            this.btn_Save.UseVisualStyleBackColor = true;
            this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
            // 
            // cmb_store_id
            // 
            this.cmb_store_id.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_store_id.ForeColor = System.Drawing.Color.Black;
            this.cmb_store_id.FormattingEnabled = true;
            this.cmb_store_id.Location = new System.Drawing.Point(95, 443);
            this.cmb_store_id.Name = "cmb_store_id";
            this.cmb_store_id.Size = new System.Drawing.Size(241, 20);
            this.cmb_store_id.TabIndex = 167;
            // 
            // tb_business_time
            // 
            this.tb_business_time.Enabled = false;
            this.tb_business_time.ForeColor = System.Drawing.Color.Black;
            this.tb_business_time.Location = new System.Drawing.Point(445, 281);
            this.tb_business_time.Name = "tb_business_time";
            this.tb_business_time.Size = new System.Drawing.Size(241, 21);
            this.tb_business_time.TabIndex = 142;
            // 
            // tb_avg_price
            // 
            this.tb_avg_price.Enabled = false;
            this.tb_avg_price.ForeColor = System.Drawing.Color.Black;
            this.tb_avg_price.Location = new System.Drawing.Point(445, 334);
            this.tb_avg_price.Name = "tb_avg_price";
            this.tb_avg_price.Size = new System.Drawing.Size(241, 21);
            this.tb_avg_price.TabIndex = 120;
            this.tb_avg_price.Text = "";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.ForeColor = System.Drawing.Color.Black;
            this.label18.Location = new System.Drawing.Point(380, 339);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(59, 12);
            this.label18.TabIndex = 119;
            this.label18.Text = "";
            // 
            // tb_value_added
            // 
            this.tb_value_added.Enabled = false;
            this.tb_value_added.ForeColor = System.Drawing.Color.Black;
            this.tb_value_added.Location = new System.Drawing.Point(445, 307);
            this.tb_value_added.Name = "tb_value_added";
            this.tb_value_added.Size = new System.Drawing.Size(241, 21);
            this.tb_value_added.TabIndex = 118;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.ForeColor = System.Drawing.Color.Black;
            this.label17.Location = new System.Drawing.Point(380, 316);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(59, 12);
            this.label17.TabIndex = 117;
            this.label17.Text = "";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.ForeColor = System.Drawing.Color.Black;
            this.label16.Location = new System.Drawing.Point(380, 284);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(59, 12);
            this.label16.TabIndex = 113;
            this.label16.Text = "";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rtb_audit_images);
            this.groupBox2.ForeColor = System.Drawing.Color.Black;
            this.groupBox2.Location = new System.Drawing.Point(370, 22);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(329, 106);
            this.groupBox2.TabIndex = 112;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "";
            // 
            // rtb_audit_images
            // 
            this.rtb_audit_images.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtb_audit_images.Enabled = false;
            this.rtb_audit_images.ForeColor = System.Drawing.Color.Black;
            this.rtb_audit_images.Location = new System.Drawing.Point(3, 17);
            this.rtb_audit_images.Name = "rtb_audit_images";
            this.rtb_audit_images.ReadOnly = true;
            this.rtb_audit_images.Size = new System.Drawing.Size(323, 86);
            this.rtb_audit_images.TabIndex = 0;
            this.rtb_audit_images.Tag = "";
            this.rtb_audit_images.Text = "";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(34, 446);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 89;
            this.label1.Text = "";
            // 
            // UQueryShop
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.btn_refresh);
            this.Controls.Add(this.tb_page);
            this.Controls.Add(this.lb_pageinfo);
            this.Controls.Add(this.btn_jumpPage);
            this.Controls.Add(this.btn_nextPage);
            this.Controls.Add(this.btn_onPage);
            this.Controls.Add(this.groupBox1);
            this.Name = "UQueryShop";
            this.Size = new System.Drawing.Size(934, 561);
            this.Load += new System.EventHandler(this.FrmQueryAlipayShop_Load);
            this.groupBox4.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
