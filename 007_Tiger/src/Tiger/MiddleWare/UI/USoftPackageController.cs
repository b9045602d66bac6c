/*
 * A WinForms user control that lists upgrade packages from GlobalHelper._Global, uploads a chosen
 * file as a new package, and deletes packages one at a time or in a batch. On load, the grid gets
 * one row per package returned by GetPackageList, and the type drop-down is bound to the
 * PackageType names. Choosing a file checks its name and extension against the selected type. It
 * then keeps the file's bytes and extension in fields that the upload handler sends with a new
 * PackageInfo. Each grid row carries its package Guid in Tag, which both delete paths pass to
 * DelPackageInfo, and a row is removed only when the result reports success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Tiger.MiddleWare.Models;
using GlobalHelper = Tiger.MiddleWare.Business.GlobalHelper;

namespace Tiger.MiddleWare.UI
{
    public class USoftPackageController : UserControl
    {
        /// <summary>
        /// Extension of the last file accepted by the file picker, sent as the package Author;
        /// empty until a file is chosen.
        /// </summary>
        private string fileType;
        /// <summary>
        /// Bytes of the last accepted file, read whole in btn_find_file_Click and uploaded by
        /// btn_enter_Click.
        /// </summary>
        private byte[] fileContent;
        private IContainer components;
        private ComboBox cmb_package_type;
        private Label label1;
        private Label label3;
        private TextBox tb_package_path;
        private Button btn_find_file;
        private Button btn_enter;
        private DataGridView dg_object;
        private Label label8;
        private DataGridViewCheckBoxColumn checkbox;
        private DataGridViewTextBoxColumn Category;
        private DataGridViewTextBoxColumn Feature;
        private DataGridViewTextBoxColumn FileName;
        private DataGridViewCheckBoxColumn VersionNo;
        private DataGridViewTextBoxColumn PublishTime;
        private DataGridViewTextBoxColumn CreateTime;
        private DataGridViewButtonColumn OptionDelete;
        private Button btn_all;
        private Button btn_save;
        private Button btn_delete;

        public USoftPackageController()
        {
            InitializeComponent();
            fileType = string.Empty;
        }

        /// <summary>
        /// Turns each value of an int-based enum into a ListSource holding the member name and its
        /// number as text, for binding to a combo box. For example, a member with value 2 yields
        /// its name as Name and "2" as Value. The foreach unboxes each value to int, so an enum
        /// with another underlying type throws InvalidCastException.
        /// </summary>
        public static IList ListTypeForEnum(Type type)
       {
           ArrayList list = new ArrayList();
           foreach (int i in System.Enum.GetValues(type))
           {
            ListSource ls = new ListSource();
            ls.Name = System.Enum.GetName(type, i);
            ls.Value = i.ToString();
            list.Add(ls);
           }
           return list;
       }

        /// <summary>
        /// Calls GetPackageList with -1 and an empty string and adds a row per returned package. On
        /// a failed result only its message is shown, and the drop-down is still bound afterwards.
        /// Any exception is shown in full in a message box rather than thrown.
        /// </summary>
        private void UPackageController_Load(object sender, EventArgs e)
        {
            try
            {
                List<PackageInfo> PackageList = new List<PackageInfo>();
               //载入数据
               var result = GlobalHelper._Global.GetPackageList(-1, string.Empty, ref PackageList);
               if (result.State)
               {
                   foreach (PackageInfo i in PackageList)
                        BindDataGrid(i);
               }
               else
                   MessageBox.Show(result.Msg);

               //载入下拉列表
               cmb_package_type.DataSource = ListTypeForEnum(typeof(PackageType));
               // The combo shows the enum name, so its Text parses back to PackageType with
               // Enum.Parse in the click handlers.
               cmb_package_type.DisplayMember = "Name";
               cmb_package_type.ValueMember = "Value";


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void btn_find_file_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            // The filter depends only on whether the shown type name contains "Exe"; the type
            // checks below run whichever filter was used.
            if (cmb_package_type.Text.Contains("Exe"))
                ofd.Filter = "EXE文件(*.exe)|*.exe|所有文件(*.*)|*.*";
            else
                ofd.Filter = "JAR文件(*.jar)|*.jar|EXE文件(*.exe)|*.exe|所有文件(*.*)|*.*";
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                FileInfo fi = new FileInfo(ofd.FileName);
                int result;

                // Each case rejects .jar files and requires the name, after stripping its prefix
                // and the .jar or .exe suffix, to be an integer. For example, TigerInstall57.exe
                // becomes "57" and passes, while TigerInstall57b.exe fails. A type without a case
                // here is accepted with no checks.
                switch ((PackageType)Enum.Parse(typeof(PackageType), cmb_package_type.Text))
                {
                    case PackageType.Tiger:
                        if (fi.Extension == ".jar")
                        {
                            MessageBox.Show("后台程序升级包文件类型不正确");
                            return;
                        }
                        object o = fi.Name.Replace("TigerInstall", "").Replace(".jar", "").Replace(".exe", "");
                        result = 0;
                        if (!int.TryParse((string)o, out result))
                        {
                            MessageBox.Show("后台程序升级包版本号解析错误");
                            return;
                        }; 
                        break;
                    case PackageType.USoft:
                        if (fi.Extension == ".jar")
                        {
                            MessageBox.Show("优软升级包文件类型不正确");
                            return;
                        }
                        if (!int.TryParse(fi.Name.Replace("UWmsAPP", "").Replace(".jar", "").Replace(".exe",""), out result))
                        {
                            MessageBox.Show("优软升级包版本号解析错误");
                            return;
                        }; 
                        break;
                    case PackageType.Test:
                        if (fi.Extension == ".jar")
                        {
                            MessageBox.Show("测试升级包文件类型不正确");
                            return;
                        }
                        if (!int.TryParse(fi.Name.Replace("UWmsTest", "").Replace(".jar", "").Replace(".exe", ""), out result))
                        {
                            MessageBox.Show("测试升级包版本号解析错误");
                            return;
                        }; 
                        break;
                }

                // The fields are set only after the checks pass, so a rejected file leaves the
                // earlier selection and path text in place.
                fileContent = System.IO.File.ReadAllBytes(fi.FullName);
                fileType = fi.Extension;
                tb_package_path.Text = fi.Name;
            }
        }

        /// <summary>
        /// Wired to both the upload and save buttons. Builds a PackageInfo with a new Guid in
        /// 32-hex-digit "N" format, the shown file name as Description, the file extension as
        /// Author and the byte count, then sends it with the bytes. The grid gets the new row only
        /// when the result reports success, and the result message is shown either way.
        /// </summary>
        private void btn_enter_Click(object sender, EventArgs e)
        {
            try
            {
                // The path box is cleared whenever the package type changes, so this check
                // requires a new file choice after a type switch.
                if (tb_package_path.Text == string.Empty)
                {
                    MessageBox.Show("路径为空");
                    return;
                }
                PackageInfo p = new PackageInfo()
                {
                    Guid = Guid.NewGuid().ToString("N"),
                    Description = tb_package_path.Text,
                    Author = fileType,
                    Type = (PackageType)Enum.Parse(typeof(PackageType), cmb_package_type.Text),
                    ContentLen = fileContent.Length
                };
                var result = GlobalHelper._Global.AddPackageInfo(p, fileContent);
                if (result.State)
                    BindDataGrid(p);
                MessageBox.Show( result.Msg);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Appends one row for a package and stores its Guid in Tag for the delete handlers. Cells
        /// are added in the same order as the grid's columns in InitializeComponent, so moving one
        /// would put its value under another header.
        /// </summary>
        private void BindDataGrid(PackageInfo package)
        {
            try
            {
                DataGridViewRow dr = new DataGridViewRow();
                dr.Tag = package.Guid;

                // The first column is the selection check box.
                dr.Cells.Add(new DataGridViewCheckBoxCell());
                var c = new DataGridViewTextBoxCell();
                c.Value = package.Type.ToString();
                dr.Cells.Add(c);
                c = new DataGridViewTextBoxCell();
                c.Value = package.Description.ToString();
                dr.Cells.Add(c);
                c = new DataGridViewTextBoxCell();
                c.Value = package.Author.ToString();
                dr.Cells.Add(c);

                c = new DataGridViewTextBoxCell();
                c.Value = package.VersionCode;
                dr.Cells.Add(c);

                c = new DataGridViewTextBoxCell();
                // A null date shows as empty, and a trailing midnight time is removed so only the
                // date part shows.
                c.Value = (package.ZsDate ?? "").Replace(" 00:00:00", "");
                dr.Cells.Add(c);

                c = new DataGridViewTextBoxCell();
                c.Value = (package.DownDate ?? "").Replace(" 00:00:00", "");
                dr.Cells.Add(c);

                var b = new DataGridViewButtonCell();
                b.Value = "删除";
                dr.Cells.Add(b);

                dg_object.Rows.Add(dr);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void dg_object_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            string packageGuid;
            // Matches the column by its Name "Option_delete", set in InitializeComponent, not by
            // the field name OptionDelete. The index checks skip header clicks, which report -1.
            if (e != null && e.ColumnIndex > -1 && e.RowIndex > -1 && dg_object.Columns[e.ColumnIndex].Name ==  "Option_delete")
            {
                packageGuid =dg_object.Rows[e.RowIndex].Tag.ToString();

                var result = GlobalHelper._Global.DelPackageInfo(packageGuid);
                if (result.State)
                    dg_object.Rows.RemoveAt(e.RowIndex);
                MessageBox.Show(result.Msg);    
            }
        }

        /// <summary>
        /// Checks the selection box of every row.
        /// </summary>
        private void btn_all_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dg_object.Rows)
                row.Cells["checkbox"].Value = true;
        }

        /// <summary>
        /// Deletes each checked package as its row's delete button does: the row goes only after
        /// the server deletes the package, and the server message is shown for each.
        /// </summary>
        private void btn_delete_Click(object sender, EventArgs e)
        {
            // Commits a check box edit still in progress, so a box ticked just before the click
            // counts.
            dg_object.EndEdit();
            // Walks from the last row down so RemoveAt does not shift rows not yet visited.
            for (int i = dg_object.Rows.Count - 1; i >= 0; i--)
            {
                // Convert.ToBoolean treats a never-set cell value of null as false, so untouched
                // rows are skipped.
                if (!Convert.ToBoolean(dg_object.Rows[i].Cells["checkbox"].Value))
                    continue;
                var result = GlobalHelper._Global.DelPackageInfo(dg_object.Rows[i].Tag.ToString());
                if (result.State)
                    dg_object.Rows.RemoveAt(i);
                MessageBox.Show(result.Msg);
            }
        }

        private void cmb_package_type_SelectedIndexChanged(object sender, EventArgs e)
        {
            tb_package_path.Text = string.Empty;
        }

        /// <summary>
        /// Releases the designer component container, if one exists, before the base control's own
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the child controls and hooks up their events: Load to
        /// UPackageController_Load, both the upload and save buttons to btn_enter_Click, and the
        /// grid's CellContentClick to the single-row delete. The delete column is named
        /// "Option_delete", which the cell click handler compares against. BeginInit/EndInit and
        /// SuspendLayout/ResumeLayout bracket the setup so the grid and layout settle once at the
        /// end.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmb_package_type = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tb_package_path = new System.Windows.Forms.TextBox();
            this.btn_find_file = new System.Windows.Forms.Button();
            this.btn_enter = new System.Windows.Forms.Button();
            this.dg_object = new System.Windows.Forms.DataGridView();
            this.label8 = new System.Windows.Forms.Label();
            this.checkbox = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Category = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Feature = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VersionNo = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.PublishTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CreateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OptionDelete = new System.Windows.Forms.DataGridViewButtonColumn();
            this.btn_all = new System.Windows.Forms.Button();
            this.btn_save = new System.Windows.Forms.Button();
            this.btn_delete = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dg_object)).BeginInit();
            this.SuspendLayout();
            // 
            // cmb_package_type
            // 
            this.cmb_package_type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_package_type.FormattingEnabled = true;
            this.cmb_package_type.Location = new System.Drawing.Point(156, 241);
            this.cmb_package_type.Name = "cmb_package_type";
            this.cmb_package_type.Size = new System.Drawing.Size(231, 20);
            this.cmb_package_type.TabIndex = 0;
            this.cmb_package_type.SelectedIndexChanged += new System.EventHandler(this.cmb_package_type_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(85, 244);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "升级包类型";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(85, 301);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 2;
            this.label3.Text = "升级包路径";
            // 
            // tb_package_path
            // 
            this.tb_package_path.Location = new System.Drawing.Point(156, 297);
            this.tb_package_path.Name = "tb_package_path";
            this.tb_package_path.Size = new System.Drawing.Size(197, 21);
            this.tb_package_path.TabIndex = 2;
            // 
            // btn_find_file
            // 
            this.btn_find_file.Location = new System.Drawing.Point(353, 296);
            this.btn_find_file.Name = "btn_find_file";
            this.btn_find_file.Size = new System.Drawing.Size(34, 23);
            this.btn_find_file.TabIndex = 3;
            this.btn_find_file.Text = "...";
            this.btn_find_file.UseVisualStyleBackColor = true;
            this.btn_find_file.Click += new System.EventHandler(this.btn_find_file_Click);
            // 
            // btn_enter
            // 
            this.btn_enter.Location = new System.Drawing.Point(238, 414);
            this.btn_enter.Name = "btn_enter";
            this.btn_enter.Size = new System.Drawing.Size(149, 36);
            this.btn_enter.TabIndex = 6;
            this.btn_enter.Text = "上传";
            this.btn_enter.UseVisualStyleBackColor = true;
            this.btn_enter.Click += new System.EventHandler(this.btn_enter_Click);
            // 
            // dg_object
            // 
            this.dg_object.AllowUserToAddRows = false;
            this.dg_object.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dg_object.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dg_object.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.checkbox,
            this.Category,
            this.Feature,
            this.FileName,
            this.VersionNo,
            this.PublishTime,
            this.CreateTime,
            this.OptionDelete});
            this.dg_object.Dock = System.Windows.Forms.DockStyle.Top;
            this.dg_object.Location = new System.Drawing.Point(0, 0);
            this.dg_object.Name = "dg_object";
            this.dg_object.RowTemplate.Height = 23;
            this.dg_object.Size = new System.Drawing.Size(1256, 222);
            this.dg_object.TabIndex = 6;
            this.dg_object.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dg_object_CellContentClick);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(393, 301);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(149, 12);
            this.label8.TabIndex = 2;
            this.label8.Text = "请选择升级包文件";
            // 
            // checkbox
            // 
            this.checkbox.HeaderText = "选择";
            this.checkbox.Name = "checkbox";
            // 
            // Category
            // 
            this.Category.HeaderText = "升级包类型";
            this.Category.Name = "Category";
            this.Category.ReadOnly = true;
            this.Category.Width = 150;
            // 
            // Feature
            // 
            this.Feature.HeaderText = "功能";
            this.Feature.Name = "Feature";
            this.Feature.ReadOnly = true;
            // 
            // FileName
            // 
            this.FileName.HeaderText = "文件名";
            this.FileName.Name = "FileName";
            this.FileName.ReadOnly = true;
            this.FileName.Width = 250;
            // 
            // VersionNo
            // 
            this.VersionNo.HeaderText = "版本号";
            this.VersionNo.Name = "VersionNo";
            this.VersionNo.ReadOnly = true;
            this.VersionNo.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.VersionNo.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // PublishTime
            // 
            this.PublishTime.HeaderText = "发布时间";
            this.PublishTime.Name = "PublishTime";
            this.PublishTime.ReadOnly = true;
            // 
            // CreateTime
            // 
            this.CreateTime.HeaderText = "创建时间";
            this.CreateTime.Name = "CreateTime";
            this.CreateTime.ReadOnly = true;
            // 
            // OptionDelete
            // 
            this.OptionDelete.HeaderText = "删除";
            this.OptionDelete.Name = "Option_delete";
            this.OptionDelete.ReadOnly = true;
            // 
            // btn_all
            // 
            this.btn_all.Location = new System.Drawing.Point(395, 414);
            this.btn_all.Name = "btn_all";
            this.btn_all.Size = new System.Drawing.Size(147, 36);
            this.btn_all.TabIndex = 6;
            this.btn_all.Text = "全部";
            this.btn_all.UseVisualStyleBackColor = true;
            this.btn_all.Click += new System.EventHandler(this.btn_all_Click);
            // 
            // btn_save
            // 
            this.btn_save.Location = new System.Drawing.Point(87, 414);
            this.btn_save.Name = "btn_save";
            this.btn_save.Size = new System.Drawing.Size(133, 36);
            this.btn_save.TabIndex = 6;
            this.btn_save.Text = "保存";
            this.btn_save.UseVisualStyleBackColor = true;
            this.btn_save.Click += new System.EventHandler(this.btn_enter_Click);
            // 
            // btn_delete
            // 
            this.btn_delete.Location = new System.Drawing.Point(548, 414);
            this.btn_delete.Name = "btn_delete";
            this.btn_delete.Size = new System.Drawing.Size(147, 36);
            this.btn_delete.TabIndex = 6;
            this.btn_delete.Text = "批量删除";
            this.btn_delete.UseVisualStyleBackColor = true;
            this.btn_delete.Click += new System.EventHandler(this.btn_delete_Click);
            // 
            // USoftPackageController
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dg_object);
            this.Controls.Add(this.btn_save);
            this.Controls.Add(this.btn_delete);
            this.Controls.Add(this.btn_all);
            this.Controls.Add(this.btn_enter);
            this.Controls.Add(this.btn_find_file);
            this.Controls.Add(this.tb_package_path);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmb_package_type);
            this.Name = "USoftPackageController";
            this.Size = new System.Drawing.Size(1256, 611);
            this.Load += new System.EventHandler(this.UPackageController_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dg_object)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
