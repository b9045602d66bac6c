/*
 * Acts as a two-button tab strip that chooses which page fills the hosting form's "pnl__content"
 * panel. Each button passes a page name to CheckControl, and loading the tab clicks the first
 * button.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.UMpay
{
    public partial class UUMpayTab : UserControl
    {
        public UUMpayTab()
        {
            InitializeComponent();
        }
        private void btn_base_Click(object sender, EventArgs e)
        {
          
            String ControlName = "UMPaySet";

            // A new page is built on every click, but it is only added if the panel has no child
            // with this name yet.
            UMPaySet set = new UMPaySet();
            set.Name = "UMPaySet";
            set.Dock = DockStyle.Fill;
            CheckControl(ControlName, set);
        }
        /// <summary>
        /// 判断控件是否存在，如果存在就显示，不存在就创建并设置
        /// </summary>
        /// <param name="name"></param>
        /// <param name="uControl"></param>
        private void CheckControl(string name, Control uControl)
        {
            // ContainsKey looks only at the form's direct children, while Find also searches
            // nested ones.
            if (this.FindForm().Controls.ContainsKey("pnl__content"))
            {
                Panel pnl = (Panel)(this.FindForm().Controls.Find("pnl__content", true)).First();
                
                // Only a child whose Name matches is docked to fill and shown; every other child
                // is undocked and hidden.
                foreach (Control ctl in pnl.Controls)
                {
                    //先查询已有的panel控件是否包含这个控件
                    if (ctl.Name == name)
                    {
                        ctl.Dock = DockStyle.Fill;
                        ctl.Visible = true;
                    }
                    else
                    {
                        ctl.Dock = DockStyle.None;
                        ctl.Visible = false;
                    }
                }
                //根据名称获取控件
                if (pnl.Controls[name] == null)
                {
                    pnl.Controls.Add(uControl);
                }
            }


        }

        private void btn_desc_Click(object sender, EventArgs e)
        {
            String ControlName = "UMPayDesc";
            CheckControl(ControlName, null);
        }

        private void UUMpayTab_Load(object sender, EventArgs e)
        {
            // Shows the base-information page as soon as the tab loads.
            btn_base_Click(null, null);
        }
    }
}
