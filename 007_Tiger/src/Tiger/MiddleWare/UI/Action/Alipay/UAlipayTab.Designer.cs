#pragma warning disable 1591

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    partial class UAlipayTab
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btn_desc = new System.Windows.Forms.Button();
            this.btn_base = new System.Windows.Forms.Button();
            this.btn_quryShop = new System.Windows.Forms.Button();
            this.btn_new_base_Click = new System.Windows.Forms.Button();
            this.pan_koubei = new System.Windows.Forms.Panel();
            this.btn_fq_seller2 = new System.Windows.Forms.Button();
            this.pan_alipay = new System.Windows.Forms.Panel();
            this.btn_fq_seller = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.pan_koubei.SuspendLayout();
            this.pan_alipay.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_desc
            // 
            this.btn_desc.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_desc.Location = new System.Drawing.Point(520, 0);
            this.btn_desc.Name = "btn_desc";
            this.btn_desc.Size = new System.Drawing.Size(174, 34);
            this.btn_desc.TabIndex = 1;
            this.btn_desc.Text = "口碑基本接口";
            this.btn_desc.UseVisualStyleBackColor = true;
            this.btn_desc.Click += new System.EventHandler(this.btn_desc_Click);
            // 
            // btn_base
            // 
            this.btn_base.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_base.Location = new System.Drawing.Point(0, 0);
            this.btn_base.Name = "btn_base";
            this.btn_base.Size = new System.Drawing.Size(174, 34);
            this.btn_base.TabIndex = 19;
            this.btn_base.Text = "基本设置";
            this.btn_base.UseVisualStyleBackColor = true;
            this.btn_base.Click += new System.EventHandler(this.btn_base_Click);
            // 
            // btn_quryShop
            // 
            this.btn_quryShop.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_quryShop.Location = new System.Drawing.Point(173, 0);
            this.btn_quryShop.Name = "btn_quryShop";
            this.btn_quryShop.Size = new System.Drawing.Size(174, 34);
            this.btn_quryShop.TabIndex = 24;
            this.btn_quryShop.Text = "查询门店";
            this.btn_quryShop.UseVisualStyleBackColor = true;
            this.btn_quryShop.Click += new System.EventHandler(this.btn_quryShop_Click);
            // 
            // btn_new_base_Click
            // 
            this.btn_new_base_Click.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_new_base_Click.Location = new System.Drawing.Point(0, 0);
            this.btn_new_base_Click.Name = "btn_new_base_Click";
            this.btn_new_base_Click.Size = new System.Drawing.Size(174, 34);
            this.btn_new_base_Click.TabIndex = 29;
            this.btn_new_base_Click.Text = "基本设置";
            this.btn_new_base_Click.UseVisualStyleBackColor = true;
            this.btn_new_base_Click.Click += new System.EventHandler(this.btn_new_base_Click_Click);
            // 
            // pan_koubei
            // 
            this.pan_koubei.Controls.Add(this.btn_fq_seller2);
            this.pan_koubei.Controls.Add(this.btn_desc);
            this.pan_koubei.Controls.Add(this.btn_base);
            this.pan_koubei.Controls.Add(this.btn_quryShop);
            this.pan_koubei.Location = new System.Drawing.Point(0, 0);
            this.pan_koubei.Name = "pan_koubei";
            this.pan_koubei.Size = new System.Drawing.Size(695, 34);
            this.pan_koubei.TabIndex = 28;
            // 
            // btn_fq_seller2
            // 
            this.btn_fq_seller2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_fq_seller2.Location = new System.Drawing.Point(346, 0);
            this.btn_fq_seller2.Name = "btn_fq_seller2";
            this.btn_fq_seller2.Size = new System.Drawing.Size(174, 34);
            this.btn_fq_seller2.TabIndex = 29;
            this.btn_fq_seller2.Text = "花呗集市商家";
            this.btn_fq_seller2.UseVisualStyleBackColor = true;
            this.btn_fq_seller2.Click += new System.EventHandler(this.btn_fq_seller_Click);
            // 
            // pan_alipay
            // 
            this.pan_alipay.Controls.Add(this.btn_fq_seller);
            this.pan_alipay.Controls.Add(this.button1);
            this.pan_alipay.Controls.Add(this.btn_new_base_Click);
            this.pan_alipay.Location = new System.Drawing.Point(701, 0);
            this.pan_alipay.Name = "pan_alipay";
            this.pan_alipay.Size = new System.Drawing.Size(531, 34);
            this.pan_alipay.TabIndex = 29;
            // 
            // btn_fq_seller
            // 
            this.btn_fq_seller.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_fq_seller.Location = new System.Drawing.Point(173, 0);
            this.btn_fq_seller.Name = "btn_fq_seller";
            this.btn_fq_seller.Size = new System.Drawing.Size(174, 34);
            this.btn_fq_seller.TabIndex = 28;
            this.btn_fq_seller.Text = "花呗集市商家";
            this.btn_fq_seller.UseVisualStyleBackColor = true;
            this.btn_fq_seller.Click += new System.EventHandler(this.btn_fq_seller_Click);
            // 
            // button1
            // 
            this.button1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.button1.Location = new System.Drawing.Point(352, 0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(174, 34);
            this.button1.TabIndex = 28;
            this.button1.Text = "口碑基本接口";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // UAlipayTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pan_alipay);
            this.Controls.Add(this.pan_koubei);
            this.Name = "UAlipayTab";
            this.Size = new System.Drawing.Size(1236, 34);
            this.Load += new System.EventHandler(this.UAlipayTab_Load);
            this.pan_koubei.ResumeLayout(false);
            this.pan_alipay.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btn_desc;
        private System.Windows.Forms.Button btn_base;
        private System.Windows.Forms.Button btn_quryShop;
        private System.Windows.Forms.Button btn_new_base_Click;
        private System.Windows.Forms.Panel pan_koubei;
        private System.Windows.Forms.Panel pan_alipay;
        private System.Windows.Forms.Button btn_fq_seller;
        private System.Windows.Forms.Button btn_fq_seller2;
        private System.Windows.Forms.Button button1;



    }
}
#pragma warning restore 1591
