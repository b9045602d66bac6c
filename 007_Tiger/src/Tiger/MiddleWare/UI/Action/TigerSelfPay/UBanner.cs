/*
 * Provides a settings panel for rotating banner images. On load it fetches the saved banners and
 * rotation interval, and shows each banner as a grid row with a thumbnail, file name, delete and
 * preview buttons, and screen type. The user can add, remove, preview and reorder rows. The list
 * sources holds the image data and the grid holds the order; the two are joined only by a GUID
 * kept in each row's image cell tooltip. Saving walks the grid from top to bottom, looks each GUID
 * up in sources, passes that ordered list to TigerSelfPayHelper.SetBanners and, if that call
 * succeeds, stores the interval as the bannerTime option.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.UI.Action.TigerSelfPay
{
    public class UBanner : UserControl
    {
        /// <summary>
        /// Holds the full banner records, including raw bytes, in whatever order they were added or
        /// loaded; grid order, not list order, is what gets saved.
        /// </summary>
        List<TigerSelfBannerInfo> sources;
        public UBanner()
        {
            sources = new List<TigerSelfBannerInfo>();
            InitializeComponent();
        }

        /// <summary>
        /// Adds one image picked from disk, both to sources and as a new grid row whose cell layout
        /// matches the designer columns.
        /// </summary>
        private void banner_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Filter = "图片文件(*.jpg, *.jpeg, *.gif, *.bmp)|*.jpg;*.jpeg;*.gif;*.bmp|" + "JPEG (*.jpg)|*.jpg|" + "JPEG (*.jpeg)|*.jpeg|" + "GIF (*.gif)|*.gif|" + "位图(*.bmp)|*.bmp";
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // 512000 bytes is 500 × 1024, so a 500 KB file passes and one more byte fails;
                    // this check runs before the row limit.
                    if (new FileInfo(dlg.FileName).Length > 512000)
                    {
                        MessageBox.Show("图片大小不能超过500KB！");
                        return;
                    }
                    // The rejection happens when four or more rows already exist, so at most five
                    // banners can be added.
                    if (this.dg_mchs.Rows.Count > 4)
                    {
                        MessageBox.Show("最多只能添加5张轮播图片！");
                        return;
                    }
                    string guId = Guid.NewGuid().ToString("N");
                    TigerSelfBannerInfo info = new TigerSelfBannerInfo();
                    // Read before the row is added, so it equals the new row's zero-based
                    // position, e.g. 2 when two rows exist; reordering or deleting later does not
                    // update it.
                    info.flow_id = dg_mchs.RowCount;
                    info.img_guid = guId;
                    info.img_val = File.ReadAllBytes(dlg.FileName);
                    info.img_name = dlg.SafeFileName;
                    info.screen_type = comboBox1.SelectedItem.ToString();
                    sources.Add(info);
                    tb_banner.Text = dlg.SafeFileName;

                    DataGridViewRow dr = new DataGridViewRow();
                    DataGridViewImageCell cell = new DataGridViewImageCell();
                    cell.Value = GetImage(comboBox1.SelectedItem.ToString(), System.Drawing.Image.FromFile(dlg.FileName));
                    // The GUID in the tooltip is the only link back to the record in sources, used
                    // by delete, preview and save.
                    cell.ToolTipText = guId;
                    dr.Cells.Add(cell);
                    DataGridViewTextBoxCell dt = new DataGridViewTextBoxCell();
                    dt.Value = dlg.SafeFileName;
                    dr.Cells.Add(dt);
                    DataGridViewButtonCell btn = new DataGridViewButtonCell();
                    btn.Value = "删除";
                    dr.Cells.Add(btn);
                    DataGridViewButtonCell btns = new DataGridViewButtonCell();
                    btns.Value = "预览";
                    dr.Cells.Add(btns);
                    DataGridViewTextBoxCell dtb = new DataGridViewTextBoxCell();
                    dtb.Value = comboBox1.SelectedItem.ToString();
                    dr.Cells.Add(dtb);
                    this.dg_mchs.Rows.Add(dr);
                    MessageBox.Show("添加成功！");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Draws the source stretched onto a fixed-size thumbnail without keeping its aspect ratio,
        /// using 120×50 for the 竖幅 type and 50×70 for any other value.
        /// </summary>
        private Image GetImage(string type,Image iSource)
        {
            Bitmap bmp;
            if (type == "竖幅")
            {
                bmp = new Bitmap(120, 50);
            }
            else
            {
                bmp = new Bitmap(50, 70);
            } 
            try
            {
                Graphics G = Graphics.FromImage(bmp);//创建一个画布
                G.Clear(Color.WhiteSmoke);//在画布上用.NET中定义的白烟色
                G.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                G.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                G.DrawImage(iSource, new Rectangle(0, 0, bmp.Width, bmp.Height), 0, 0, iSource.Width, iSource.Height, GraphicsUnit.Pixel);
                G.Dispose();
            }
            catch (Exception ex)
            {
                // The error is only shown, and the bitmap is still returned, blank or partly
                // drawn.
                MessageBox.Show(ex.Message);
            }
            return bmp;
        }

        /// <summary>
        /// Copies the decoded image into a new Bitmap so the result stays usable after both the
        /// stream and the decoded image are disposed, because GDI+ needs a stream-loaded image's
        /// stream to stay open.
        /// </summary>
        private Image byteArrayToImage(byte[] Bytes)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(Bytes))
            using (System.Drawing.Image img = System.Drawing.Image.FromStream(stream))
            {
                return new Bitmap(img);
            }
        }
        private void UBanner_Load(object sender, EventArgs e)
        {
            try
            {
                // A stored value that is not an integer, or is below the control's minimum of 1,
                // throws here, which skips loading the grid.
                numericUpDown1.Value = int.Parse(GlobalHelper._Global.GetSysOptionValue("bannerTime", "3"));
                comboBox1.SelectedItem = "横幅";

                // Replaces the list created in the constructor, so rows and sources start out
                // matching one to one.
                sources = TigerSelfPayHelper.GetBanners();
                foreach (var s in sources)
                {
                    DataGridViewRow dr = new DataGridViewRow();
                    DataGridViewImageCell cell = new DataGridViewImageCell();
                    cell.Value = GetImage(s.screen_type, byteArrayToImage(s.img_val));
                    cell.ToolTipText = s.img_guid;
                    dr.Cells.Add(cell);
                    DataGridViewTextBoxCell dt = new DataGridViewTextBoxCell();
                    dt.Value = s.img_name;
                    dr.Cells.Add(dt);
                    DataGridViewButtonCell btn = new DataGridViewButtonCell();
                    btn.Value = "删除";
                    dr.Cells.Add(btn);
                    DataGridViewButtonCell btns = new DataGridViewButtonCell();
                    btns.Value = "预览";
                    dr.Cells.Add(btns);
                    DataGridViewTextBoxCell dtb = new DataGridViewTextBoxCell();
                    dtb.Value = s.screen_type;
                    dr.Cells.Add(dtb);
                    dg_mchs.Rows.Add(dr);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Handles the row buttons by column name; delete removes the record from sources before
        /// removing the row, because the GUID is read from that row.
        /// </summary>
        private void dg_mchs_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (dg_mchs.SelectedCells == null || dg_mchs.SelectedCells.Count <= 0)
            {
                return;
            }
            // Column index -1 is the row header; the RowIndex checks below likewise ignore clicks
            // on the column header.
            if (e.ColumnIndex <= -1)
            {
                return;
            }
            if (dg_mchs.Columns[e.ColumnIndex].Name == "btn_del" && e.RowIndex >= 0)
            {
                sources.RemoveAll(a => a.img_guid == dg_mchs.Rows[e.RowIndex].Cells[0].ToolTipText);
                dg_mchs.Rows.RemoveAt(e.RowIndex);
            }
            if (dg_mchs.Columns[e.ColumnIndex].Name == "btn_see" && e.RowIndex >= 0)
            {
                new FrmShowImage(sources.Find(a => a.img_guid == dg_mchs.Rows[e.RowIndex].Cells[0].ToolTipText).img_val).ShowDialog();
            }
        }

        /// <summary>
        /// Moves the current row up one place, e.g. index 2 is removed and reinserted at 1; the
        /// first row stays where it is.
        /// </summary>
        private void btn_top_Click(object sender, EventArgs e)
        {
            if (dg_mchs.SelectedCells == null)
            {
                MessageBox.Show("请先选择要移动的图片！");
                return;
            }
            if (dg_mchs.SelectedCells.Count == 0)
            {
                MessageBox.Show("请先选择要移动的图片！");
                return;
            }
            DataGridViewRow c = dg_mchs.CurrentRow;
            if (c.Index <= 0)
            {
                return;
            }
            int p = c.Index;
            this.dg_mchs.Rows.Remove(c);
            this.dg_mchs.Rows.Insert(p - 1, c);
            // Making the moved row current again lets repeated clicks keep moving the same row.
            c.Selected = true;
            this.dg_mchs.CurrentCell = c.Cells[0];
        }

        /// <summary>
        /// Mirror of btn_top_Click: moves the current row down one place and does nothing for the
        /// last row.
        /// </summary>
        private void btn_bottom_Click(object sender, EventArgs e)
        {
            if (dg_mchs.SelectedCells == null)
            {
                MessageBox.Show("请先选择要移动的图片！");
                return;
            }
            if (dg_mchs.SelectedCells.Count == 0)
            {
                MessageBox.Show("请先选择要移动的图片！");
                return;
            }
            DataGridViewRow c = dg_mchs.CurrentRow;
            if (c.Index >= dg_mchs.Rows.Count - 1)
            {
                return;
            }
            int p = c.Index;
            this.dg_mchs.Rows.Remove(c);
            this.dg_mchs.Rows.Insert(p + 1, c);
            c.Selected = true;
            this.dg_mchs.CurrentCell = c.Cells[0];
        }

        /// <summary>
        /// Builds the saved list in the grid's display order; the interval is stored only when
        /// SetBanners returns true, and any exception is shown with the failure prefix.
        /// </summary>
        private void btn_enter_Click(object sender, EventArgs e)
        {
            try
            {
                List<TigerSelfBannerInfo> list = new List<TigerSelfBannerInfo>();
                for (int i = 0; i < dg_mchs.Rows.Count; i++)
                {
                    list.Add(sources.Find(a => a.img_guid == dg_mchs.Rows[i].Cells[0].ToolTipText));
                }
                if (TigerSelfPayHelper.SetBanners(list))
                {
                    GlobalHelper._Global.SetSysOptionValue("bannerTime", numericUpDown1.Value.ToString());
                    MessageBox.Show("保存成功！");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("提交失败：" + ex.ToString());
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

        /// <summary>
        /// Builds the controls. The five grid columns defined here must stay in the same order as
        /// the cells that banner_Click and UBanner_Load add to each row.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.tb_banner = new System.Windows.Forms.TextBox();
            this.btn_banner = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dg_mchs = new System.Windows.Forms.DataGridView();
            this.showImage = new System.Windows.Forms.DataGridViewImageColumn();
            this.file_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btn_del = new System.Windows.Forms.DataGridViewButtonColumn();
            this.btn_see = new System.Windows.Forms.DataGridViewButtonColumn();
            this.screen_type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btn_bottom = new System.Windows.Forms.Button();
            this.btn_top = new System.Windows.Forms.Button();
            this.btn_enter = new System.Windows.Forms.Button();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dg_mchs)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(56, 355);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(125, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "选择轮播图片：";
            // 
            // tb_banner
            // 
            this.tb_banner.Location = new System.Drawing.Point(187, 351);
            this.tb_banner.Name = "tb_banner";
            this.tb_banner.Size = new System.Drawing.Size(430, 21);
            this.tb_banner.TabIndex = 1;
            this.tb_banner.Tag = "banner";
            // 
            // btn_banner
            // 
            this.btn_banner.Location = new System.Drawing.Point(703, 350);
            this.btn_banner.Name = "btn_banner";
            this.btn_banner.Size = new System.Drawing.Size(33, 23);
            this.btn_banner.TabIndex = 2;
            this.btn_banner.Tag = "button";
            this.btn_banner.Text = "...";
            this.btn_banner.UseVisualStyleBackColor = true;
            this.btn_banner.Click += new System.EventHandler(this.banner_Click);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(268, 296);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(347, 12);
            this.label10.TabIndex = 0;
            this.label10.Text = "提示：单张图片不超过500KB，最多添加5张图片";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(32, 296);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(209, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "可通过右侧按钮调整显示顺序";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dg_mchs);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(819, 291);
            this.panel1.TabIndex = 100;
            // 
            // dg_mchs
            // 
            this.dg_mchs.AllowDrop = true;
            this.dg_mchs.AllowUserToAddRows = false;
            this.dg_mchs.AllowUserToResizeColumns = false;
            this.dg_mchs.AllowUserToResizeRows = false;
            this.dg_mchs.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dg_mchs.BackgroundColor = System.Drawing.Color.White;
            this.dg_mchs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dg_mchs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.showImage,
            this.file_name,
            this.btn_del,
            this.btn_see,
            this.screen_type});
            this.dg_mchs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dg_mchs.GridColor = System.Drawing.SystemColors.Control;
            this.dg_mchs.Location = new System.Drawing.Point(0, 0);
            this.dg_mchs.Name = "dg_mchs";
            this.dg_mchs.RowTemplate.Height = 100;
            this.dg_mchs.Size = new System.Drawing.Size(764, 291);
            this.dg_mchs.TabIndex = 99;
            this.dg_mchs.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dg_mchs_CellMouseClick);
            // 
            // showImage
            // 
            this.showImage.HeaderText = "图片";
            this.showImage.Name = "showImage";
            this.showImage.ReadOnly = true;
            this.showImage.Width = 200;
            // 
            // file_name
            // 
            this.file_name.HeaderText = "文件名";
            this.file_name.Name = "file_name";
            this.file_name.ReadOnly = true;
            this.file_name.Width = 200;
            // 
            // btn_del
            // 
            this.btn_del.HeaderText = "删除";
            this.btn_del.Name = "btn_del";
            this.btn_del.ReadOnly = true;
            // 
            // btn_see
            // 
            this.btn_see.HeaderText = "预览";
            this.btn_see.Name = "btn_see";
            this.btn_see.ReadOnly = true;
            // 
            // screen_type
            // 
            this.screen_type.HeaderText = "屏幕类型";
            this.screen_type.Name = "screen_type";
            this.screen_type.ReadOnly = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btn_bottom);
            this.panel2.Controls.Add(this.btn_top);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(764, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(55, 291);
            this.panel2.TabIndex = 0;
            // 
            // btn_bottom
            // 
            this.btn_bottom.Location = new System.Drawing.Point(6, 43);
            this.btn_bottom.Name = "btn_bottom";
            this.btn_bottom.Size = new System.Drawing.Size(39, 23);
            this.btn_bottom.TabIndex = 2;
            this.btn_bottom.Tag = "button";
            this.btn_bottom.Text = "下移";
            this.btn_bottom.UseVisualStyleBackColor = true;
            this.btn_bottom.Click += new System.EventHandler(this.btn_bottom_Click);
            // 
            // btn_top
            // 
            this.btn_top.Location = new System.Drawing.Point(6, 14);
            this.btn_top.Name = "btn_top";
            this.btn_top.Size = new System.Drawing.Size(39, 23);
            this.btn_top.TabIndex = 2;
            this.btn_top.Tag = "button";
            this.btn_top.Text = "上移";
            this.btn_top.UseVisualStyleBackColor = true;
            this.btn_top.Click += new System.EventHandler(this.btn_top_Click);
            // 
            // btn_enter
            // 
            this.btn_enter.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_enter.Location = new System.Drawing.Point(380, 425);
            this.btn_enter.Name = "btn_enter";
            this.btn_enter.Size = new System.Drawing.Size(95, 39);
            this.btn_enter.TabIndex = 111;
            this.btn_enter.Text = "保存设置";
            this.btn_enter.UseVisualStyleBackColor = true;
            this.btn_enter.Click += new System.EventHandler(this.btn_enter_Click);
            // 
            // comboBox1
            // 
            this.comboBox1.DisplayMember = "横幅";
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Items.AddRange(new object[] {
            "横幅",
            "竖幅"});
            this.comboBox1.Location = new System.Drawing.Point(620, 351);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(77, 20);
            this.comboBox1.TabIndex = 112;
            this.comboBox1.ValueMember = "横幅";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(268, 318);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(335, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "请按屏幕方向选择图片类型，图片将按比例缩放显示";
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Location = new System.Drawing.Point(187, 383);
            this.numericUpDown1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(65, 21);
            this.numericUpDown1.TabIndex = 113;
            this.numericUpDown1.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(128, 387);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "轮播间隔";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(258, 387);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(161, 12);
            this.label5.TabIndex = 0;
            this.label5.Text = "秒（最小为1秒）";
            // 
            // UBanner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numericUpDown1);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.btn_enter);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btn_banner);
            this.Controls.Add(this.tb_banner);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label1);
            this.Name = "UBanner";
            this.Size = new System.Drawing.Size(819, 510);
            this.Load += new System.EventHandler(this.UBanner_Load);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dg_mchs)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Disposed in Dispose only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tb_banner;
        private System.Windows.Forms.Button btn_banner;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DataGridView dg_mchs;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btn_top;
        private System.Windows.Forms.Button btn_bottom;
        private System.Windows.Forms.Button btn_enter;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.DataGridViewImageColumn showImage;
        private System.Windows.Forms.DataGridViewTextBoxColumn file_name;
        private System.Windows.Forms.DataGridViewButtonColumn btn_del;
        private System.Windows.Forms.DataGridViewButtonColumn btn_see;
        private System.Windows.Forms.DataGridViewTextBoxColumn screen_type;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
    }
}
