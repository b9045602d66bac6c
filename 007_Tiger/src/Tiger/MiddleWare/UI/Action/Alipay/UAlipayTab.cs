/*
 * Provides the button strip that switches the Alipay setup screens shown in the host form's
 * "pan_content" panel. On load it asks through FrmCheckAlipayType which setup type to use, then
 * shows only the matching button panel and opens that mode's first settings screen. Each button
 * handler builds a new screen control, names it after its type and hands it to CheckControl.
 * CheckControl shows the child with that name, hides the rest and adds the new control only if no
 * child already has that name.
 */
using System;
using System.Windows.Forms;
using System.ServiceModel;
using Tiger.Global;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using System.Drawing;
using Tiger.Utility;
using System.Linq;
namespace Tiger.MiddleWare.UI.Action.Alipay
{
    public partial class UAlipayTab : UserControl
    {
        /// <summary>
        /// 商户管理类
        /// </summary>
        public UAlipayTab()
        {
            InitializeComponent();
        }

        #region"事件"
        /// <summary>
        /// 基本设置、授权设置
        /// </summary>
        private void btn_base_Click(object sender, EventArgs e)
        {
            string name = "UBaseSet";
          
            var uControl = new UBaseSet();
            uControl.Name = name;
            uControl.Dock = DockStyle.Fill;
            //下一步按钮
            uControl.NextAction = new EventHandler(btn_quryShop_Click);
            CheckControl(name, uControl);

        }

        /// <summary>
        /// 图片上传
        /// </summary>
        private void btn_uploadImage_Click(object sender, EventArgs e)
        {
            string name = "UUpLoadImage";
             
            var uControl = new UUpLoadImage();
            uControl.Name = name;
            uControl.Dock = DockStyle.Fill;
            //下一步按钮
            uControl.NextAction = new EventHandler(btn_uploadImage_Click);
            CheckControl(name, uControl);
        }

        /// <summary>
        /// 创建门店
        /// </summary>
        private void btn_createShop_Click(object sender, EventArgs e)
        {
            string name = "UCreateShop";
         
            var uControl = new UCreateShop();
            uControl.Name = name;
            uControl.Dock = DockStyle.Fill;
            CheckControl(name, uControl);
        }

        /// <summary>
        /// 保存基本设置
        /// </summary>
        private void btn_save_Click(object sender, EventArgs e)
        {
            //长连接或者设置缓存
            string R = "";
            // The cache is filled before saving. When SaveAlipaySetting returns false, R holds the
            // message that is shown, and the form stays open.
            AlipayHelper._AlipayHelper.SetAlipayCacheData();
            if ( AlipayHelper._AlipayHelper.SaveAlipaySetting(ref R) == true)
            {
                MessageBox.Show("保存成功！");
            }
                
            else//是否允许保存
            {
                MessageBox.Show(R);
                return;
            }
            // Setting DialogResult on a modal form closes it and returns OK to its caller.
            this.FindForm().DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 门店类目查询
        /// </summary>
        private void btn_queryOption_Click(object sender, EventArgs e)
        {
            string name = "UQueryOption";
           
            var uControl = new UQueryOption();
            uControl.Name = name;
            uControl.Dock = DockStyle.Fill;
            CheckControl(name, uControl);
        }

        /// <summary>
        /// 门店查询
        /// </summary>
        private void btn_quryShop_Click(object sender, EventArgs e)
        {
             string name = "UQueryShop";

             UQueryShop uControl = new UQueryShop();
            uControl.Name = name;
            uControl.Dock = DockStyle.Fill;

            CheckControl(name, uControl);
        }
        #endregion


        #region"检查控件"
        //检查控件
        private void CheckControl(string name, Control uControl)
        {
            // ContainsKey looks only at the form's direct children, so pan_content must sit
            // directly on the form. Otherwise nothing is switched.
            if (!this.FindForm().Controls.ContainsKey("pan_content"))
            {
                return;
            }
            var pan_content = (Panel)this.FindForm().Controls.Find("pan_content", true).First();
            // Example: clicking "基本设置" twice passes "UBaseSet" both times. The first call hides
            // the other screens and adds the new control. The second call finds the existing child
            // and shows it again, and the newly built control is never added, so that screen keeps
            // its earlier state.
            foreach (Control item in pan_content.Controls)
            {
                if (name == item.Name)
                {
                    item.Dock = DockStyle.Fill;
                    item.Visible = true;
                }
                else
                {
                    item.Dock = DockStyle.None;
                    item.Visible = false;
                }
            }
            // The key is the control's Name, which is why every handler sets Name to the same
            // string it passes in.
            if (!pan_content.Controls.ContainsKey(name))
            {
                pan_content.Controls.Add(uControl);
            }
        }
        #endregion
        /// <summary>
        /// 口碑描述
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_desc_Click(object sender, EventArgs e)
        {
            // No child is expected to match an empty name, so this hides every named screen and
            // leaves the content area blank.
            CheckControl("", null);

           
        }

        private void btn_new_base_Click_Click(object sender, EventArgs e)
        {
            string name = "UBaseSet2";

            var uControl = new UBaseSet2();
            uControl.Name = name;
            uControl.Dock = DockStyle.Fill;
            // UBaseSet2 gets no next step, unlike UBaseSet, which leads to the shop query.
            uControl.NextAction =null;
            CheckControl(name, uControl);
        }


        private void UAlipayTab_Load(object sender, EventArgs e)
        {
            FrmCheckAlipayType fm = new FrmCheckAlipayType();
            if (fm.ShowDialog() == DialogResult.OK)
            {
                if (fm.isCheckKouBeiPay)
                {
                    this.pan_koubei.Visible = true;
                    // The designer places pan_alipay at x=701, so whichever panel is chosen is
                    // moved to the left edge. This keeps the strip from starting with a gap.
                    pan_koubei.Location = new System.Drawing.Point(0, 0);
                    pan_alipay.Visible = false;
                    // Handlers are called directly with null sender and args, and they do not use
                    // them.
                    this.btn_base_Click(null, null);
                }
                else
                {
                    pan_alipay.Visible = true;
                    pan_alipay.Location = new System.Drawing.Point(0, 0);
                    pan_koubei.Visible = false;
                    btn_new_base_Click_Click(null, null);
                }
            }
            else
            {
                MessageBox.Show("保存到当前支付宝支付的设置类型失败，请重新设置！");

                // If the type dialog is not confirmed, the whole host form is closed rather than
                // left without a screen.
                this.FindForm().Close();
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            CheckControl("", null);
        }

        private void btn_fq_seller_Click(object sender, EventArgs e)
        {
            // Both "花呗集市商家" buttons are wired here, so this screen opens in either mode.
            string name = "UFQSellerSet";

            var uControl = new UFQSellerSet();
            uControl.Name = name;
            uControl.Dock = DockStyle.Fill;
            CheckControl(name, uControl);
        }
    }
}
