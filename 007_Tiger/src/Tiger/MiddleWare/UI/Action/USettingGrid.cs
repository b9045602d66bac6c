using System;
using System.Drawing;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action
{
    /// <summary>
    /// 设置页：读入功能的设置对象，逐项编辑，保存后回写。读写走各功能的帮助类
    /// </summary>
    public abstract class USettingGrid<T> : UserControl where T : class
    {
        protected readonly PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };

        protected readonly Button btn_enter = new Button { Name = "btn_enter", Text = "保存", Dock = DockStyle.Bottom, Height = 34 };

        protected USettingGrid()
        {
            BackColor = Color.White;
            Controls.Add(grid);
            Controls.Add(btn_enter);
            btn_enter.Click += btn_enter_Click;
            try
            {
                T info;
                string message = "";
                if (LoadSetting(out info, ref message))
                {
                    grid.SelectedObject = info;
                }
                else if (!string.IsNullOrEmpty(message))
                {
                    MessageBox.Show(message);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("读取设置出错：" + ex.Message);
            }
        }

        /// <summary>
        /// 读入设置
        /// </summary>
        protected abstract bool LoadSetting(out T info, ref string message);

        /// <summary>
        /// 保存设置
        /// </summary>
        protected abstract bool SaveSetting(T info, ref string message);

        private void btn_enter_Click(object sender, EventArgs e)
        {
            T info = grid.SelectedObject as T;
            if (info == null)
            {
                MessageBox.Show("没有可保存的设置");
                return;
            }
            string message = "";
            if (SaveSetting(info, ref message))
            {
                this.FindForm().DialogResult = DialogResult.OK;
            }
            if (!string.IsNullOrEmpty(message))
            {
                MessageBox.Show(message);
            }
        }
    }
}
