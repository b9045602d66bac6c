using System.ComponentModel;
using System.Windows.Forms;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Tiger.MiddleWare.UI.Action.Invoice
{
    public class UItemTaxSet : UserControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;

        private DataGridView dg_mchs;
        private Label label1;
        private TextBox tb_tax_no;
        private Label label3;
        private TextBox tb_data_value;
        private Label label11;
        private ComboBox cmb_data_type;
        private Label label2;
        private Button btn_save;
        private Button btn_add;
        private DataGridViewTextBoxColumn data_type;
        private DataGridViewTextBoxColumn data_value;
        private DataGridViewTextBoxColumn tax_no;
        private DataGridViewTextBoxColumn tax_rate;
        private Label lb_text_message;
        private Label label4;
        private NumericUpDown num_item_tax_rate;
        private Label label5;

        /// <summary>
        /// UItemTaxSet构造
        /// </summary>
        public UItemTaxSet()
        {
            try
            {
                InitializeComponent();
                //数据类型
                cmb_data_type.DataSource = new List<KeyValuePair<string, string>>
                {    
                    new KeyValuePair<string, string>("抬头：名称","抬头"),
                    new KeyValuePair<string, string>("规格代码：名称","规格代码"),
                    new KeyValuePair<string, string>("商家编码：名称","商家编码"),
                    new KeyValuePair<string, string>("分类编码：名称","分类编码"),
                };
               
                List<Dictionary<int, string>> tax_data = BaseHelper._BaseHelper.GetTaxData();
                foreach (Dictionary<int, string> tax in tax_data)
                {
                    //数据类型
                    DataGridViewRow dgr = new DataGridViewRow();
                    DataGridViewTextBoxCell column = new DataGridViewTextBoxCell();
                    #region
                    {
                        column.Value = GetDataType(tax[0]);
                        dgr.Cells.Add(column);
                        column = new DataGridViewTextBoxCell();
                    }
                    #endregion
                    #region
                    {
                        column.Value = tax[1];
                        dgr.Cells.Add(column);
                        column = new DataGridViewTextBoxCell();
                    }
                    #endregion
                    //税收代码
                    #region
                    {
                        column.Value = tax[2];
                        dgr.Cells.Add(column);
                        column = new DataGridViewTextBoxCell();
                    }
                    #endregion
                    //税率
                    #region
                    {
                        column.Value = tax[3];
                        dgr.Cells.Add(column);
                        column = new DataGridViewTextBoxCell();
                    }
                    #endregion
                    this.dg_mchs.Rows.Add(dgr);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private string GetDataType(string val)
        {
            if (val == "抬头")
            {
                return "抬头：名称:" + val;
            }
            if (val == "规格代码")
            {
                return "规格代码：名称:" + val;
            }
            if (val == "商家编码")
            {
                return "商家编码：名称:" + val;
            }
            if (val == "分类编码")
            {
                return "分类编码：名称:" + val;
            }
            return val;
        }

        /// <summary>
        /// 数据列点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dg_mchs_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (dg_mchs.SelectedCells != null && dg_mchs.SelectedCells.Count > 0)
            {
                int rowindex = dg_mchs.SelectedCells[0].RowIndex;
                DataGridViewRow dgr = dg_mchs.Rows[rowindex];
                cmb_data_type.SelectedValue = dgr.Cells[0].Value.ToString().Split(':')[1];
                tb_data_value.Text = dgr.Cells[1].Value.ToString();
                tb_tax_no.Text = dgr.Cells[2].Value.ToString();
                num_item_tax_rate.Text = dgr.Cells[3].Value.ToString();
            }
        }

        /// <summary>
        /// 数据列双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dg_mchs_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (dg_mchs.SelectedCells != null)
            {
                if (dg_mchs.SelectedCells.Count > 0)
                {
                    if (MessageBox.Show("删除第" + (dg_mchs.SelectedCells[0].RowIndex + 1) + "行？", "询问", System.Windows.Forms.MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        this.dg_mchs.Rows.RemoveAt(dg_mchs.SelectedCells[0].RowIndex);
                    }
                }
            }
        }

        /// <summary>
        /// 保存添加记录
        /// </summary>
        private void btn_add_Click(object sender, EventArgs e)
        {
            if (tb_data_value.Text.Trim() == "")
            {
                MessageBox.Show("数据值不能为空！");
                return;
            }

            if (tb_tax_no.Text.Trim() == "")
            {
                MessageBox.Show("税码不能为空！");
                return;
            }

            if (num_item_tax_rate.Text.Trim() == "")
            {
                MessageBox.Show("税率不能为空！");
                return;
            }

            decimal item_tax_rate;
            if (!decimal.TryParse(num_item_tax_rate.Text, out item_tax_rate))
            {
                MessageBox.Show("税率格式不正确！");
                return;
            }

            for (int i = 0; i < this.dg_mchs.Rows.Count; i++)
            {
                if (this.dg_mchs.Rows[i].Cells[0].Value.ToString() == cmb_data_type.Text + ":" + cmb_data_type.SelectedValue.ToString() && this.dg_mchs.Rows[i].Cells[1].Value.ToString() == tb_data_value.Text.Trim())
                {
                    //更新已有记录
                    this.dg_mchs.Rows[i].Cells[1].Value = tb_data_value.Text.Trim();
                    this.dg_mchs.Rows[i].Cells[2].Value = tb_tax_no.Text.Trim();
                    this.dg_mchs.Rows[i].Cells[3].Value = num_item_tax_rate.Text.Trim();
                    return;
                }
            }

            DataGridViewRow dgr = new DataGridViewRow();
            #region 数据类型
            DataGridViewTextBoxCell column = new DataGridViewTextBoxCell();
            {
                column.Value = cmb_data_type.Text + ":" + cmb_data_type.SelectedValue.ToString();
                dgr.Cells.Add(column);
                column = new DataGridViewTextBoxCell();
            }
            #endregion
            #region 数据值
            {
                column.Value = tb_data_value.Text.Trim();
                dgr.Cells.Add(column);
                column = new DataGridViewTextBoxCell();
            }
            #endregion
            #region 税码
            {
                column.Value = tb_tax_no.Text.Trim();
                dgr.Cells.Add(column);
                column = new DataGridViewTextBoxCell();
            }
            #endregion
            #region 税率
            {
                column.Value = num_item_tax_rate.Text.Trim();
                dgr.Cells.Add(column);
            }
            #endregion
            this.dg_mchs.Rows.Add(dgr);
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void btn_save_Click(object sender, EventArgs e)
        {
            try
            {
                List<Dictionary<int, string>> tax_data = new List<Dictionary<int, string>>();
                for (int i = 0; i < dg_mchs.Rows.Count; i++)
                {
                    tax_data.Add(new Dictionary<int, string>());
                    //数据类型
                    tax_data.Last().Add(0, dg_mchs.Rows[i].Cells[0].Value.ToString().Split(':')[1]);
                    //数据值
                    tax_data.Last().Add(1, dg_mchs.Rows[i].Cells[1].Value.ToString());
                    //税码
                    tax_data.Last().Add(2, dg_mchs.Rows[i].Cells[2].Value.ToString());
                    //税率
                    tax_data.Last().Add(3, dg_mchs.Rows[i].Cells[3].Value.ToString());
                }
                BaseHelper._BaseHelper.SaveTaxData(tax_data);
                MessageBox.Show("操作成功");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 文本标识
        /// </summary>
        private void cmb_data_type_SelectedIndexChanged(object sender, EventArgs e)
        {
            string data_type = cmb_data_type.Text;
            if (data_type == "抬头：名称")
            {
                lb_text_message.Text = "可以用*号，例：（***北京* 代表北京的所有）";
                return;
            }
            if (data_type == "规格代码：名称")
            {
                lb_text_message.Text = "可以用*号，例：（***ABC* 代表ABC的所有）";
                return;
            }
            if (data_type == "商家编码：名称")
            {
                lb_text_message.Text = "可以用*号，例：（***ABC* 代表ABC的所有）";
                return;
            }
            if (data_type == "分类编码：名称")
            {
                lb_text_message.Text = "必须是数组，例子：（val1,val2）每个记录一行细分到辅料级别";
                return;
            }
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.dg_mchs = new System.Windows.Forms.DataGridView();
            this.data_type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.data_value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tax_no = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tax_rate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.tb_tax_no = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tb_data_value = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.cmb_data_type = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btn_save = new System.Windows.Forms.Button();
            this.btn_add = new System.Windows.Forms.Button();
            this.lb_text_message = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.num_item_tax_rate = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dg_mchs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_item_tax_rate)).BeginInit();
            this.SuspendLayout();
            // 
            // dg_mchs
            // 
            this.dg_mchs.AllowUserToAddRows = false;
            this.dg_mchs.BackgroundColor = System.Drawing.Color.White;
            this.dg_mchs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dg_mchs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.data_type,
            this.data_value,
            this.tax_no,
            this.tax_rate});
            this.dg_mchs.Dock = System.Windows.Forms.DockStyle.Top;
            this.dg_mchs.GridColor = System.Drawing.SystemColors.Control;
            this.dg_mchs.Location = new System.Drawing.Point(0, 0);
            this.dg_mchs.Name = "dg_mchs";
            this.dg_mchs.RowTemplate.Height = 23;
            this.dg_mchs.Size = new System.Drawing.Size(839, 268);
            this.dg_mchs.TabIndex = 98;
            this.dg_mchs.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dg_mchs_CellMouseClick);
            this.dg_mchs.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dg_mchs_CellMouseDoubleClick);
            // 
            // data_type
            // 
            this.data_type.HeaderText = "数据类型";
            this.data_type.Name = "data_type";
            this.data_type.ReadOnly = true;
            this.data_type.Width = 260;
            // 
            // data_value
            // 
            this.data_value.HeaderText = "数据值";
            this.data_value.Name = "data_value";
            this.data_value.ReadOnly = true;
            this.data_value.Width = 250;
            // 
            // tax_no
            // 
            this.tax_no.HeaderText = "税收编码";
            this.tax_no.Name = "tax_no";
            this.tax_no.ReadOnly = true;
            this.tax_no.Width = 160;
            // 
            // tax_rate
            // 
            this.tax_rate.HeaderText = "税率";
            this.tax_rate.Name = "tax_rate";
            this.tax_rate.ReadOnly = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(57, 395);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 145;
            this.label1.Text = "税收编码";
            // 
            // tb_tax_no
            // 
            this.tb_tax_no.Location = new System.Drawing.Point(140, 391);
            this.tb_tax_no.Name = "tb_tax_no";
            this.tb_tax_no.Size = new System.Drawing.Size(253, 21);
            this.tb_tax_no.TabIndex = 148;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(81, 357);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 146;
            this.label3.Text = "数据值";
            // 
            // tb_data_value
            // 
            this.tb_data_value.Location = new System.Drawing.Point(140, 354);
            this.tb_data_value.Name = "tb_data_value";
            this.tb_data_value.Size = new System.Drawing.Size(253, 21);
            this.tb_data_value.TabIndex = 149;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(45, 322);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(89, 12);
            this.label11.TabIndex = 151;
            this.label11.Text = "数据类型：";
            // 
            // cmb_data_type
            // 
            this.cmb_data_type.DisplayMember = "Key";
            this.cmb_data_type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_data_type.FormattingEnabled = true;
            this.cmb_data_type.Items.AddRange(new object[] {
            "抬头：名称"});
            this.cmb_data_type.Location = new System.Drawing.Point(140, 319);
            this.cmb_data_type.Name = "cmb_data_type";
            this.cmb_data_type.Size = new System.Drawing.Size(253, 20);
            this.cmb_data_type.TabIndex = 152;
            this.cmb_data_type.ValueMember = "Value";
            this.cmb_data_type.SelectedIndexChanged += new System.EventHandler(this.cmb_data_type_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(105, 432);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 145;
            this.label2.Text = "税率";
            // 
            // btn_save
            // 
            this.btn_save.Location = new System.Drawing.Point(322, 518);
            this.btn_save.Name = "btn_save";
            this.btn_save.Size = new System.Drawing.Size(126, 41);
            this.btn_save.TabIndex = 153;
            this.btn_save.Text = "保存";
            this.btn_save.UseVisualStyleBackColor = true;
            this.btn_save.Click += new System.EventHandler(this.btn_save_Click);
            // 
            // btn_add
            // 
            this.btn_add.Location = new System.Drawing.Point(140, 465);
            this.btn_add.Name = "btn_add";
            this.btn_add.Size = new System.Drawing.Size(253, 23);
            this.btn_add.TabIndex = 154;
            this.btn_add.Text = "添加";
            this.btn_add.UseVisualStyleBackColor = true;
            this.btn_add.Click += new System.EventHandler(this.btn_add_Click);
            // 
            // lb_text_message
            // 
            this.lb_text_message.AutoSize = true;
            this.lb_text_message.Location = new System.Drawing.Point(400, 357);
            this.lb_text_message.Name = "lb_text_message";
            this.lb_text_message.Size = new System.Drawing.Size(161, 12);
            this.lb_text_message.TabIndex = 155;
            this.lb_text_message.Text = "可以用*号，例：（***北京* 代表北京的所有）";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(399, 434);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(11, 12);
            this.label4.TabIndex = 156;
            this.label4.Text = "%";
            // 
            // num_item_tax_rate
            // 
            this.num_item_tax_rate.Location = new System.Drawing.Point(140, 430);
            this.num_item_tax_rate.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.num_item_tax_rate.Name = "num_item_tax_rate";
            this.num_item_tax_rate.Size = new System.Drawing.Size(253, 21);
            this.num_item_tax_rate.TabIndex = 157;
            this.num_item_tax_rate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.num_item_tax_rate.Value = new decimal(new int[] {
            17,
            0,
            0,
            0});
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(138, 284);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(677, 12);
            this.label5.TabIndex = 155;
            this.label5.Text = "按数据类型和数据值匹配商品，设置对应的税收编码和税率";
            // 
            // UItemTaxSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.num_item_tax_rate);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lb_text_message);
            this.Controls.Add(this.btn_add);
            this.Controls.Add(this.btn_save);
            this.Controls.Add(this.cmb_data_type);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tb_tax_no);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tb_data_value);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.dg_mchs);
            this.Name = "UItemTaxSet";
            this.Size = new System.Drawing.Size(839, 581);
            ((System.ComponentModel.ISupportInitialize)(this.dg_mchs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_item_tax_rate)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
