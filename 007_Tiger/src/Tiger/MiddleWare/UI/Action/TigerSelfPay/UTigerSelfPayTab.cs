/*
 * Serves as a strip of buttons that swaps settings pages inside the host form's panel named
 * "pnlMain". Each handler builds a page with a fixed name and passes it to CheckControl, which
 * shows the panel child with that name, hides and undocks every other child, and adds the page
 * only if no child has that name yet. On load the base settings page is shown.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using Tiger.Utility;
using Tiger.MiddleWare.Models;
using System.ServiceModel;
using Tiger.MiddleWare.Business;
using TigerData.Client.Model;
using System.IO.Compression;
using Aop.Api;
using Aop.Api.Request;

namespace Tiger.MiddleWare.UI.Action.TigerSelfPay {
    public partial class UTigerSelfPayTab : UserControl {

        public UTigerSelfPayTab() {
            InitializeComponent();
        }

        #region MyRegion
        private void btn_base_Click(object sender, EventArgs e) {
            string blanckName = "pnlbase";
            UBagsSet w = new UBagsSet();
            w.Name = "pnlbase";
            w.Dock = DockStyle.Fill;
            this.CheckControl(blanckName, w);
        }

        /// <summary>
        /// Returns the matching existing child, or null when the form lacks "pnlMain" or the page
        /// was just added; a new page passed in is dropped if a same-named child exists.
        /// </summary>
        private Control CheckControl(string name,Control uControl ) {
            Control resultControl = null;
            string panelName = "pnlMain";
            // ContainsKey checks only the form's direct children, while Find below searches
            // recursively.
            if (!this.FindForm().Controls.ContainsKey(panelName)) {
                return resultControl;
            }
            Panel panel= (Panel)this.FindForm().Controls.Find(panelName, true).First();
            foreach (Control item in panel.Controls) {
                if (item.Name.Equals(name)) {
                    item.Dock = DockStyle.Fill;
                    item.Visible = true;
                    resultControl = item;
                    continue;
                }
                item.Dock = DockStyle.None;
                item.Visible = false;
            }
            // Callers set Dock to Fill beforehand, so an added page fills the panel.
            if (!panel.Controls.ContainsKey(name)) {
                panel.Controls.Add(uControl);
            }

            return resultControl;
        }

        private void btn_desc_Click(object sender, EventArgs e) {
            // Passing null adds nothing; the URL is set only if "pnlbase" already exists and is a
            // WebBrowser.
            WebBrowser uBanner = this.CheckControl("pnlbase",null) as WebBrowser;
            if (uBanner != null) {
                uBanner.Url = new Uri("http://description.lannedor.cn/manual.html?" + Guid.NewGuid());
            }
           
        }

        private void btn_selfposSet_Click(object sender, EventArgs e) {
            string blanckName = "UBaseSet";
            UBaseSet w = new UBaseSet();
            w.Name = "UBaseSet";
            w.Dock = DockStyle.Fill;
            this.CheckControl(blanckName, w);
        }

        private void btn_vip_init_Click(object sender, EventArgs e) {
            string blanckName = "UVipInitSet";
            UVipInitSet w = new UVipInitSet();
            w.Name = "UVipInitSet";
            w.Dock = DockStyle.Fill;
            this.CheckControl(blanckName, w);
        }

        private void btn_mobile_desc_Click(object sender, EventArgs e) {
            Control uBanner = this.CheckControl("pnlbase",null);
            if (uBanner != null) {
                (uBanner as WebBrowser).Url = new Uri("http://mobi-description.lannedor.cn/manual.html?" + Guid.NewGuid());
            }
        }

        private void UTigerSelfPayTab_Load(object sender, EventArgs e) {
            // Shows the base settings page by default.
            btn_base_Click(null, null);
        }

        private void btn_banner_Click(object sender, EventArgs e)
        {
            string blanckName = "UBanner";
            UBanner w = new UBanner();
            // Name must equal the key passed to CheckControl, or every click adds another copy.
            w.Name = blanckName;
            w.Dock = DockStyle.Fill;
            this.CheckControl(blanckName, w);
        }

        #endregion
    }
}
