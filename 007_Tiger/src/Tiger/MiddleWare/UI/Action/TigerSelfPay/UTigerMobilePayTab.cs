/*
 * Works as a tab strip that swaps pages inside the host form's panelMainContent panel. Each button
 * handler builds a page with a fixed Name and passes it to CheckControl, which shows the child
 * with that name, hides and undocks the others, and adds the page only if no child has that name
 * yet.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.TigerSelfPay
{
    public partial class UTigerMobilePayTab : UserControl
    {
        public UTigerMobilePayTab()
        {
            InitializeComponent();

        }
        private void btn_base_Click(object sender, EventArgs e)
        {
            var name = "UBagsSet";
            // A new page is built on every click, but CheckControl adds it only the first time;
            // later clicks show the page already in the panel.
            var temp = new UBagsSet();
            temp.Name = "UBagsSet";
            temp.Dock = System.Windows.Forms.DockStyle.Fill;
            CheckControl(name, temp);
        }

        /// <summary>
        /// Returns the existing child whose Name matches, or null when the panel is missing or the
        /// page is being added now.
        /// </summary>
        private Control CheckControl(string name, Control uControl)
        {
            Control result = null;
            // ContainsKey checks only the form's direct children, so a panel nested deeper ends
            // here even though the recursive Find below would reach it.
            if (!this.FindForm().Controls.ContainsKey("panelMainContent"))
            {
                return result;
            }
            Panel panel = this.FindForm().Controls.Find("panelMainContent", true).First() as Panel;
            foreach (Control item in panel.Controls)
            {
                if (item.Name == name)
                {
                    item.Dock = System.Windows.Forms.DockStyle.Fill;
                    item.Visible = true;
                    result = item;
                }
                else
                {
                    item.Dock = System.Windows.Forms.DockStyle.None;
                    item.Visible = false;
                }
            }
            if (!panel.Controls.ContainsKey(name))
            {
                panel.Controls.Add(uControl);
            }

            return result;
        }

        private void btn_desc_Click(object sender, EventArgs e)
        {
            Control result = CheckControl("UDescribeMain", null);
            if (result != null)
            {
                (result as WebBrowser).Url = new Uri("http://tigermobilepaymentback.azurewebsites.net?id=parameter" + Guid.NewGuid());
            }
        }
        private void btn_selfposSet_Click(object sender, EventArgs e)
        {
            var name = "UBaseSet1";
            var temp = new UBaseSet1();
            temp.Name = "UBaseSet1";
            temp.Dock = System.Windows.Forms.DockStyle.Fill;
            CheckControl(name, temp);
        }

        private void btn_vip_init_Click(object sender, EventArgs e)
        {
            var name = "UVipInitSet";
            var temp = new UVipInitSet();
            temp.Name = "UVipInitSet";
            temp.Dock = System.Windows.Forms.DockStyle.Fill;
            CheckControl(name, temp);
        }

        private void btn_mobile_desc_Click(object sender, EventArgs e)
        {
            // A result comes back only if a control named UDescribeMain is already in the panel; a
            // new Guid then makes each click's URL differ.
            Control result = CheckControl("UDescribeMain", null);
            if (result != null)
            {
                (result as WebBrowser).Url = new Uri("http://tigermobileselfpay.azurewebsites.net?id=introduce" + Guid.NewGuid());
            }
        }
        private void UTigerMobilePayTab_Load(object sender, EventArgs e)
        {
            // Opens the parameter settings page by default when the tab loads.
            btn_base_Click(null, null);
        }

        private void btn_device_bind_Click(object sender, EventArgs e)
        {
            var name = "UDeviceBind";
            var temp = new UDeviceBind();
            temp.Name = "UDeviceBind";
            temp.Dock = System.Windows.Forms.DockStyle.Fill;
            CheckControl(name, temp);
        }
    }
}
