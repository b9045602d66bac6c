using System;
using System.ServiceProcess;

namespace Tiger.Utility.Windows
{
    /// <summary>
    /// Windows 服务的启动与停止（服务管理器），等待到目标状态或超时
    /// </summary>
    public static class WinApp
    {
        /// <summary>
        /// 启动服务并等待其运行，timeout 为秒；失败时 errMsg 为原因
        /// </summary>
        public static bool StartWindowsService(string serviceName, int timeout, string[] args, out string errMsg)
        {
            errMsg = "";
            try
            {
                using (ServiceController service = new ServiceController(serviceName))
                {
                    if (service.Status != ServiceControllerStatus.Running && service.Status != ServiceControllerStatus.StartPending)
                    {
                        service.Start(args ?? new string[0]);
                    }
                    service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(timeout));
                    return true;
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 停止服务并等待其停止，timeout 为秒；失败时 errMsg 为原因
        /// </summary>
        public static bool StopWindowsService(string serviceName, int timeout, out string errMsg)
        {
            errMsg = "";
            try
            {
                using (ServiceController service = new ServiceController(serviceName))
                {
                    if (service.Status != ServiceControllerStatus.Stopped && service.Status != ServiceControllerStatus.StopPending)
                    {
                        service.Stop();
                    }
                    service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(timeout));
                    return true;
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                return false;
            }
        }
    }
}
