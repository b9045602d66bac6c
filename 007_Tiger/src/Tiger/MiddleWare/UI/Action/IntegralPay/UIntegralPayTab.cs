/*
 * Two-button tab strip that switches pages inside a panel named "panel1" on the host form. On load
 * it closes the form when three company options are all empty, then opens the base page by calling
 * the base button's handler directly. Each button goes through CheckControl, which shows the panel
 * child with the matching name and hides and undocks every other child.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Tiger.MiddleWare.Business;
using System.Drawing;

namespace Tiger.MiddleWare.UI.Action.IntegralPay
{
    public class UIntegralPayTab : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        public UIntegralPayTab()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 系统设置

        private Button btn_base;
        private Button btn_desc;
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
            this.btn_base.TabIndex = 27;
            this.btn_base.Text = "积分";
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
            this.btn_desc.Text = "说明";
            this.btn_desc.UseVisualStyleBackColor = true;
            this.btn_desc.Click += new System.EventHandler(this.btn_desc_Click);
            // 
            // UIntegralPayTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btn_base);
            this.Controls.Add(this.btn_desc);
            this.Name = "UIntegralPayTab";
            this.Size = new System.Drawing.Size(527, 34);
            this.Load += new System.EventHandler(this.UIntegralPayTab_Load);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// 基础设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_base_Click(object sender, EventArgs e)
        {
            string depositId;
            try
            {
                var isopen = GlobalHelper._Global.GetSysOptionValue("E0012", "0");
                depositId = GlobalHelper._Global.GetSysOptionValue("E0015", "");
                // The page opens when E0015 is exactly "1"; otherwise E0012 must not be "0", which
                // is also its default when unset. For example, E0015 "" with E0012 "0" shows the
                // message and returns.
                if (string.IsNullOrEmpty(depositId) || depositId != "1")
                {
                    if (isopen == "0")
                    {
                        MessageBox.Show("未开启积分缴费方式");
                        return;
                    }
                }
                // A new UBaseSet is built on every click, but CheckControl adds it only when the
                // panel has no "uBaseSet" child yet; otherwise the existing child is shown.
                UBaseSet set = new UBaseSet();
                set.Name = "uBaseSet";
                set.Dock = System.Windows.Forms.DockStyle.Fill;
                this.CheckControl("uBaseSet", set);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 切换到该Tab页
        /// </summary>
        /// <param name="name"></param>
        private void CheckControl(string name, Control uControl)
        {
            // ContainsKey checks only the form's direct children, while Find searches nested ones.
            // Without a direct "panel1" child, nothing changes.
            if (this.FindForm().Controls.ContainsKey("panel1"))
            {
                var panel = (Panel)this.FindForm().Controls.Find("panel1", true).First();
                foreach (Control control in panel.Controls)
                {
                    if (control.Name == name)
                    {
                        control.Dock = DockStyle.Fill;
                        control.Visible = true;
                    }
                    else
                    {
                        control.Dock = DockStyle.None;
                        control.Visible = false;
                    }
                }
                // Adding happens after the loop, so the new control keeps its own Dock and Visible
                // settings instead of being hidden.
                if (!panel.Controls.ContainsKey(name))
                {
                    panel.Controls.Add(uControl);
                }
            }
        }

        /// <summary>
        /// 说明
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_desc_Click(object sender, EventArgs e)
        {
            // No control is passed, so this can only reveal a "uIntegralPayDesc" child already in
            // the panel.
            CheckControl("uIntegralPayDesc", null);
        }

        private void UIntegralPayTab_Load(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("BA_COMPANY_PROVIDER", "")))
                {
                    if (string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("BA_COMPANY_KEY", "")))
                    {
                        if (string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("BA_COMPANY_ID", "")))
                        {
                            MessageBox.Show("机构产商信息无效,重新登陆");
                            this.FindForm().Close();
                        }
                    }
                }
                // The null sender and args are never read by the handler.
                btn_base_Click(null, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                this.FindForm().Close();
            }
        }

        #endregion
    }
}
