/*
 * Switches a panel named Main on the host form between settings views when a tab button is
 * pressed. Each handler names a view and passes it to CheckControl, which shows the child with
 * that name, hides all other children, and adds the given view only if no child has that name yet.
 * Loading runs the Basic Settings handler, so that view shows first.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.Invoice
{
    public partial class UBaseTab : UserControl
    {
        public UBaseTab()
        {
            InitializeComponent();
        }

        private void btn_base_Click(object sender, EventArgs e)
        {
            string tgName = "UBaseSet";
            UBaseSet uc = new UBaseSet();
            uc.Name = tgName;
            uc.Dock = DockStyle.Fill;
            CheckControl(tgName, uc);
        }

        private void CheckControl(string name, Control uControl)
        {
            // Nothing happens unless the form itself directly holds a control keyed Main.
            if (this.FindForm().Controls.ContainsKey("Main"))
            {
                Panel p = (Panel)this.FindForm().Controls.Find("Main", true).First();
                foreach (Control uc in p.Controls)
                {
                    if (uc.Name == name)
                    {
                        uc.Dock = DockStyle.Fill;
                        uc.Visible = true;
                    }
                    else
                    {
                        uc.Dock = DockStyle.None;
                        uc.Visible = false;
                    }
                }
                // Runs after the loop, so a view added here is not hidden by it; if the name
                // already exists, the existing view is reused.
                if (!p.Controls.ContainsKey(name))
                {
                    p.Controls.Add(uControl);
                }
            }
        }

        private void btn_desc_Click(object sender, EventArgs e)
        {
            string tgName = "UBaseDesc";
            // No new view is passed, so this only switches to a Description view already in the
            // panel.
            CheckControl(tgName, null);
        }

        private void UUMpayTab_Load(object sender, EventArgs e)
        {
            btn_base_Click(null, null);
        }

        private void btn_item_tax_no_Click(object sender, EventArgs e)
        {
            string tgName = "UItemTaxSet";
            UItemTaxSet uc = new UItemTaxSet();
            uc.Name = tgName;
            uc.Dock = DockStyle.Fill;
            CheckControl(tgName, uc);
        }
    }
}
