namespace Tiger.MiddleWare.UI.Action.PayService
{
    partial class UPayService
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
            this.lb_title = new System.Windows.Forms.Label();
            this.btn_test = new System.Windows.Forms.Button();
            this.btn_open = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lb_title
            // 
            this.lb_title.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_title.ForeColor = System.Drawing.Color.MidnightBlue;
            this.lb_title.Location = new System.Drawing.Point(2, 7);
            this.lb_title.Name = "lb_title";
            this.lb_title.Size = new System.Drawing.Size(145, 21);
            this.lb_title.TabIndex = 1;
            this.lb_title.Text = "U分支付";
            this.lb_title.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btn_test
            // 
            this.btn_test.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_test.Location = new System.Drawing.Point(22, 87);
            this.btn_test.Name = "btn_test";
            this.btn_test.Size = new System.Drawing.Size(105, 23);
            this.btn_test.TabIndex = 6;
            this.btn_test.Text = "自测";
            this.btn_test.UseVisualStyleBackColor = true;
            this.btn_test.Click += new System.EventHandler(this.btn_test_Click);
            // 
            // btn_open
            // 
            this.btn_open.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_open.Location = new System.Drawing.Point(22, 64);
            this.btn_open.Name = "btn_open";
            this.btn_open.Size = new System.Drawing.Size(105, 23);
            this.btn_open.TabIndex = 5;
            this.btn_open.Text = "开启";
            this.btn_open.UseVisualStyleBackColor = true;
            this.btn_open.Click += new System.EventHandler(this.btn_open_Click);
            // 
            // UPayService
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btn_test);
            this.Controls.Add(this.btn_open);
            this.Controls.Add(this.lb_title);
            this.Name = "UPayService";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.UPayService_Paint);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lb_title;
        private System.Windows.Forms.Button btn_test;
        private System.Windows.Forms.Button btn_open;
    }
}
