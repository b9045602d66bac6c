using System;
using System.Linq;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.WechatScanCodeBuy
{
    public class UScanCodeBuyTab : UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btn_base;
        private System.Windows.Forms.Button btn_desc;
        private System.Windows.Forms.Button btn_vip_initSet;

        public UScanCodeBuyTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 基础信息
        /// </summary>
        private void btn_base_Click(object sender, EventArgs e)
        {
            var name = btn_base.Name;
            var uBaseSet = new UBaseSet();
            uBaseSet.Name = btn_base.Name;
            uBaseSet.Dock = DockStyle.Fill;
            CheckControl(name, uBaseSet);
        }

        /// <summary>
        /// 检查已经添加过的界面
        /// </summary>
        private void CheckControl(string name, Control uControl)
        {
            if (!this.FindForm().Controls.ContainsKey("UScanCodeBuyer")) return;
            var panel = (Panel)this.FindForm().Controls.Find("UScanCodeBuyer", true).First();
            foreach (Control item in panel.Controls)
            {
                if (item.Name == name)
                {
                    item.Dock = DockStyle.Fill;
                    item.Visible = true;
                    continue;
                }
                item.Dock = DockStyle.None;
                item.Visible = false;
            }
            if (panel.Controls.ContainsKey(name)) return;
            panel.Controls.Add(uControl);
        }
        /// <summary>
        /// 下载地址输入
        /// </summary>
        private void btn_desc_Click(object sender, EventArgs e)
        {
            CheckControl("btn_desc", null);
        }
        /// <summary>
        /// 会员初始化设置
        /// </summary>
        private void btn_vip_initSet_Click(object sender, EventArgs e)
        {
            var name = btn_vip_initSet.Name;
            var uVipInitSet = new UVipInitSet();
            uVipInitSet.Name = btn_vip_initSet.Name;
            uVipInitSet.Dock = DockStyle.Fill;
            CheckControl(name, uVipInitSet);
        }
        /// <summary>
        /// 顶部第一次点击
        /// </summary>
        private void UScanCodeBuyTab_Load(object sender, EventArgs e)
        {
            btn_base_Click(null, null);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btn_base = new System.Windows.Forms.Button();
            this.btn_desc = new System.Windows.Forms.Button();
            this.btn_vip_initSet = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btn_base
            // 
            this.btn_base.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_base.Location = new System.Drawing.Point(0, 0);
            this.btn_base.Name = "btn_base";
            this.btn_base.Size = new System.Drawing.Size(174, 34);
            this.btn_base.TabIndex = 27;
            this.btn_base.Text = "基础信息";
            this.btn_base.UseVisualStyleBackColor = true;
            this.btn_base.Click += new System.EventHandler(this.btn_base_Click);
            // 
            // btn_desc
            // 
            this.btn_desc.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_desc.Location = new System.Drawing.Point(173, 0);
            this.btn_desc.Name = "btn_desc";
            this.btn_desc.Size = new System.Drawing.Size(174, 34);
            this.btn_desc.TabIndex = 26;
            this.btn_desc.Text = "APP下载地址输入";
            this.btn_desc.UseVisualStyleBackColor = true;
            this.btn_desc.Click += new System.EventHandler(this.btn_desc_Click);
            // 
            // btn_vip_initSet
            // 
            this.btn_vip_initSet.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_vip_initSet.Location = new System.Drawing.Point(346, 0);
            this.btn_vip_initSet.Name = "btn_vip_initSet";
            this.btn_vip_initSet.Size = new System.Drawing.Size(174, 34);
            this.btn_vip_initSet.TabIndex = 27;
            this.btn_vip_initSet.Text = "会员初始化设置";
            this.btn_vip_initSet.UseVisualStyleBackColor = true;
            this.btn_vip_initSet.Click += new System.EventHandler(this.btn_vip_initSet_Click);
            // 
            // UScanCodeBuyTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btn_vip_initSet);
            this.Controls.Add(this.btn_base);
            this.Controls.Add(this.btn_desc);
            this.Name = "UScanCodeBuyTab";
            this.Size = new System.Drawing.Size(712, 34);
            this.Load += new System.EventHandler(this.UScanCodeBuyTab_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
