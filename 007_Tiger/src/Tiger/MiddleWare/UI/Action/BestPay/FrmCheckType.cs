/*
 * Dialog that lets the user choose between two payment interface options. On load it asks
 * BestPayHelper for a version string and may preselect the second option. Confirming copies the
 * choice into the public isCheckBest2Pay field and closes the dialog with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.BestPay
{
    public class FrmCheckType : FrmNewBase
    {
        public FrmCheckType()
        {
            InitializeComponent();
        }

        private void btn_enter_Click(object sender, EventArgs e)
        {

            if (rbn_best2pay.Checked)
            {
                isCheckBest2Pay = true;
            }
            else
            {
                isCheckBest2Pay = false;
            }

            // Setting DialogResult closes a modal dialog and returns OK to ShowDialog.
            DialogResult = DialogResult.OK;
        }

        private void FrmCheckType_Load(object sender, System.EventArgs e)
        {
            try
            {
                string version = BestPayHelper.GetVersion();
                // A null version also selects rbn_best2pay, because null differs from the literal;
                // any other non-matching version does the same.
                if (version == null || version.Length > 0)
                    if (version != "3.0.0.0")
                    {
                        rbn_best2pay.Checked = true;
                    }
            }
            catch (Exception ex)
            {
                // On failure the message is shown and the designer default, rbn_bestpay, stays
                // checked.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// True only when rbn_best2pay was checked at confirmation.
        /// </summary>
        public bool isCheckBest2Pay;

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RadioButton rbn_best2pay;
        private System.Windows.Forms.RadioButton rbn_bestpay;
        private System.Windows.Forms.Button btn_enter;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCheckType));
            this.rbn_best2pay = new System.Windows.Forms.RadioButton();
            this.rbn_bestpay = new System.Windows.Forms.RadioButton();
            this.btn_enter = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // rbn_best2pay
            // 
            this.rbn_best2pay.AutoSize = true;
            this.rbn_best2pay.Location = new System.Drawing.Point(221, 123);
            this.rbn_best2pay.Name = "rbn_best2pay";
            this.rbn_best2pay.Size = new System.Drawing.Size(173, 16);
            this.rbn_best2pay.TabIndex = 2;
            this.rbn_best2pay.Text = "二代支付收款接口（新签商户）";
            this.rbn_best2pay.UseVisualStyleBackColor = true;
            // 
            // rbn_bestpay
            // 
            this.rbn_bestpay.AutoSize = true;
            this.rbn_bestpay.Checked = true;
            this.rbn_bestpay.Location = new System.Drawing.Point(221, 90);
            this.rbn_bestpay.Name = "rbn_bestpay";
            this.rbn_bestpay.Size = new System.Drawing.Size(185, 16);
            this.rbn_bestpay.TabIndex = 3;
            this.rbn_bestpay.TabStop = true;
            this.rbn_bestpay.Text = "一代支付收款接口（老商户升级）";
            this.rbn_bestpay.UseVisualStyleBackColor = true;
            // 
            // btn_enter
            // 
            this.btn_enter.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_enter.Location = new System.Drawing.Point(242, 161);
            this.btn_enter.Name = "btn_enter";
            this.btn_enter.Size = new System.Drawing.Size(117, 41);
            this.btn_enter.TabIndex = 46;
            this.btn_enter.Text = "确定";
            this.btn_enter.UseVisualStyleBackColor = true;
            this.btn_enter.Click += new System.EventHandler(this.btn_enter_Click);
            // 
            // FrmCheckType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BtnCloseVisible = true;
            this.BtnHelpVisible = true;
            this.BtnMinVisible = true;
            this.ClientSize = new System.Drawing.Size(607, 304);
            this.Controls.Add(this.btn_enter);
            this.Controls.Add(this.rbn_bestpay);
            this.Controls.Add(this.rbn_best2pay);
            this.Name = "FrmCheckType";
            this.Text = "请选择支付类型";
            this.TsbVisible = true;
            this.Load += new System.EventHandler(this.FrmCheckType_Load);
            this.Controls.SetChildIndex(this.rbn_best2pay, 0);
            this.Controls.SetChildIndex(this.rbn_bestpay, 0);
            this.Controls.SetChildIndex(this.btn_enter, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
