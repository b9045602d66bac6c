/*
 * A two-button tab strip that swaps the view shown in the host form's "pnMain" panel. Loading the
 * control shows the base view first. Each switch hides and undocks every other child of the panel,
 * fills and shows the child with the requested name, and adds the supplied control only if no
 * child with that name exists yet.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.MobileAssistant
{
    public partial class UMobileAssistantTab : UserControl 
    {
        public UMobileAssistantTab()
        {
            InitializeComponent();
        }

        private void btn_base_Click(object sender, EventArgs e)
        {
            // A new instance is built on every click, but it is only added the first time.
            CheckControl("UBaseSet", new UBaseSet() { Name = "UBaseSet", Dock = DockStyle.Fill });
        }

        private void CheckControl(string name, Control uControl)
        {
            var form = this.FindForm();

            // ContainsKey looks only at the form's direct children, while Find searches nested
            // ones too, so the method stops here unless "pnMain" sits directly on the form.
            if (!form.Controls.ContainsKey("pnMain"))
            {
                return;
            }

            var content = form.Controls.Find("pnMain", true).First() as Panel;

            foreach (Control c in content.Controls)
            {
                if (c.Name == name)
                {
                    c.Dock = DockStyle.Fill;
                    c.Visible = true;
                }
                else
                {
                    c.Dock = DockStyle.None;
                    c.Visible = false;
                }
            }

            // The control is added after the loop, so it keeps the Fill dock and visibility set
            // when it was created.
            if (!content.Controls.ContainsKey(name))
            {
                content.Controls.Add(uControl);
            }
        }

        private void btn_desc_Click(object sender, EventArgs e)
        {
            CheckControl("UDescribeSet", null);
        }

        private void UMobileAssistantTab_Load(object sender, EventArgs e)
        {
            btn_base_Click(null, null);
        }

    }
}
