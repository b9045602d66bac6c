/*
 * Holds the backup, compression and restart-schedule settings as one object. The settings control
 * fills it from its widgets before saving, and reads it back to set those widgets on load.
 */
namespace Tiger.MiddleWare.Models.OpenToolInfo
{
    /// <summary>
    /// 数据备份设置工具信息
    /// </summary>
    public class BakDataInfo
    {
        public bool TimeDaysum { get; set; }

        public bool TimeBak { get; set; }

        /// <summary>
        /// A time of day in "H:mm" form, e.g. "23:00". The settings control treats an empty value
        /// as the feature being off.
        /// </summary>
        public string Time { get; set; }

        public string BakPath { get; set; }

        public bool BakZip { get; set; }

        public string BakZipPath { get; set; }

        public bool CloseSystem { get; set; }

        public int BakNumber { get; set; }

        public bool Restart_PC { get; set; }

        public bool Restart_Soft { get; set; }

        public string Restart_Time { get; set; }

        /// <summary>
        /// Week1 through Week7 map to the control's Monday through Sunday check boxes.
        /// </summary>
        public bool Restart_Week1 { get; set; }

        public bool Restart_Week2 { get; set; }

        public bool Restart_Week3 { get; set; }

        public bool Restart_Week4 { get; set; }

        public bool Restart_Week5 { get; set; }

        public bool Restart_Week6 { get; set; }

        public bool Restart_Week7 { get; set; }

        public bool Remove_Ruffix { get; set; }

        public string Account { get; set; }

        public string PassWord { get; set; }
    }
}
