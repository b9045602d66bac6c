using System.Collections.Generic;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    /// <summary>
    /// 门店查询页：翻页状态、状态栏提示、编辑开关
    /// </summary>
    public partial class UQueryShop
    {
        private const int PAGE_STEP = 10;

        private int pagenum;

        private BtnState pagebtnState = BtnState.NORMAL;

        private List<ErrorInfoSTKoubeiMerchantBaseInfoQueryResponse> errList = new List<ErrorInfoSTKoubeiMerchantBaseInfoQueryResponse>();

        /// <summary>
        /// 正在编辑的门店号
        /// </summary>
        private readonly HiddenValue h_store_id = new HiddenValue();

        private readonly ShopValueHelper helper = new ShopValueHelper();

        private void ShowPageinfo(int index)
        {
            lb_pageinfo.Text = string.Format("第{0}页，共{1}条", index + 1, listView1.Items.Count);
        }

        private void StatusStrip(string message)
        {
            MessageBox.Show(message, "提示");
        }

        /// <summary>
        /// 门店资料输入框只读与否
        /// </summary>
        private void Editabled(bool readOnly)
        {
            foreach (Control c in groupBox1.Controls)
            {
                if (c is TextBoxBase)
                {
                    ((TextBoxBase)c).ReadOnly = readOnly;
                }
            }
            foreach (Control c in groupBox3.Controls)
            {
                if (c is TextBoxBase)
                {
                    ((TextBoxBase)c).ReadOnly = readOnly;
                }
            }
        }

        private class HiddenValue
        {
            public string Value { get; set; }
        }

        /// <summary>
        /// 停车位：勾选与“有/无”文字互转
        /// </summary>
        private class ShopValueHelper
        {
            public bool chk_parking(string parking)
            {
                return parking != "无" && parking != "F" && parking != "0";
            }

            public string convert_chk(bool check)
            {
                return check ? "有" : "无";
            }

            public string text_chk(string parking, string text)
            {
                return parking == "无" || string.IsNullOrEmpty(text) ? parking : text;
            }
        }
    }
}
