/*
 * Runs a software update from a WinForms dialog. When the form loads, a background thread checks
 * for a cached, versioned service executable. If that copy is missing or the wrong size, it asks
 * the shared data helper to download it; otherwise it copies it to TigerServ.exe. Upgrade turns
 * each result into label and progress-bar updates through SetDownLoadMessage, which marshals the
 * updates onto the UI thread. At 100 percent, with TigerServ.exe present, Upgrade stops the
 * service, kills several named processes, launches the tool at upgradeExeFile and ends this
 * process.
 */
using Tiger.MiddleWare.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using TigerData.Client.Model.ClientDataModels;
using Tiger.MiddleWare.Business;
using System.Web.Script.Serialization;
using System.Threading;

namespace Tiger.MiddleWare.UI
{
    /// <summary>
    /// 更新工具
    /// </summary>
    public class FrmUpgradePackage : FrmNewBase
    {
        public FrmUpgradePackage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// version：要升级到的版本；newSoft.FileMd5 为程序目录下的更新工具文件名
        /// </summary>
        public FrmUpgradePackage(string version, TigerSoftWareInfo newSoft) : this()
        {
            NewSoft = newSoft;
            // Overwrites the version on the caller's object, so the cached file name built in
            // DownLoad follows the version argument rather than the one already stored in newSoft.
            NewSoft.VersionNo = version;
            // Plain concatenation relies on BaseDirectory ending with a separator.
            upgradeExeFile = AppDomain.CurrentDomain.BaseDirectory + newSoft.FileMd5;
        }

        /// <summary>
        /// 更新信息
        /// </summary>
        private TigerSoftWareInfo NewSoft;

        /// <summary>
        /// 正在下载的更新工具
        /// </summary>
        private string upgradeExeFile;

        /// <summary>
        /// 加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmUpgradePackage_Load(object sender, EventArgs e)
        {
            // Runs the file checks and the download request off the UI thread, so the dialog can
            // paint and receive progress updates while the work goes on.
            Thread th = new Thread(new ThreadStart(DownLoad));
            th.Start();
        }

        /// <summary>
        /// 设置信息
        /// </summary>
        /// <param name="message"></param>
        /// <param name="downInfo"></param>
        private void SetDownLoadMessage(string message, string downInfo, int progressVal)
        {
            // If the window handle does not exist yet, or no longer exists, the update is silently
            // dropped instead of Invoke throwing.
            if (this.IsHandleCreated)
                this.Invoke((MethodInvoker)(() =>
                {
                    lb_message.Text = message;
                    lb_downInfo.Text = downInfo;
                    // The bar keeps its default 0 to 100 range, so callers must pass a value
                    // inside it or the setter throws inside the Invoke.
                    progressBar1.Value = progressVal;
                }));
        }

        /// <summary>
        /// 下载软件
        /// </summary>
        private void DownLoad()
        {
            try
            {
                // With the parameterless constructor upgradeExeFile is null, File.Exists returns
                // false, and this branch reports the update information as incomplete.
                if (File.Exists(this.upgradeExeFile))
                {
                    // For example, VersionNo "2.1" gives "V2.1TigerServ.exe", so each version has
                    // its own cached copy.
                    string upgradeExeFileName = "V" + this.NewSoft.VersionNo + "TigerServ.exe";
                    string localExeFile = AppDomain.CurrentDomain.BaseDirectory + upgradeExeFileName;
                    bool needDownLoad = false;
                    //检查是否已经有更新工具，且是最新的
                    if (File.Exists(localExeFile))
                    {
                        // The only freshness check is the byte length against DataTotalCount; a
                        // wrong-sized copy is deleted so the download can start clean.
                        if (File.ReadAllBytes(localExeFile).Length != this.NewSoft.DataTotalCount)
                        {
                            File.Delete(localExeFile);
                            needDownLoad = true;
                        }
                    }
                    else
                    {
                        needDownLoad = true;
                    }

                    if (needDownLoad)
                    {
                        // Upgrade becomes the callback for download progress and completion, which
                        // may arrive on another thread.
                        GlobalHelper._Global.TigerDataHelper._UpgradeInfo += new EventHandler<UpgradeArgs>(Upgrade);
                        GlobalHelper._Global.TigerDataHelper.GetTigerSoftUpgradeContentInfo(this.NewSoft, "TigerServ.exe", GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                    }
                    else
                    {
                        // Removes the current TigerServ.exe first, because CopyTo without
                        // overwrite throws if the target exists.
                        if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "TigerServ.exe"))
                        {
                            File.Delete(AppDomain.CurrentDomain.BaseDirectory + "TigerServ.exe");
                            Thread.Sleep(500);
                        }
                        FileInfo fileInfo = new FileInfo(localExeFile);
                        fileInfo.CopyTo(AppDomain.CurrentDomain.BaseDirectory + "TigerServ.exe");
                        Thread.Sleep(200);
                        // Builds a successful 100 percent result so the cached path goes through
                        // the same completion logic in Upgrade as a finished download.
                        UpgradeArgs v_UpgradeArgs = new UpgradeArgs();
                        v_UpgradeArgs.IsDownSoftContentErrorState = false;
                        v_UpgradeArgs.DownLoadSoftContentpProgress = 100;
                        this.Upgrade(null, v_UpgradeArgs);
                    }
                }
                else
                {
                    // Shown from the worker thread, so the box has no owner window.
                    MessageBox.Show("更新信息不完整！");
                    return;
                }
            }
            catch (Exception ex)
            {
                // The full exception text goes into the large message label, with the bar set to
                // full.
                this.SetDownLoadMessage(ex.ToString(), "", 100);
            }
        }

