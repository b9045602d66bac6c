/*
 * Two buttons switch which child control the host form's panel_Context shows, and add a control
 * the first time its name is missing.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.YunPay
{
    public partial class UYunPayTab : UserControl
    {
        public UYunPayTab()
        {
            InitializeComponent();
        }

        private void btn_base_Click(object sender, EventArgs e)
        {
            string name = "wuc_base";
            UBaseSet uBaseSet = new UBaseSet();
            uBaseSet.Name = "wuc_base";
            uBaseSet.Dock = DockStyle.Fill;
            CheckControl(name, uBaseSet);
        }
        private void CheckControl(string name, Control uControl)
        {
            Panel panel;
            // ContainsKey checks only the form's direct children, while Find searches nested ones;
            // with no direct panel_Context the click does nothing.
            if (!FindForm().Controls.ContainsKey("panel_Context"))
            {
                return;
            }
            panel = (Panel)FindForm().Controls.Find("panel_Context", true).First();
            // Only the child named name stays docked and visible; every other child is hidden and
            // undocked.
            foreach (Control control in panel.Controls)
            {
                if (control.Name == name)
                {
                    control.Dock = DockStyle.Fill;
                    control.Visible = true;
                    continue;
                }
                control.Dock = DockStyle.None;
                control.Visible = false;
            }
            // An existing control is reused by name, so it is added only once and keeps its state
            // between clicks.
            if (!panel.Controls.ContainsKey(name))
            {
                panel.Controls.Add(uControl);
            }
        }
        private void btn_desc_Click(object sender, EventArgs e)
        {
            string name = "wuc_desc";
            CheckControl(name, null);
        }
    }
}
