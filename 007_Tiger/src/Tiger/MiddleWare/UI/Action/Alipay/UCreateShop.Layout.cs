using System;
using System.Drawing;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    public partial class UCreateShop
    {
        /// <summary>
        /// 支付宝门店帮助对象
        /// </summary>
        private AlipayHelper alipayHelper
        {
            get { return AlipayHelper.Instance(); }
        }

        /// <summary>
        /// 创建成功后关闭入驻窗口
        /// </summary>
        private void et_close_Alipay()
        {
            if (IsHandleCreated)
            {
                Invoke(new MethodInvoker(() => FindForm()?.Close()));
            }
        }

        /// <summary>
        /// 入驻页控件：按字段逐一建立，自上而下排列
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            FlowLayoutPanel flow = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.LeftToRight };
            this.label8 = new Label { Name = "label8", Text = "label8", Width = 120 };
            flow.Controls.Add(this.label8);
            this.tb_other_authorization = new TextBox { Name = "tb_other_authorization", Text = "", Width = 300 };
            flow.Controls.Add(this.tb_other_authorization);
            this.btn_other_authorization = new Button { Name = "btn_other_authorization", Text = "", Width = 120 };
            this.btn_other_authorization.Click += new EventHandler(this.ChooseImage_Click);
            flow.Controls.Add(this.btn_other_authorization);
            this.label6 = new Label { Name = "label6", Text = "label6", Width = 120 };
            flow.Controls.Add(this.label6);
            this.lab_message = new Label { Name = "lab_message", Text = "", Width = 120 };
            flow.Controls.Add(this.lab_message);
            this.tb_licence_code = new TextBox { Name = "tb_licence_code", Text = "", Width = 300 };
            flow.Controls.Add(this.tb_licence_code);
            this.label19 = new Label { Name = "label19", Text = "label19", Width = 120 };
            flow.Controls.Add(this.label19);
            this.label20 = new Label { Name = "label20", Text = "label20", Width = 120 };
            flow.Controls.Add(this.label20);
            this.label21 = new Label { Name = "label21", Text = "label21", Width = 120 };
            flow.Controls.Add(this.label21);
            this.tb_licence_name = new TextBox { Name = "tb_licence_name", Text = "", Width = 300 };
            flow.Controls.Add(this.tb_licence_name);
            this.label22 = new Label { Name = "label22", Text = "label22", Width = 120 };
            flow.Controls.Add(this.label22);
            this.tb_business_certificate_expires = new MaskedTextBox { Name = "tb_business_certificate_expires", Text = "", Width = 300 };
            flow.Controls.Add(this.tb_business_certificate_expires);
            this.label24 = new Label { Name = "label24", Text = "label24", Width = 120 };
            flow.Controls.Add(this.label24);
            this.tb_licence = new TextBox { Name = "tb_licence", Text = "", Width = 300 };
            flow.Controls.Add(this.tb_licence);
            this.tb_business_certificate = new TextBox { Name = "tb_business_certificate", Text = "", Width = 300 };
            flow.Controls.Add(this.tb_business_certificate);
            this.label39 = new Label { Name = "label39", Text = "label39", Width = 120 };
            flow.Controls.Add(this.label39);
            this.btn_business_certificate = new Button { Name = "btn_business_certificate", Text = "", Width = 120 };
            this.btn_business_certificate.Click += new EventHandler(this.ChooseImage_Click);
            flow.Controls.Add(this.btn_business_certificate);
            this.label38 = new Label { Name = "label38", Text = "label38", Width = 120 };
            flow.Controls.Add(this.label38);
            this.btn_licence = new Button { Name = "btn_licence", Text = "", Width = 120 };
            this.btn_licence.Click += new EventHandler(this.ChooseImage_Click);
            flow.Controls.Add(this.btn_licence);
            this.label37 = new Label { Name = "label37", Text = "label37", Width = 120 };
            flow.Controls.Add(this.label37);
            this.label40 = new Label { Name = "label40", Text = "label40", Width = 120 };
            flow.Controls.Add(this.label40);
            this.cmb_store_id = new ComboBox { Name = "cmb_store_id", Text = "", Width = 300 };
            flow.Controls.Add(this.cmb_store_id);
            this.label36 = new Label { Name = "label36", Text = "label36", Width = 120 };
            flow.Controls.Add(this.label36);
            this.btn_queryState = new Button { Name = "btn_queryState", Text = "查询门店状态", Width = 120 };
            this.btn_queryState.Click += new EventHandler(this.btn_queryState_Click);
            flow.Controls.Add(this.btn_queryState);
            this.btn_logo_image = new Button { Name = "btn_logo_image", Text = "", Width = 120 };
            this.btn_logo_image.Click += new EventHandler(this.ChooseImage_Click);
            flow.Controls.Add(this.btn_logo_image);
            this.btn_audit_images = new Button { Name = "btn_audit_images", Text = "", Width = 120 };
            this.btn_audit_images.Click += new EventHandler(this.ChooseImage_Click);
            flow.Controls.Add(this.btn_audit_images);
            this.btn_auth_letter = new Button { Name = "btn_auth_letter", Text = "", Width = 120 };
            this.btn_auth_letter.Click += new EventHandler(this.ChooseImage_Click);
            flow.Controls.Add(this.btn_auth_letter);
            this.btn_main_image = new Button { Name = "btn_main_image", Text = "", Width = 120 };
            this.btn_main_image.Click += new EventHandler(this.ChooseImage_Click);
            flow.Controls.Add(this.btn_main_image);
            this.btn_longitudeAndlatitude = new Button { Name = "btn_longitudeAndlatitude", Text = "选择坐标", Width = 120 };
            this.btn_longitudeAndlatitude.Click += new EventHandler(this.btn_longitudeAndlatitude_Click);
            flow.Controls.Add(this.btn_longitudeAndlatitude);
            this.label34 = new Label { Name = "label34", Text = "label34", Width = 120 };
            flow.Controls.Add(this.label34);
            this.label33 = new Label { Name = "label33", Text = "label33", Width = 120 };
            flow.Controls.Add(this.label33);
            this.label32 = new Label { Name = "label32", Text = "label32", Width = 120 };
            flow.Controls.Add(this.label32);
            this.label31 = new Label { Name = "label31", Text = "label31", Width = 120 };
            flow.Controls.Add(this.label31);
            this.label30 = new Label { Name = "label30", Text = "label30", Width = 120 };
            flow.Controls.Add(this.label30);
            this.label29 = new Label { Name = "label29", Text = "label29", Width = 120 };
            flow.Controls.Add(this.label29);
            this.label28 = new Label { Name = "label28", Text = "label28", Width = 120 };
            flow.Controls.Add(this.label28);
            this.label25 = new Label { Name = "label25", Text = "label25", Width = 120 };
            flow.Controls.Add(this.label25);
            this.label15 = new Label { Name = "label15", Text = "label15", Width = 120 };
            flow.Controls.Add(this.label15);
            this.tb_logo_image = new TextBox { Name = "tb_logo_image", Text = "", Width = 300 };
            flow.Controls.Add(this.tb_logo_image);
            this.tb_auth_letter = new TextBox { Name = "tb_auth_letter", Text = "", Width = 300 };
            flow.Controls.Add(this.tb_auth_letter);
            this.tb_main_image = new TextBox { Name = "tb_main_image", Text = "", Width = 300 };
            flow.Controls.Add(this.tb_main_image);
            this.tb_business_time = new MaskedTextBox { Name = "tb_business_time", Text = "", Width = 300 };
            flow.Controls.Add(this.tb_business_time);
            this.tb_longitudeAndlatitude = new MaskedTextBox { Name = "tb_longitudeAndlatitude", Text = "", Width = 300 };
            flow.Controls.Add(this.tb_longitudeAndlatitude);
            this.btn_createBranch = new Button { Name = "btn_createBranch", Text = "创建门店", Width = 120 };
            this.btn_createBranch.Click += new EventHandler(this.btn_createBranch_Click);
            flow.Controls.Add(this.btn_createBranch);
            this.cmb_category3 = new ComboBox { Name = "cmb_category3", Text = "", Width = 300 };
            this.cmb_category3.SelectedIndexChanged += new EventHandler(this.cmb_category3_SelectedIndexChanged);
            flow.Controls.Add(this.cmb_category3);
            this.cmb_category2 = new ComboBox { Name = "cmb_category2", Text = "", Width = 300 };
            this.cmb_category2.SelectedIndexChanged += new EventHandler(this.cmb_category2_SelectedIndexChanged);
            flow.Controls.Add(this.cmb_category2);
            this.cb_box = new CheckBox { Name = "cb_box", Text = "包间", Width = 120 };
            flow.Controls.Add(this.cb_box);
            this.cb_no_smoking = new CheckBox { Name = "cb_no_smoking", Text = "禁烟", Width = 120 };
            flow.Controls.Add(this.cb_no_smoking);
            this.label23 = new Label { Name = "label23", Text = "label23", Width = 120 };
            flow.Controls.Add(this.label23);
            this.tb_avg_price = new TextBox { Name = "tb_avg_price", Text = "", Width = 300 };
            flow.Controls.Add(this.tb_avg_price);
            this.label18 = new Label { Name = "label18", Text = "label18", Width = 120 };
            flow.Controls.Add(this.label18);
            this.tb_value_added = new TextBox { Name = "tb_value_added", Text = "", Width = 300 };
            flow.Controls.Add(this.tb_value_added);
            this.label17 = new Label { Name = "label17", Text = "label17", Width = 120 };
            flow.Controls.Add(this.label17);
            this.cb_is_operating_online = new CheckBox { Name = "cb_is_operating_online", Text = "线上经营", Width = 120 };
            flow.Controls.Add(this.cb_is_operating_online);
            this.cb_parking = new CheckBox { Name = "cb_parking", Text = "停车位", Width = 120 };
            flow.Controls.Add(this.cb_parking);
            this.cb_wifi = new CheckBox { Name = "cb_wifi", Text = "WIFI", Width = 120 };
            flow.Controls.Add(this.cb_wifi);
            this.label16 = new Label { Name = "label16", Text = "label16", Width = 120 };
            flow.Controls.Add(this.label16);
            this.groupBox1 = new GroupBox();
            this.rtb_audit_images = new RichTextBox { Name = "rtb_audit_images", Text = "", Width = 300 };
            this.rtb_audit_images.Click += new EventHandler(this.rtb_audit_images_Click);
            flow.Controls.Add(this.rtb_audit_images);
            this.label14 = new Label { Name = "label14", Text = "label14", Width = 120 };
            flow.Controls.Add(this.label14);
            this.tb_notify_mobile = new TextBox { Name = "tb_notify_mobile", Text = "", Width = 300 };
            flow.Controls.Add(this.tb_notify_mobile);
            this.label13 = new Label { Name = "label13", Text = "label13", Width = 120 };
            flow.Controls.Add(this.label13);
            this.tb_contact_number = new TextBox { Name = "tb_contact_number", Text = "", Width = 300 };
            flow.Controls.Add(this.tb_contact_number);
            this.label12 = new Label { Name = "label12", Text = "label12", Width = 120 };
            flow.Controls.Add(this.label12);
            this.label11 = new Label { Name = "label11", Text = "label11", Width = 120 };
            flow.Controls.Add(this.label11);
            this.rtb_address = new RichTextBox { Name = "rtb_address", Text = "", Width = 300 };
            flow.Controls.Add(this.rtb_address);
            this.label10 = new Label { Name = "label10", Text = "label10", Width = 120 };
            flow.Controls.Add(this.label10);
            this.cmb_district_code = new ComboBox { Name = "cmb_district_code", Text = "", Width = 300 };
            flow.Controls.Add(this.cmb_district_code);
            this.cmb_city_code = new ComboBox { Name = "cmb_city_code", Text = "", Width = 300 };
            this.cmb_city_code.SelectedIndexChanged += new EventHandler(this.cmb_city_code_SelectedIndexChanged);
            flow.Controls.Add(this.cmb_city_code);
            this.cmb_province_code = new ComboBox { Name = "cmb_province_code", Text = "", Width = 300 };
            this.cmb_province_code.SelectedIndexChanged += new EventHandler(this.cmb_province_code_SelectedIndexChanged);
            flow.Controls.Add(this.cmb_province_code);
            this.label7 = new Label { Name = "label7", Text = "label7", Width = 120 };
            flow.Controls.Add(this.label7);
            this.tb_mainBranchName = new TextBox { Name = "tb_mainBranchName", Text = "", Width = 300 };
            flow.Controls.Add(this.tb_mainBranchName);
            this.label5 = new Label { Name = "label5", Text = "label5", Width = 120 };
            flow.Controls.Add(this.label5);
            this.label4 = new Label { Name = "label4", Text = "label4", Width = 120 };
            flow.Controls.Add(this.label4);
            this.tb_brandName = new TextBox { Name = "tb_brandName", Text = "", Width = 300 };
            flow.Controls.Add(this.tb_brandName);
            this.label3 = new Label { Name = "label3", Text = "label3", Width = 120 };
            flow.Controls.Add(this.label3);
            this.cmb_category1 = new ComboBox { Name = "cmb_category1", Text = "", Width = 300 };
            this.cmb_category1.SelectedIndexChanged += new EventHandler(this.cmb_category1_SelectedIndexChanged);
            flow.Controls.Add(this.cmb_category1);
            this.label2 = new Label { Name = "label2", Text = "label2", Width = 120 };
            flow.Controls.Add(this.label2);
            this.label1 = new Label { Name = "label1", Text = "label1", Width = 120 };
            flow.Controls.Add(this.label1);
            this.label9 = new Label { Name = "label9", Text = "label9", Width = 120 };
            flow.Controls.Add(this.label9);
            this.Controls.Add(flow);
            this.BackColor = Color.White;
            this.Name = "UCreateShop";
            this.Size = new Size(900, 600);
            this.Load += new EventHandler(this.FrmCreateAlipayShop_Load);
        }
    }
}
