/*
 * Switches the pages shown inside the host form's "panelUserControl" panel. Each button click
 * passes a page name and a newly built control to CheckControl, which docks and shows the child
 * with that name, hides and undocks every other child, and adds the new control only when no child
 * of that name exists yet. On load the "base" page is selected.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.Wechat
{
    public partial class UWechatTab : UserControl
    {
        public UWechatTab()
        {
            InitializeComponent();
        }

        private void btn_base_Click(object sender, EventArgs e)
        {
            var name = "base";
            var uControl = new UBaseSet { Name = "base", Dock = DockStyle.Fill };
            CheckControl(name, uControl);
        }

        private void CheckControl(string name, Control uControl)
        {
            if (!this.FindForm().Controls.ContainsKey("panelUserControl"))
            {
                return;
            }

            var panel = (Panel)this.FindForm().Controls.Find("panelUserControl", true).First();

            foreach (Control c in panel.Controls)
            {
                if (c.Name == name)
                {
                    c.Dock = DockStyle.Fill;
                    c.Visible = true;
                    continue;
                }

                c.Dock = DockStyle.None;
                c.Visible = false;
            }

            // A new UBaseSet is built on every click but is discarded here once a "base" child
            // exists, so the first instance is kept.
            if (panel.Controls.ContainsKey(name))
            {
                return;
            }

            panel.Controls.Add(uControl);
        }

        private void btn_desc_Click(object sender, EventArgs e)
        {
            CheckControl("desc", null);
        }

        private void UWechatTab_Load(object sender, EventArgs e)
        {
            // Runs the base button handler so the base settings page is shown first.
            btn_base_Click(null, null);
        }
    }
}
