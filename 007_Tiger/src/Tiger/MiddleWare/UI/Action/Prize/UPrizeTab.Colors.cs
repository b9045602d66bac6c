using System.Drawing;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.Prize
{
    public partial class UPrizeTab
    {
        /// <summary>
        /// 标签页底色
        /// </summary>
        private void SetColor(Control control)
        {
            control.BackColor = Color.White;
        }
    }
}
