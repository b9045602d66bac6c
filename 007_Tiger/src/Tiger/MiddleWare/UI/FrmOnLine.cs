using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace Tiger.MiddleWare.UI
{
    /// <summary>
    /// 在线用户：经服务端 GetOnline 取在线终端列表（UTF-8 JSON 的 OnlineInfo 列表）
    /// </summary>
    public class FrmOnLine : Form
    {
        private string url;
        private DataGridView dg_online;

        /// <summary>
        /// url 为 "端口/服务路径"，如 "9008/MiddleWare/Service"
        /// </summary>
        public FrmOnLine(string url)
        {
            this.url = "http://localhost:" + url;
            InitializeComponent();
        }

        private void LoadOnline(object sender, EventArgs e)
        {
            try
            {
                byte[] data = WCFClient.GetClient(url).GetOnline();
                dg_online.DataSource = data == null ? new List<OnlineInfo>() : JsonConvert.DeserializeObject<List<OnlineInfo>>(Encoding.UTF8.GetString(data));
            }
            catch (Exception ex)
            {
                MessageBox.Show("获取在线用户失败：" + ex.Message);
            }
        }

        private void InitializeComponent()
        {
            this.dg_online = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dg_online)).BeginInit();
            this.SuspendLayout();
            // 
            // dg_online
            // 
            this.dg_online.AllowUserToAddRows = false;
            this.dg_online.AllowUserToDeleteRows = false;
            this.dg_online.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dg_online.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dg_online.Name = "dg_online";
            this.dg_online.ReadOnly = true;
            // 
            // FrmOnLine
            // 
            this.ClientSize = new System.Drawing.Size(560, 360);
            this.Controls.Add(this.dg_online);
            this.Name = "FrmOnLine";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "在线用户";
            this.Load += new System.EventHandler(this.LoadOnline);
            ((System.ComponentModel.ISupportInitialize)(this.dg_online)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
