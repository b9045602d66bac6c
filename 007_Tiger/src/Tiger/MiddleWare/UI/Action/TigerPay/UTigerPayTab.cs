/*
 * Switches what the hosting form's panel1 shows, one view per button in this strip. Each click
 * names a view and passes it to CheckControl, which shows the panel1 child with that name, hides
 * the rest, and adds the supplied control when no child has that name. Loading selects the base
 * view first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Tiger.MiddleWare.UI.Action.TigerPay;
using Tiger.MiddleWare.Business;
using Tiger.Utility;


namespace Tiger.MiddleWare.UI.Action.TigerPay
{
    /// <summary>
    /// 跨境购参数设置
    /// </summary>
    public class UTigerPayTab : UserControl
    {
        private IContainer components;

        private Button btn_desc;
        private Button btn_base;

        /// <summary>
        /// 初始化
        /// </summary>
        public UTigerPayTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 基本信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_base_Click(object sender, EventArgs e)
        {
            string name = "UBaseSet";

            // A new UBaseSet is built on every click, but CheckControl adds it only while panel1
            // has no child named UBaseSet; otherwise the existing one is shown.
            UBaseSet uBaseSet = new UBaseSet();
            uBaseSet.Name = "UBaseSet";
            uBaseSet.Dock = DockStyle.Fill;

            CheckControl(name, uBaseSet);
        }

        /// <summary>
        /// 控件切换
        /// </summary>
        /// <param name="name">名字</param>
        /// <param name="uControl">用户空间</param>
        private void CheckControl(string name, Control uControl)
        {
            Form form = this.FindForm();

            // ContainsKey checks only the form's direct children, while Find also searches nested
            // ones; without a direct panel1 nothing changes.
            if (form.Controls.ContainsKey("panel1"))
            {
                Panel panel1 = (Panel)form.Controls.Find("panel1", true).First();

                foreach (Control cont in panel1.Controls)
                {
                    // With name UBaseSet, that child is docked and shown and every other child is
                    // undocked and hidden, so one view fills the panel.
                    if (cont.Name == name)
                    {
                        cont.Dock = DockStyle.Fill;
                        cont.Visible = true;
                    }
                    else
                    {
                        cont.Dock = DockStyle.None;
                        cont.Visible = false;
                    }
                }

                //根据查询控件查看控件是否存在
                if (!panel1.Controls.ContainsKey(name))
                {
                    // This runs after the loop, so a newly added control keeps the Dock set by its
                    // caller.
                    panel1.Controls.Add(uControl);
                }
            }
        }

        /// <summary>
        /// 参数设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_desc_Click(object sender, EventArgs e)
        {
            string name = "UDescTemplate";

            // No control is built here, so this switches only to an UDescTemplate child panel1
            // already holds.
            CheckControl(name, null);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UTigerPayTab_Load(object sender, EventArgs e)
        {
            // The panel starts on the base view.
            btn_base_Click(null,null);
        }

        /// <summary>
        /// 资源清理
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 控件界面
        /// </summary>
        private void InitializeComponent()
        {
            this.btn_desc = new System.Windows.Forms.Button();
            this.btn_base = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btn_desc
            // 
            this.btn_desc.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_desc.Location = new System.Drawing.Point(173, 0);
            this.btn_desc.Name = "btn_desc";
            this.btn_desc.Size = new System.Drawing.Size(174, 34);
            this.btn_desc.TabIndex = 26;
            this.btn_desc.Text = "参数设置";
            this.btn_desc.UseVisualStyleBackColor = true;
            this.btn_desc.Click += new System.EventHandler(this.btn_desc_Click);
            // 
            // btn_base
            // 
            this.btn_base.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_base.Location = new System.Drawing.Point(0, 0);
            this.btn_base.Name = "btn_base";
            this.btn_base.Size = new System.Drawing.Size(174, 34);
            this.btn_base.TabIndex = 27;
            this.btn_base.Text = "基本信息";
            this.btn_base.UseVisualStyleBackColor = true;
            this.btn_base.Click += new System.EventHandler(this.btn_base_Click);
            // 
            // UTigerPayTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btn_base);
            this.Controls.Add(this.btn_desc);
            this.Name = "yuusATabControlract";
            this.Size = new System.Drawing.Size(579, 34);
            this.Load += new System.EventHandler(this.UTigerPayTab_Load);
            this.ResumeLayout(false);
        }
    }
}
