/*
 * A two-button strip that switches which child control fills the host form's panel2. The
 * base-settings button shows a UBaseSet and the other button shows panel3. Each switch hides and
 * undocks every other child of panel2, and loading the strip opens the base settings first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.SupplierQuery
{
    public class USupplierQueryTab : UserControl
    {
        public USupplierQueryTab()
        {
            InitializeComponent();
        }

        IContainer components = null;

        private void btn_base_Click(object sender, EventArgs e)
        {
            string uName = "UBaseSet";
            // A new UBaseSet is built on every click, but CheckControl adds it only when no child
            // with that name exists, so the first one stays.
            UBaseSet uC = new UBaseSet();
            uC.Name = uName;
            uC.Dock = DockStyle.Fill;
            CheckControl(uName, uC);
        }

        /// <summary>
        /// 判断指定名称的控件是否添加，添加显示，未添加指定买试ID添加指定用户控件
        /// </summary>
        /// <param name="name">指定名称</param>
        /// <param name="uControl">指定用户控件</param>
        private void CheckControl(string name, Control uControl)
        {
            // ContainsKey looks only at the form's direct children, while Find below also searches
            // nested ones, so panel2 must sit directly on the form.
            if (!FindForm().Controls.ContainsKey("panel2"))
            {
                return;
            }

            Panel pClient = (Panel)FindForm().Controls.Find("panel2", true).First();

            foreach (Control item in pClient.Controls)
            {
                if (item.Name == name)
                {
                    item.Dock = DockStyle.Fill;
                    item.Visible = true;
                }
                else
                {
                    item.Dock = DockStyle.None;
                    item.Visible = false;
                }
            }

            // The new control is added after the loop, so it keeps the Fill dock and visibility it
            // was given.
            if (!pClient.Controls.ContainsKey(name))
            {
                pClient.Controls.Add(uControl);
            }
        }

        private void btn_desc_Click(object sender, EventArgs e)
        {
            // With null, this only switches to a panel3 that is already a child of panel2.
            CheckControl("panel3", null);
        }

        private void USupplierQueryTab_Load(object sender, EventArgs e)
        {
            btn_base_Click(null,null);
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

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btn_desc = new System.Windows.Forms.Button();
            this.btn_base = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btn_desc
            // 
            this.btn_desc.ForeColor = System.Drawing.Color.Blue;
            this.btn_desc.Location = new System.Drawing.Point(173, 0);
            this.btn_desc.Name = "btn_desc";
            this.btn_desc.Size = new System.Drawing.Size(174, 34);
            this.btn_desc.TabIndex = 26;
            this.btn_desc.Text = "供应商255超额";
            this.btn_desc.UseVisualStyleBackColor = true;
            this.btn_desc.Click += new System.EventHandler(this.btn_desc_Click);

            // 
            // btn_base
            // 
            this.btn_base.ForeColor = System.Drawing.Color.Blue;
            this.btn_base.Location = new System.Drawing.Point(0, 0);
            this.btn_base.Name = "btn_base";
            this.btn_base.Size = new System.Drawing.Size(174, 34);
            this.btn_base.TabIndex = 29;
            this.btn_base.Text = "基本设置";
            this.btn_base.UseVisualStyleBackColor = true;
            this.btn_base.Click += new System.EventHandler(this.btn_base_Click);

            //
            // USupplierQueryTab
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btn_base);
            this.Controls.Add(this.btn_desc);
            this.Name = "frmSupplierQuery";
            this.Size = new System.Drawing.Size(703, 34);
            this.Load += new System.EventHandler(this.USupplierQueryTab_Load);
            this.ResumeLayout(false);
        }

        private Button btn_desc;
        private Button btn_base;

        #endregion
    }
}
