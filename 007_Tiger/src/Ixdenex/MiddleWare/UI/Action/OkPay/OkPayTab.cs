/*
 * Provides a two-button strip that swaps pages inside a panel named "content" on the hosting form.
 * Each button calls CheckControl with a page name. Every panel child with that Name is shown and
 * docked to fill, and every other child is hidden and undocked. The supplied control is added only
 * when no child has that name yet, so later clicks just toggle visibility.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.OkPay
{
    public class OkPayTab : UserControl
    {
        public OkPayTab()
        {
            InitializeComponent();
        }

        #region 平台总设置

        public void btn_base_Click(object sender, EventArgs e)
        {
            string name = "base";
            // A new OkPaySet is built on every click, but it is added only while the panel has no
            // "base" child.
            var control = new OkPaySet();
            control.Name = "base";
            control.Dock = DockStyle.Fill;
            CheckControl(name, control);
        }

        #endregion

        private void CheckControl(string name, Control uControl)
        {
            // ContainsKey looks only at the form's direct children, while Find below also searches
            // nested ones. Without that child the call does nothing.
            if (this.FindForm().Controls.ContainsKey("content") == false)
            {
                return;
            }
            Panel panel = (Panel)this.FindForm().Controls.Find("content", true).First();
            // For example, if the panel holds "base" and "x", then CheckControl("base", …) shows
            // "base", hides "x" and adds nothing.
            foreach (Control c in panel.Controls)
            {
                if (c.Name == name)
                {
                    c.Dock = DockStyle.Fill;
                    c.Visible = true;
                }
                else {
                    c.Dock = DockStyle.None;
                    c.Visible = false;
                }
            }
            // A newly added control is not touched by the loop above, so it keeps its own Dock and
            // visibility.
            if (panel.Controls.ContainsKey(name) == false)
            {
                panel.Controls.Add(uControl);
            }
        }

        private void btn_desc_Click(object sender, EventArgs e)
        {
            CheckControl("account", null);
        }

        #region 组件设计器生成的代码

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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            btn_base = new Button();
            btn_desc = new Button();
            SuspendLayout();
            //
            // btn_base
            //
            btn_base.ForeColor = SystemColors.WindowText;
            btn_base.Location = new Point(0, 0);
            btn_base.Name = "base";
            btn_base.Size = new Size(174, 34);
            btn_base.TabIndex = 27;
            btn_base.Text = "平台总设置";
            btn_base.UseVisualStyleBackColor = true;
            btn_base.Click += new EventHandler(btn_base_Click);
            //
            // btn_desc
            //
            btn_desc.ForeColor = SystemColors.WindowText;
            btn_desc.Location = new Point(173, 0);
            btn_desc.Name = "account";
            btn_desc.Size = new Size(174, 34);
            btn_desc.TabIndex = 26;
            btn_desc.Text = "账户编辑";
            btn_desc.UseVisualStyleBackColor = true;
            btn_desc.Click += new EventHandler(btn_desc_Click);
            //
            // OkPayTab
            //
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            Controls.Add(btn_base);
            Controls.Add(btn_desc);
            Name = "OkPayTab";
            Size = new Size(614, 34);
            ResumeLayout(false);
        }

        #endregion

        private IContainer components;
        private Button btn_desc;
        internal Button btn_base;

        #endregion
    }
}
