/*
 * Acts as the entry point for the service executable. When started from a console, it installs or
 * uninstalls the executable as a service. When launched by the service control manager, it runs
 * Service1. In console mode the arguments are joined and compared to -i or -u, and any other input
 * is only echoed.
 */
using System;
using System.Configuration.Install;
using System.Reflection;
using System.ServiceProcess;

namespace Tiger.MiddleWare.WinService
{

    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        static void Main(string[] args)
        {
            if (Environment.UserInteractive)
            {
                string strcmd = string.Empty;
                // Arguments are joined with no separator, so "-i" matches only when passed alone
                // or split as "-" and "i".
                strcmd = string.Concat(args);
                Console.WriteLine(strcmd);
                if (strcmd == "-i")
                {
                    Console.WriteLine("开始安装服务");
                    ManagedInstallerClass.InstallHelper(new string[]
                    { Assembly.GetExecutingAssembly().Location });
                    return;
                }
                else if (strcmd == "-u")
                {
                    Console.WriteLine("开始卸载服务");
                    // The /u flag makes the installer run the assembly's installers in uninstall
                    // mode rather than install mode.
                    ManagedInstallerClass.InstallHelper(new string[] { "/u",
                        Assembly.GetExecutingAssembly().Location });
                    return;
                }
            }
            else
            {
                ServiceBase.Run(new ServiceBase[]
            {
                new Service1()
            });
            }
        }
    }
}
