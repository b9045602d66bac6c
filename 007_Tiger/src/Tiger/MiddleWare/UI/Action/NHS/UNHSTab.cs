/*
 * Switches what panel2 on the parent form shows: CheckControl shows the child with the given name,
 * hides and undocks the rest, and adds the supplied view if no child has that name.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Tiger.MiddleWare.Business;

namespace Tiger.MiddleWare.UI.Action.NHS
{
    public partial class UNHSTab : UserControl
    {
        public UNHSTab()
        {
            InitializeComponent();
        }

        private void btn_base_Click(object sender, EventArgs e)
        {
            string name = "setting";
            UBaseSet uResult = new UBaseSet();
            uResult.Name = "setting";
            uResult.Dock = DockStyle.Fill;
            CheckControl(name, uResult);
        }

        private void CheckControl(string name, Control uControl)
        {
            // ContainsKey checks only the form's direct children, while Find with true also
            // searches nested ones; if panel2 is not a direct child, nothing changes.
            if (this.FindForm().Controls.ContainsKey("panel2"))
            {
                Panel p = (Panel)this.FindForm().Controls.Find("panel2", true).First();
                foreach (Control c in p.Controls)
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
                // Later clicks reuse the existing child and drop the newly built view.
                if (!p.Controls.ContainsKey(name))
                {
                    p.Controls.Add(uControl);
                }
            }
        }

        private void btn_desc_Click(object sender, EventArgs e)
        {
            // Builds no view, so it only shows a child already named desc.
            CheckControl("desc", null);
        }
    }
}
