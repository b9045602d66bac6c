using System;
using System.Drawing;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action
{
    /// <summary>
    /// 设置页：逐项编辑一组系统选项（读 GetSysOptionValue，存 SetSysOptionValue）
    /// </summary>
    public class USysOptionSet : UserControl
    {
        protected readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, BackgroundColor = Color.White, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };

        protected readonly Button btn_enter = new Button { Name = "btn_enter", Text = "保存", Dock = DockStyle.Bottom, Height = 34 };

        public USysOptionSet(params string[] options)
        {
            BackColor = Color.White;
            grid.Columns.Add("option", "选项");
            grid.Columns.Add("value", "值");
            grid.Columns[0].ReadOnly = true;
            Controls.Add(grid);
            Controls.Add(btn_enter);
            btn_enter.Click += btn_enter_Click;
            try
            {
                foreach (string option in options)
                {
                    grid.Rows.Add(option, GlobalHelper._Global.GetSysOptionValue(option, ""));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("读取设置出错：" + ex.Message);
            }
        }

        private void btn_enter_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (DataGridViewRow row in grid.Rows)
                {
                    if (!GlobalHelper._Global.SetSysOptionValue(row.Cells[0].Value.ToString(), Convert.ToString(row.Cells[1].Value)))
                    {
                        MessageBox.Show("保存设置失败：" + row.Cells[0].Value);
                        return;
                    }
                }
                this.FindForm().DialogResult = DialogResult.OK;
                MessageBox.Show("保存成功");
            }
            catch (Exception ex)
            {
                MessageBox.Show("保存设置出错：" + ex.Message);
            }
        }
    }
}
