/*
 * Switches which page fills the hosting form's "panel_main" panel. On load it checks licensing
 * options and opens the base-settings page, and each button calls CheckControl, which shows the
 * named panel child, hides the rest and adds the given control only if none has that name.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Tiger.MiddleWare.Business;

namespace Tiger.MiddleWare.UI.Action.LQB
{
    public partial class ULQBTab : UserControl
    {
        public ULQBTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 基础设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_base_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty value or "1" both count as failed verification, and no page is opened.
                string appid = GlobalHelper._Global.GetSysOptionValue("钉钉AsKey", "");

                #region 注册验证
                if (string.IsNullOrEmpty(appid) || appid == "1")
                {
                    MessageBox.Show("钉钉配置没有验证成功！请检查网络或联系管理员！");
                    return;
                }
                #endregion

                var name = "UBaseSet";
                var uControl = new UBaseSet();
                // The panel finds pages by Name, so a later click reuses the existing page and
                // this new instance is not added.
                uControl.Name = "UBaseSet";
                uControl.Dock = System.Windows.Forms.DockStyle.Fill;

                CheckControl(name, uControl);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void CheckControl(string name, Control uControl)
        {
            Form form = this.FindForm();
            // ContainsKey checks only the form's direct children, so the panel must sit directly
            // on the form or nothing switches.
            if (!form.Controls.ContainsKey("panel_main"))
            {
                return;
            }
            System.Windows.Forms.Panel panel = (Panel)form.Controls.Find("panel_main", true).First<Control>();

            // For example, with UBaseSet and UPreview present and name "UPreview", UPreview is
            // filled and shown while UBaseSet gets Dock None and is hidden.
            foreach (Control ctrl in panel.Controls)
            {
                if (ctrl.Name == name)
                {
                    ctrl.Dock = DockStyle.Fill;
                    ctrl.Visible = true;
                }
                else 
                {
                    ctrl.Dock = DockStyle.None;
                    ctrl.Visible = false;
                }
            }

            if (!panel.Controls.ContainsKey(name))
            {
                panel.Controls.Add(uControl);
            }
        }

        private void btn_desc_Click(object sender, EventArgs e)
        {
            var name = "UPreview";
            // No control is created here, so this only switches to a UPreview already in the
            // panel.
            CheckControl(name, null);
        }

        private void ULQBTab_Load(object sender, EventArgs e)
        {
            try
            {
                // The form is closed only when all three licensing options are empty.
                if (string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("ASKey唯一码", "")))
                {
                    if (string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("ASKey密钥", ""))
                        && string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("ASKeyasAppid", "")))
                    {
                        MessageBox.Show("您未获得授权，是否拥有正版的使用！");
                        this.FindForm().Close();
                    }
                }
                btn_base_Click(null, null);
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
                this.FindForm().Close();
            }

        }
    }
}
