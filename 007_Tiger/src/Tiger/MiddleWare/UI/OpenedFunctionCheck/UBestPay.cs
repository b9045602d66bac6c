/*
 * A test panel for BestPay orders: it lets an operator pay, query, reverse and refund an order
 * through a WCF client at a service address they type in. Each button handler first runs
 * ParameterValide on the inputs all actions share: address, terminal number, merchant number and
 * order number. It then copies text box values into the private fields and passes a lambda to the
 * hosting FrmNewBase's CreateThreadByBusiness. The lambda reads those fields, not the text boxes,
 * and shows the call's state plus the whole result serialized to JSON in a message box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tiger.Global;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.UI.ServiceReference1;

namespace Tiger.MiddleWare.UI.OpenedFunctionCheck
{
    public class UBestPay : UserControl
    {
        public UBestPay()
        {
            InitializeComponent();

            // Prefills the address from the system option UBestPayService; if the box is still
            // empty when a button is pressed, ParameterValide stops every action.
            tb_url.Text = GlobalHelper._Global.GetSysOptionValue("UBestPayService", "");

            // Random.Next(0, 999) excludes its upper bound, so the suffix is 0 to 998; for
            // example, the designer text "TEST" becomes "TEST427" for this opening of the panel.
            Random random = new Random();
            tb_sheetNo.Text = tb_sheetNo.Text + random.Next(0, 999);
        }

        #region 客户化接口调用参数

        /// <summary>
        /// 商家订单号
        /// </summary>
        string SheetNo;

        /// <summary>
        /// 商品名称描述
        /// </summary>
        string Subject;

        /// <summary>
        /// 订单总金额，精度2位
        /// </summary>
        decimal Amount;

        /// <summary>
        /// 用户的二维码条码
        /// </summary>
        string BarCode;

        /// <summary>
        /// 商户号
        /// </summary>
        string BranchNo;

        /// <summary>
        /// 商户端机器号
        /// </summary>
        string PosID;

        /// <summary>
        /// 客户端的WebService地址
        /// </summary>
        string ServiceUrl;

        #endregion

        #region 参数检查

        /// <summary>
        /// 参数检查
        /// </summary>
        /// <returns></returns>
        private bool ParameterValide()
        {
            // Checks run in a fixed order and return at the first failure, so only one message is
            // shown. Subject, amount and barcode are not checked here because only payment needs
            // all of them.
            if (string.IsNullOrEmpty(tb_url.Text))
            {
                MessageBox.Show("WebService服务地址未指定！");
                return false;
            }
            if (string.IsNullOrEmpty(tb_posid.Text) || string.IsNullOrEmpty(tb_branchNo.Text))
            {
                MessageBox.Show("商户号或终端号不能为空！");
                return false;
            }
            if (string.IsNullOrEmpty(tb_sheetNo.Text))
            {
                MessageBox.Show("商家订单号不能为空！");
                return false;
            }

            return true;
        }

        #endregion

        /// <summary>
        /// 付款
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_pay_Click(object sender, EventArgs e)
        {
            try
            {
                if (!ParameterValide())
                    return;

                // Inputs required only for payment, on top of the shared ones.
                if (string.IsNullOrEmpty(tb_subject.Text) || string.IsNullOrEmpty(tb_amount.Text) || string.IsNullOrEmpty(tb_useBarCode.Text))
                {
                    MessageBox.Show("商品名称、付款金额或用户条码未设置");
                    return;
                }
                // TryParse writes straight into the Amount field using the current culture, for
                // example "0.01" gives 0.01m; on failure Amount is left at zero, but the handler
                // returns before any call.
                if (!Decimal.TryParse(tb_amount.Text, out Amount))
                {
                    MessageBox.Show("小数类型参数格式有误");
                    return;
                }

                //把所有的输入参数赋值到客户化调用的变量中
                SheetNo = tb_sheetNo.Text;
                Subject = tb_subject.Text;
                BarCode = tb_useBarCode.Text;
                BranchNo = tb_branchNo.Text;

                PosID = tb_posid.Text;
                ServiceUrl = tb_url.Text;

                //等待提示
                FrmNewBase baseF = this.FindForm() as FrmNewBase;
                // The panel must be hosted on a FrmNewBase; otherwise baseF is null, the next line
                // throws, and the catch below reports it.
                baseF.CreateThreadByBusiness((sender1, e1) =>
                {
                    // Apart from the form values, the call also sends the fixed literals 0 and
                    // "test3".
                    W82OrderResult submitResult = WCFClient.GetClient(ServiceUrl).BestPaySubmitOrderAndPay(SheetNo, Subject, Amount, 0, BarCode, "test3", BranchNo, PosID, "");
                    MessageBox.Show(string.Concat("func:BestPay\nstate:", submitResult.State, "\ntrade_no:", submitResult.TradeNO, "\nmessage:", JsonTools.JavaObjectToJson(submitResult)));
                }, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show("BestPay出错：" + ex.ToString());
            }
        }

        /// <summary>
        /// Queries by order number alone, so the amount box is neither parsed nor required.
        /// </summary>
        private void btn_query_Click(object sender, EventArgs e)
        {
            try
            {
                if (!ParameterValide())
                    return;

                //把所有的输入参数赋值到客户化调用的变量中
                ServiceUrl = tb_url.Text;

                //订单号
                SheetNo = tb_sheetNo.Text;

                //等待提示
                FrmNewBase baseF = this.FindForm() as FrmNewBase;
                baseF.CreateThreadByBusiness((sender1, e1) =>
                {
                    W82QueryResult queryResult = WCFClient.GetClient(ServiceUrl).BestPayQueryOrder(SheetNo);
                    MessageBox.Show(string.Concat("func:BestPayQueryOrder\nstate:", queryResult.State, "\ntrade_no:", queryResult.TradeNO, "\nmessage:", JsonTools.JavaObjectToJson(queryResult)));
                }, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show("BestPay出错：" + ex.ToString());
            }
        }

        /// <summary>
        /// Reverses an order by order number and amount; unlike payment, it does not require
        /// subject or barcode.
        /// </summary>
        private void btn_cancelOrder_Click(object sender, EventArgs e)
        {
            try
            {
                if (!ParameterValide())
                    return;
                // Overwrites the Amount shared with the other handlers, so each call sends the
                // amount currently typed, not the one used at payment.
                if (!Decimal.TryParse(tb_amount.Text, out Amount))
                {
                    MessageBox.Show("小数类型参数格式有误");
                    return;
                }

                //把所有的输入参数赋值到客户化调用的变量中
                ServiceUrl = tb_url.Text;

                //订单号
                SheetNo = tb_sheetNo.Text;

                //等待提示
                FrmNewBase baseF = this.FindForm() as FrmNewBase;
                baseF.CreateThreadByBusiness((sender1, e1) =>
                {
                    // BestPayReverseOrder returns the same W82RefundResult type as a refund; only
                    // the state and the JSON dump are shown.
                    W82RefundResult cancelOrderResult = WCFClient.GetClient(ServiceUrl).BestPayReverseOrder(SheetNo, Amount);
                    MessageBox.Show(string.Concat("func:BestPayReverseOrder\nstate:", cancelOrderResult.State, "\nmessage:", JsonTools.JavaObjectToJson(cancelOrderResult)));
                }, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show("BestPay出错：" + ex.ToString());
            }
        }
        /// <summary>
        /// 退款
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_refund_Click(object sender, EventArgs e)
        {
            try
            {
                if (!ParameterValide())
                    return;

                // Refund takes the same inputs as reversal, including a parsed amount, but calls
                // BestPayRefundOrder instead.
                if (!Decimal.TryParse(tb_amount.Text, out Amount))
                {
                    MessageBox.Show("小数类型参数格式有误");
                    return;
                }

                //订单号
                SheetNo = tb_sheetNo.Text;

                //把所有的输入参数赋值到客户化调用的变量中
                ServiceUrl = tb_url.Text;

                //等待提示
                FrmNewBase baseF = this.FindForm() as FrmNewBase;
                baseF.CreateThreadByBusiness((sender1, e1) =>
                {
                    W82RefundResult refundResult = WCFClient.GetClient(ServiceUrl).BestPayRefundOrder(SheetNo, Amount);
                    MessageBox.Show(string.Concat("func:BestPayRefundOrder\nstate:", refundResult.State, "\nmessage:", JsonTools.JavaObjectToJson(refundResult)));
                }, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show("BestPay出错：" + ex.ToString());
            }
        }

        #region 组件设计器生成的代码

        private IContainer components;
        private Label label19;
        private Label label18;
        private TextBox tb_url;
        private Label label17;
        private Label label16;
        private Label label15;
        private Label label14;
        private Label label13;
        private Label label12;
        private Label label9;
        private Label label8;
        private Label label7;
        private TextBox tb_sheetNo;
        private Label label6;
        private Label label5;
        private Label label1;
        private Label label10;
        private Label label11;
        private TextBox tb_posid;
        private TextBox tb_branchNo;
        private Button btn_refund;
        private Button btn_cancelOrder;
        private Button btn_query;
        private Button btn_pay;
        private TextBox tb_useBarCode;
        private Label label4;
        private TextBox tb_amount;
        private Label label3;
        private TextBox tb_subject;
        private Label label2;
        private Label label20;

        /// <summary>
        /// Disposes the component container only on an explicit Dispose, not from a finalizer, then
        /// lets the base class release the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout. Merchant and terminal boxes accept two characters and default
        /// to "01", the amount defaults to "0.01", and the order number starts as "TEST" before the
        /// constructor adds its suffix. Each of the four buttons is wired here to its click
        /// handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.label19 = new Label();
            this.label18 = new Label();
            this.tb_url = new TextBox();
            this.label17 = new Label();
            this.label16 = new Label();
            this.label15 = new Label();
            this.label14 = new Label();
            this.label13 = new Label();
            this.label12 = new Label();
            this.label9 = new Label();
            this.label8 = new Label();
            this.label7 = new Label();
            this.tb_sheetNo = new TextBox();
            this.label6 = new Label();
            this.label5 = new Label();
            this.label1 = new Label();
            this.label10 = new Label();
            this.label11 = new Label();
            this.tb_posid = new TextBox();
            this.tb_branchNo = new TextBox();
            this.btn_refund = new Button();
            this.btn_cancelOrder = new Button();
            this.btn_query = new Button();
            this.btn_pay = new Button();
            this.tb_useBarCode = new TextBox();
            this.label4 = new Label();
            this.tb_amount = new TextBox();
            this.label3 = new Label();
            this.tb_subject = new TextBox();
            this.label2 = new Label();
            this.label20 = new Label();
            this.SuspendLayout();
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.ForeColor = Color.Red;
            this.label19.Location = new Point(436, 19);
            this.label19.Name = "label19";
            this.label19.Size = new Size(89, 12);
            this.label19.TabIndex = 103;
            this.label19.Text = "*必填";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new Point(79, 19);
            this.label18.Name = "label18";
            this.label18.Size = new Size(107, 12);
            this.label18.TabIndex = 102;
            this.label18.Text = "WebService地址：";
            // 
            // tb_url
            // 
            this.tb_url.Location = new Point(187, 16);
            this.tb_url.MaxLength = 100;
            this.tb_url.Name = "tb_url";
            this.tb_url.Size = new Size(243, 21);
            this.tb_url.TabIndex = 101;
            // 
            // label17
            // 
            this.label17.ForeColor = Color.Red;
            this.label17.Location = new Point(436, 181);
            this.label17.Name = "label17";
            this.label17.Size = new Size(89, 37);
            this.label17.TabIndex = 100;
            this.label17.Text = "*必填";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.ForeColor = Color.Red;
            this.label16.Location = new Point(436, 181);
            this.label16.Name = "label16";
            this.label16.Size = new Size(0, 12);
            this.label16.TabIndex = 99;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.ForeColor = Color.Red;
            this.label15.Location = new Point(436, 154);
            this.label15.Name = "label15";
            this.label15.Size = new Size(47, 12);
            this.label15.TabIndex = 98;
            this.label15.Text = "*必填";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.ForeColor = Color.Red;
            this.label14.Location = new Point(436, 127);
            this.label14.Name = "label14";
            this.label14.Size = new Size(83, 12);
            this.label14.TabIndex = 97;
            this.label14.Text = "*必填";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.ForeColor = Color.Red;
            this.label13.Location = new Point(436, 100);
            this.label13.Name = "label13";
            this.label13.Size = new Size(89, 12);
            this.label13.TabIndex = 96;
            this.label13.Text = "*必填";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.ForeColor = Color.Red;
            this.label12.Location = new Point(436, 73);
            this.label12.Name = "label12";
            this.label12.Size = new Size(89, 12);
            this.label12.TabIndex = 95;
            this.label12.Text = "*必填";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.ForeColor = Color.Red;
            this.label9.Location = new Point(436, 46);
            this.label9.Name = "label9";
            this.label9.Size = new Size(77, 12);
            this.label9.TabIndex = 94;
            this.label9.Text = "*必填";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ForeColor = Color.Red;
            this.label8.Location = new Point(100, 326);
            this.label8.Name = "label8";
            this.label8.Size = new Size(305, 12);
            this.label8.TabIndex = 93;
            this.label8.Text = "退款：按商家订单号和金额退款";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ForeColor = Color.Red;
            this.label7.Location = new Point(100, 303);
            this.label7.Name = "label7";
            this.label7.Size = new Size(281, 12);
            this.label7.TabIndex = 92;
            this.label7.Text = "撤销：按商家订单号和金额撤销订单";
            // 
            // tb_sheetNo
            // 
            this.tb_sheetNo.Location = new Point(187, 97);
            this.tb_sheetNo.MaxLength = 20;
            this.tb_sheetNo.Name = "tb_sheetNo";
            this.tb_sheetNo.Size = new Size(243, 21);
            this.tb_sheetNo.TabIndex = 91;
            this.tb_sheetNo.Text = "TEST";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(128, 100);
            this.label6.Name = "label6";
            this.label6.Size = new Size(59, 12);
            this.label6.TabIndex = 90;
            this.label6.Text = "订单号：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = Color.Red;
            this.label5.Location = new Point(100, 280);
            this.label5.Name = "label5";
            this.label5.Size = new Size(245, 12);
            this.label5.TabIndex = 89;
            this.label5.Text = "查询：按商家订单号查询订单状态";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = Color.Red;
            this.label1.Location = new Point(100, 256);
            this.label1.Name = "label1";
            this.label1.Size = new Size(425, 12);
            this.label1.TabIndex = 88;
            this.label1.Text = "付款：使用用户付款码提交订单并付款";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new Point(116, 73);
            this.label10.Name = "label10";
            this.label10.Size = new Size(71, 12);
            this.label10.TabIndex = 87;
            this.label10.Text = "终端号：";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new Point(128, 46);
            this.label11.Name = "label11";
            this.label11.Size = new Size(59, 12);
            this.label11.TabIndex = 86;
            this.label11.Text = "商户号：";
            // 
            // tb_posid
            // 
            this.tb_posid.Location = new Point(187, 70);
            this.tb_posid.MaxLength = 2;
            this.tb_posid.Name = "tb_posid";
            this.tb_posid.Size = new Size(243, 21);
            this.tb_posid.TabIndex = 85;
            this.tb_posid.Text = "01";
            // 
            // tb_branchNo
            // 
            this.tb_branchNo.Location = new Point(187, 43);
            this.tb_branchNo.MaxLength = 2;
            this.tb_branchNo.Name = "tb_branchNo";
            this.tb_branchNo.Size = new Size(243, 21);
            this.tb_branchNo.TabIndex = 84;
            this.tb_branchNo.Text = "01";
            // 
            // btn_refund
            // 
            this.btn_refund.Location = new Point(407, 218);
            this.btn_refund.Name = "btn_refund";
            this.btn_refund.Size = new Size(106, 23);
            this.btn_refund.TabIndex = 83;
            this.btn_refund.Text = "退款";
            this.btn_refund.UseVisualStyleBackColor = true;
            this.btn_refund.Click += new EventHandler(this.btn_refund_Click);
            // 
            // btn_cancelOrder
            // 
            this.btn_cancelOrder.Location = new Point(299, 218);
            this.btn_cancelOrder.Name = "btn_cancelOrder";
            this.btn_cancelOrder.Size = new Size(106, 23);
            this.btn_cancelOrder.TabIndex = 82;
            this.btn_cancelOrder.Text = "撤销";
            this.btn_cancelOrder.UseVisualStyleBackColor = true;
            this.btn_cancelOrder.Click += new EventHandler(this.btn_cancelOrder_Click);
            // 
            // btn_query
            // 
            this.btn_query.Location = new Point(189, 218);
            this.btn_query.Name = "btn_query";
            this.btn_query.Size = new Size(106, 23);
            this.btn_query.TabIndex = 81;
            this.btn_query.Text = "查询";
            this.btn_query.UseVisualStyleBackColor = true;
            this.btn_query.Click += new EventHandler(this.btn_query_Click);
            // 
            // btn_pay
            // 
            this.btn_pay.Location = new Point(81, 218);
            this.btn_pay.Name = "btn_pay";
            this.btn_pay.Size = new Size(106, 23);
            this.btn_pay.TabIndex = 80;
            this.btn_pay.Text = "付款";
            this.btn_pay.UseVisualStyleBackColor = true;
            this.btn_pay.Click += new EventHandler(this.btn_pay_Click);
            // 
            // tb_useBarCode
            // 
            this.tb_useBarCode.Location = new Point(187, 178);
            this.tb_useBarCode.MaxLength = 30;
            this.tb_useBarCode.Name = "tb_useBarCode";
            this.tb_useBarCode.Size = new Size(243, 21);
            this.tb_useBarCode.TabIndex = 79;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(128, 181);
            this.label4.Name = "label4";
            this.label4.Size = new Size(59, 12);
            this.label4.TabIndex = 78;
            this.label4.Text = "用户条码：";
            // 
            // tb_amount
            // 
            this.tb_amount.Location = new Point(187, 151);
            this.tb_amount.MaxLength = 10;
            this.tb_amount.Name = "tb_amount";
            this.tb_amount.Size = new Size(243, 21);
            this.tb_amount.TabIndex = 77;
            this.tb_amount.Text = "0.01";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(128, 154);
            this.label3.Name = "label3";
            this.label3.Size = new Size(59, 12);
            this.label3.TabIndex = 76;
            this.label3.Text = "付款金额：";
            // 
            // tb_subject
            // 
            this.tb_subject.Location = new Point(187, 124);
            this.tb_subject.Name = "tb_subject";
            this.tb_subject.Size = new Size(243, 21);
            this.tb_subject.TabIndex = 75;
            this.tb_subject.Text = "测试商品";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(128, 127);
            this.label2.Name = "label2";
            this.label2.Size = new Size(59, 12);
            this.label2.TabIndex = 74;
            this.label2.Text = "商品名称：";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.ForeColor = Color.Red;
            this.label20.Location = new Point(100, 348);
            this.label20.Name = "label20";
            this.label20.Size = new Size(371, 12);
            this.label20.TabIndex = 105;
            this.label20.Text = "订单号末尾的随机数在每次打开界面时重新生成";
            // 
            // UBestPay
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.label20);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.tb_url);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.tb_sheetNo);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.tb_posid);
            this.Controls.Add(this.tb_branchNo);
            this.Controls.Add(this.btn_refund);
            this.Controls.Add(this.btn_cancelOrder);
            this.Controls.Add(this.btn_query);
            this.Controls.Add(this.btn_pay);
            this.Controls.Add(this.tb_useBarCode);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tb_amount);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tb_subject);
            this.Controls.Add(this.label2);
            this.Name = "UBestPay";
            this.Size = new Size(609, 371);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
