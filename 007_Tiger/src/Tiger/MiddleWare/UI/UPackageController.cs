/*
 * Lets an operator list, upload and void install packages through GlobalHelper._Global. On load it
 * fetches the existing packages and appends one grid row per package through BindDataGrid, then
 * fills the type combo from the PackageType enum. Choosing a file checks its extension against the
 * selected type, takes the version number from the file name, and stores the bytes in fileContent
 * and the extension in fileType. The upload button builds a PackageInfo from those fields, the
 * text boxes and the date pickers, and sends it with the bytes. The void button in each row
 * deletes the package by the Guid kept in the row's Tag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Business;

namespace Tiger.MiddleWare.UI
{
    public partial class UPackageController : UserControl
    {
        /// <summary>
        /// Extension of the chosen file including its dot, such as ".exe"; uploaded as
        /// PackageInfo.Author and shown in the suffix column.
        /// </summary>
        private string fileType;
        /// <summary>
        /// Set only together with tb_package_path in btn_find_file_Click, so a non-empty path box
        /// means this holds the bytes of the file named there.
        /// </summary>
        private byte[] fileContent;

        public UPackageController()
        {
            InitializeComponent();

            fileType = ""; 
        }

        /// <summary>
        /// Yields one ListSource per enum member, with Name as the member name and Value as its
        /// integer in text. Each value is unboxed to int, so the enum needs an int underlying type.
        /// </summary>
        public static IList ListTypeForEnum(Type type)
        {
            ArrayList list = new ArrayList();
            foreach (int value in Enum.GetValues(type))
            {
                ListSource source = new ListSource();
                source.Name = Enum.GetName(type, value);
                source.Value = value.ToString();
                list.Add(source);
            }
            return list;
        }

        private void UPackageController_Load(object sender, EventArgs e)
        {
            try
            {
                List<PackageInfo> packageList = new List<PackageInfo>();
                // The list comes back through the ref argument. On failure only the message is
                // shown and the grid stays empty, but the picker and the combo below are still set
                // up.
                W82RetMsg result = GlobalHelper._Global.GetPackageList(-1,"", ref packageList);
                if (result.State)
                {
                    foreach (PackageInfo package in packageList)
                    { 
                        BindDataGrid(package);
                    }
                }
                else
                {
                    MessageBox.Show(result.Msg);
                }
                // Default validity ends ten years from now; the start picker keeps its own
                // default.
                dt_end_time.Value = DateTime.Now.AddYears(10);
                // With DisplayMember "Name", the combo's Text is the enum member name, which the
                // click handlers turn back into a PackageType with Enum.Parse.
                this.cmb_package_type.DataSource = ListTypeForEnum(typeof(PackageType));
                this.cmb_package_type.DisplayMember = "Name";
                this.cmb_package_type.ValueMember = "Value";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void btn_find_file_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            // A Link selection offers .plist files; every other type offers .exe files.
            if (cmb_package_type.Text.Contains(Tiger.MiddleWare.Models.PackageType.Link.ToString()))
            {
                openFileDialog.Filter = "iOS安装文件(*.plist)|*.plist";
            }
            else
            {
                openFileDialog.Filter = "客户端安装文件(*.exe)|*.exe";
            }

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                FileInfo info = new FileInfo(openFileDialog.FileName);

                // Enum.Parse throws if the combo text is not a member name, and nothing in this
                // handler catches it.
                switch ((PackageType)(Enum.Parse(typeof(PackageType), cmb_package_type.Text)))
                {
                    case Tiger.MiddleWare.Models.PackageType.Client:
                        {
                            if (info.Extension != ".exe")
                            {
                                MessageBox.Show("客户端请上传 .exe 文件!");
                                return;
                            }

                            // The extension text and every "R" or "r" anywhere in the name are
                            // removed. For example, "R102.exe" becomes "R102" and then "102",
                            // which parses. "v1.2.exe" becomes "v1.2", which fails, so the method
                            // returns and leaves the earlier file and path untouched. Only the
                            // string is kept, so "R007.exe" shows "007".
                            string versionNo = info.Name.Replace(info.Extension, "").Replace("R", "").Replace("r", "");

                            int num = 0;
                            if (int.TryParse(versionNo, out num))
                            {
                                this.tb_versionNo.Text = versionNo;
                            }
                            else
                            {
                                MessageBox.Show("版本号格式错误, 文件名应为数字版本号!");
                                return;
                            }
                        }
                        break;
                    case Tiger.MiddleWare.Models.PackageType.Link:
                        {
                            // Extension comparison is case-sensitive, so ".PLIST" is rejected.
                            if (info.Extension != ".plist")
                            {
                                MessageBox.Show("请上传 .plist 文件!");
                                return;
                            }

                            string versionNo = info.Name.Replace(info.Extension, "").Replace("R", "").Replace("r", "");

                            int num = 0;
                            if (int.TryParse(versionNo, out num))
                            {
                                this.tb_versionNo.Text = versionNo;
                            }
                            else
                            {
                                MessageBox.Show("版本号格式错误, 文件名应为数字版本号!");
                                return;
                            }
                        }
                        break;
                    case Tiger.MiddleWare.Models.PackageType.Online:
                        {
                            if (info.Extension != ".exe")
                            {
                                MessageBox.Show("请上传 .exe 文件!");
                                return;
                            }

                            string versionNo = info.Name.Replace(info.Extension, "").Replace("R", "").Replace("r", "");

                            int num = 0;
                            if (int.TryParse(versionNo, out num))
                            {
                                this.tb_versionNo.Text = versionNo;
                            }
                            else
                            {
                                MessageBox.Show("版本号格式错误, 文件名应为数字版本号!");
                                return;
                            }
                        }
                        break;
                    // Any other type skips both the extension check and the version check and goes
                    // straight to reading the file.
                    default:
                        break;
                }

                // Reached only after the checks pass. The whole file is read into memory, and the
                // bytes, the extension and the displayed name are updated together.
                fileContent = File.ReadAllBytes(info.FullName);
                fileType = info.Extension;
                this.tb_package_path.Text = info.Name;
            }
        }

        private void btn_enter_Click(object sender, EventArgs e)
        {
            //上传
            try
            {
                // The path box is the only guard against uploading without fileContent. It is
                // cleared whenever the type changes.
                if (this.tb_package_path.Text == "")
                {
                    MessageBox.Show("请先选择上传文件!");
                    return;
                }

                // Guid uses the "B" format, which is wrapped in braces. Description carries the
                // file name and Author the extension, which are the same fields BindDataGrid shows
                // in the file name and suffix columns.
                PackageInfo package = new PackageInfo()
                {
                    Guid = Guid.NewGuid().ToString("B"),
                    ZsDate = this.dt_start_time.Value.ToString("yyyy-MM-dd HH:mm:ss"),
                    DownDate = this.dt_end_time.Value.ToString("yyyy-MM-dd HH:mm:ss"),
                    Description = this.tb_package_path.Text,
                    Author = fileType,
                    Type = (PackageType)(Enum.Parse(typeof(PackageType),cmb_package_type.Text)),
                    VersionCode = this.tb_versionNo.Text,
                    ContentLen = fileContent.Length
                };

                // On success the locally built package is appended to the grid instead of
                // reloading the list. The service message is shown in either case.
                W82RetMsg result = GlobalHelper._Global.AddPackageInfo(package, fileContent);
                if (result.State)
                {
                    BindDataGrid(package);
                }
                MessageBox.Show(result.Msg);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Adds cells in the same order as the designer columns: type, file name, suffix, version,
        /// start, end, and a void button. The Tag stores the Guid that dg_object_CellContentClick
        /// sends to DelPackageInfo. A null field throws on ToString and is rethrown; during load,
        /// the Load handler's catch shows it.
        /// </summary>
        private void BindDataGrid(PackageInfo package)
        {
            try
            {
                DataGridViewRow row = new DataGridViewRow();
                row.Tag = package.Guid;
                DataGridViewTextBoxCell tb_PackType = new DataGridViewTextBoxCell();
                tb_PackType.Value = package.Type.ToString();
                row.Cells.Add(tb_PackType);

                DataGridViewTextBoxCell tb_FileName = new DataGridViewTextBoxCell();
                tb_FileName.Value = package.Description.ToString();
                row.Cells.Add(tb_FileName);

                DataGridViewTextBoxCell tb_FileType = new DataGridViewTextBoxCell();
                tb_FileType.Value = package.Author.ToString();
                row.Cells.Add(tb_FileType);

                DataGridViewTextBoxCell tb_VersionNo = new DataGridViewTextBoxCell();
                tb_VersionNo.Value = package.VersionCode.ToString()+"";
                row.Cells.Add(tb_VersionNo);

                DataGridViewTextBoxCell tb_StartTime = new DataGridViewTextBoxCell();
                // A date ending in " 00:00:00" shows only its date part; any other time of day is
                // shown whole.
                tb_StartTime.Value = package.ZsDate.ToString().Replace(" 00:00:00", "");
                row.Cells.Add(tb_StartTime);

                DataGridViewTextBoxCell tb_ValidTime = new DataGridViewTextBoxCell();
                tb_ValidTime.Value = package.DownDate.ToString().Replace(" 00:00:00", "");
                row.Cells.Add(tb_ValidTime);

                DataGridViewButtonCell btn_delete = new DataGridViewButtonCell();
                btn_delete.Value = "作废";
                row.Cells.Add(btn_delete);

                this.dg_object.Rows.Add(row);
            }
            catch (Exception ext)
            {
                throw ext;
            }
        }

        private void dg_object_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e != null)
            {
                // Header clicks report an index of -1 and are ignored.
                if (e.ColumnIndex > -1 && e.RowIndex > -1)
                {
                    // The column is matched by its designer name, so renaming OptionDelete would
                    // disable voiding.
                    if (this.dg_object.Columns[e.ColumnIndex].Name == "OptionDelete")
                    {
                        string packageGuid = this.dg_object.Rows[e.RowIndex].Tag.ToString();
                        W82RetMsg result = GlobalHelper._Global.DelPackageInfo(packageGuid);
                        if (result.State)
                        {
                            // The row is removed only after the service confirms the deletion, so
                            // the grid stays in step with the stored packages.
                            this.dg_object.Rows.RemoveAt(e.RowIndex);
                        } 
                        MessageBox.Show(result.Msg);
                    }
                }
            }
        }

        private void cmb_package_type_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An empty path makes the upload button refuse until a file matching the new type is
            // picked.
            this.tb_package_path.Text = "";
        }
    }
}
