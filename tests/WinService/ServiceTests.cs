using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.CSharp;
using Xunit;

namespace Tests.WinService
{
    public class ServiceTests
    {
        /// <summary>
        /// A stand-in MiddleWare.exe: writes its process id beside itself and waits.
        /// </summary>
        const string MiddleWareSource = @"
class P { static void Main() {
  System.IO.File.WriteAllText(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, ""MiddleWare.pid""), System.Diagnostics.Process.GetCurrentProcess().Id.ToString());
  System.Threading.Thread.Sleep(600000);
} }";

        static bool Running(int pid)
        {
            string stat = "/proc/" + pid + "/stat";
            if (!File.Exists(stat)) return false;
            string s = File.ReadAllText(stat);
            return s.Substring(s.LastIndexOf(')') + 2, 1) != "Z";
        }

        static string WaitForFile(string path)
        {
            for (int i = 0; i < 100 && !File.Exists(path); i++) Thread.Sleep(200);
            Thread.Sleep(200);
            return File.ReadAllText(path).Trim();
        }

        [Fact]
        public void MonoServiceStartLaunchesMiddleWareAndStopEndsIt()
        {
            string dir = Path.Combine(Path.GetTempPath(), "svc" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tiger.MiddleWare.WinService.exe"), Path.Combine(dir, "Tiger.MiddleWare.WinService.exe"));
            CompilerResults built = new CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters(new[] { "System.dll" }, Path.Combine(dir, "MiddleWare.exe")) { GenerateExecutable = true }, MiddleWareSource);
            Assert.Empty(built.Errors);
            int service = 0, middleWare = 0;
            try
            {
                Process.Start(new ProcessStartInfo("mono-service", "-d:" + dir + " -l:service.lock Tiger.MiddleWare.WinService.exe") { UseShellExecute = false }).WaitForExit();
                service = int.Parse(WaitForFile(Path.Combine(dir, "service.lock")));
                middleWare = int.Parse(WaitForFile(Path.Combine(dir, "MiddleWare.pid")));
                Assert.True(Running(middleWare));

                Process.Start("kill", service.ToString()).WaitForExit();
                for (int i = 0; i < 100 && Running(middleWare); i++) Thread.Sleep(200);

                Assert.False(Running(middleWare));
            }
            finally
            {
                if (service != 0 && Running(service)) Process.Start("kill", "-9 " + service).WaitForExit();
                if (middleWare != 0 && Running(middleWare)) Process.Start("kill", "-9 " + middleWare).WaitForExit();
                Directory.Delete(dir, true);
            }
        }
    }
}
