/*
 * Shows a dialog that loads per-branch download settings for one OpenToolType into a grid and
 * saves the user's choices. The user ticks rows one by one, or all at once with the select-all
 * box. On confirm, a settings list is rebuilt from every grid row and handed to
 * BranchDownDataHelper. On success the dialog closes with DialogResult.OK; on failure it shows the
 * helper's message and stays open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tiger.MiddleWare.Models.OpenToolInfo;

namespace Tiger.MiddleWare.UI.Action
{
    /// <summary>
    /// 门店下传链接选择
    /// </summary>
    public class FrmBranchDownData : FrmNewBase
    {
        private List<OpenToolBranchDownDataInfo> _Settings;
        private OpenToolType _Type;
        private IContainer components;
        private DataGridView dg_object;
        private Button btn_enter;
        private CheckBox ch_all;
        private DataGridViewTextBoxColumn BranchNo;
        private DataGridViewTextBoxColumn BranchName;
        private DataGridViewTextBoxColumn Type;
        private DataGridViewCheckBoxColumn IsDown;

        public FrmBranchDownData(OpenToolType type)
        {
            // InitializeComponent must run first because dg_object is created there.
            InitializeComponent();
            _Type = type;
            string message = "";
            // Turning off auto-generation keeps only the four designer columns, which bind to the
            // data by DataPropertyName.
            dg_object.AutoGenerateColumns = false;
            // Problems come back through the message argument, and the grid is still bound to
            // whatever the helper returned.
            dg_object.DataSource = BranchDownDataHelper.GetBranchDownDataSetting(type, ref message);
            if (!string.IsNullOrEmpty(message))
            {
                MessageBox.Show(message);
            }
        }

        private void btn_enter_Click(object sender, EventArgs e)
        {
            _Settings = new List<OpenToolBranchDownDataInfo>();
            foreach (DataGridViewRow dr in dg_object.Rows)
            {
                // Cells 0 and 3 are BranchNo and IsDown because of the column order in
                // InitializeComponent, so reordering the columns changes what these lines read.
                // Unticked rows are saved too, with IsDown false.
                _Settings.Add(new OpenToolBranchDownDataInfo
                {
                    BranchNo = dr.Cells[0].Value.ToString().Trim(),
                    Type = _Type,
                    IsDown = bool.Parse(dr.Cells[3].Value.ToString()),
                });
            }
            string strErrorMsg = "";
            if (BranchDownDataHelper.SetBranchDownDataSetting(_Type, _Settings, ref strErrorMsg))
            {
                MessageBox.Show("设置成功！");
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show(strErrorMsg);
            }
        }

        private void ch_all_CheckedChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow dr in dg_object.Rows)
            {
                // A bool stored here converts to "True" or "False", which bool.Parse accepts on
                // confirm.
                dr.Cells[3].Value = ch_all.Checked;
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmBranchDownData));
            this.dg_object = new System.Windows.Forms.DataGridView();
            this.BranchNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BranchName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsDown = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.btn_enter = new System.Windows.Forms.Button();
            this.ch_all = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.dg_object)).BeginInit();
            this.SuspendLayout();
            // 
            // dg_object
            // 
            this.dg_object.AllowUserToAddRows = false;
            this.dg_object.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dg_object.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dg_object.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dg_object.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.BranchNo,
            this.BranchName,
            this.Type,
            this.IsDown});
            this.dg_object.Dock = System.Windows.Forms.DockStyle.Top;
            this.dg_object.Location = new System.Drawing.Point(1, 28);
            this.dg_object.Name = "dg_object";
            this.dg_object.Size = new System.Drawing.Size(554, 197);
            this.dg_object.TabIndex = 0;
            // 
            // BranchNo
            // 
            this.BranchNo.DataPropertyName = "BranchNo";
            this.BranchNo.HeaderText = "门店编号";
            this.BranchNo.Name = "BranchNo";
            this.BranchNo.ReadOnly = true;
            this.BranchNo.Width = 80;
            // 
            // BranchName
            // 
            this.BranchName.DataPropertyName = "BranchName";
            this.BranchName.HeaderText = "门店名称";
            this.BranchName.Name = "BranchName";
            this.BranchName.ReadOnly = true;
            this.BranchName.Width = 160;
            // 
            // Type
            // 
            this.Type.DataPropertyName = "Type";
            this.Type.HeaderText = "下传类型";
            this.Type.Name = "Type";
            this.Type.ReadOnly = true;
            // 
            // IsDown
            // 
            this.IsDown.DataPropertyName = "IsDown";
            this.IsDown.FalseValue = "False";
            this.IsDown.HeaderText = "是否下传";
            this.IsDown.Name = "IsDown";
            this.IsDown.TrueValue = "True";
            this.IsDown.Width = 150;
            // 
            // btn_enter
            // 
            this.btn_enter.Location = new System.Drawing.Point(469, 232);
            this.btn_enter.Name = "btn_enter";
            this.btn_enter.Size = new System.Drawing.Size(75, 23);
            this.btn_enter.TabIndex = 1;
            this.btn_enter.Text = "确定";
            this.btn_enter.UseVisualStyleBackColor = true;
            this.btn_enter.Click += new System.EventHandler(this.btn_enter_Click);
            // 
            // ch_all
            // 
            this.ch_all.AutoSize = true;
            this.ch_all.Location = new System.Drawing.Point(404, 236);
            this.ch_all.Name = "ch_all";
            this.ch_all.Size = new System.Drawing.Size(48, 16);
            this.ch_all.TabIndex = 2;
            this.ch_all.Text = "全选";
            this.ch_all.UseVisualStyleBackColor = true;
            this.ch_all.CheckedChanged += new System.EventHandler(this.ch_all_CheckedChanged);
            // 
            // FrmBranchDownData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BtnCloseVisible = true;
            this.BtnHelpVisible = true;
            this.BtnMinVisible = true;
            this.ClientSize = new System.Drawing.Size(556, 261);
            this.Controls.Add(this.dg_object);
            this.Controls.Add(this.btn_enter);
            this.Controls.Add(this.ch_all);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmBranchDownData";
            this.Text = "门店下传链接选择";
            this.TsbVisible = true;
            this.Controls.SetChildIndex(this.ch_all, 0);
            this.Controls.SetChildIndex(this.btn_enter, 0);
            this.Controls.SetChildIndex(this.dg_object, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dg_object)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
