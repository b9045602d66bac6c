/*
 * Switches the hosting form's "pan_center" panel between views chosen by this tab strip's buttons.
 * On load, a dialog decides which of two button panels is shown, and the first button of that
 * panel is then clicked in code. Each button handler builds a control named after the button and
 * passes it to CheckControl, which shows that view and hides every other one.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.BestPay
{
    public partial class UBestPayTab : UserControl
    {
        public UBestPayTab()
        {
            InitializeComponent();
        }

        private void btn_base_Click(object sender, EventArgs e)
        {
            string name = this.btn_base.Name;

            UBaseSet uControl = new UBaseSet();
            uControl.Name = this.btn_base.Name;
            uControl.Dock = DockStyle.Fill;

            CheckControl(name, uControl);
        }

        /// <summary>
        /// Returns without changes when the form has no direct child "pan_center". Each child whose
        /// Name equals name is docked and shown, and every other child is undocked and hidden.
        /// uControl is added only when no child with that name exists yet, so a repeat click reuses
        /// the first instance.
        /// </summary>
        private void CheckControl(string name, Control uControl)
        {
            if (this.FindForm().Controls.ContainsKey("pan_center") == false)
            {
                return;
            }

            Panel pan_wait = (Panel)this.FindForm().Controls.Find("pan_center", true).First();

            foreach (Control item in pan_wait.Controls)
            {
                if (item.Name == name)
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

            if (pan_wait.Controls.ContainsKey(name) == false)
            {
                pan_wait.Controls.Add(uControl);
            }
        } 

        private void btn_desc_Click(object sender, EventArgs e)
        {
            CheckControl(this.btn_desc.Name, null);
        } 

        private void UBestPayTab_Load(object sender, EventArgs e)
        {
            FrmCheckType frm = new FrmCheckType();

            // Any result other than OK shows a message and closes the hosting form.
            if (frm.ShowDialog() != DialogResult.OK)
            {
                MessageBox.Show("参数初始化失败！");
                this.FindForm().Close();
                return;
            }

            // The chosen panel is moved to the origin to fill the left slot and the other panel is
            // hidden. The handler is then called directly with null arguments, which it does not
            // use.
            if (frm.isCheckBest2Pay)
            {
                this.pan_best2.Visible = true;

                this.pan_best2.Location = new System.Drawing.Point(0, 0);

                this.pan_best1.Visible = false;

                this.btn_best2_Click(null, null);
                return;
            }

            this.pan_best1.Visible = true;
            this.pan_best1.Location = new System.Drawing.Point(0, 0);

            this.pan_best2.Visible = false;

            this.btn_base_Click(null, null); 
        }

        private void btn_best2_Click(object sender, EventArgs e)
        {
            string name = this.btn_best2.Name;

            UBase2Set uControl = new UBase2Set();
            uControl.Name = this.btn_best2.Name;
            uControl.Dock = DockStyle.Fill;

            CheckControl(name, uControl);
        } 
    }
}
