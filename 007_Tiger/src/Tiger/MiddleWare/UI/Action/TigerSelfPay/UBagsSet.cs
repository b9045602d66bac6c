/*
 * A WinForms control for editing a list of shopping-bag barcodes. On construction it loads the
 * stored barcodes through TigerSelfPayHelper._scbHelper into a one-column list. The user adds a
 * barcode from the text box, and double-clicking removes the selected rows. Saving sends the text
 * of every row back through the same helper and, on success, marks the hosting form's DialogResult
 * as OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace Tiger.MiddleWare.UI.Action.TigerSelfPay
{
    public class UBagsSet : UserControl
    {
        private System.ComponentModel.IContainer components;
        private Button btn_addWechats;
        private TextBox tb_item_no;
        private Label label35;
        private ListView list_Bags;
        private ColumnHeader columnHeader1;
        private Button btn_savegwd;
        private Label label1;
        private Label label9;
        private Label label2;

        public UBagsSet()
        {
            // This has to run first, because list_Bags and the event wiring only exist after it.
            InitializeComponent();
            try
            {
                string errorinfo = "";
                List<Tiger.MiddleWare.Models.ListSource> modelTigerSelfPayBagsSource = new List<Models.ListSource>();
                List<string> listModelTigerSelfPayBags = new List<string>();
                //查用户购物袋信息并显示在表格
                if (TigerSelfPayHelper._scbHelper.GetDatabaseTigerSelfPayBagsInfo(out listModelTigerSelfPayBags, out errorinfo))
                {
                    foreach (string i in listModelTigerSelfPayBags)
                    {
                        // Each barcode is used as both the item key and its text, which lets the
                        // add handler look entries up with ContainsKey.
                        list_Bags.Items.Add(i, i);
                    }
                }
                else
                {
                    MessageBox.Show(errorinfo);
                }
            }
            catch (Exception p)
            {
                MessageBox.Show("GetDatabaseTigerSelfPayBagsInfo  error:" + p.ToString());
            }  
        }

        private void btn_addWechats_Click(object sender, EventArgs e)
        {
            // The trimmed text is the key, so a barcode already in the list is only rewritten in
            // place, and adding "A1 " next to "A1" yields one row.
            if (list_Bags.Items.ContainsKey(tb_item_no.Text.Trim()))
            {
                list_Bags.Items[tb_item_no.Text.Trim()].Text = tb_item_no.Text.Trim();
                return;
            }
            else
            {
                list_Bags.Items.Add(tb_item_no.Text.Trim(), tb_item_no.Text.Trim());
            }
        }

        private void list_Bags_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (list_Bags.SelectedIndices == null)
            {
                return;
            }

            while (list_Bags.SelectedIndices.Count > 0)
            {
                // Index 0 is taken each pass because SelectedIndices shrinks after every RemoveAt,
                // so the loop ends once the selection is empty.
                list_Bags.Items.RemoveAt(list_Bags.SelectedIndices[0]);
            }
        }

        private void btn_savegwd_Click(object sender, EventArgs e)
        {
            try
            {
                string errorinfo = "";
                List<string> listModelTigerSelfPayBags = new List<string>();

                foreach (ListViewItem s in list_Bags.Items)
                {
                    listModelTigerSelfPayBags.Add(s.Text);
                }
                //保存到数据库
                if (TigerSelfPayHelper._scbHelper.SaveTigerSelfPayBags(listModelTigerSelfPayBags, out errorinfo))
                {
                    // When the hosting form is shown modally, setting its DialogResult closes it
                    // after the handler returns.
                    this.FindForm().DialogResult = DialogResult.OK;
                }
                // errorinfo is shown whether the save succeeded or failed.
                MessageBox.Show(errorinfo);
            }
            catch (Exception p)
            {
                MessageBox.Show("SaveTigerSelfPayBags  error:" + p.ToString());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btn_addWechats = new Button();
            this.tb_item_no = new TextBox();
            this.label35 = new Label();
            this.list_Bags = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.btn_savegwd = new Button();
            this.label1 = new Label();
            this.label9 = new Label();
            this.label2 = new Label();
            this.SuspendLayout();
            // 
            // btn_addWechats
            // 
            this.btn_addWechats.ForeColor = Color.Black;
            this.btn_addWechats.Location = new Point(347, 248);
            this.btn_addWechats.Name = "btn_addWechats";
            this.btn_addWechats.Size = new Size(127, 23);
            this.btn_addWechats.TabIndex = 154;
            this.btn_addWechats.Text = "添加";
            this.btn_addWechats.UseVisualStyleBackColor = true;
            this.btn_addWechats.Click += new EventHandler(this.btn_addWechats_Click);
            // 
            // tb_item_no
            // 
            this.tb_item_no.ForeColor = Color.Black;
            this.tb_item_no.Location = new Point(195, 250);
            this.tb_item_no.Name = "tb_item_no";
            this.tb_item_no.Size = new Size(146, 21);
            this.tb_item_no.TabIndex = 153;
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.ForeColor = Color.Black;
            this.label35.Location = new Point(104, 254);
            this.label35.Name = "label35";
            this.label35.Size = new Size(89, 12);
            this.label35.TabIndex = 152;
            this.label35.Text = "购物袋条码:";
            // 
            // list_Bags
            // 
            this.list_Bags.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader1});
            this.list_Bags.ForeColor = Color.Black;
            this.list_Bags.Location = new Point(195, 100);
            this.list_Bags.Name = "list_Bags";
            this.list_Bags.Size = new Size(279, 136);
            this.list_Bags.TabIndex = 151;
            this.list_Bags.UseCompatibleStateImageBehavior = false;
            this.list_Bags.View = View.Details;
            this.list_Bags.MouseDoubleClick += new MouseEventHandler(this.list_Bags_MouseDoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "购物袋";
            this.columnHeader1.Width = 275;
            // 
            // btn_savegwd
            // 
            this.btn_savegwd.ForeColor = Color.Black;
            this.btn_savegwd.Location = new Point(274, 312);
            this.btn_savegwd.Name = "btn_savegwd";
            this.btn_savegwd.Size = new Size(150, 52);
            this.btn_savegwd.TabIndex = 150;
            this.btn_savegwd.Text = "保存";
            this.btn_savegwd.UseVisualStyleBackColor = true;
            this.btn_savegwd.Click += new EventHandler(this.btn_savegwd_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = Color.Black;
            this.label1.Location = new Point(193, 57);
            this.label1.Name = "label1";
            this.label1.Size = new Size(449, 12);
            this.label1.TabIndex = 155;
            this.label1.Text = "双击列表中的条目可删除";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.ForeColor = Color.Black;
            this.label9.Location = new Point(146, 25);
            this.label9.Name = "label9";
            this.label9.Size = new Size(65, 12);
            this.label9.TabIndex = 156;
            this.label9.Text = "购物袋设置";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = Color.Black;
            this.label2.Location = new Point(193, 282);
            this.label2.Name = "label2";
            this.label2.Size = new Size(185, 12);
            this.label2.TabIndex = 155;
            this.label2.Text = "输入购物袋条码或者RFID";
            // 
            // UBagsSet
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btn_addWechats);
            this.Controls.Add(this.tb_item_no);
            this.Controls.Add(this.label35);
            this.Controls.Add(this.list_Bags);
            this.Controls.Add(this.btn_savegwd);
            this.Name = "UBagsSet";
            this.Size = new Size(711, 463);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
