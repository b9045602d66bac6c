/*
 * Shows a title and text in a pop-up form that either slides up into the bottom-right corner of
 * the primary screen's working area or fades in at its centre, and can then slide or fade it away
 * and dispose it. Show sizes and places the form on the calling thread, then starts one worker
 * thread for the opening animation and, for auto-close, a second for the closing one. Both workers
 * step every 10 ms and push each frame to the UI thread through Invoke. They share the captured
 * vertical position and the _isOpened flag, which tells the closing thread when opening has
 * finished.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;

namespace Tiger.MiddleWare.UI
{
    public class AlertForm : FrmNewBase
    {
        #region property

        /// <summary>
        /// Values come from the integer show_type given to Show, so callers pass 1 or 2; any other
        /// number matches neither animation branch.
        /// </summary>
        public enum ShowWindowType
        {
            /// <summary>
            /// 右下角上下漂移
            /// </summary>
            RightBottomUpDown = 1,
            /// <summary>
            /// 屏幕中央淡入淡出
            /// </summary>
            CenterFade = 2
        }

        /// <summary>
        /// Set on the UI thread at the last opening frame; the auto-close thread waits for it
        /// before its keep-time pause, and the fade close clears it.
        /// </summary>
        private bool _isOpened = false;
        /// <summary>
        /// Together with _showXPoint, the top-left point that puts the form flush with the working
        /// area's bottom-right corner; fade mode uses half of each.
        /// </summary>
        private int _showYPoint = 0;
        private int _showXPoint = 0;
        /// <summary>
        /// Defaults in milliseconds, overwritten by every call to Show.
        /// </summary>
        private int _showKeepTime = 3000;
        private int _showOpenTime = 2000;
        private int _showCloseTime = 2000;
        /// <summary>
        /// Milliseconds slept per animation frame, also the auto-close poll interval and the
        /// divisor that turns fade times into frame counts.
        /// </summary>
        private int _showKeepCloseTimeUnit = 10;
        /// <summary>
        /// Pixels moved per slide frame, also the divisor that turns the form height into a slide
        /// frame count.
        /// </summary>
        private int _showKeepClosePointUnit = 10;
        private ShowWindowType _showType = ShowWindowType.RightBottomUpDown;

        #endregion

        #region function

        public AlertForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 信息展示
        /// </summary>
        /// <param name="title"></param>
        /// <param name="content"></param>
        /// <param name="isAutoClose"></param>
        /// <param name="show_type">展示方式</param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void Show(string title, string content, bool isAutoClose, int show_type, int width, int height, int showOpenTime, int showKeepTime, int showCloseTime)
        {
            try
            {
                // Enum.ToObject does not check that the number is a defined member.
                this._showType = (ShowWindowType)(Enum.ToObject(typeof(ShowWindowType), show_type));
                this.ShowInTaskbar = false;
                this.StartPosition = FormStartPosition.Manual;

                if (content != null)
                {
                    this.tb_content.Text = content.ToString();
                }
                if (title != null)
                {
                    // The window caption stays fixed; the caller's title goes only into the label.
                    this.Text = "提示";
                    this.lb_title.Text = title;
                }

                this.Width = width;
                this.Height = height;
                this._showOpenTime = showOpenTime;
                this._showKeepTime = showKeepTime;
                this._showCloseTime = showCloseTime;

                //自动计算窗体展示的X Y坐标
                this._showYPoint = Screen.PrimaryScreen.WorkingArea.Height - this.Height;
                this._showXPoint = Screen.PrimaryScreen.WorkingArea.Width - this.Width;

                // Starts at the working area's bottom edge and is captured by both thread
                // delegates, so the closing slide continues from wherever the opening slide
                // stopped.
                int nowYPoint = Screen.PrimaryScreen.WorkingArea.Height;
                ShowWindowType windowType = this._showType;

                //设置窗体初始位置
                if (windowType == ShowWindowType.CenterFade)
                {
                    //从正中间开始显示
                    this.Opacity = 0.0;
                    // Example: a 1920×1040 working area and a 300×220 form give _showXPoint 1620
                    // and _showYPoint 820, so the form starts at (810, 410), centred when the
                    // working area begins at (0,0).
                    this.Location = new Point(_showXPoint / 2, _showYPoint / 2);
                }
                else if (windowType == ShowWindowType.RightBottomUpDown)
                {
                    //从右下角开始这个
                    this.Location = new Point(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);
                }

                // The form is shown before the threads start so its handle exists; slide mode
                // starts just off the bottom-right corner, fade mode at opacity 0.
                this.Show();

                Thread t1 = new Thread(delegate()
                {
                    ShowWindowType showType = this._showType;
                    if (showType == ShowWindowType.RightBottomUpDown)
                    {
                        // Uses the height argument. Example: height 220 gives 22, so the loop runs
                        // 23 frames and lifts the form 230 px, from Y 1040 to 810.
                        int reduceHeight = (height / _showKeepClosePointUnit);

                        for (int i = reduceHeight; i >= 0; i--)
                        {
                            Thread.Sleep(_showKeepCloseTimeUnit);
                            // Frames are skipped while the form has no window handle.
                            if (this.IsHandleCreated)
                            {
                                try
                                {
                                // Invoke blocks until the UI thread runs the delegate, so i inside
                                // it is the current loop value and i == 0 marks the final frame.
                                this.Invoke(new MethodInvoker(delegate()
                                {
                                    if (i == 0)
                                    {
                                        this._isOpened = true;
                                    }
                                    nowYPoint = nowYPoint - _showKeepClosePointUnit;
                                    this.Location = new Point(_showXPoint, nowYPoint);
                                    this.Refresh();
                                }));
                                }
                                catch (InvalidOperationException)
                                {
                                    // Invoke throws InvalidOperationException once the handle is
                                    // gone, which ends the animation.
                                    break;
                                }
                            }
                        }
                    }
                    else if (showType == ShowWindowType.CenterFade)
                    {
                        // Example: showOpenTime 2000 gives 200 frames, raising opacity by 0.005
                        // each; under 10 ms gives 0 frames and a single frame at full opacity.
                        int sleepOpenNumber = showOpenTime / _showKeepCloseTimeUnit;
                        double changeOpcation = 0d;
                        for (int i = 0; i <= sleepOpenNumber; i++)
                        {
                            Thread.Sleep(_showKeepCloseTimeUnit);
                            if (this.IsHandleCreated)
                            {
                                try
                                {
                                this.Invoke(new MethodInvoker(delegate()
                                {
                                    // The float cast avoids integer division, which would leave
                                    // opacity at 0 until the last frame.
                                    changeOpcation = sleepOpenNumber > 0 ? i / (float)sleepOpenNumber : 1d;
                                    if (changeOpcation >= 1)
                                    {
                                        changeOpcation = 1;
                                        this._isOpened = true;
                                    }
                                    this.Opacity = changeOpcation;
                                    this.Refresh();
                                }));
                                }
                                catch (InvalidOperationException)
                                {
                                    break;
                                }
                            }
                        }
                    }
                });
                t1.Start();

                // Without auto-close the form stays until it is closed elsewhere.
                if (isAutoClose)
                {
                    Thread t2 = new Thread(delegate()
                    {
                        // Polls every 10 ms until the opening animation has finished or the form
                        // is disposed, then holds for _showKeepTime.
                        while (!this._isOpened && !this.IsDisposed)
                        {
                            Thread.Sleep(_showKeepCloseTimeUnit);
                        }
                        Thread.Sleep(this._showKeepTime);

                        ShowWindowType showType = this._showType;

                        if (showType == ShowWindowType.RightBottomUpDown)
                        {
                            // Same frame count as the opening slide, so the form moves back down
                            // the same distance: 23 frames of 10 px return Y from 810 to 1040.
                            int reduceHeight = (height / _showKeepClosePointUnit);

                            for (int i = 0; i <= reduceHeight; i++)
                            {
                                Thread.Sleep(_showKeepCloseTimeUnit);
                                if (this.IsHandleCreated)
                                {
                                    try
                                    {
                                    this.Invoke(new MethodInvoker(delegate()
                                    {
                                        // The last frame disposes the form from inside the
                                        // UI-thread delegate.
                                        if (i == reduceHeight)
                                        {
                                            this.Location = new Point(this._showXPoint, nowYPoint);
                                            this.Dispose();
                                        }
                                        nowYPoint = nowYPoint + this._showKeepClosePointUnit;
                                        this.Location = new Point(this._showXPoint, nowYPoint);
                                        this.Refresh();
                                    }));
                                    }
                                    catch (InvalidOperationException)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        else if (showType == ShowWindowType.CenterFade)
                        {
                            // Example: showCloseTime 2000 gives 200 frames, taking opacity from 1
                            // down to 0, and the frame at i == 0 disposes the form.
                            int sleepCloseNumber = showCloseTime / _showKeepCloseTimeUnit;
                            double changeOpcation = 1d;
                            for (int i = sleepCloseNumber; i >= 0; i--)
                            {
                                Thread.Sleep(_showKeepCloseTimeUnit);
                                if (this.IsHandleCreated)
                                {
                                    try
                                    {
                                    this.Invoke(new MethodInvoker(delegate()
                                    {
                                        // With 0 frames the single frame goes straight to opacity
                                        // 0 and disposal.
                                        changeOpcation = sleepCloseNumber > 0 ? i / (float)sleepCloseNumber : 0d;
                                        if (changeOpcation <= 0)
                                        {
                                            changeOpcation = 0;
                                            this._isOpened = false;
                                            this.Dispose();
                                        }
                                        this.Opacity = changeOpcation;
                                        this.Refresh();
                                    }));
                                    }
                                    catch (InvalidOperationException)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    });
                    // As a background thread it does not keep the process alive during the keep
                    // and close waits.
                    t2.IsBackground = true;
                    t2.Start();
                }
            }
            catch (Exception) { }
        }

        #endregion

        #region dispose

        /// <summary>
        /// Also reached when the closing animations call Dispose on the UI thread; the component
        /// container is released only on a managed dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlertForm));
            this.lb_title = new System.Windows.Forms.Label();
            this.tb_content = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // lb_title
            // 
            this.lb_title.BackColor = System.Drawing.Color.White;
            this.lb_title.Dock = System.Windows.Forms.DockStyle.Top;
            this.lb_title.Font = new System.Drawing.Font("黑体", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_title.Location = new System.Drawing.Point(1, 28);
            this.lb_title.Name = "lb_title";
            this.lb_title.Size = new System.Drawing.Size(297, 34);
            this.lb_title.TabIndex = 0;
            this.lb_title.Text = "提示";
            this.lb_title.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tb_content
            // 
            this.tb_content.BackColor = System.Drawing.Color.White;
            this.tb_content.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_content.Location = new System.Drawing.Point(1, 62);
            this.tb_content.Name = "tb_content";
            this.tb_content.ReadOnly = true;
            this.tb_content.Size = new System.Drawing.Size(297, 154);
            this.tb_content.TabIndex = 2;
            this.tb_content.Text = "";
            // 
            // AlertForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BtnCloseVisible = true;
            this.BtnHelpVisible = true;
            this.BtnMinVisible = true;
            this.ClientSize = new System.Drawing.Size(299, 217);
            this.Controls.Add(this.tb_content);
            this.Controls.Add(this.lb_title);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AlertForm";
            this.Text = "提示";
            this.TsbVisible = true;
            this.Controls.SetChildIndex(this.lb_title, 0);
            this.Controls.SetChildIndex(this.tb_content, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Designer component container; Dispose releases it only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Top-docked label that shows the caller's title.
        /// </summary>
        private System.Windows.Forms.Label lb_title;
        /// <summary>
        /// Read-only text box filling the space under the title and holding the content.
        /// </summary>
        private System.Windows.Forms.RichTextBox tb_content;

    }
}
