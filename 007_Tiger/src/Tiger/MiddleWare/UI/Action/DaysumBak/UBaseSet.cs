/*
 * Edits the backup and restart settings in a user control. On load it asks BakDataHelper for the
 * stored BakDataInfo and copies each field into a widget. The confirm button copies the widgets
 * back into a new BakDataInfo and passes it to BakDataHelper.SaveSetting. The two "..." buttons
 * only fill the backup and save-as path boxes from a folder picker.
 */
using System;
using System.Windows.Forms;
using Tiger.MiddleWare.Models.OpenToolInfo;

namespace Tiger.MiddleWare.UI.Action.DaysumBak
{
    public partial class UBaseSet : UserControl
    {
        public UBaseSet()
        {
            InitializeComponent();
        }

        //确认按钮事件
        private void btn_OpenFunction_Click(object sender, EventArgs e)
        {
            // Receives the helper's outcome text, which is shown whether the save succeeded or
            // failed.
            string msg = "";
            //启动前服务值
            BakDataInfo bakDataInfo = new BakDataInfo();
            // Only hour and minute are kept, and the date is dropped, so 23:05 becomes "23:05" and
            // 7:00 becomes "7:00".
            bakDataInfo.Time = dt_time.Value.ToString("H:mm");
            bakDataInfo.TimeBak = cb_timeBak.Checked;
            bakDataInfo.TimeDaysum = cb_timeDaysum.Checked;
            bakDataInfo.BakPath = tb_path.Text;
            bakDataInfo.BakZip = cb_zip_bak.Checked;
            bakDataInfo.BakZipPath = tb_zip_bak_path.Text;
            // The cast from decimal cannot overflow, because the designer limits this control to
            // 1–10000.
            bakDataInfo.BakNumber = (int)num_bakNumber.Value;
            bakDataInfo.CloseSystem = cb_closeSystem.Checked;
            bakDataInfo.Account = tb_account.Text;
            bakDataInfo.PassWord = tb_passWord.Text;
            // The restart choice is stored as two flags; choosing "no restart" leaves both false.
            bakDataInfo.Restart_PC = rb_restartpc.Checked;
            bakDataInfo.Restart_Soft = rb_restartsoft.Checked;
            bakDataInfo.Restart_Time = dt_restart_time.Value.ToString("H:mm");
            bakDataInfo.Restart_Week1 = cb_week1.Checked;
            bakDataInfo.Restart_Week2 = cb_week2.Checked;
            bakDataInfo.Restart_Week3 = cb_week3.Checked;
            bakDataInfo.Restart_Week4 = cb_week4.Checked;
            bakDataInfo.Restart_Week5 = cb_week5.Checked;
            bakDataInfo.Restart_Week6 = cb_week6.Checked;
            bakDataInfo.Restart_Week7 = cb_week7.Checked;
            bakDataInfo.Remove_Ruffix = cb_remove_suffix.Checked;

            // Setting DialogResult on the hosting form closes it when that form was shown with
            // ShowDialog.
            if (BakDataHelper._BakDataHelper.SaveSetting(bakDataInfo, ref msg))
            {
                this.FindForm().DialogResult = DialogResult.OK;
            }
            MessageBox.Show(msg);
        }
        //数据库备份管理窗体启动事件
        private void FrmBakDataMainager_Load(object sender, EventArgs e)
        {
            BakDataInfo bakDataInfo;
            string msg = "";
            // If loading fails, the widgets keep their designer defaults.
            if (!BakDataHelper._BakDataHelper.GetDatabaseSettingInfo(out bakDataInfo, ref msg))
            {
                MessageBox.Show(msg);
                return;
            }
            //启动备份设置是否勾选
            this.lb_open_state.Text = string.IsNullOrEmpty(bakDataInfo.Time) ? "功能未开启" : "功能已开启";
            // DateTime.Parse of "H:mm" yields today's date at that time; an empty value falls back
            // to the current time.
            this.dt_time.Value = string.IsNullOrEmpty(bakDataInfo.Time) ? DateTime.Now : DateTime.Parse(bakDataInfo.Time);
            this.cb_timeBak.Checked = bakDataInfo.TimeBak;
            this.cb_timeDaysum.Checked = bakDataInfo.TimeDaysum;
            this.tb_path.Text = bakDataInfo.BakPath;
            this.cb_zip_bak.Checked = bakDataInfo.BakZip;
            this.tb_zip_bak_path.Text = bakDataInfo.BakZipPath;
            // The NumericUpDown minimum is 1, and assigning a smaller Value throws, so 0 or a
            // negative count is raised to 1.
            this.num_bakNumber.Value = bakDataInfo.BakNumber < 1 ? 1 : bakDataInfo.BakNumber;
            this.cb_closeSystem.Checked = bakDataInfo.CloseSystem;
            this.tb_account.Text = bakDataInfo.Account;
            this.tb_passWord.Text = bakDataInfo.PassWord;
            // If both flags are false, rb_noreset stays checked from its designer default.
            // Checking either of these unchecks its siblings in the same group.
            this.rb_restartpc.Checked = bakDataInfo.Restart_PC;
            this.rb_restartsoft.Checked = bakDataInfo.Restart_Soft;
            this.dt_restart_time.Value = string.IsNullOrEmpty(bakDataInfo.Restart_Time) ? DateTime.Now : DateTime.Parse(bakDataInfo.Restart_Time);
            this.cb_week1.Checked = bakDataInfo.Restart_Week1;
            this.cb_week2.Checked = bakDataInfo.Restart_Week2;
            this.cb_week3.Checked = bakDataInfo.Restart_Week3;
            this.cb_week4.Checked = bakDataInfo.Restart_Week4;
            this.cb_week5.Checked = bakDataInfo.Restart_Week5;
            this.cb_week6.Checked = bakDataInfo.Restart_Week6;
            this.cb_week7.Checked = bakDataInfo.Restart_Week7;
            this.cb_remove_suffix.Checked = bakDataInfo.Remove_Ruffix;
        }

        //选中另存备份文件夹事件
        private void btn_selectpath_Click(object obj, EventArgs e)
        {
            // If the user cancels, the existing path text is left unchanged.
            FolderBrowserDialog mofd = new FolderBrowserDialog();
            if (mofd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            tb_path.Text = mofd.SelectedPath;
        }
        //另存文件文件夹事件
        private void btn_select_zip_bak_path_Click(object sender, EventArgs e)
        {
            // Same as the backup path picker, but writes the chosen folder into the save-as path
            // box.
            FolderBrowserDialog mofd = new FolderBrowserDialog();
            if (mofd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            tb_zip_bak_path.Text = mofd.SelectedPath;
        }
    }
}
