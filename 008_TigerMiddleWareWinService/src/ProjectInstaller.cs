/*
 * Installs the Tiger.MiddleWare Windows service under the LocalSystem account, with the service
 * installer kept out of the Installers collection at first. After the base install, the
 * AfterInstall handler adds that installer and reruns Install only if no service of that name
 * exists yet. Those nested runs raise the events again, and the service-name check ends the second
 * pass. Before uninstall, matching processes are killed; after install, the service is set to
 * delayed automatic start.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Linq;

namespace Tiger.MiddleWare.WinService
{
	[RunInstaller(true)]
   public class ProjectInstaller : Installer
	{
		private IContainer components;

		private System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller1;

		private System.ServiceProcess.ServiceInstaller serviceInstaller1;

		public ProjectInstaller()
		{
			this.InitializeComponent();
			// InitializeComponent adds only the process installer, so this holds the service
			// installer back for the AfterInstall and AfterUninstall handlers to add on demand.
			if (base.Installers.Contains(this.serviceInstaller1))
			{
				base.Installers.Remove(this.serviceInstaller1);
			}
			this.AfterInstall += ProjectInstaller_AfterInstall;
			this.AfterUninstall += ProjectInstaller_AfterUninstall;
			this.BeforeUninstall += ProjectInstaller_BeforeUninstall;
		}



		private void ProjectInstaller_BeforeInstall(object sender, InstallEventArgs e)
		{

		}
        private void ProjectInstaller_BeforeUninstall(object sender, InstallEventArgs e)
        {
            // Any failure while finding or killing processes is ignored, so the uninstall goes on.
            try
            {
                var names = new[] { "Middle", "Middle.vshost", "Middle.vshost.exe", "Middle.exe", "Tiger.MiddleWare", "Tiger.MiddleWare.exe" };
                foreach (var name in names)
                {
                    var proc = System.Diagnostics.Process.GetProcessesByName(name);
                    foreach (var process in proc)
                    {
                        process.Kill();
                    }
                }
            }
            catch (Exception exe)
            {

            }
        }
        public override void Install(IDictionary stateSaver)
		{
			base.Install(stateSaver);
		}

		public override void Uninstall(IDictionary savedState)
		{
			base.Uninstall(savedState);
		}



        private void ProjectInstaller_AfterUninstall(object sender, InstallEventArgs e)
        {
            try
            {
                // If a service of this name is still registered, the service installer is added
                // and Uninstall runs again to remove it; exceptions are ignored.
                if (System.ServiceProcess.ServiceController.GetServices().Where(q => q.ServiceName == "Tiger.MiddleWare").Count() > 0)
                {

                    if (!(base.Installers.Contains(this.serviceInstaller1)))
                    {
                        base.Installers.Add(this.serviceInstaller1);
                    }
                    this.Uninstall(null);


                }
            }
            catch (Exception exe)
            {

            }
        }

		private void ProjectInstaller_AfterInstall(object sender, InstallEventArgs e)
		{
			try
           {
               if (System.ServiceProcess.ServiceController.GetServices().Where(q => q.ServiceName == "Tiger.MiddleWare").Count() == 0)
               {

                   if (!(base.Installers.Contains(this.serviceInstaller1)))
                   {
                       base.Installers.Add(this.serviceInstaller1);
                   }
                   // The nested AfterInstall then finds the service registered and skips this
                   // block.
                   this.Install(new System.Collections.Hashtable());
               }
			    string serviceKey = @"SYSTEM\CurrentControlSet\Services\" + "Tiger.MiddleWare";
			    using (Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(serviceKey, true))
			    {

				    // If the key is absent, regKey is null, and the resulting exception is
				    // rethrown below, failing the install.
				    regKey.SetValue("DelayedAutostart", 1, Microsoft.Win32.RegistryValueKind.DWord);
			    }
           }
           catch (Exception exe)
           {
               throw;
           }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
			this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();
			this.serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
			this.serviceProcessInstaller1.Password = null;
			this.serviceProcessInstaller1.Username = null;
			this.serviceInstaller1.Description = "Tiger.MiddleWare";
			this.serviceInstaller1.DisplayName = "Tiger.MiddleWare";
			this.serviceInstaller1.ServiceName = "Tiger.MiddleWare";
			this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
			this.Installers.AddRange(new System.Configuration.Install.Installer[] { this.serviceProcessInstaller1 });
		}
	}
}
