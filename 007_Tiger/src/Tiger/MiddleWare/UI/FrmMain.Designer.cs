#region

using System.Windows.Forms;
using Tiger.MiddleWare.UI.Properties;

#endregion

namespace Tiger.MiddleWare.UI
{
    partial class FrmMain
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private SaveFileDialog saveFileDialog1;
        private Label label12;
        private Label label11;
        private Label label10;
        private Label label9;
        private Label label8;
        private Label label7;
        private Label label6;
        private Label lblErrMsg;
        private Button btn_errorMsg;
        private Panel panel1;
        private Panel panel2;
        private ToolStrip toolStrip1;
        private ToolStripButton tsb_start;
        private ToolStripButton tsb_stop;
        private ToolStripButton tsb_setting;
        private ToolStripButton tsb_register;
        private ToolStripButton tsb_online;
        private ToolStripButton tsb_log;
        private ToolStripButton tsb_exportWsdl;
        private System.Windows.Forms.Timer timer1;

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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.components = new System.ComponentModel.Container();
            this.lblErrMsg = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsb_start = new System.Windows.Forms.ToolStripButton();
            this.tsb_stop = new System.Windows.Forms.ToolStripButton();
            this.tsb_setting = new System.Windows.Forms.ToolStripButton();
            this.tsb_register = new System.Windows.Forms.ToolStripButton();
            this.tsb_online = new System.Windows.Forms.ToolStripButton();
            this.tsb_log = new System.Windows.Forms.ToolStripButton();
            this.tsb_exportWsdl = new System.Windows.Forms.ToolStripButton();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.btn_errorMsg = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblErrMsg
            // 
            this.lblErrMsg.AutoEllipsis = true;
            this.lblErrMsg.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblErrMsg.ForeColor = System.Drawing.Color.Red;
            this.lblErrMsg.Location = new System.Drawing.Point(3, 85);
            this.lblErrMsg.Name = "lblErrMsg";
            this.lblErrMsg.Size = new System.Drawing.Size(477, 49);
            this.lblErrMsg.TabIndex = 22;
            this.lblErrMsg.Text = "";
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(174)))), ((int)(((byte)(242)))));
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(50, 50);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsb_start,
            this.tsb_stop,
            this.tsb_setting,
            this.tsb_register,
            this.tsb_online,
            this.tsb_log,
            this.tsb_exportWsdl});
            this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.ShowItemToolTips = false;
            this.toolStrip1.Size = new System.Drawing.Size(599, 79);
            this.toolStrip1.TabIndex = 25;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsb_start
            // 
            this.tsb_start.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsb_start.ForeColor = System.Drawing.Color.White;
            this.tsb_start.Image = global::Tiger.MiddleWare.UI.Properties.Resources.run_1;
            this.tsb_start.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsb_start.Name = "tsb_start";
            this.tsb_start.Padding = new System.Windows.Forms.Padding(15, 5, 10, 5);
            this.tsb_start.Size = new System.Drawing.Size(79, 76);
            this.tsb_start.Text = "启动系统";
            this.tsb_start.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsb_start.Click += new System.EventHandler(this.tsb_start_Click);
            // 
            // tsb_stop
            // 
            this.tsb_stop.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsb_stop.ForeColor = System.Drawing.Color.White;
            this.tsb_stop.Image = global::Tiger.MiddleWare.UI.Properties.Resources.stop_1;
            this.tsb_stop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsb_stop.Name = "tsb_stop";
            this.tsb_stop.Padding = new System.Windows.Forms.Padding(15, 5, 10, 5);
            this.tsb_stop.Size = new System.Drawing.Size(79, 76);
            this.tsb_stop.Text = "停止系统";
            this.tsb_stop.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsb_stop.Click += new System.EventHandler(this.tsb_stop_Click);
            // 
            // tsb_setting
            // 
            this.tsb_setting.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsb_setting.ForeColor = System.Drawing.Color.White;
            this.tsb_setting.Image = global::Tiger.MiddleWare.UI.Properties.Resources.setting_1;
            this.tsb_setting.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsb_setting.Name = "tsb_setting";
            this.tsb_setting.Padding = new System.Windows.Forms.Padding(15, 5, 10, 5);
            this.tsb_setting.Size = new System.Drawing.Size(79, 76);
            this.tsb_setting.Text = "工具设置";
            this.tsb_setting.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsb_setting.Click += new System.EventHandler(this.tsb_setting_Click);
            // 
            // tsb_register
            // 
            this.tsb_register.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsb_register.ForeColor = System.Drawing.Color.White;
            this.tsb_register.Image = global::Tiger.MiddleWare.UI.Properties.Resources.register_1;
            this.tsb_register.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsb_register.Name = "tsb_register";
            this.tsb_register.Padding = new System.Windows.Forms.Padding(15, 5, 10, 5);
            this.tsb_register.Size = new System.Drawing.Size(79, 76);
            this.tsb_register.Text = "系统注册";
            this.tsb_register.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsb_register.Click += new System.EventHandler(this.tsb_register_Click);
            // 
            // tsb_online
            // 
            this.tsb_online.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsb_online.ForeColor = System.Drawing.Color.White;
            this.tsb_online.Image = global::Tiger.MiddleWare.UI.Properties.Resources.line_use_1;
            this.tsb_online.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsb_online.Name = "tsb_online";
            this.tsb_online.Padding = new System.Windows.Forms.Padding(15, 5, 10, 5);
            this.tsb_online.Size = new System.Drawing.Size(82, 76);
            this.tsb_online.Text = "在线用户";
            this.tsb_online.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsb_online.Click += new System.EventHandler(this.tsb_online_Click);
            // 
            // tsb_log
            // 
            this.tsb_log.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsb_log.ForeColor = System.Drawing.Color.White;
            this.tsb_log.Image = global::Tiger.MiddleWare.UI.Properties.Resources.err_1;
            this.tsb_log.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsb_log.Name = "tsb_log";
            this.tsb_log.Padding = new System.Windows.Forms.Padding(15, 5, 10, 5);
            this.tsb_log.Size = new System.Drawing.Size(82, 76);
            this.tsb_log.Text = "系统错误";
            this.tsb_log.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsb_log.Click += new System.EventHandler(this.tsb_log_Click);
            // 
            // tsb_exportWsdl
            // 
            this.tsb_exportWsdl.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsb_exportWsdl.ForeColor = System.Drawing.Color.White;
            this.tsb_exportWsdl.Image = global::Tiger.MiddleWare.UI.Properties.Resources.err_1;
            this.tsb_exportWsdl.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsb_exportWsdl.Name = "tsb_exportWsdl";
            this.tsb_exportWsdl.Padding = new System.Windows.Forms.Padding(15, 5, 10, 5);
            this.tsb_exportWsdl.Size = new System.Drawing.Size(82, 76);
            this.tsb_exportWsdl.Text = "导出接口文档";
            this.tsb_exportWsdl.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsb_exportWsdl.Visible = false;
            this.tsb_exportWsdl.Click += new System.EventHandler(this.tsb_exportWsdl_Click);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(4, 292);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(155, 12);
            this.label12.TabIndex = 21;
            this.label12.Text = "客户端工具开发部署实施：";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(3, 270);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(179, 12);
            this.label11.TabIndex = 20;
            this.label11.Text = "客户端工具研发部：网友群：，";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(3, 248);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(119, 12);
            this.label10.TabIndex = 19;
            this.label10.Text = "客户端工具研发部：";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(3, 225);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(173, 12);
            this.label9.TabIndex = 18;
            this.label9.Text = "某软件工作室：网友群：";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(3, 202);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(77, 12);
            this.label8.TabIndex = 17;
            this.label8.Text = "某软件工作室全体员工";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 178);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(233, 12);
            this.label7.TabIndex = 16;
            this.label7.Text = "中间件交换系统由某软件工作室技术支持";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 145);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(185, 12);
            this.label6.TabIndex = 15;
            this.label6.Text = "某软件工作室开发运行";
            // 
            // btn_errorMsg
            // 
            this.btn_errorMsg.FlatAppearance.BorderSize = 0;
            this.btn_errorMsg.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_errorMsg.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Bold);
            this.btn_errorMsg.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btn_errorMsg.Location = new System.Drawing.Point(360, 201);
            this.btn_errorMsg.Name = "btn_errorMsg";
            this.btn_errorMsg.Size = new System.Drawing.Size(240, 109);
            this.btn_errorMsg.TabIndex = 23;
            this.btn_errorMsg.Text = "系统发生错误！请点击 “系统错误” 进行查看！";
            this.btn_errorMsg.UseVisualStyleBackColor = true;
            this.btn_errorMsg.Visible = false;
            this.btn_errorMsg.Click += new System.EventHandler(this.tsb_log_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 3000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(1, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(599, 313);
            this.panel1.TabIndex = 24;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.toolStrip1);
            this.panel2.Controls.Add(this.lblErrMsg);
            this.panel2.Controls.Add(this.btn_errorMsg);
            this.panel2.Controls.Add(this.label6);
            this.panel2.Controls.Add(this.label7);
            this.panel2.Controls.Add(this.label12);
            this.panel2.Controls.Add(this.label8);
            this.panel2.Controls.Add(this.label11);
            this.panel2.Controls.Add(this.label9);
            this.panel2.Controls.Add(this.label10);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(599, 313);
            this.panel2.TabIndex = 1;
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "doc";
            this.saveFileDialog1.Filter = "Word文档|*.doc";
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BtnCloseVisible = true;
            this.BtnHelpVisible = true;
            this.BtnMinVisible = true;
            this.ClientSize = new System.Drawing.Size(601, 344);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "FrmMain";
            this.TsbVisible = true;
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FrmMain_KeyUp);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
