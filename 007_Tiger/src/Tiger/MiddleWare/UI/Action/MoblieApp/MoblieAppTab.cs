/*
 * Tab-strip user control whose two buttons switch which child control is shown inside the host
 * form's panel named "pnl_container". Both button handlers go through CheckControl, which docks
 * and shows the child whose Name matches and hides all others. On load the base button handler
 * runs, so the MoblieAppSet view is shown first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Tiger.MiddleWare.Business;
using Tiger.Global;
using TigerData.Client.Model;

using System.Web;
using System.Net.NetworkInformation;
using System.Runtime.Serialization.Formatters.Binary;
using Tiger.Utility;


namespace Tiger.MiddleWare.UI.Action.MoblieApp
{
    public class MoblieAppTab : UserControl
    {
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.Button btn_base;
        private System.Windows.Forms.Button btn_desc;

        public MoblieAppTab()
        {
            InitializeComponent();
        }

        public void btn_base_Click(object sender, EventArgs e)
        {
            string castName = "MoblieAppSet";

            MoblieAppSet m = new MoblieAppSet();
            m.Name = "MoblieAppSet";
            m.Dock = DockStyle.Fill;
            // A new MoblieAppSet is built on every click, but it is added only if the panel has no
            // child with that name; otherwise the existing child is shown and the new one is
            // unused.
            CheckControl(castName, m);
        }

        private void CheckControl(string name,Control uControl)
        {
            
            Control forms = this.FindForm();
            // ContainsKey checks only the form's direct children, while Find below searches nested
            // controls too, so the panel must sit directly on the form for anything to happen.
            if (forms.Controls.ContainsKey("pnl_container"))
            {
                Panel p = (Panel)forms.Controls.Find("pnl_container", true).First();
                foreach (Control c in p.Controls)
                {
                    if (c.Name == name)
                    {
                        c.Dock = DockStyle.Fill;
                        c.Visible = true;
                        continue;
                    }
                    else
                        c.Dock = DockStyle.None;
                    // Every child whose name differs is undocked and hidden; the matching child
                    // skips this line through the continue above.
                    c.Visible = false;
                }
                if (!p.Controls.ContainsKey(name))
                {
                    p.Controls.Add(uControl);
                }
            }
        }
        private void btn_desc_Click(object sender, EventArgs e)
        {
            // No control is supplied, so this only reveals a child already named "MoblieDescSet"
            // and hides the rest.
            CheckControl("MoblieDescSet", null);
        }

        private void MoblieAppTab_Load(object sender, EventArgs e)
        {
            // Shows the base settings view as the default when the tab first loads.
            btn_base_Click(null, null);
        }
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btn_base = new System.Windows.Forms.Button();
            this.btn_desc = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btn_base
            // 
            this.btn_base.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_base.Location = new System.Drawing.Point(0, 0);
            this.btn_base.Name = "btn_base";
            this.btn_base.Size = new System.Drawing.Size(174, 34);
            this.btn_base.TabIndex = 30;
            this.btn_base.Text = "基本设置";
            this.btn_base.UseVisualStyleBackColor = true;
            this.btn_base.Click += new System.EventHandler(this.btn_base_Click);
            // 
            // btn_desc
            // 
            this.btn_desc.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_desc.Location = new System.Drawing.Point(173, 0);
            this.btn_desc.Name = "btn_desc";
            this.btn_desc.Size = new System.Drawing.Size(174, 34);
            this.btn_desc.TabIndex = 28;
            this.btn_desc.Text = "说明";
            this.btn_desc.UseVisualStyleBackColor = true;
            this.btn_desc.Click += new System.EventHandler(this.btn_desc_Click);
            // 
            // MoblieAppTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btn_desc);
            this.Controls.Add(this.btn_base);
            this.Name = "MoblieAppTab";
            this.Size = new System.Drawing.Size(538, 34);
            this.Load += new System.EventHandler(this.MoblieAppTab_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
