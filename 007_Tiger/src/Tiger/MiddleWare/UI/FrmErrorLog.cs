using System;
using System.Data;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI
{
    /// <summary>
    /// 系统错误：列出 SystemError 中未处理（DELFLAG='0'）的错误，可全部标为已处理
    /// </summary>
    public class FrmErrorLog : Form
    {
        private DataGridView dg_errors;
        private Button btn_clear;

        public FrmErrorLog()
        {
            InitializeComponent();
        }

        private void FrmErrorLog_Load(object sender, EventArgs e)
        {
            try
            {
                DataSet ds = (DataSet)GlobalHelper._Global.GetDBHelper().ExecuteDataSet("SELECT * FROM SystemError WHERE DELFLAG='0'", new IDbDataParameter[0]);
                dg_errors.DataSource = ds.Tables[0];
            }
            catch (Exception ex)
            {
                MessageBox.Show("查询错误日志过程中出错：" + ex.Message);
            }
        }

        private void btn_clear_Click(object sender, EventArgs e)
        {
            try
            {
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery("UPDATE SystemError SET DELFLAG='1' WHERE DELFLAG='0'", new IDbDataParameter[0]);
                FrmErrorLog_Load(sender, e);
            }
            catch (Exception ex)
            {
                MessageBox.Show("操作过程中出错：" + ex.Message);
            }
        }

        private void InitializeComponent()
        {
            this.dg_errors = new System.Windows.Forms.DataGridView();
            this.btn_clear = new System.Windows.Forms.Button();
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
            // btn_clear
            // 
            this.btn_clear.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btn_clear.Name = "btn_clear";
            this.btn_clear.Size = new System.Drawing.Size(760, 30);
            this.btn_clear.Text = "全部标为已处理";
            this.btn_clear.Click += new System.EventHandler(this.btn_clear_Click);
            // 
            // FrmErrorLog
            // 
            this.ClientSize = new System.Drawing.Size(760, 460);
            this.Controls.Add(this.dg_errors);
            this.Controls.Add(this.btn_clear);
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
