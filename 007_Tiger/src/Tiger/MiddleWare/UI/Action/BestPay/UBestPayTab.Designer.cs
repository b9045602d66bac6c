namespace Tiger.MiddleWare.UI.Action.BestPay
{
    partial class UBestPayTab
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
            this.btn_base = new System.Windows.Forms.Button();
            this.btn_desc = new System.Windows.Forms.Button();
            this.pan_best1 = new System.Windows.Forms.Panel();
            this.pan_best2 = new System.Windows.Forms.Panel();
            this.btn_best2 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.pan_best1.SuspendLayout();
            this.pan_best2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_base
            // 
            this.btn_base.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_base.Location = new System.Drawing.Point(0, 0);
            this.btn_base.Name = "btn_base";
            this.btn_base.Size = new System.Drawing.Size(174, 34);
            this.btn_base.TabIndex = 27;
            this.btn_base.Text = "{功能设置}";
            this.btn_base.UseVisualStyleBackColor = true;
            this.btn_base.Click += new System.EventHandler(this.btn_base_Click);
            // 
            // btn_desc
            // 
            this.btn_desc.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_desc.Location = new System.Drawing.Point(174, 0);
            this.btn_desc.Name = "btn_desc";
            this.btn_desc.Size = new System.Drawing.Size(174, 34);
            this.btn_desc.TabIndex = 26;
            this.btn_desc.Text = "{说明}";
            this.btn_desc.UseVisualStyleBackColor = true;
            this.btn_desc.Click += new System.EventHandler(this.btn_desc_Click);
            // 
            // pan_best1
            // 
            this.pan_best1.Controls.Add(this.btn_base);
            this.pan_best1.Controls.Add(this.btn_desc);
            this.pan_best1.Location = new System.Drawing.Point(0, 0);
            this.pan_best1.Name = "pan_best1";
            this.pan_best1.Size = new System.Drawing.Size(390, 34);
            this.pan_best1.TabIndex = 28;
            // 
            // pan_best2
            // 
            this.pan_best2.Controls.Add(this.btn_best2);
            this.pan_best2.Controls.Add(this.button2);
            this.pan_best2.Location = new System.Drawing.Point(411, 0);
            this.pan_best2.Name = "pan_best2";
            this.pan_best2.Size = new System.Drawing.Size(390, 34);
            this.pan_best2.TabIndex = 29;
            // 
            // btn_best2
            // 
            this.btn_best2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_best2.Location = new System.Drawing.Point(0, 0);
            this.btn_best2.Name = "btn_best2";
            this.btn_best2.Size = new System.Drawing.Size(174, 34);
            this.btn_best2.TabIndex = 27;
            this.btn_best2.Text = "{功能设置}";
            this.btn_best2.UseVisualStyleBackColor = true;
            this.btn_best2.Click += new System.EventHandler(this.btn_best2_Click);
            // 
            // button2
            // 
            this.button2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.button2.Location = new System.Drawing.Point(174, 0);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(174, 34);
            this.button2.TabIndex = 26;
            this.button2.Text = "{说明}";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // UBestPayTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pan_best2);
            this.Controls.Add(this.pan_best1);
            this.Name = "UBestPayTab";
            this.Size = new System.Drawing.Size(979, 34);
            this.Load += new System.EventHandler(this.UBestPayTab_Load);
            this.pan_best1.ResumeLayout(false);
            this.pan_best2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btn_base;
        private System.Windows.Forms.Button btn_desc;
        private System.Windows.Forms.Panel pan_best1;
        private System.Windows.Forms.Panel pan_best2;
        private System.Windows.Forms.Button btn_best2;
        private System.Windows.Forms.Button button2;
    }
}
