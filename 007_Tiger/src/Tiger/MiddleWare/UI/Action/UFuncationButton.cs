/*
 * A WinForms user control that presents one optional feature as a bordered panel with a title, a
 * remark, a status label and open, close and test buttons. Assigning the feature type picks a
 * matching handler object, built with the type's name as its title, and asks it whether the
 * feature is already on. Open and close clicks go to that handler; on success they flip the shown
 * state and set the hosting form's DialogResult to OK. The on/off state exists only as the status
 * label's text, which also decides whether the close and test buttons are enabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.MiddleWare.UI.Action.YunPay;
using Tiger.MiddleWare.UI.Action.UMpay;
using Tiger.MiddleWare.UI.Action.Wechat;
using Tiger.MiddleWare.UI.Action.WechatScanCodeBuy;
using Tiger.MiddleWare.UI.Action.Alipay;
using Tiger.MiddleWare.UI.Action.OMC;
using Tiger.MiddleWare.UI.Action.TigerSelfPay;
using Tiger.MiddleWare.UI.Action.LQB;
using Tiger.MiddleWare.UI.Action.Invoice;
using Tiger.MiddleWare.UI.Action.BestPay;
using Tiger.MiddleWare.UI.Action.IntegralPay;
using Tiger.MiddleWare.UI.Action.NHS;
using Tiger.MiddleWare.UI.Action.AlipayScanCodeBuy;
using Tiger.MiddleWare.UI.Action.MoblieApp;
using Tiger.MiddleWare.UI.Action.Prize;
using Tiger.MiddleWare.UI.Action.MobileAssistant;
using Tiger.MiddleWare.UI.Action.TigerPay;
using Tiger.MiddleWare.UI.Action.OkPay;
using Tiger.MiddleWare.UI.Action.DaysumBak;
using Tiger.MiddleWare.UI.Action.SupplierQuery;
using Tiger.MiddleWare.UI.OpenedFunctionCheck;

namespace Tiger.MiddleWare.UI.Action
{
    public partial class UFuncationButton : UserControl
    {
        /// <summary>
        /// 返回消息
        /// </summary>
        string Message;
        /// <summary>
        /// 功能句柄
        /// </summary>
        IFunction FuncationHandler;
        /// <summary>
        /// 功能类型
        /// </summary>
        OpenToolType functionType;

        /// <summary>
        /// Starts in the "on" state with both extra buttons visible, so the status label's designer
        /// placeholder text is replaced before the control is first shown.
        /// </summary>
        public UFuncationButton()
        {
            InitializeComponent();
            FunctionState = true;
            CloseButtonVisible = true;
            TestButtonVisible = true;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="closeButtonVisible"></param>
        /// <param name="testButtonVisible"></param>
        public void Init(bool closeButtonVisible, bool testButtonVisible)
        {
            // Only visibility changes here; whether the close and test buttons are enabled is
            // still governed by FunctionState.
            CloseButtonVisible = closeButtonVisible;
            TestButtonVisible = testButtonVisible;
        }

        /// <summary>
        /// Setting this replaces the handler, so setting it again, directly or through
        /// OpenToolType, builds a fresh handler and re-reads the state.
        /// </summary>
        [Description("功能类型")]
        public OpenToolType FunctionType
        {
            get { return functionType; }
            set
            {
                functionType = value;
                // The title becomes the enum member name, and that same text is what each handler
                // receives and what the test window is given.
                lb_title.Text = value.ToString();

                // Each type maps to exactly one handler class; the two scan-code-buy types and the
                // invoice type share class names with other namespaces and are written out in
                // full.
                switch (functionType)
                {
                    case OpenToolType.YunPayment:
                        FuncationHandler = new YunPayFunction(lb_title.Text);
                        break;
                    case OpenToolType.UmPay:
                        FuncationHandler = new UMpayFunction(lb_title.Text);
                        break;
                    case OpenToolType.Wechat:
                        FuncationHandler = new WechatFunction(lb_title.Text);
                        break;
                    case OpenToolType.Alipay:
                        FuncationHandler = new AlipayFunction(lb_title.Text);
                        break;
                    case OpenToolType.OnlyMicro:
                        FuncationHandler = new OMCFunction(lb_title.Text);
                        break;
                    case OpenToolType.TigerWebOrder:
                        FuncationHandler = new TigerSelfPayFunction(lb_title.Text);
                        break;
                    case OpenToolType.TigerMobilePay:
                        FuncationHandler = new TigerMobilePayFunction(lb_title.Text);
                        break;
                    case OpenToolType.TigerMobileAssistant:
                        FuncationHandler = new MobileAssistantFunction(lb_title.Text);
                        break;
                    case OpenToolType.LQB:
                        FuncationHandler = new LQBFunction(lb_title.Text);
                        break;
                    case OpenToolType.Invoice:
                        FuncationHandler = new Tiger.MiddleWare.UI.Action.Invoice.BaseFunction(lb_title.Text);
                        break;
                    case OpenToolType.BestPay:
                        FuncationHandler = new BestFunction(lb_title.Text);
                        break;
                    case OpenToolType.IntegralPay:
                        FuncationHandler = new IntegralPayFunction(lb_title.Text);
                        break;
                    case OpenToolType.NHSPay:
                        FuncationHandler = new NHSFunction(lb_title.Text);
                        break;
                    case OpenToolType.WechatScanCodeBuy:
                        FuncationHandler = new Tiger.MiddleWare.UI.Action.WechatScanCodeBuy.ScanCodeBuyFunction(lb_title.Text);
                        break;
                    case OpenToolType.AlipayScanCodeBuy:
                        FuncationHandler = new Tiger.MiddleWare.UI.Action.AlipayScanCodeBuy.ScanCodeBuyFunction(lb_title.Text);
                        break;
                    case OpenToolType.MobileApp:
                        FuncationHandler = new MoblieAppFunction(lb_title.Text);
                        break;
                    case OpenToolType.Prize:
                        FuncationHandler = new PrizeFunction(lb_title.Text);
                        break;
                    case OpenToolType.TigerPay:
                        FuncationHandler = new TigerPayFunction(lb_title.Text);
                        break;
                    case OpenToolType.OkPay:
                        FuncationHandler = new OkPayFunction(lb_title.Text);
                        break;
                    case OpenToolType.DaysumBak:
                        FuncationHandler = new DaysumBakFunction(lb_title.Text);
                        break;
                    case OpenToolType.SupplierQuery:
                        FuncationHandler = new SupplierQueryFunction(lb_title.Text);
                        break;
                    // An unlisted type leaves FuncationHandler as it was before this assignment.
                    default:
                        break;
                }

                //设置功能开启状态
                FunctionState = FuncationHandler.CheckFunctionState();
            }
        }

        /// <summary>
        /// 功能类型（设置窗口设计器用的名字）
        /// </summary>
        public OpenToolType OpenToolType
        {
            // Alias for FunctionType under the name the settings window uses; setting it runs the
            // full handler selection.
            get { return FunctionType; }
            set { FunctionType = value; }
        }

        /// <summary>
        /// 功能开启状态（设置窗口设计器用的名字）
        /// </summary>
        public bool Checked
        {
            // Alias for FunctionState; setting it only changes the label and button states and
            // does not call the handler.
            get { return FunctionState; }
            set { FunctionState = value; }
        }

        /// <summary>
        /// 功能描述（设置窗口设计器用的名字）
        /// </summary>
        public string Description
        {
            get { return FunctionRemark; }
            set { FunctionRemark = value; }
        }

        /// <summary>
        /// 是否提供关闭、测试按钮
        /// </summary>
        public bool IsOn
        {
            // Reads true only when both buttons are visible; setting it makes both visible or both
            // hidden, e.g. false hides close and test together.
            get { return CloseButtonVisible && TestButtonVisible; }
            set { Init(value, value); }
        }

        /// <summary>
        /// 功能标题
        /// </summary>
        public string Title
        {
            // Read-only; until FunctionType is set this is the designer's default title text.
            get { return lb_title.Text; }
        }

        /// <summary>
        /// 功能开启状态
        /// </summary>
        [Description("功能开启状态")]
        bool FunctionState
        {
            // The state is derived from the label text, so any text other than "已开启" reads as off.
            get { return lb_state.Text == "已开启"; }
            set
            {
                // Turning the state off disables the close and test buttons; turning it on
                // enables them again.
                if (value == false)
                {
                    btn_close.Enabled = false;
                    btn_test.Enabled = false;
                    lb_state.Text = "已关闭";
                }
                else
                {
                    btn_close.Enabled = true;
                    btn_test.Enabled = true;
                    lb_state.Text = "已开启";
                }
            }
        }

        /// <summary>
        /// 功能描述与状态
        /// </summary>
        [Description("功能描述与状态")]
        public string FunctionRemark
        {
            // Stored only in the remark label, so the value and what is displayed cannot differ.
            get { return lb_remark.Text; }
            set { lb_remark.Text = value; }
        }

        /// <summary>
        /// 是否显示关闭按钮
        /// </summary>
        [Description("是否显示关闭按钮")]
        public bool CloseButtonVisible
        {
            get { return this.btn_close.Visible; }
            set { btn_close.Visible = value; }
        }

        /// <summary>
        /// 是否显示测试按钮
        /// </summary>
        [Description("是否显示测试按钮")]
        public bool TestButtonVisible
        {
            get { return this.btn_test.Visible; }
            set { btn_test.Visible = value; }
        }

        /// <summary>
        /// 打开处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_open_Click(object sender, EventArgs e)
        {
            // Guards clicks made before a handler has been assigned.
            if (FuncationHandler == null)
            {
                MessageBox.Show("没找到对应实体");
                return;
            }

            //打开处理
            if (FuncationHandler.OpenFunction(ref Message) == true)
            {
                // On a form shown with ShowDialog, setting DialogResult closes it, so a successful
                // open ends the hosting dialog and reports OK to its caller.
                this.FindForm().DialogResult = System.Windows.Forms.DialogResult.OK;
                FunctionState = true;
            }

            // Message is a field passed by ref to the handler, so whatever text it holds after the
            // call is shown whether or not opening succeeded.
            if (string.IsNullOrEmpty(Message) == false)
            {
                MessageBox.Show(Message);
            }
        }

        /// <summary>
        /// 关闭处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_close_Click(object sender, EventArgs e)
        {
            //关闭处理
            if (FuncationHandler == null)
            {
                MessageBox.Show("没找到对应实体");
                return;
            }

            //关闭处理
            if (FuncationHandler.CloseFunction(ref Message) == true)
            {
                // Switching off here also disables the close and test buttons before the hosting
                // form's DialogResult is set.
                FunctionState = false;
                this.FindForm().DialogResult = System.Windows.Forms.DialogResult.OK;
            }

            // The same Message field is shared with the open handler and is not cleared before
            // CloseFunction is called.
            if (string.IsNullOrEmpty(Message) == false)
            {
                MessageBox.Show(Message);
            }
        }

        /// <summary>
        /// 测试按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_test_Click(object sender, EventArgs e)
        {
            // Runs modally with the feature type and title; the button is only enabled while the
            // state reads as on.
            FrmFunctionTest frm = new FrmFunctionTest(functionType, lb_title.Text);
            frm.ShowDialog();
        }

        /// <summary>
        /// 画分隔线
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UFuncationButton_Paint(object sender, PaintEventArgs e)
        {
            Pen pen = new Pen(new SolidBrush(Color.FromArgb(172, 172, 172)));
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            // Draws a one-pixel gray frame around the control; the bottom and right lines use
            // Height - 1 and Width - 1 because pixels run from 0 to size minus one, e.g. a
            // 150-pixel-wide control has its right edge at x = 149.
            e.Graphics.DrawLine(pen, 0, 0, this.Width, 0);
            e.Graphics.DrawLine(pen, 0, 0, 0, this.Height);
            e.Graphics.DrawLine(pen, 0, this.Height - 1, this.Width, this.Height - 1);
            e.Graphics.DrawLine(pen, this.Width - 1, 0, this.Width - 1, 0 - 1 + this.Height);

        }
    }
}
