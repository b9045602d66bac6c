/*
 * Collects store details on a WinForms form and submits them to create an Alipay shop for the
 * selected store. The constructor and the create button both load, through the AlipayHelper
 * singleton, a map from store IDs to branch flow numbers, and a store already in that map is
 * refused. Cascading combo boxes fill their child lists: category level 1 fills level 2, which
 * fills level 3, and province fills city, which fills district. On a valid click the handler
 * builds an AlipayShopInfo from the controls, calls CreateAlipayShop, records the result in the
 * helper's branch map and the local flow map, saves, and starts a background thread.
 */
using System;
using System.Collections.Generic;
using Tiger.Global;
using System.Windows.Forms;
using Tiger.MiddleWare.UI;
using System.Threading;
using Tiger.Utility;
using System.Linq;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    public partial class UCreateShop : UserControl
    {
        /// <summary>
        /// Maps store ID to branch flow number. GetAlipayFlowID fills it by ref, and a successful
        /// creation adds an entry. A store whose ID is a key here cannot be submitted again.
        /// </summary>
        private Dictionary<string, string> branchAlipayFlow = new Dictionary<string, string>();

        /// <summary>
        /// Set to empty in the constructor and again after a successful creation.
        /// </summary>
        private string ShopID;

        /// <summary>
        /// Designer-created controls, built by InitializeComponent and read by the click and
        /// selection handlers below.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label label8;
        private TextBox tb_other_authorization;
        private Button btn_other_authorization;
        private Label label6;
        private Label lab_message;
        private TextBox tb_licence_code;
        private Label label19;
        private Label label20;
        private Label label21;
        private TextBox tb_licence_name;
        private Label label22;
        private MaskedTextBox tb_business_certificate_expires;
        private Label label24;
        private TextBox tb_licence;
        private TextBox tb_business_certificate;
        private Label label39;
        private Button btn_business_certificate;
        private Label label38;
        private Button btn_licence;
        private Label label37;
        private Label label40;
        private ComboBox cmb_store_id;
        private Label label36;
        private Button btn_queryState;
        private Button btn_logo_image;
        private Button btn_audit_images;
        private Button btn_auth_letter;
        private Button btn_main_image;
        private Button btn_longitudeAndlatitude;
        private Label label34;
        private Label label33;
        private Label label32;
        private Label label31;
        private Label label30;
        private Label label29;
        private Label label28;
        private Label label25;
        private Label label15;
        private TextBox tb_logo_image;
        private TextBox tb_auth_letter;
        private TextBox tb_main_image;
        private MaskedTextBox tb_business_time;
        private MaskedTextBox tb_longitudeAndlatitude;
        private Button btn_createBranch;
        private ComboBox cmb_category3;
        private ComboBox cmb_category2;
        private CheckBox cb_box;
        private CheckBox cb_no_smoking;
        private Label label23;
        private TextBox tb_avg_price;
        private Label label18;
        private TextBox tb_value_added;
        private Label label17;
        private CheckBox cb_is_operating_online;
        private CheckBox cb_parking;
        private CheckBox cb_wifi;
        private Label label16;
        private GroupBox groupBox1;
        private RichTextBox rtb_audit_images;
        private Label label14;
        private TextBox tb_notify_mobile;
        private Label label13;
        private TextBox tb_contact_number;
        private Label label12;
        private Label label11;
        private RichTextBox rtb_address;
        private Label label10;
        private ComboBox cmb_district_code;
        private ComboBox cmb_city_code;
        private ComboBox cmb_province_code;
        private Label label7;
        private TextBox tb_mainBranchName;
        private Label label5;
        private Label label4;
        private TextBox tb_brandName;
        private Label label3;
        private ComboBox cmb_category1;
        private Label label2;
        private Label label1;
        private Label label9;

        public UCreateShop()
        {
            // Receives any message from GetAlipayFlowID. The constructor does not check it.
            string message = "";
            InitializeComponent();
            // Loads the existing flows so the store check in the click handler has data even
            // before the first refresh there.
            AlipayHelper.Instance().GetAlipayFlowID(ref this.branchAlipayFlow, ref message);
            this.ShopID = "";
            // Only warns. The control still finishes construction when the agent info is missing,
            // so the click handler must check the token and status again.
            if ((AlipayHelper.Instance()._AlipayInfo == null)
                || GlobalMethods.Misc.isEmptyString(AlipayHelper.Instance()._AlipayInfo.AppAuthToken)
                || GlobalMethods.Misc.isEmptyString(AlipayHelper.Instance()._AlipayInfo.OperateStatus))
            {
                GlobalMethods.Warn("当前支付宝代理运营状态不正常,不能进行门店入驻操作!");
            }
        }

        private void btn_createBranch_Click(object sender, EventArgs e)
        {
            try
            {
                // This reads _AlipayInfo without a null check. If it is null, the resulting
                // exception reaches the catch below and is shown as a warning.
                if (GlobalMethods.Misc.isEmptyString(AlipayHelper.Instance()._AlipayInfo.AppAuthToken))
                {
                    GlobalMethods.Warn("请检测支付宝代理授权是否失败!");
                }
                else if (GlobalMethods.Misc.isEmptyString(AlipayHelper.Instance()._AlipayInfo.OperateStatus))
                {
                    GlobalMethods.Warn("当前支付宝代理运营状态不正常,不能进行门店入驻操作!");
                }
                else
                {
                    string message = "";
                    // Reloads the flow map on every click, so flows created since construction
                    // also block a repeat submission.
                    AlipayHelper.Instance().GetAlipayFlowID(ref this.branchAlipayFlow, ref message);
                    // A null SelectedValue throws here and ends in the catch block. A matching key
                    // means this store already has a creation flow.
                    if (this.branchAlipayFlow.Keys.Contains<string>(this.cmb_store_id.SelectedValue.ToString()))
                    {
                        GlobalMethods.Warn("请取消当前门店入驻再进行修改!");
                    }
                    else if (GlobalMethods.Misc.isEmptyString(this.tb_mainBranchName.Text))
                    {
                        GlobalMethods.Warn("门店名称中主门店不能为空!");
                    }
                    else if (this.rtb_audit_images.Text.Split(new char[] { ',' }).Count<string>() < 3)
                    {
                        GlobalMethods.Warn("门店照片中至少需要上传3张门店照片!");
                    }
                    else if (GlobalMethods.Misc.isEmptyString(this.rtb_address.Text))
                    {
                        GlobalMethods.Warn("门店详细地址不能为空!");
                    }
                    else if (GlobalMethods.Misc.isEmptyString(this.tb_longitudeAndlatitude.Text))
                    {
                        GlobalMethods.Warn("门店经纬度不能为空!");
                    }
                    else if (GlobalMethods.Misc.isEmptyString(this.tb_main_image.Text))
                    {
                        GlobalMethods.Warn("门店主图不能为空!");
                    }
                    else if (GlobalMethods.Misc.isEmptyString(this.tb_avg_price.Text))
                    {
                        GlobalMethods.Warn("人均消费不能为空!");
                    }
                    else
                    {
                        // Runs only after every required-field check has passed. It clears each
                        // direct child TextBox whose Tag is non-empty and whose Text equals that
                        // Tag, so a field still showing its Tag text is sent as empty. Controls
                        // nested inside groupBox1 are not in this.Controls and are left unchanged.
                        foreach (Control control in this.Controls)
                        {
                            if ((((control.Tag == null) || !control.Tag.ToString().Equals(control.Text)) || (!(control is TextBox) || (control.Tag == null))) || control.Tag.ToString().Equals(""))
                            {
                                continue;
                            }
                            control.Text = "";
                        }
                        // The status is checked again here, and MerchantPID is checked for the
                        // first time before the request is built.
                        if (GlobalMethods.Misc.isEmptyString(AlipayHelper.Instance()._AlipayInfo.OperateStatus))
                        {
                            GlobalMethods.Warn("当前支付宝代理运营状态不正常,不能进行门店入驻操作!");
                        }
                        else if (GlobalMethods.Misc.isEmptyString(AlipayHelper.Instance()._AlipayInfo.MerchantPID))
                        {
                            GlobalMethods.Warn("请检测支付宝代理授权是否失败!");
                        }
                        else
                        {
                            AlipayShopInfo info = new AlipayShopInfo();
                            info.StoreID = this.cmb_store_id.SelectedValue.ToString();
                            // Each as-cast assumes the combo item types set by the cascading
                            // handlers. An empty selection gives null, and reading .ID or .Code on
                            // it throws into the catch.
                            info.CategoryId = (this.cmb_category3.SelectedItem as AlipayBranchItemTypeInfo).ID;
                            info.BrandName = this.tb_brandName.Text;
                            info.LogoImage = this.tb_logo_image.Text;
                            info.MainBranchName = this.tb_mainBranchName.Text;
                            info.BranchName = "";
                            info.ProvinceCode = (this.cmb_province_code.SelectedItem as AreaInfo).Code;
                            info.CityCode = (this.cmb_city_code.SelectedItem as AreaInfo).Code;
                            info.DistrictCode = (this.cmb_district_code.SelectedItem as AreaInfo).Code;
                            info.Address = this.rtb_address.Text;
                            // Expects "longitude,latitude". For example, "120.15,30.28" gives
                            // Longitude "120.15" and Latitude "30.28". Text without a comma makes
                            // index 1 throw, and that exception is caught below.
                            info.Longitude = this.tb_longitudeAndlatitude.Text.Split(new char[] { ',' })[0];
                            info.Latitude = this.tb_longitudeAndlatitude.Text.Split(new char[] { ',' })[1];
                            info.ContactNumber = this.tb_contact_number.Text;
                            info.NotifyMobile = this.tb_notify_mobile.Text;
                            info.MainImage = this.tb_main_image.Text;
                            info.AuditImages = this.rtb_audit_images.Text;
                            info.BusinessTime = this.tb_business_time.Text;
                            info.Wifi = this.cb_wifi.Checked;
                            info.Parking = this.cb_parking.Checked;
                            info.ValueAdded = this.tb_value_added.Text;
                            // Converts the average price with StrToInt. The emptiness check above
                            // does not test whether the text is numeric.
                            info.AvgPrice = GlobalMethods.Convert.StrToInt(this.tb_avg_price.Text);
                            info.Licence = this.tb_licence.Text;
                            info.LicenceCode = this.tb_licence_code.Text;
                            info.LicenceName = this.tb_licence_name.Text;
                            info.BusinessCertificate = this.tb_business_certificate.Text;
                            info.BusinessCertificateExpires = this.tb_business_certificate_expires.Text;
                            info.AuthLetter = this.tb_auth_letter.Text;
                            info.IsOperatingOnline = this.cb_is_operating_online.Checked;
                            info.OtherAuthorization = this.tb_other_authorization.Text;
                            info.Ext_info = "";
                            info.NoSmoking = this.cb_no_smoking.Checked;
                            info.Box = this.cb_box.Checked;
                            // A new GUID string on every call, so no two submissions share a Sort
                            // value.
                            info.Sort = Guid.NewGuid().ToString();
                            string shopName = "";
                            string branchFlowNo = "";
                            // On failure, message carries the helper's error text. On success,
                            // branchFlowNo carries the flow number stored below.
                            if (!AlipayHelper.Instance().CreateAlipayShop(info, ref shopName, ref branchFlowNo, ref message))
                            {
                                GlobalMethods.Warn(message);
                            }
                            else
                            {
                                // Removes any existing entry first, because Dictionary.Add throws
                                // on a duplicate key. This makes the store's entry be replaced
                                // rather than fail.
                                if (AlipayHelper.Instance().AlipayBranchs.ContainsKey(info.StoreID))
                                {
                                    AlipayHelper.Instance().AlipayBranchs.Remove(info.StoreID);
                                }
                                AlipayHelper.Instance().AlipayBranchs.Add(info.StoreID, info);
                                if (this.branchAlipayFlow.ContainsKey(info.StoreID))
                                {
                                    this.branchAlipayFlow.Remove(info.StoreID);
                                }
                                this.branchAlipayFlow.Add(info.StoreID, branchFlowNo);
                                // Saves only after both maps are updated, so the saved branches
                                // include this store.
                                AlipayHelper.Instance().SaveAlipayBranchs();
                                this.ShopID = "";
                                GlobalMethods.Warn("创建门店成功,界面将自动跳转到资讯页面!请选择资讯列表界面的支付宝创建商户情况进一步操作!");
                                // The thread starts only after the Warn call above has returned.
                                new Thread(new ThreadStart(this.et_close_Alipay)).Start();
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Every exception in the handler, including the null and index errors noted above,
                // ends here and is shown as text instead of propagating.
                GlobalMethods.Warn(exception.ToString());
            }
        }

        private void cmb_category1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Fills level 2 with the children of the selected level-1 value. Changing that list
            // can in turn raise cmb_category2's handler, which fills level 3.
            GlobalMethods.UI.GetComBoBoxExtended(this.cmb_category2, AlipayHelper.Instance().query_child_types(2, this.cmb_category1.SelectedValue.ToString()));
        }

        private void cmb_category2_SelectedIndexChanged(object sender, EventArgs e)
        {
            GlobalMethods.UI.GetComBoBoxExtended(this.cmb_category3, AlipayHelper.Instance().query_child_types(3, this.cmb_category2.SelectedValue.ToString()));
            // The display and value members are set after the list is bound, so items show Name
            // and SelectedValue returns ID.
            this.cmb_category3.DisplayMember = "Name";
            this.cmb_category3.ValueMember = "ID";
        }

        private void cmb_category3_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shows the selected category's IsOperatingOnline value in the label. Any value other
            // than the two strings tested below adds a notice that this is an online store
            // category.
            this.lab_message.Text = "入驻类目：  [" + (this.cmb_category3.SelectedItem as AlipayBranchItemTypeInfo).IsOperatingOnline;
            if (!(this.cmb_category3.SelectedItem as AlipayBranchItemTypeInfo).IsOperatingOnline.Equals("否")
                && !(this.cmb_category3.SelectedItem as AlipayBranchItemTypeInfo).IsOperatingOnline.Equals("无"))
            {
                this.lab_message.Text = this.lab_message.Text + "[入驻类目是线上门店类目,查看说明!]";
            }
        }

        private void cmb_city_code_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Loads the child areas of the selected city by its Code. The result feeds
            // DistrictCode when the shop is created.
            GlobalMethods.UI.GetComBoBoxExtended(this.cmb_district_code, AlipayHelper.Instance().GetAreas((this.cmb_city_code.SelectedItem as AreaInfo).Code));
            this.cmb_district_code.DisplayMember = "Name";
            this.cmb_district_code.ValueMember = "Code";
        }

        private void cmb_province_code_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Loads the cities of the selected province. Rebinding the city list can raise
            // cmb_city_code's handler, which refreshes the districts in turn.
            GlobalMethods.UI.GetComBoBoxExtended(this.cmb_city_code, AlipayHelper.Instance().GetAreas((this.cmb_province_code.SelectedItem as AreaInfo).Code));
            this.cmb_city_code.DisplayMember = "Name";
            this.cmb_city_code.ValueMember = "Code";
        }
    }
}
