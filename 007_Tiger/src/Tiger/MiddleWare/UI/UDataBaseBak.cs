using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI
{
    /// <summary>
    /// 数据库备份：把当前产品数据库完整备份到所选目录（BACKUP DATABASE，在数据库服务器上执行）
    /// </summary>
    public class UDataBaseBak : UserControl
    {
        private Label label1;
        private TextBox tb_bakPath;
        private Button btn_bak;

        public UDataBaseBak()
        {
            InitializeComponent();
        }

        private void btn_bak_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(tb_bakPath.Text))
                {
                    MessageBox.Show("请输入备份目录");
                    return;
                }
                string database = GlobalHelper._Global._MiddleWareArgs.Product.DatabaseName;
                string file = Path.Combine(tb_bakPath.Text.Trim(), database + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".bak");
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery("BACKUP DATABASE @database TO DISK = @file", new IDbDataParameter[]
                {
                    GlobalHelper._Global.GetDBHelper().CreateParameter("@database", database),
                    GlobalHelper._Global.GetDBHelper().CreateParameter("@file", file)
                });
                MessageBox.Show("数据库备份成功：" + file);
            }
            catch (Exception ex)
            {
                MessageBox.Show("数据库备份失败：" + ex.Message);
            }
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.tb_bakPath = new System.Windows.Forms.TextBox();
            this.btn_bak = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 24);
            this.label1.Name = "label1";
            this.label1.Text = "备份目录（数据库服务器上）：";
            // 
            // tb_bakPath
            // 
            this.tb_bakPath.Location = new System.Drawing.Point(200, 20);
            this.tb_bakPath.Name = "tb_bakPath";
            this.tb_bakPath.Size = new System.Drawing.Size(320, 21);
            // 
            // btn_bak
            // 
            this.btn_bak.Location = new System.Drawing.Point(540, 16);
            this.btn_bak.Name = "btn_bak";
            this.btn_bak.Size = new System.Drawing.Size(100, 28);
            this.btn_bak.Text = "立即备份";
            this.btn_bak.Click += new System.EventHandler(this.btn_bak_Click);
            // 
            // UDataBaseBak
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tb_bakPath);
            this.Controls.Add(this.btn_bak);
            this.Name = "UDataBaseBak";
            this.Size = new System.Drawing.Size(700, 300);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
