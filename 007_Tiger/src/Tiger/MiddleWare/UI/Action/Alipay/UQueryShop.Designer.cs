using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    /// <summary>
    /// 门店查询页的控件声明（UQueryShop.Page 的 InitializeComponent 创建它们）
    /// </summary>
    public partial class UQueryShop
    {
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
    }
}
