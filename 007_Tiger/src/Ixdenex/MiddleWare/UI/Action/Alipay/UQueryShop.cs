/*
 * Lists Alipay shops page by page and fills a detail form for the shop picked in the list. Every
 * remote call goes through the shared AlipayHelper.Instance. GetAlipayShopID fills Branchs,
 * CurrentPage and SumPage for a page number, and GetAlipayShopInfo returns one shop's details as a
 * dynamic object. The page buttons read their starting point from tb_page and refresh the page
 * label from its Tag template, while selecting a list row loads that shop and decides whether the
 * save button is enabled. The image and map buttons open picker dialogs whose result is written
 * back into the matching text box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Xml.Serialization;
using System.ServiceProcess;
using System.Data.SqlClient;
using System.ServiceModel;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    public partial class UQueryShop : UserControl
    {
        /// <summary>
        /// Receives the shop ID list from each GetAlipayShopID call; every page request overwrites
        /// it through the out argument.
        /// </summary>
        private List<string> Branchs;
        /// <summary>
        /// Current page number as text, as returned by GetAlipayShopID and fed into the page
        /// label's format template; it starts at "0" before any page is fetched.
        /// </summary>
        private string CurrentPage;
        /// <summary>
        /// Total page count as text, filled by the same call as CurrentPage and shown beside it in
        /// the page label.
        /// </summary>
        private string SumPage;
        /// <summary>
        /// Error text filled by GetAlipayShopID during OnLoadData and shown when that call fails.
        /// </summary>
        private string message;
        /// <summary>
        /// Local branches that a shop's StoreId is looked up in by ID; a match is what enables the
        /// save button and selects that branch in cmb_store_id.
        /// </summary>
        private List<Tiger.MiddleWare.Models.ListSource> _LocalhostBranchs;
        /// <summary>
        /// True when the selected shop came back with an empty CategoryId, false when it had a
        /// category.
        /// </summary>
        private bool isOtherISV;
        private IContainer components;
        private GroupBox groupBox4;
        private ListView listView1;
        private Button btn_refresh;
        private MaskedTextBox tb_page;
        private Label lb_pageinfo;
        private Button btn_jumpPage;
        private Button btn_nextPage;
        private Button btn_onPage;
        private GroupBox groupBox1;
        private TextBox tb_store_id;
        private Label label26;
        private TextBox tb_shopID;
        private Label label25;
        private Label label8;
        private Label label6;
        private GroupBox groupBox3;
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
        private TextBox tb_logo_image;
        private TextBox tb_auth_letter;
        private CheckBox cb_box;
        private CheckBox cb_no_smoking;
        private Label label23;
        private CheckBox cb_is_operating_online;
        private CheckBox cb_parking;
        private CheckBox cb_wifi;
        private TextBox tb_notify_mobile;
        private Label label13;
        private Label label4;
        private TextBox tb_brandName;
        private Label label3;
        private TextBox tb_main_image;
        private MaskedTextBox tb_longitudeAndlatitude;
        private Label label14;
        private TextBox tb_contact_number;
        private Label label12;
        private Label label11;
        private RichTextBox rtb_address;
        private Label label10;
        private TextBox tb_mainBranchName;
        private Label label5;
        private Button btn_edit;
        private Label label9;
        private Button btn_Save;
        private ComboBox cmb_store_id;
        private MaskedTextBox tb_business_time;
        private TextBox tb_avg_price;
        private Label label18;
        private TextBox tb_value_added;
        private Label label17;
        private Label label16;
        private GroupBox groupBox2;
        private RichTextBox rtb_audit_images;
        private Label label1;
        private Label label15;

        public UQueryShop()
        {
            this.Branchs = new List<string>();
            this.CurrentPage = "0";
            this.SumPage = "0";
            this.message = "";
            _LocalhostBranchs = new List<Models.ListSource>();
            InitializeComponent();

            // The check runs after InitializeComponent and only warns: if the helper has no Alipay
            // info, or its ISV app ID or PID is empty, a message is shown but the control is still
            // created.
            if (((global::Tiger.MiddleWare.UI.Action.Alipay.AlipayHelper)global::Tiger.MiddleWare.UI.Action.Alipay.AlipayHelper.Instance)._AlipayInfo == null
                || string.IsNullOrEmpty(((global::Tiger.MiddleWare.UI.Action.Alipay.AlipayHelper)global::Tiger.MiddleWare.UI.Action.Alipay.AlipayHelper.Instance)._AlipayInfo.AlIsvAppId)
                || string.IsNullOrEmpty(((global::Tiger.MiddleWare.UI.Action.Alipay.AlipayHelper)global::Tiger.MiddleWare.UI.Action.Alipay.AlipayHelper.Instance)._AlipayInfo.AlIsvPid))
            {
                CommUtil.ShowMessage("请先维护商家联络信息");
            }
        }

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
             try
            {
                 string rt = "";
                 // Only the first selected row is used; with no selection the handler does
                 // nothing.
                 if (this.listView1.SelectedIndices != null && this.listView1.SelectedIndices.Count > 0)
                {
                     // The row's Text, its first column, is the Alipay shop ID passed to the
                     // lookup and later shown in tb_shopID.
                     string alipay_shop_id = this.listView1.Items[this.listView1.SelectedIndices[0]].Text;
                     dynamic branch;
                     // A false result means the lookup failed, with the reason left in rt; a true
                     // result only means a reply came back, so branch.Success is checked
                     // separately.
                     if (((global::Tiger.MiddleWare.UI.Action.Alipay.AlipayHelper)global::Tiger.MiddleWare.UI.Action.Alipay.AlipayHelper.Instance).GetAlipayShopInfo(alipay_shop_id, out branch, ref rt))
                     {
                         if (!branch.Success)
                         {
                             CommUtil.ShowMessage("门店信息无效");
                             return;
                         }
                         // A CategoryId of "0" rejects the shop before any field is filled, so the
                         // form keeps the previous shop's values.
                         if (!string.IsNullOrEmpty(branch.CategoryId) && branch.CategoryId == "0")
                         {
                             CommUtil.ShowMessage("该门店类目无效");
                             return;
                         }
                         // An empty CategoryId is not rejected; it only marks the shop as
                         // isOtherISV.
                         if (string.IsNullOrEmpty(branch.CategoryId))
                         {
                             isOtherISV = true;
                         }
                         else
                         {
                             isOtherISV = false;
                         }
                         // Save is enabled only when the shop carries a StoreId that matches the
                         // ID of a local branch; the caption is then built from the button's Tag
                         // template with the StoreId as its first argument.
                         if (!string.IsNullOrEmpty(branch.StoreId) && this._LocalhostBranchs.Exists(s => s.ID == branch.StoreId))
                         {
                             this.cmb_store_id.SelectedValue = branch.StoreId;
                             this.btn_Save.Enabled = true;
                             this.btn_Save.Text = string.Format(this.btn_Save.Tag.ToString(), branch.StoreId);
                         }
                         else
                         {
                             // Without a local match the caption is reset and the button disabled,
                             // so that shop cannot be saved from here.
                             this.btn_Save.Text = "保存";
                             this.btn_Save.Enabled = false;
                         }
                         this.tb_store_id.Text = string.IsNullOrEmpty(branch.StoreId) ? "" : branch.StoreId;
                         this.tb_brandName.Text = branch.BrandName;
                         this.tb_logo_image.Text = branch.LogoImage;
                         this.tb_mainBranchName.Text = branch.MainBranchName;
                         this.rtb_address.Text = branch.Address;
                         // Joined as "longitude,latitude", the same comma form the map button
                         // reads and writes back.
                         this.tb_longitudeAndlatitude.Text = branch.Longitude + "," + branch.Latitude;
                         this.tb_contact_number.Text = branch.ContactNumber;
                         this.tb_notify_mobile.Text = branch.NotifyMobile;
                         this.tb_main_image.Text = branch.MainImage;
                         this.rtb_audit_images.Text = branch.AuditImages;
                         this.tb_business_time.Text = branch.BusinessTime;
                         this.cb_wifi.Checked = branch.Wifi;
                         this.cb_parking.Checked = branch.Parking;
                         this.tb_value_added.Text = branch.ValueAdded;
                         this.tb_avg_price.Text = branch.AvgPrice.ToString();
                         this.tb_licence.Text = branch.Licence;
                         this.tb_licence_code.Text = branch.LicenceCode;
                         this.tb_licence_name.Text = branch.LicenceName;
                         this.tb_business_certificate.Text = branch.BusinessCertificate;
                         this.tb_business_certificate_expires.Text = branch.BusinessCertificateExpires;
                         this.tb_auth_letter.Text = branch.AuthLetter;
                         this.cb_is_operating_online.Checked = branch.IsOperatingOnline;
                         this.cb_no_smoking.Checked = branch.NoSmoking;
                         this.cb_box.Checked = branch.Box;
                         // The shop ID comes from the list row rather than from the reply, so it
                         // matches the row the user picked.
                         this.tb_shopID.Text = alipay_shop_id;
                     }
                     else
                     {
                         CommUtil.ShowMessage(rt);
                     }
                }
             }
            catch (Exception el)
            {
                // Any exception while reading the dynamic reply, including a member the reply
                // lacks, is shown as its full text instead of escaping the handler.
                CommUtil.ShowMessage(el.ToString());
            }
        }

        private void btn_onPage_Click(object sender, EventArgs e)
        {
            // tb_page must hold a whole number; the request is for the page before it, e.g. 3 asks
            // for page 2.
            int pageIndex = Convert.ToInt32(this.tb_page.Text);
            string exceptionInfo = "";
            // On page 1 there is no earlier page, so nothing is requested.
            if (pageIndex != 1)
            {
                if ((((global::Tiger.MiddleWare.UI.Action.Alipay.AlipayHelper)global::Tiger.MiddleWare.UI.Action.Alipay.AlipayHelper.Instance).GetAlipayShopID(pageIndex - 1, out this.Branchs, out this.CurrentPage, out this.SumPage, out exceptionInfo)))
                {
                    // The label's Tag holds a format template with the current page as the first
                    // argument and the total as the second.
                    this.lb_pageinfo.Text = string.Format(this.lb_pageinfo.Tag.ToString(), this.CurrentPage, this.SumPage);
                }
                else
                {
                    CommUtil.ShowMessage(exceptionInfo);
                }
            }
        }

        private void btn_nextPage_Click(object sender, EventArgs e)
        {
            // Asks for the page after the number in tb_page, e.g. 3 asks for page 4.
            int pageIndex = Convert.ToInt32(this.tb_page.Text);
            string exceptionInfo = "";
            if ((((global::Tiger.MiddleWare.UI.Action.Alipay.AlipayHelper)global::Tiger.MiddleWare.UI.Action.Alipay.AlipayHelper.Instance).GetAlipayShopID(pageIndex + 1, out this.Branchs, out this.CurrentPage, out this.SumPage, out exceptionInfo)))
            {
                this.lb_pageinfo.Text = string.Format(this.lb_pageinfo.Tag.ToString(), this.CurrentPage, this.SumPage);
            }
            else
            {
                CommUtil.ShowMessage(exceptionInfo);
            }
        }

        private void btn_jumpPage_Click(object sender, EventArgs e)
        {
            // Requests exactly the page typed in tb_page.
            int pageIndex = Convert.ToInt32(this.tb_page.Text);
            string exceptionInfo = "";
            if ((((global::Tiger.MiddleWare.UI.Action.Alipay.AlipayHelper)global::Tiger.MiddleWare.UI.Action.Alipay.AlipayHelper.Instance).GetAlipayShopID(pageIndex, out this.Branchs, out this.CurrentPage, out this.SumPage, out exceptionInfo)))
            {
                this.lb_pageinfo.Text = string.Format(this.lb_pageinfo.Tag.ToString(), this.CurrentPage, this.SumPage);
            }
            else
            {
                CommUtil.ShowMessage(exceptionInfo);
            }
        }

        private void cmb_category3_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void OnLoadData()
        {
          
            try
            {
                // Always starts from page 1; a failed fetch is reported but does not stop the
                // binding step below.
                if (!((global::Tiger.MiddleWare.UI.Action.Alipay.AlipayHelper)global::Tiger.MiddleWare.UI.Action.Alipay.AlipayHelper.Instance).GetAlipayShopID(1, out this.Branchs, out this.CurrentPage, out this.SumPage, out this.message))
                {
                    CommUtil.ShowMessage(this.message);
                }
                // BindData is marshalled to the control's own thread through Invoke when
                // OnLoadData runs on another thread.
                if (this.InvokeRequired)
                {
                    this.Invoke(new BindDataHandler(this.BindData));
                }
            }
            catch (Exception ex)
            {
                CommUtil.ShowMessage(ex.ToString());
            }
        }


        private void ChooseImage_Click(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            // The target box name comes from the button's name with its first three characters
            // dropped, e.g. a button named "bt_logo_image" looks up "tb_logo_image"; only direct
            // children of groupBox1 are searched.
            Control[] controls = this.groupBox1.Controls.Find("tb_" + btn.Name.Substring(3, btn.Name.Length - 3), false) ;
            FrmImageChoose choose;
            if (controls != null)
            {
                if (controls.Count() > 0)
                {
                    // The picker opens on the box's current text, so an existing image value is
                    // shown first.
                    choose = new FrmImageChoose(controls[0].Text,false);
                }
                else
                {
                    CommUtil.ShowMessage("找不到控件名称“" + "tb_" + btn.Name.Substring(3, btn.Name.Length - 3));
                    return;
                }
            }
            else {
                CommUtil.ShowMessage("找不到控件名称“" + "tb_" + btn.Name.Substring(3, btn.Name.Length - 3));
                return;
            }
         
            // Only an OK result writes ImageVal back into the found box; cancelling leaves its
            // text unchanged.
            if (choose.ShowDialog() == DialogResult.OK)
            {
                controls[0].Text = choose.ImageVal;
            }
        }
        private void btn_longitudeAndlatitude_Click(object sender, EventArgs e)
        {
            // When the box is empty, the map opens on this fixed point instead of an empty string,
            // longitude first as the box and the map hold it. Whatever the map returns replaces
            // the box text as a single comma-joined pair.
            FrmMap frm = new FrmMap  (string.IsNullOrEmpty(this.tb_longitudeAndlatitude.Text)?"121.473701,31.230416":this.tb_longitudeAndlatitude.Text);

            if ( frm.ShowDialog()== DialogResult.OK)
            {
                this.tb_longitudeAndlatitude.Text = frm.Point;
            }
        }

      
    }
}
