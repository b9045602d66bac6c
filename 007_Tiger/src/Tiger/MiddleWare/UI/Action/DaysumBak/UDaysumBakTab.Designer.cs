namespace Tiger.MiddleWare.UI.Action.DaysumBak
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;

    public class UDaysumBakTab : UserControl
    {
        private IContainer components;

        public UDaysumBakTab()
        {
            InitializeComponent();
        }

        private void btn_base_Click(object sender, EventArgs e)
        {
            var name = "DaysumBackupBaseControl";
            UBaseSet uBase = new UBaseSet();
            uBase.Name = "DaysumBackupBaseControl";
            uBase.Dock = DockStyle.Fill;
            CheckControl(name, uBase);
        }

        private void CheckControl(string name, Control uControl)
        {
            if (FindForm().Controls.ContainsKey("plMain") == false)
            {
                return;
            }
            var panel = (Panel)FindForm().Controls.Find("plMain", true).First();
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
            if (panel.Controls.ContainsKey(name) == false)
            {
                panel.Controls.Add(uControl);
            }
        }

        private void btn_desc_Click(object sender, EventArgs e)
        {
            CheckControl("DaysumBackupTabControl", null);
        }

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
            btn_base = new System.Windows.Forms.Button();
            btn_desc = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // btn_base
            // 
            btn_base.Name = "btn_base";
            btn_base.TabIndex = 27;
            btn_base.ForeColor = System.Drawing.SystemColors.WindowText;
            btn_base.Location = new System.Drawing.Point(0, 0);
            btn_base.UseVisualStyleBackColor = true;
            btn_base.Size = new System.Drawing.Size(174, 34);
            btn_base.Text = "基本设置";
            btn_base.Click += btn_base_Click;
            // 
            // btn_desc
            // 
            btn_desc.Name = "btn_desc";
            btn_desc.TabIndex = 26;
            btn_desc.ForeColor = System.Drawing.SystemColors.WindowText;
            btn_desc.Location = new System.Drawing.Point(173, 0);
            btn_desc.UseVisualStyleBackColor = true;
            btn_desc.Size = new System.Drawing.Size(174, 34);
            btn_desc.Text = "帮助文档";
            btn_desc.Click += btn_desc_Click;
            // 
            // UDaysumBakTab
            // 

            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(btn_base);
            this.Controls.Add(btn_desc);
            this.Name = "UDaysumBakTab";
            this.Size = new System.Drawing.Size(565, 34);
            this.ResumeLayout(false);
        }

        #endregion

        private Button btn_base;
        private Button btn_desc;
    }
}
