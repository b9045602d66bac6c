/*
 * Two-button tab strip that picks which child of the host form's "FrmBusinessAll" panel is shown.
 * Each button shows the panel child named after the button and hides the rest; loading the tab
 * selects the base view.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.AlipayScanCodeBuy
{
    public partial class UScanCodeBuyTab : UserControl
    {
        public UScanCodeBuyTab()
        {
            InitializeComponent();
        }

        private void btn_base_Click(object sender, EventArgs e)
        {
            const string name = "btn_base";
            UBaseSet uControl = new UBaseSet();
            uControl.Name = "btn_base";
            uControl.Dock = DockStyle.Fill;
            CheckControl(name, uControl);
        }

        private void CheckControl(string name, Control uControl)
        {
            // Without a direct child of the form named "FrmBusinessAll", the click does nothing.
            if (FindForm().Controls.ContainsKey("FrmBusinessAll") == false) 
                return;

            Panel panel = (Panel)FindForm().Controls.Find("FrmBusinessAll", true).First();
            foreach (Control control in panel.Controls)
            {
                if (control.Name == name)
                {
                    control.Dock = DockStyle.Fill;
                    control.Visible = true;
                }
                else
                {
                    control.Dock = DockStyle.None;
                    control.Visible = false;
                }
            }

            // Each base click builds a new UBaseSet, but only the first is added; later ones are
            // dropped once a child with that name exists.
            if (panel.Controls.ContainsKey(name))
                return;

            if (uControl != null)
                panel.Controls.Add(uControl);
        }

        private void btn_desc_Click(object sender, EventArgs e)
        {
            // Passing null only toggles visibility, so if no child is named "btn_desc", every
            // panel child ends up hidden.
            CheckControl("btn_desc", null);
        }

        private void UScanCodeBuyTab_Load(object sender, EventArgs e)
        {
            this.btn_base_Click(null, null);
        }
    }
}
