/*
 * Swaps the view shown in the hosting form's "container" panel. On load it shows the settings
 * view. Each button calls CheckControl with a name, which shows the child of that name, hides the
 * others, and adds the given control only when no such child exists.
 */
using Tiger.MiddleWare.Models;
using System;
using System.Windows.Forms;
using Tiger.MiddleWare.UI.Action.OMC;
using Tiger.Global;
using System.Linq;

namespace Tiger.MiddleWare.UI.Action.OMC
{
    /// <summary>
    /// OMC
    /// </summary>
    public partial class OMCTab : UserControl
    {
        public OMCTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 基本设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btn_base_Click(object sender, EventArgs e)
        {
            string con = "uc_omc_index";

            // A new OMCSet is built on every click, but it is added only the first time; later
            // clicks reveal the existing child.
            OMCSet uc_omc_index = new OMCSet();
            uc_omc_index.Name = "uc_omc_index";
            uc_omc_index.Dock = DockStyle.Fill;

            CheckControl(con, uc_omc_index);
        }

        void CheckControl(string name, Control uControl)
        {
            // Returns quietly when the form has no direct child named "container".
            if (!this.FindForm().Controls.ContainsKey("container")) return;

            Control container = (Panel)this.FindForm().Controls.Find("container", true).First();// 获取主容器

            foreach (Control c in container.Controls)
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
            if (!container.Controls.ContainsKey(name))
                container.Controls.Add(uControl);
        }

        /// <summary>
        /// 报表导出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_desc_Click(object sender, EventArgs e)
        {
            CheckControl("btn_desc", null);
        }

        private void OMCTab_Load(object sender, EventArgs e)
        {
            // Shows the settings view as soon as the strip loads.
            btn_base_Click(null, null);
        }
    }
}
