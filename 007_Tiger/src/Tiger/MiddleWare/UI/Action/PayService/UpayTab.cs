/*
 * Hosts an embedded web browser for a payment service inside a button strip, placing the browser
 * into a "panel_reg" panel on the parent form. On Load the control hooks page completion, loads or
 * creates a stored guid, reads the product serial number, and navigates through the same path the
 * first button uses. CheckControl shows one named child of that panel and hides the rest, adding
 * the browser if it is absent. When a page finishes loading, a payment URL is rewritten to login,
 * or the guid and serial_no fields are filled in.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.UI;
using Tiger.Utility.Product;

namespace Tiger.MiddleWare.UI.Action.PayService
{
    public class UpayTab : System.Windows.Forms.UserControl
    {       
        /// <summary>
        /// Created here but not added to this control's own Controls; CheckControl places it in the
        /// form's panel.
        /// </summary>
        WebBrowser web;

        /// <summary>
        /// Both start empty and are set in Load; DocumentCompleted copies them into page fields.
        /// </summary>
        private string guid;
        private string serial_no;
        public UpayTab()
        {
            web = new WebBrowser() { Name = "web" };
            web.Dock = DockStyle.Fill;
            guid = "";
            serial_no = "";
            // Passing 11 makes GeoEmulationModee return 11000.
            SetWebBrowserFeatures(11);
            InitializeComponent();
        }

        private static void SetWebBrowserFeatures(int ieVersion)
        {
            // Skips registry writes in the designer, where the running process is the design host.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return;
            // FeatureControl values are keyed by executable file name only, e.g. "app.exe" rather
            // than its full path.
            var appName = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
            appName = System.IO.Path.GetFileName(appName);

            uint mode = GeoEmulationModee(ieVersion);
            const string featureControlRegKey = @"HKEY_CURRENT_USER\Software\Microsoft\Internet Explorer\Main\FeatureControl\";
            // Registry.SetValue creates the key if missing; under the current-user hive no
            // elevation is needed.
            Microsoft.Win32.Registry.SetValue(
                featureControlRegKey + "FEATURE_IVIEW_OBJECT_DOWNLOAD",
                appName,
                mode,
                Microsoft.Win32.RegistryValueKind.DWord);

            // Writes the constant 1 here, independent of the computed mode.
            Microsoft.Win32.Registry.SetValue(
                featureControlRegKey + "FEATURE_BROWSER_EMULATION",
                appName,
                (UInt32)1,
                Microsoft.Win32.RegistryValueKind.DWord);
        }
        /// <summary>
        /// Reads the major version, preferring svcVersion over Version, e.g. "11.0.9600" gives 11;
        /// an unparsable value leaves 0, so that case and any value below 7 throw.
        /// </summary>
        private static int GetBrowserVersion()
        {
            int browserVersion = 0;

            using (var ieKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer",
                Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree, System.Security.AccessControl.RegistryRights.QueryValues))
            {
                var version = ieKey.GetValue("svcVersion") ?? ieKey.GetValue("Version");
                if (version == null)
                    throw new ApplicationException("Microsoft Internet Explorer is required!");
                int.TryParse(version.ToString().Split('.')[0], out browserVersion);
            }

            if (browserVersion < 7)
            {
                throw new ApplicationException("不支持的浏览器版本!");
            }
            return browserVersion;


        }
        /// <summary>
        /// Versions 7 to 11 map to version times 1000; anything else, such as 0 or 12, keeps 11000.
        /// </summary>
        private static uint GeoEmulationModee(int browserVersion)
        {
            uint mode = 11000; // Internet Explorer 11. Webpages containing standards-based !DOCTYPE directives are displayed in IE11 Standards mode. 
            switch (browserVersion)
            {
                case 7:
                    mode = 7000; // Internet Explorer 7.
                    break;
                case 8:
                    mode = 8000; // Internet Explorer 8. Webpages containing standards-based !DOCTYPE directives are displayed in IE8 mode. 
                    break;
                case 9:
                    mode = 9000; // Internet Explorer 9. Webpages containing standards-based !DOCTYPE directives are displayed in IE9 mode. 
                    break;
                case 10:
                    mode = 10000; // Internet Explorer 10.
                    break;
                case 11:
                    mode = 11000; // Internet Explorer 11
                    break;
                default:
                    // use IE11 mode by default
                    break;
            }
            return mode;
        }
        private void btn_base_Click(object sender, EventArgs e)
        {
            // Returns the panel's existing "web" child or the newly added one, and null when the
            // form has no panel_reg.
            Control ucontrol = CheckControl("web", this.web);
            if (ucontrol != null)
            {
                (ucontrol as System.Windows.Forms.WebBrowser).Url = new Uri("http://www.douyu.com/339073");
            }
        }
        /// <summary>
        /// Changing Url on a matching payment page starts a new navigation and a further
        /// DocumentCompleted. Other pages must contain guid, serial_no and name elements; a missing
        /// one makes GetElementById return null and the exception is swallowed.
        /// </summary>
        void Web_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            
            try
            {
                if (web.Document.Title.Contains("七彩服务登录") || web.Document.Title.Contains("七彩服务"))
                {
                    if (web.Url.AbsoluteUri.Contains("appstore/pay"))
                        web.Url = new Uri(this.web.Url.ToString().Replace("appstore/pay", "appstore/login"));
                }
                else
                {
                    web.Document.GetElementById("guid").SetAttribute("value", guid);
                    web.Document.GetElementById("serial_no").SetAttribute("value", serial_no);
                    web.Document.GetElementById("name").InvokeMember("focus");
                }
            }
            catch (Exception ex)
            { 
            }
           
        }

        /// <summary>
        /// 检查控件是否存在，存在则显示，不存在则添加，已存在但未找到返回null
        /// </summary>
        /// <param name="name"></param>
        /// <param name="uControl"></param>
        /// <returns></returns>
        private Control CheckControl(String name, Control uControl)
        {

            // Only a direct child of the form qualifies, so First cannot find an empty sequence.
            if (this.FindForm().Controls.ContainsKey("panel_reg") == true)
            {
                Panel fControl = (Panel)this.FindForm().Controls.Find("panel_reg", true).First();
                // Returns at the first match, so children after it keep their state; non-matching
                // children before it are hidden and undocked.
                foreach (Control controll in fControl.Controls)
                {

                    if (controll.Name == name)
                    {
                        controll.Dock = DockStyle.Fill;
                        controll.Visible = true;
                        return controll;
                    }
                    else
                    {
                        controll.Dock = DockStyle.None;
                        controll.Visible = false;
                    }

                }
                // ContainsKey matches names case-insensitively, so a child differing only in case
                // returns null rather than adding a duplicate.
                if (fControl.Controls.ContainsKey(name) == true)
                {
                    return null;
                }
                // The panel now owns uControl, which keeps its own Dock and Visible, Fill for the
                // browser.
                fControl.Controls.Add(uControl);
                return uControl;
            }
            else
            {
                return null;
            }
        }
        private void btn_desc_Click(object sender, EventArgs e)
        {
            // Shows an existing "pay_desc" child and hides the other panel children.
            CheckControl("pay_desc", null);
        }

        private void UUMpayTab_Load(object sender, EventArgs e)
        {
            try
            {

                // Attached before btn_base_Click navigates so the first load is handled.
                web.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(Web_DocumentCompleted);
                guid = GlobalHelper._Global.GetMiddleSysOptionValue("guid", "");
                if (string.IsNullOrEmpty(guid))
                {
                    // Yields 32 hex characters, stored under "Payment" so later loads reuse it.
                    guid = Guid.NewGuid().ToString().Replace("-", "");
                    GlobalHelper._Global.SetMiddleSysOptionValue("Payment", "guid", "guid", guid);
                }
                serial_no = ProductUtility.GetProductSerialNo(GlobalHelper._Global.GetDBHelper(), GlobalHelper._Global._MiddleWareArgs.Product.ProductType);
                // Any exception above is shown in a message box, and navigation is then skipped.
                btn_base_Click(null, null);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btn_sync_Click(object sender, EventArgs e)
        {
            // A URL containing pay_return.html counts as success; any other page is handed to the
            // system's default handler via Process.Start.
            var url = web.Url.ToString();
            if (url.Contains("pay/pay_return.html") == true)
            {
                MessageBox.Show("充值成功");

            }
            else
            {
                System.Diagnostics.Process.Start(url);
            }
        }
        #region
        /// <summary>
        /// components is disposed only on explicit disposal; the base call disposes the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.btn_base = new System.Windows.Forms.Button();
            this.btn_desc = new System.Windows.Forms.Button();
            this.btn_sync = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btn_base
            // 
            this.btn_base.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_base.Location = new System.Drawing.Point(0, 0);
            this.btn_base.Name = "btn_base";
            this.btn_base.Size = new System.Drawing.Size(174, 34);
            this.btn_base.TabIndex = 27;
            this.btn_base.Text = "WEB连接 ";
            this.btn_base.UseVisualStyleBackColor = true;
            this.btn_base.Click += new System.EventHandler(this.btn_base_Click);
            // 
            // btn_desc
            // 
            this.btn_desc.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_desc.Location = new System.Drawing.Point(173, 0);
            this.btn_desc.Name = "btn_desc";
            this.btn_desc.Size = new System.Drawing.Size(174, 34);
            this.btn_desc.TabIndex = 26;
            this.btn_desc.Text = "使用说明";
            this.btn_desc.UseVisualStyleBackColor = true;
            this.btn_desc.Click += new System.EventHandler(this.btn_desc_Click);
            // 
            // btn_sync
            // 
            this.btn_sync.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_sync.Location = new System.Drawing.Point(346, 0);
            this.btn_sync.Name = "btn_sync";
            this.btn_sync.Size = new System.Drawing.Size(174, 34);
            this.btn_sync.TabIndex = 26;
            this.btn_sync.Text = "外部浏览器连接";
            this.btn_sync.UseVisualStyleBackColor = true;
            this.btn_sync.Click += new System.EventHandler(this.btn_sync_Click);
            // 
            // UUMpayTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btn_base);
            this.Controls.Add(this.btn_sync);
            this.Controls.Add(this.btn_desc);
            this.Name = "UpayTab";
            this.Size = new System.Drawing.Size(598, 34);
            this.Load += new System.EventHandler(this.UUMpayTab_Load);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        internal Button btn_base;
        private Button btn_desc;
        private Button btn_sync;
        #endregion
    }
}