        /// <summary>
        /// 升级完成
        /// </summary>
        /// <param name="e"></param>
        private void Upgrade(object sender, UpgradeArgs e)
        {
            try
            {
                if (e.IsDownSoftContentErrorState)
                {
                    this.SetDownLoadMessage(e.IsDownSoftContentErrorMessag, "", 100);
                }
                else
                {
                    // Any progress below 100 without an error is reported through the failure
                    // message below, with the current progress shown.
                    if (e.DownLoadSoftContentpProgress == 100)
                    {
                        // Completion only counts when TigerServ.exe actually exists in the program
                        // directory.
                        if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "TigerServ.exe"))
                        {
                            this.SetDownLoadMessage(e.DownLoadSoftContentpProgressMessage, "", e.DownLoadSoftContentpProgress);
                            // StopService runs on the UI thread through Invoke, while the process
                            // kills that follow run on this thread.
                            this.Invoke(new MethodInvoker(() => { GlobalHelper.StopService(); }));

                            //停止学习机服务
                            Process[] pro_service = Process.GetProcessesByName("LearningMachineService");
                            for (int i = 0; i < pro_service.Length; i++)
                            {
                                pro_service[i].Kill();
                            }

                            //强制杀死该进程
                            Process[] process = Process.GetProcessesByName("LearningMachineInterface");
                            for (int i = 0; i < process.Length; i++)
                            {
                                process[i].Kill();
                            }

                            //强制杀死该进程
                            process = Process.GetProcessesByName("TigerToolService");
                            for (int i = 0; i < process.Length; i++)
                            {
                                process[i].Kill();
                            }

                            process = Process.GetProcessesByName("TigerTool");
                            for (int i = 0; i < process.Length; i++)
                            {
                                process[i].Kill();
                            }

                            // Starts the external tool hidden, with its output streams redirected
                            // to this process. Because UseShellExecute is false, the runas verb
                            // has no effect.
                            Process p = new Process();
                            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                            p.StartInfo.FileName = this.upgradeExeFile;
                            p.StartInfo.UseShellExecute = false;//不使用操作系统shell程序启动进程
                            p.StartInfo.Verb = "runas";
                            p.StartInfo.RedirectStandardOutput = true;//由调用程序获取输出信息
                            p.StartInfo.RedirectStandardInput = true;//重定向标准输入
                            p.StartInfo.RedirectStandardError = true;//重定向标准出错输出
                            p.Start();

                            // Exits at once after starting the tool, so no further code runs and
                            // the redirected streams are never read.
                            System.Environment.Exit(0);
                        }
                        else
                        {
                            this.SetDownLoadMessage("软件更新失败：" + e.IsDownSoftContentErrorMessag, "", e.DownLoadSoftContentpProgress);
                        }
                    }
                    else
                    {
                        this.SetDownLoadMessage("软件下载失败", e.DownLoadSoftContentpProgressMessage, e.DownLoadSoftContentpProgress);
                    }
                }
            }
            catch (Exception ex)
            {
                // Uses the progress value from the incoming result, so the bar keeps the position
                // reported before the exception.
                this.SetDownLoadMessage("软件下载失败", ex.Message, e.DownLoadSoftContentpProgress);
            }
        }

        /// <summary>
        /// Releases the designer container's components before the base form cleans up.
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

        /// <summary>
        /// Filled by the designer when components need a container; Dispose checks it for null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lb_message;
        private System.Windows.Forms.Label lb_downInfo;
        private System.Windows.Forms.ProgressBar progressBar1;

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmUpgradePackage));
            this.lb_message = new System.Windows.Forms.Label();
            this.lb_downInfo = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // lb_message
            // 
            this.lb_message.Location = new System.Drawing.Point(4, 86);
            this.lb_message.Name = "lb_message";
            this.lb_message.Size = new System.Drawing.Size(471, 174);
            this.lb_message.TabIndex = 8;
            // 
            // lb_downInfo
            // 
            this.lb_downInfo.Location = new System.Drawing.Point(4, 65);
            this.lb_downInfo.Name = "lb_downInfo";
            this.lb_downInfo.Size = new System.Drawing.Size(468, 21);
            this.lb_downInfo.TabIndex = 7;
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.progressBar1.Location = new System.Drawing.Point(0, 30);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(476, 32);
            this.progressBar1.TabIndex = 6;
            // 
            // FrmUpgradePackage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BtnCloseVisible = true;
            this.BtnHelpVisible = true;
            this.BtnMinVisible = true;
            this.ClientSize = new System.Drawing.Size(476, 261);
            this.Controls.Add(this.lb_message);
            this.Controls.Add(this.lb_downInfo);
            this.Controls.Add(this.progressBar1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmUpgradePackage";
            this.Text = "软件更新";
            this.TsbVisible = true;
            this.Load += new System.EventHandler(this.FrmUpgradePackage_Load);
            this.Controls.SetChildIndex(this.progressBar1, 0);
            this.Controls.SetChildIndex(this.lb_downInfo, 0);
            this.Controls.SetChildIndex(this.lb_message, 0);
            this.ResumeLayout(false);
        }
        #endregion
    }

}
