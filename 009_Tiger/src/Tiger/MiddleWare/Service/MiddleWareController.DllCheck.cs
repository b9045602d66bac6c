namespace Tiger.MiddleWare.Service
{
    using System;
    using System.IO;
    using System.Security.Cryptography;

    public partial class MiddleWareController
    {
        /// <summary>
        /// 检查本目录下各 DLL 的 MD5：与上次启动时记在系统参数里的值不同则记录错误日志，并记下新值。
        /// </summary>
        private void CheckDLLMd5()
        {
            try
            {
                foreach (string dllPath in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
                {
                    string md5;
                    using (MD5 hash = MD5.Create())
                    using (FileStream stream = File.OpenRead(dllPath))
                    {
                        md5 = BitConverter.ToString(hash.ComputeHash(stream)).Replace("-", "");
                    }
                    string optionName = "dll_md5_" + Path.GetFileName(dllPath);
                    string lastMd5 = (string)GlobalHelper._Global.GetSysOptionValue(optionName, "");
                    if (lastMd5 != md5)
                    {
                        if (!string.IsNullOrEmpty(lastMd5))
                        {
                            GlobalHelper._Global.WriterErrorLogToDataBase("Tiger.MiddleWare.Service.MiddleWareController.CheckDLLMd5_010", Path.GetFileName(dllPath) + "已改变：" + lastMd5 + " -> " + md5);
                        }
                        GlobalHelper._Global.SetSysOptionValue(optionName, md5);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("Tiger.MiddleWare.Service.MiddleWareController.CheckDLLMd5_020", ex.ToString());
            }
        }
    }
}
