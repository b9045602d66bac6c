using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action
{
    /// <summary>
    /// 功能配置窗口：上方是功能的标签页，下方是标签页按名查找的内容面板
    /// </summary>
    public class FrmOpenOption : FrmNewBase
    {
        /// <summary>
        /// 各标签页查找的内容面板名（标签页类名 → 面板名）
        /// </summary>
        static readonly Dictionary<string, string> PanelNames = new Dictionary<string, string>
        {
            { "Alipay.UAlipayTab", "pan_content" }, { "AlipayScanCodeBuy.UScanCodeBuyTab", "FrmBusinessAll" },
            { "BestPay.UBestPayTab", "pan_center" }, { "DaysumBak.UDaysumBakTab", "plMain" },
            { "Invoice.UBaseTab", "Main" }, { "LQB.ULQBTab", "panel_main" },
            { "MobileAssistant.UMobileAssistantTab", "pnMain" }, { "MoblieApp.MoblieAppTab", "pnl_container" },
            { "NHS.UNHSTab", "panel2" }, { "SupplierQuery.USupplierQueryTab", "panel2" },
            { "PayService.UpayTab", "panel_reg" }, { "Prize.UPrizeTab", "tabControl" },
            { "TigerSelfPay.UTigerSelfPayTab", "pnlMain" }, { "TigerSelfPay.UTigerMobilePayTab", "panelMainContent" },
            { "UMpay.UUMpayTab", "pnl__content" }, { "Wechat.UWechatTab", "panelUserControl" },
            { "WechatScanCodeBuy.UScanCodeBuyTab", "UScanCodeBuyer" }, { "YunPay.UYunPayTab", "panel_Context" },
            { "IntegralPay.UIntegralPayTab", "panel1" }, { "TigerPay.UTigerPayTab", "panel1" },
            { "OkPay.OkPayTab", "content" }, { "OMC.OMCTab", "container" },
        };

        /// <summary>
        /// 加载模块路径
        /// </summary>
        public string Url { get; private set; }

        public FrmOpenOption(Control openTab, string url, string title)
        {
            Url = url;
            Text = title;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(900, 620);
            string key = openTab.GetType().FullName.Replace("Tiger.MiddleWare.UI.Action.", "");
            Panel content = new Panel { Name = PanelNames.ContainsKey(key) ? PanelNames[key] : "content", Dock = DockStyle.Fill, BackColor = Color.White };
            openTab.Dock = DockStyle.Top;
            Controls.Add(openTab);
            Controls.Add(content);
            openTab.BringToFront();
            content.BringToFront();
        }
    }
}
