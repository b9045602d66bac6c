using System;
using System.Data;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI
{
    /// <summary>
    /// 系统错误：列出 SystemError 中未处理（DELFLAG='0'）的错误
    /// </summary>
    public class FrmErrorLog : Form
    {
        private DataGridView dg_errors;

        public FrmErrorLog()
        {
            InitializeComponent();
        }

        private void FrmErrorLog_Load(object sender, EventArgs e)
        {
            try
            {
                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet("SELECT * FROM SystemError WHERE DELFLAG='0'", new IDbDataParameter[0]);
                dg_errors.DataSource = ds.Tables[0];
            }
            catch (Exception ex)
            {
                MessageBox.Show("查询错误日志过程中出错：" + ex.Message);
            }
        }

        private void InitializeComponent()
        {
            this.dg_errors = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dg_errors)).BeginInit();
            this.SuspendLayout();
            // 
            // dg_errors
            // 
            this.dg_errors.AllowUserToAddRows = false;
            this.dg_errors.AllowUserToDeleteRows = false;
            this.dg_errors.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dg_errors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dg_errors.Name = "dg_errors";
            this.dg_errors.ReadOnly = true;
            // 
            // FrmErrorLog
            // 
            this.ClientSize = new System.Drawing.Size(760, 460);
            this.Controls.Add(this.dg_errors);
            this.Name = "FrmErrorLog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "系统错误";
            this.Load += new System.EventHandler(this.FrmErrorLog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dg_errors)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
