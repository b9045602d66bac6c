using System;
using System.Windows.Forms;
using TigerData.Client.Model.ClientDataModels;

namespace Tiger.MiddleWare.UI
{
    /// <summary>
    /// 当前版本：显示程序目录下 VersionInfo.dat 的版本说明
    /// </summary>
    public class FrmCurrentVersionInfo : Form
    {
        protected TextBox tb_info;

        public FrmCurrentVersionInfo(string title)
        {
            this.tb_info = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            this.tb_info.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_info.Multiline = true;
            this.tb_info.ReadOnly = true;
            this.tb_info.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tb_info.Name = "tb_info";
            this.ClientSize = new System.Drawing.Size(480, 320);
            this.Controls.Add(this.tb_info);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = title;
            this.Load += new System.EventHandler(this.FrmVersionInfo_Load);
            this.ResumeLayout(false);
        }

        protected virtual void FrmVersionInfo_Load(object sender, EventArgs e)
        {
            tb_info.Text = GlobalHelper.GetCurrentVersionInfo();
        }
    }

    /// <summary>
    /// 最新版本：向云端查询最新的软件版本
    /// </summary>
    public class FrmNewVersionInfo : FrmCurrentVersionInfo
    {
        public FrmNewVersionInfo(string title) : base(title)
        {
        }

        protected override void FrmVersionInfo_Load(object sender, EventArgs e)
        {
            try
            {
                TigerSoftWareInfo newSoftWare = GlobalHelper._Global.TigerDataHelper.GetTigerSoftUpgradeInfo(new TigerSoftWareInfo { SoftWareType = TigerSoftWareType.com }, GlobalHelper._Global._MiddleWareArgs.HttpsTls, 1);
                tb_info.Text = "最新版本：" + newSoftWare.VersionNo;
            }
            catch (Exception ex)
            {
                tb_info.Text = "获取最新版本信息失败：" + ex.Message;
            }
        }
    }
}
