using System;
using System.IO;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI
{
    static partial class Program
    {
        /// <summary>
        /// 应用程序的主入口点，同一时间只运行一个实例
        /// </summary>
        [STAThread]
        static void Main()
        {
            using (FileStream single = new FileStream(Path.Combine(Path.GetTempPath(), AppName + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                try
                {
                    single.Lock(0, 1);
                }
                catch (IOException)
                {
                    MessageBox.Show("程序已经在运行中！");
                    return;
                }
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new FrmMain());
            }
        }
    }
}
