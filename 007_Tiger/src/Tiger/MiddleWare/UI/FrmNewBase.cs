/*
 * Provides a borderless WinForms base window with its own blue title bar, close, minimize and help
 * buttons, a one-pixel border, and a tray icon the window can hide into instead of closing. The
 * flagged constructor reads the assembly file version, splits it into main, line and build parts,
 * and shows that text as the title and tray tooltip. The close button and FormClosing both call
 * ShowNotify while the form is visible, non-modal and canExit is false. BtnCloseIsExit, QuitApp
 * and message 17 set canExit, which lets the close go through. CreateThreadByBusiness runs a
 * callback on a worker thread behind an embedded ProcessBar form, then runs the UI callback and
 * removes the bar on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Tiger.Global;
using Tiger.MiddleWare.Models;
using Tiger.Utility;

namespace Tiger.MiddleWare.UI
{
	public class FrmNewBase : Form
	{
		public const int WM_SYSCOMMAND = 274;

		public const int SC_MOVE = 61456;

		public const int HTCAPTION = 2;

		public string CurrentVersionNoInfo;

		public string CurrentMainVersionNo;

		public string CurrentLineVersionNo;

		public string CurrentBuildNumber;

		/// <summary>
		/// Default title, kept when the assembly has no file version attribute; otherwise replaced
		/// by the formatted version text.
		/// </summary>
		public string title = "没有访问权限,请先授权!";

		/// <summary>
		/// When true, closing really closes instead of hiding to the tray.
		/// </summary>
		private bool canExit;

		/// <summary>
		/// Name of the embedded ProcessBar; its presence in Controls is the busy flag that
		/// CreateThreadByBusiness checks.
		/// </summary>
		private string ProcessBarName = "";

		private IContainer components;

		private Panel pan_frm_main_tab;

		private Panel pan_frm_pan_right;

		private PictureBox pic_frm_close;

		private PictureBox pic_frm_max;

		private PictureBox pic_frm_min;

		private PictureBox pic_frm_help;

		private Label lb_frm_title;

		private Panel pan_frm_pan_left;

		private ContextMenuStrip cmsNotify;

		private ToolStripMenuItem miOpenFrm;

		private ToolStripSeparator toolStripMenuItem2;

		private ToolStripMenuItem miQuit;

		private NotifyIcon notifyIcon1;

		private ContextMenuStrip help_menu;

		private ToolStripMenuItem tsb_current_version_info;

		private ToolStripMenuItem tsb_newVersion;

		private ToolStripMenuItem tsp_download_file;

		[DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
		public static extern bool ReleaseCapture();

		[DllImport("user32.dll", EntryPoint = "SendMessage")]
		public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

		/// <summary>
		/// Shows or hides the whole custom title bar, including the buttons and drag area.
		/// </summary>
		public bool TsbVisible
		{
			get
			{
				return this.pan_frm_main_tab.Visible;
			}
			set
			{
				this.pan_frm_main_tab.Visible = value;
			}
		}

		[Description("关闭按钮是否直接退出")]
		public bool BtnCloseIsExit
		{
			get
			{
				return this.canExit;
			}
			set
			{
				this.canExit = value;
			}
		}

		[Description("是否显示关闭按钮")]
		public bool BtnCloseVisible
		{
			get
			{
				return this.pic_frm_close.Visible;
			}
			set
			{
				this.pic_frm_close.Visible = value;
			}
		}

		[Description("是否显示最小化按钮")]
		public bool BtnMinVisible
		{
			get
			{
				return this.pic_frm_min.Visible;
			}
			set
			{
				this.pic_frm_min.Visible = value;
			}
		}

		[Description("是否显示帮助按钮")]
		public bool BtnHelpVisible
		{
			get
			{
				return this.pic_frm_help.Visible;
			}
			set
			{
				this.pic_frm_help.Visible = value;
			}
		}

		/// <summary>
		/// The setter also writes the title label, since the system caption is not drawn on this
		/// borderless form.
		/// </summary>
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				this.lb_frm_title.Text = value;
				base.Text = value;
			}
		}

		/// <summary>
		/// isShowNotifyIcon sets whether the tray icon is visible from the start.
		/// </summary>
		public FrmNewBase(bool isShowNotifyIcon)
		{
			try
			{
				this.InitializeComponent();
				if (Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false).Length > 0)
				{
					AssemblyFileVersionAttribute versionAttribute = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false)[0] as AssemblyFileVersionAttribute;
					this.CurrentVersionNoInfo = versionAttribute.Version;
					// Takes everything before the second dot. For "1.2.34567.89", the second dot
					// is at index 3, so main is "1.2", line is the 5 characters from index 4
					// ("34567"), and build starts at 3+5+2=10 ("89"). This assumes the third part
					// is exactly five characters.
					this.CurrentMainVersionNo = this.CurrentVersionNoInfo.Substring(0, this.CurrentVersionNoInfo.IndexOf('.', this.CurrentVersionNoInfo.IndexOf('.') + 1));
					this.CurrentLineVersionNo = this.CurrentVersionNoInfo.Substring(this.CurrentMainVersionNo.Length + 1, 5);
					this.CurrentBuildNumber = this.CurrentVersionNoInfo.Substring(this.CurrentMainVersionNo.Length + 5 + 2);
					this.title = new StringBuilder().Append("  主版本号:").Append(this.CurrentMainVersionNo).Append(", 行版本号:").Append(this.CurrentLineVersionNo).Append(", 构建编号:").Append(this.CurrentBuildNumber).ToString();
				}
				else
				{
					// Here the version fields stay null and title keeps its default text.
					MessageBox.Show("版本信息不正确,程序无法启动!");
				}
				this.notifyIcon1.Visible = isShowNotifyIcon;
				this.notifyIcon1.Text = this.title;
				this.lb_frm_title.Text = this.title;
				this.TopMost = false;
			}
			catch (Exception ex)
			{
				// Errors are only reported, so the form is still created, maybe half set up.
				MessageBox.Show($"程序发生错误：\r\n{ex.ToString()}");
			}
		}

		/// <summary>
		/// Sets no version fields, and the title label keeps its designer text.
		/// </summary>
		public FrmNewBase()
		{
			this.InitializeComponent();
		}

		public void pic_frm_min_Click(object sender, EventArgs e)
		{
			base.WindowState = FormWindowState.Minimized;
		}

		private void pic_frm_close_Click(object sender, EventArgs e)
		{
			// Closing hides the window to the tray unless BtnCloseIsExit is set, the window is
			// already hidden, or it is a modal dialog (which simply closes).
			if (this.Visible && !this.canExit && !this.Modal)
			{
				this.ShowNotify(null);
			}
			else
			{
				this.Close();
			}
		}

		private void pan_frm_tab_MouseDown(object sender, MouseEventArgs e)
		{
			FrmNewBase.ReleaseCapture();
			// 274 is WM_SYSCOMMAND and 61458 is SC_MOVE plus HTCAPTION (61456 + 2). After
			// releasing mouse capture, this makes a press on the title bar start a normal window
			// drag.
			FrmNewBase.SendMessage(base.Handle, 274, 61458, 0);
		}

		private void FrmLineBase_Paint(object sender, PaintEventArgs e)
		{
			// Draws the blue frame. The right and bottom edges use Width-1 and Height-1 so the
			// lines fall on the last visible pixel.
			Pen pen = new Pen(new SolidBrush(Color.FromArgb(43, 174, 242)));
			pen.DashStyle = DashStyle.Solid;
			e.Graphics.DrawLine(pen, 0, 0, base.Width, 0);
			e.Graphics.DrawLine(pen, 0, 0, 0, base.Height);
			e.Graphics.DrawLine(pen, 0, base.Height - 1, base.Width, base.Height - 1);
			e.Graphics.DrawLine(pen, base.Width - 1, 0, base.Width - 1, base.Height - 1);
		}

		protected override void WndProc(ref Message m)
		{
			// Setting canExit here means the close that follows is not cancelled by
			// FrmMain_FormClosing.
			if (m.Msg == 17)
			{
				this.canExit = true;
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// Always hides the window. In double-run mode, the process ends if the tray icon is
		/// showing; otherwise the window is only hidden. In normal mode the tray icon is shown with
		/// the title as tooltip. tooltip is not read.
		/// </summary>
		public void ShowNotify(string tooltip)
		{
			this.Visible = false;
			if (Program.IsDoubleRun)
			{
				if (this.notifyIcon1.Visible)
				{
					Environment.Exit(0);
				}
			}
			else
			{
				this.notifyIcon1.Text = this.title;
				this.Visible = false;
				this.notifyIcon1.Visible = true;
			}
		}

		/// <summary>
		/// In double-run mode the tray icon is left as it is when the window is restored.
		/// </summary>
		public void HideNotify()
		{
			this.Visible = true;
			if (!Program.IsDoubleRun)
			{
				this.notifyIcon1.Visible = false;
			}
		}

		/// <summary>
		/// Click and MouseClick are both wired, so one left click calls HideNotify twice; the
		/// second call only repeats the same assignments.
		/// </summary>
		private void notifyIcon1_Click(object sender, EventArgs e)
		{
			MouseEventArgs me = e as MouseEventArgs;
			if (me != null && me.Button == MouseButtons.Left)
			{
				this.HideNotify();
			}
		}

		private void notifyIcon1_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				this.HideNotify();
			}
		}

		private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			this.HideNotify();
		}

		private void notifyIcon1_DoubleClick(object sender, EventArgs e)
		{
			this.HideNotify();
		}

		/// <summary>
		/// Ends the whole process, not just this form, after hiding the tray icon.
		/// </summary>
		private void QuitApp()
		{
			this.canExit = true;
			this.notifyIcon1.Visible = false;
			Environment.Exit(0);
		}

		private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Cancelling the close keeps the form alive in the tray. Only QuitApp, message 17 or
			// BtnCloseIsExit let it close; a modal dialog closes normally.
			if (this.Visible && !this.canExit && !this.Modal)
			{
				e.Cancel = true;
				this.ShowNotify(null);
			}
		}

		private void miOpenFrm_Click(object sender, EventArgs e)
		{
			this.HideNotify();
		}

		private void miQuit_Click(object sender, EventArgs e)
		{
			// No is the default button, so pressing Enter does not quit.
			if (MessageBox.Show("确定要退出程序?", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				this.QuitApp();
			}
		}

		/// <summary>
		/// Embeds the bar as a child form centred in this window: a 516x287 form with a 200x100 bar
		/// puts it at (158, 93).
		/// </summary>
		private void OpenProcessBar()
		{
			ProcessBar processBar = new ProcessBar();
			processBar.TopLevel = false;
			processBar.TopMost = true;
			this.ProcessBarName = processBar.Name;
			processBar.Location = new Point((this.Size.Width - processBar.Width) / 2, (this.Size.Height - processBar.Height) / 2);
			this.Controls.Add(processBar);
			processBar.Show();
			processBar.Focus();
			processBar.BringToFront();
		}

		private void CloseProcessBar()
		{
			if (this.Controls.ContainsKey(this.ProcessBarName))
			{
				((Form)this.Controls[this.ProcessBarName])?.Close();
			}
		}

		/// <summary>
		/// Must be called on the UI thread because it adds a control. A second call while the bar
		/// exists is refused, so only one job runs at a time.
		/// </summary>
		public void CreateThreadByBusiness(EventHandler businessEvent, EventHandler uiEvent)
		{
			if (this.Controls.ContainsKey(this.ProcessBarName))
			{
				MessageBox.Show("请稍后，共享资料进程正在工作中.");
				return;
			}
			this.OpenProcessBar();
			new Thread(() => this.DelegateOfGetData(businessEvent, uiEvent)).Start();
		}

		/// <summary>
		/// Runs on the worker thread. businessEvent runs there, so it must not touch controls.
		/// uiEvent is run through Invoke, which blocks until the UI thread has run it. Both
		/// callbacks receive null sender and args.
		/// </summary>
		private void DelegateOfGetData(EventHandler businessEvent, EventHandler uiEvent)
		{
			try
			{
				if (!GlobalHelper._GlobalState)
				{
					MessageBox.Show(string.Concat("远程错误:", GlobalHelper._GlobalMsg));
					return;
				}
				if (businessEvent != null)
				{
					businessEvent(null, null);
				}
				if (uiEvent != null && this.IsHandleCreated)
				{
					this.Invoke(new MethodInvoker(delegate
					{
						uiEvent(null, null);
					}));
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(new StringBuilder().Append("程序发生错误：").Append(ex.ToString()).ToString());
			}
			finally
			{
				// Removes the bar even after an error or the early return, so later calls are not
				// refused. This is skipped when the handle was never created.
				if (this.IsHandleCreated)
				{
					this.Invoke(new MethodInvoker(delegate
					{
						CloseProcessBar();
					}));
				}
			}
		}

		/// <summary>
		/// Centres the dialog over this form and passes it the menu item's caption.
		/// </summary>
		private void tsb_CurrentVersion_Click(object sender, EventArgs e)
		{
			FrmCurrentVersionInfo frmCurrentVersionInfo = new FrmCurrentVersionInfo(this.tsb_current_version_info.Text);
			frmCurrentVersionInfo.Top = this.Top + (this.Height - frmCurrentVersionInfo.Height) / 2;
			frmCurrentVersionInfo.Left = this.Left + (this.Width - frmCurrentVersionInfo.Width) / 2;
			frmCurrentVersionInfo.ShowDialog();
		}

		private void tsb_newVersion_Click(object sender, EventArgs e)
		{
			FrmNewVersionInfo frmNewVersionInfo = new FrmNewVersionInfo(this.tsb_newVersion.Text);
			frmNewVersionInfo.Top = this.Top + (this.Height - frmNewVersionInfo.Height) / 2;
			frmNewVersionInfo.Left = this.Left + (this.Width - frmNewVersionInfo.Width) / 2;
			frmNewVersionInfo.ShowDialog();
		}

		private void pic_frm_help_Click(object sender, EventArgs e)
		{
			// Opens the help menu 27 pixels lower. For each hidden button to its right (each is 27
			// wide), it moves 27 pixels further left.
			Point point = this.pic_frm_help.PointToScreen(this.pic_frm_help.Location);
			point.Y += 27;
			if (!this.pic_frm_min.Visible)
			{
				point.X -= 27;
			}
			if (!this.pic_frm_max.Visible)
			{
				point.X -= 27;
			}
			this.help_menu.Show(point);
		}

		private void tsp_download_file_Click(object sender, EventArgs e)
		{
			try
			{
				// Opens the address through the shell; failures only show the exception message.
				Process.Start("https://download.example/");
			}
			catch (Exception ex)
			{
				MessageBox.Show(new StringBuilder().Append("异常信息:").Append(ex.Message).ToString());
			}
		}

		/// <summary>
		/// components owns the tray icon and both context menus, so disposing it removes the tray
		/// icon too.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. The title label and both side panels send MouseDown to the drag
		/// handler. pic_frm_max starts hidden and has no click handler. The final this.Text
		/// assignment goes through the override and also sets the label.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmNewBase));
			this.pan_frm_main_tab = new System.Windows.Forms.Panel();
			this.lb_frm_title = new System.Windows.Forms.Label();
			this.pan_frm_pan_left = new System.Windows.Forms.Panel();
			this.pan_frm_pan_right = new System.Windows.Forms.Panel();
			this.pic_frm_help = new System.Windows.Forms.PictureBox();
			this.help_menu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsb_current_version_info = new System.Windows.Forms.ToolStripMenuItem();
			this.tsb_newVersion = new System.Windows.Forms.ToolStripMenuItem();
			this.pic_frm_min = new System.Windows.Forms.PictureBox();
			this.pic_frm_max = new System.Windows.Forms.PictureBox();
			this.pic_frm_close = new System.Windows.Forms.PictureBox();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.cmsNotify = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miOpenFrm = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.miQuit = new System.Windows.Forms.ToolStripMenuItem();
			this.tsp_download_file = new System.Windows.Forms.ToolStripMenuItem();
			this.pan_frm_main_tab.SuspendLayout();
			this.pan_frm_pan_right.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.pic_frm_help).BeginInit();
			this.help_menu.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.pic_frm_min).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.pic_frm_max).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.pic_frm_close).BeginInit();
			this.cmsNotify.SuspendLayout();
			this.SuspendLayout();
			// 
			// pan_frm_main_tab
			// 
			this.pan_frm_main_tab.BackColor = System.Drawing.Color.FromArgb(43, 174, 242);
			this.pan_frm_main_tab.Controls.Add(this.lb_frm_title);
			this.pan_frm_main_tab.Controls.Add(this.pan_frm_pan_left);
			this.pan_frm_main_tab.Controls.Add(this.pan_frm_pan_right);
			this.pan_frm_main_tab.Dock = System.Windows.Forms.DockStyle.Top;
			this.pan_frm_main_tab.ForeColor = System.Drawing.Color.FromArgb(43, 174, 242);
			this.pan_frm_main_tab.Location = new System.Drawing.Point(1, 0);
			this.pan_frm_main_tab.Name = "pan_frm_main_tab";
			this.pan_frm_main_tab.Padding = new System.Windows.Forms.Padding(2);
			this.pan_frm_main_tab.Size = new System.Drawing.Size(514, 30);
			this.pan_frm_main_tab.TabIndex = 0;
			// 
			// lb_frm_title
			// 
			this.lb_frm_title.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lb_frm_title.Font = new System.Drawing.Font("微软雅黑", 10.5f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)134);
			this.lb_frm_title.ForeColor = System.Drawing.Color.White;
			this.lb_frm_title.Location = new System.Drawing.Point(27, 2);
			this.lb_frm_title.Name = "lb_frm_title";
			this.lb_frm_title.Size = new System.Drawing.Size(374, 26);
			this.lb_frm_title.TabIndex = 3;
			this.lb_frm_title.Text = "标题";
			this.lb_frm_title.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lb_frm_title.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pan_frm_tab_MouseDown);
			// 
			// pan_frm_pan_left
			// 
			this.pan_frm_pan_left.BackgroundImage = global::Tiger.MiddleWare.UI.Properties.Resources.TigerSvr;
			this.pan_frm_pan_left.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.pan_frm_pan_left.Dock = System.Windows.Forms.DockStyle.Left;
			this.pan_frm_pan_left.Location = new System.Drawing.Point(2, 2);
			this.pan_frm_pan_left.Margin = new System.Windows.Forms.Padding(5);
			this.pan_frm_pan_left.Name = "pan_frm_pan_left";
			this.pan_frm_pan_left.Padding = new System.Windows.Forms.Padding(5);
			this.pan_frm_pan_left.Size = new System.Drawing.Size(25, 26);
			this.pan_frm_pan_left.TabIndex = 2;
			this.pan_frm_pan_left.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pan_frm_tab_MouseDown);
			// 
			// pan_frm_pan_right
			// 
			this.pan_frm_pan_right.Controls.Add(this.pic_frm_help);
			this.pan_frm_pan_right.Controls.Add(this.pic_frm_min);
			this.pan_frm_pan_right.Controls.Add(this.pic_frm_max);
			this.pan_frm_pan_right.Controls.Add(this.pic_frm_close);
			this.pan_frm_pan_right.Dock = System.Windows.Forms.DockStyle.Right;
			this.pan_frm_pan_right.Location = new System.Drawing.Point(401, 2);
			this.pan_frm_pan_right.Name = "pan_frm_pan_right";
			this.pan_frm_pan_right.Size = new System.Drawing.Size(111, 26);
			this.pan_frm_pan_right.TabIndex = 1;
			this.pan_frm_pan_right.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pan_frm_tab_MouseDown);
			// 
			// pic_frm_help
			// 
			this.pic_frm_help.ContextMenuStrip = this.help_menu;
			this.pic_frm_help.Dock = System.Windows.Forms.DockStyle.Right;
			this.pic_frm_help.ErrorImage = (System.Drawing.Image)resources.GetObject("pic_frm_help.ErrorImage");
			this.pic_frm_help.Image = global::Tiger.MiddleWare.UI.Properties.Resources.帮_助;
			this.pic_frm_help.Location = new System.Drawing.Point(3, 0);
			this.pic_frm_help.Name = "pic_frm_help";
			this.pic_frm_help.Size = new System.Drawing.Size(27, 26);
			this.pic_frm_help.TabIndex = 2;
			this.pic_frm_help.TabStop = false;
			this.pic_frm_help.Click += new System.EventHandler(this.pic_frm_help_Click);
			// 
			// help_menu
			// 
			this.help_menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
			{
				this.tsb_current_version_info,
				this.tsb_newVersion,
				this.tsp_download_file
			});
			this.help_menu.Name = "help_menu";
			this.help_menu.Size = new System.Drawing.Size(181, 92);
			// 
			// tsb_current_version_info
			// 
			this.tsb_current_version_info.Name = "tsb_current_version_info";
			this.tsb_current_version_info.Size = new System.Drawing.Size(180, 22);
			this.tsb_current_version_info.Text = "当前版本";
			this.tsb_current_version_info.Click += new System.EventHandler(this.tsb_CurrentVersion_Click);
			// 
			// tsb_newVersion
			// 
			this.tsb_newVersion.Name = "tsb_newVersion";
			this.tsb_newVersion.Size = new System.Drawing.Size(180, 22);
			this.tsb_newVersion.Text = "最新版本";
			this.tsb_newVersion.Click += new System.EventHandler(this.tsb_newVersion_Click);
			// 
			// pic_frm_min
			// 
			this.pic_frm_min.Dock = System.Windows.Forms.DockStyle.Right;
			this.pic_frm_min.ErrorImage = global::Tiger.MiddleWare.UI.Properties.Resources.最小化;
			this.pic_frm_min.Image = global::Tiger.MiddleWare.UI.Properties.Resources.最小化;
			this.pic_frm_min.Location = new System.Drawing.Point(30, 0);
			this.pic_frm_min.Name = "pic_frm_min";
			this.pic_frm_min.Size = new System.Drawing.Size(27, 26);
			this.pic_frm_min.TabIndex = 1;
			this.pic_frm_min.TabStop = false;
			this.pic_frm_min.Click += new System.EventHandler(this.pic_frm_min_Click);
			// 
			// pic_frm_max
			// 
			this.pic_frm_max.Dock = System.Windows.Forms.DockStyle.Right;
			this.pic_frm_max.ErrorImage = global::Tiger.MiddleWare.UI.Properties.Resources.最大化;
			this.pic_frm_max.Image = (System.Drawing.Image)resources.GetObject("pic_frm_max.Image");
			this.pic_frm_max.Location = new System.Drawing.Point(57, 0);
			this.pic_frm_max.Name = "pic_frm_max";
			this.pic_frm_max.Size = new System.Drawing.Size(27, 26);
			this.pic_frm_max.TabIndex = 1;
			this.pic_frm_max.TabStop = false;
			this.pic_frm_max.Visible = false;
			// 
			// pic_frm_close
			// 
			this.pic_frm_close.Dock = System.Windows.Forms.DockStyle.Right;
			this.pic_frm_close.ErrorImage = (System.Drawing.Image)resources.GetObject("pic_frm_close.ErrorImage");
			this.pic_frm_close.Image = (System.Drawing.Image)resources.GetObject("pic_frm_close.Image");
			this.pic_frm_close.Location = new System.Drawing.Point(84, 0);
			this.pic_frm_close.Name = "pic_frm_close";
			this.pic_frm_close.Size = new System.Drawing.Size(27, 26);
			this.pic_frm_close.TabIndex = 0;
			this.pic_frm_close.TabStop = false;
			this.pic_frm_close.Click += new System.EventHandler(this.pic_frm_close_Click);
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.ContextMenuStrip = this.cmsNotify;
			this.notifyIcon1.Icon = (System.Drawing.Icon)resources.GetObject("notifyIcon1.Icon");
			this.notifyIcon1.Text = "FrmNewBase";
			this.notifyIcon1.Visible = true;
			this.notifyIcon1.Click += new System.EventHandler(this.notifyIcon1_Click);
			this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
			this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseClick);
			this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
			// 
			// cmsNotify
			// 
			this.cmsNotify.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
			{
				this.miOpenFrm,
				this.toolStripMenuItem2,
				this.miQuit
			});
			this.cmsNotify.Name = "cmsNotify";
			this.cmsNotify.Size = new System.Drawing.Size(155, 54);
			// 
			// miOpenFrm
			// 
			this.miOpenFrm.Name = "miOpenFrm";
			this.miOpenFrm.Size = new System.Drawing.Size(154, 22);
			this.miOpenFrm.Text = "打开主界面";
			this.miOpenFrm.Click += new System.EventHandler(this.miOpenFrm_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(151, 6);
			// 
			// miQuit
			// 
			this.miQuit.Name = "miQuit";
			this.miQuit.Size = new System.Drawing.Size(154, 22);
			this.miQuit.Text = "退出程序";
			this.miQuit.Click += new System.EventHandler(this.miQuit_Click);
			// 
			// tsp_download_file
			// 
			this.tsp_download_file.Name = "tsp_download_file";
			this.tsp_download_file.Size = new System.Drawing.Size(180, 22);
			this.tsp_download_file.Text = "下载文件";
			this.tsp_download_file.Click += new System.EventHandler(this.tsp_download_file_Click);
			// 
			// FrmNewBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(516, 287);
			this.Controls.Add(this.pan_frm_main_tab);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			this.Name = "FrmNewBase";
			this.Padding = new System.Windows.Forms.Padding(1, 0, 1, 1);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "FrmNewBase";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.FrmLineBase_Paint);
			this.pan_frm_main_tab.ResumeLayout(false);
			this.pan_frm_pan_right.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.pic_frm_help).EndInit();
			this.help_menu.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.pic_frm_min).EndInit();
			((System.ComponentModel.ISupportInitialize)this.pic_frm_max).EndInit();
			((System.ComponentModel.ISupportInitialize)this.pic_frm_close).EndInit();
			this.cmsNotify.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
