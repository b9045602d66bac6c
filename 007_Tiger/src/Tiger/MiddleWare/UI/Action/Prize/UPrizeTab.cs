/*
 * A two-button tab strip that swaps views inside the host form's "tabControl" panel. On load it
 * checks three system options and closes the form if all are empty, then opens the base view
 * through btn_base_Click. CheckControl hides and undocks every child of that panel except the one
 * with the given name, and adds the supplied control only when no child of that name exists yet.
 * Both buttons route through CheckControl with the name "UBaseSet".
 */
using Tiger.MiddleWare.Business;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TigerData.Client.Model;
using Tiger.Global;
using Tiger.MiddleWare.Models;
using Tiger.Utility;

namespace Tiger.MiddleWare.UI.Action.Prize
{
    /// <summary>
    /// 设置
    /// </summary>
    public partial class UPrizeTab : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btn_base;
        private System.Windows.Forms.Button btn_desc;

        public UPrizeTab()
        {
            SetColor(this);
            InitializeComponent();
        }

        private void btn_base_Click(object sender, EventArgs e)
        {
            try
            {
                // The "WXATM_OPEN" option gates this view; an empty or missing value shows a
                // message and returns before any control is built.
                var addressType = GlobalHelper._Global.GetSysOptionValue("WXATM_OPEN", "");
                if (string.IsNullOrEmpty(addressType) || addressType == "")
                {
                    MessageBox.Show("抱歉，本功能暂不对外开放");
                    return;
                }

                // A new UBaseSet is built on every click, but CheckControl adds it only when the
                // panel has no "UBaseSet" child yet; otherwise the existing one is shown and this
                // instance is not added.
                UBaseSet control = new UBaseSet() { Name = "UBaseSet", Dock = DockStyle.Fill };
                CheckControl("UBaseSet", control);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        private void CheckControl(string name, Control uControl)
        {
            //验证tabControl中的项，如果有此项，显示，否则添加，再显示
            if (this.FindForm().Controls.ContainsKey("tabControl"))
            {
                Panel panel = (Panel)this.FindForm().Controls.Find("tabControl", true).First();
                foreach (Control tabControl1 in panel.Controls)
                {
                    //判断是否已经存在选择的项，如果已经选择，先隐藏其他项
                    if (tabControl1.Name == name)
                    {
                        tabControl1.Dock = DockStyle.Fill;
                        tabControl1.Visible = true;
                    }
                    else
                    {
                        tabControl1.Dock = DockStyle.None;
                        tabControl1.Visible = false;
                    }
                }

                // The add runs after the visibility loop, so a newly added control keeps its own
                // Dock Fill and visible state.
                if (!panel.Controls.ContainsKey(name))
                {
                    panel.Controls.Add(uControl);
                }
            }
        }

        private void btn_desc_Click(object sender, EventArgs e)
        {
            CheckControl("UBaseSet", null);
        }

        private void UIntegralPayTab_Load(object sender, EventArgs e)
        {
            try
            {
                // The form closes only when all three options are empty; any one being set lets
                // loading continue.
                if (string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("SQUARE_BO_OPEN", ""))
                    && string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("WXMALL_PAY_MODULE", ""))
                    && string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("WXAFC_APPID", "")))
                {
                    MessageBox.Show("抱歉，本功能暂不对外开放");
                    this.FindForm().Close();
                }

                btn_base_Click(null, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                // Any exception during loading shows its message and then closes the host form.
                this.FindForm().Close();
            }
        }

        /// <summary>
        /// 释放资源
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
        #region 设计器

        private void InitializeComponent()
        {
            this.btn_base = new System.Windows.Forms.Button();
            this.btn_desc = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btn_base
            // 
            this.btn_base.Location = new System.Drawing.Point(0, 0);
            this.btn_base.Name = "btn_base";
            this.btn_base.Size = new System.Drawing.Size(174, 34);
            this.btn_base.TabIndex = 27;
            this.btn_base.Text = "奖池配置";
            this.btn_base.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_base.UseVisualStyleBackColor = true;
            this.btn_base.Click += new System.EventHandler(this.btn_base_Click);
            // 
            // btn_desc
            // 
            this.btn_desc.Location = new System.Drawing.Point(173, 0);
            this.btn_desc.Name = "btn_desc";
            this.btn_desc.Size = new System.Drawing.Size(174, 34);
            this.btn_desc.TabIndex = 26;
            this.btn_desc.Text = "奖池说明";
            this.btn_desc.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_desc.UseVisualStyleBackColor = true;
            this.btn_desc.Click += new System.EventHandler(this.btn_desc_Click);
            // 
            // UIntegralPayTab
            // 
            this.Size = new System.Drawing.Size(527, 34);
            this.Name = "UIntegralPayTab";
            this.BackColor = System.Drawing.Color.White;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btn_base);
            this.Controls.Add(this.btn_desc);
            this.Load += new System.EventHandler(this.UIntegralPayTab_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
