namespace Tiger.MiddleWare.UI.Action.DaysumBak
{
    partial class UBaseSet
    {
        
        private System.ComponentModel.IContainer components = null;

        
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
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this.tb_passWord = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tb_account = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tb_zip_bak_path = new System.Windows.Forms.TextBox();
            this.tb_path = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.btn_select_zip_bak_path = new System.Windows.Forms.Button();
            this.cb_remove_suffix = new System.Windows.Forms.CheckBox();
            this.cb_zip_bak = new System.Windows.Forms.CheckBox();
            this.btn_selectpath = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.num_bakNumber = new System.Windows.Forms.NumericUpDown();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.dt_time = new System.Windows.Forms.DateTimePicker();
            this.cb_timeDaysum = new System.Windows.Forms.CheckBox();
            this.cb_closeSystem = new System.Windows.Forms.CheckBox();
            this.cb_timeBak = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btn_enter = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rb_noreset = new System.Windows.Forms.RadioButton();
            this.rb_restartpc = new System.Windows.Forms.RadioButton();
            this.rb_restartsoft = new System.Windows.Forms.RadioButton();
            this.cb_week5 = new System.Windows.Forms.CheckBox();
            this.cb_week7 = new System.Windows.Forms.CheckBox();
            this.cb_week6 = new System.Windows.Forms.CheckBox();
            this.cb_week3 = new System.Windows.Forms.CheckBox();
            this.cb_week4 = new System.Windows.Forms.CheckBox();
            this.cb_week1 = new System.Windows.Forms.CheckBox();
            this.cb_week2 = new System.Windows.Forms.CheckBox();
            this.dt_restart_time = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.lb_open_state = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_bakNumber)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label14);
            this.groupBox3.Controls.Add(this.tb_passWord);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.tb_account);
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.tb_zip_bak_path);
            this.groupBox3.Controls.Add(this.tb_path);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.btn_select_zip_bak_path);
            this.groupBox3.Controls.Add(this.cb_remove_suffix);
            this.groupBox3.Controls.Add(this.checkBox1);
            this.groupBox3.Controls.Add(this.cb_zip_bak);
            this.groupBox3.Controls.Add(this.btn_selectpath);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.num_bakNumber);
            this.groupBox3.Location = new System.Drawing.Point(61, 88);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(943, 304);
            this.groupBox3.TabIndex = 11;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "【存储选项】";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.ForeColor = System.Drawing.Color.Red;
            this.label14.Location = new System.Drawing.Point(438, 141);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(389, 12);
            this.label14.TabIndex = 11;
            this.label14.Text = "(打开备份工具后备份目录下只保存系统注册账号对应的更新数据)";
            // 
            // tb_passWord
            // 
            this.tb_passWord.Location = new System.Drawing.Point(107, 75);
            this.tb_passWord.Name = "tb_passWord";
            this.tb_passWord.PasswordChar = '*';
            this.tb_passWord.Size = new System.Drawing.Size(143, 21);
            this.tb_passWord.TabIndex = 10;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(72, 78);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(29, 12);
            this.label10.TabIndex = 9;
            this.label10.Text = "密码";
            // 
            // tb_account
            // 
            this.tb_account.Location = new System.Drawing.Point(107, 47);
            this.tb_account.Name = "tb_account";
            this.tb_account.Size = new System.Drawing.Size(143, 21);
            this.tb_account.TabIndex = 8;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(60, 50);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(41, 12);
            this.label9.TabIndex = 7;
            this.label9.Text = "账号：";
            // 
            // tb_zip_bak_path
            // 
            this.tb_zip_bak_path.Location = new System.Drawing.Point(106, 137);
            this.tb_zip_bak_path.Name = "tb_zip_bak_path";
            this.tb_zip_bak_path.Size = new System.Drawing.Size(281, 21);
            this.tb_zip_bak_path.TabIndex = 1;
            // 
            // tb_path
            // 
            this.tb_path.Location = new System.Drawing.Point(106, 20);
            this.tb_path.Name = "tb_path";
            this.tb_path.Size = new System.Drawing.Size(251, 21);
            this.tb_path.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(256, 78);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(275, 12);
            this.label1.TabIndex = 6;
            this.label1.Text = "(如对工具界面进行设置，需按确认按钮进行保存)";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(47, 140);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(53, 12);
            this.label11.TabIndex = 0;
            this.label11.Text = "另存文件";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.ForeColor = System.Drawing.Color.Red;
            this.label12.Location = new System.Drawing.Point(256, 52);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(479, 12);
            this.label12.TabIndex = 6;
            this.label12.Text = "(打开备份工具后另存目录下只保存系统注册账号对应的更新数据,并可移除.mdf文件)";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ForeColor = System.Drawing.Color.Red;
            this.label8.Location = new System.Drawing.Point(555, 24);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(377, 12);
            this.label8.TabIndex = 6;
            this.label8.Text = "(备份份数为备份目录下保留的备份文件数量)";
            // 
            // btn_select_zip_bak_path
            // 
            this.btn_select_zip_bak_path.Location = new System.Drawing.Point(393, 136);
            this.btn_select_zip_bak_path.Name = "btn_select_zip_bak_path";
            this.btn_select_zip_bak_path.Size = new System.Drawing.Size(31, 23);
            this.btn_select_zip_bak_path.TabIndex = 2;
            this.btn_select_zip_bak_path.Text = "...";
            this.btn_select_zip_bak_path.UseVisualStyleBackColor = true;
            this.btn_select_zip_bak_path.Click += new System.EventHandler(this.btn_select_zip_bak_path_Click);
            // 
            // cb_remove_suffix
            // 
            this.cb_remove_suffix.AutoSize = true;
            this.cb_remove_suffix.Checked = true;
            this.cb_remove_suffix.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_remove_suffix.Location = new System.Drawing.Point(106, 169);
            this.cb_remove_suffix.Name = "cb_remove_suffix";
            this.cb_remove_suffix.Size = new System.Drawing.Size(306, 16);
            this.cb_remove_suffix.TabIndex = 7;
            this.cb_remove_suffix.Text = "备份到另存文件时是否移除数据库源文件.MDF";
            this.cb_remove_suffix.UseVisualStyleBackColor = true;
            // 
            // cb_zip_bak
            // 
            this.cb_zip_bak.AutoSize = true;
            this.cb_zip_bak.Location = new System.Drawing.Point(318, 113);
            this.cb_zip_bak.Name = "cb_zip_bak";
            this.cb_zip_bak.Size = new System.Drawing.Size(168, 16);
            this.cb_zip_bak.TabIndex = 7;
            this.cb_zip_bak.Text = "另存备份数据库再进行压缩";
            this.cb_zip_bak.UseVisualStyleBackColor = true;
            // 
            // btn_selectpath
            // 
            this.btn_selectpath.Location = new System.Drawing.Point(360, 19);
            this.btn_selectpath.Name = "btn_selectpath";
            this.btn_selectpath.Size = new System.Drawing.Size(31, 23);
            this.btn_selectpath.TabIndex = 2;
            this.btn_selectpath.Text = "...";
            this.btn_selectpath.UseVisualStyleBackColor = true;
            this.btn_selectpath.Click += new System.EventHandler(this.btn_selectpath_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(485, 23);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(65, 12);
            this.label7.TabIndex = 5;
            this.label7.Text = "覆盖数据库";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(397, 24);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(29, 12);
            this.label5.TabIndex = 3;
            this.label5.Text = "备份";
            // 
            // num_bakNumber
            // 
            this.num_bakNumber.Location = new System.Drawing.Point(432, 19);
            this.num_bakNumber.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.num_bakNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.num_bakNumber.Name = "num_bakNumber";
            this.num_bakNumber.Size = new System.Drawing.Size(50, 21);
            this.num_bakNumber.TabIndex = 4;
            this.num_bakNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.dt_time);
            this.groupBox2.Controls.Add(this.cb_timeDaysum);
            this.groupBox2.Controls.Add(this.cb_closeSystem);
            this.groupBox2.Controls.Add(this.cb_timeBak);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Location = new System.Drawing.Point(61, 26);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(943, 56);
            this.groupBox2.TabIndex = 8;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "【备份设置】";
            // 
            // dt_time
            // 
            this.dt_time.CustomFormat = "H:mm";
            this.dt_time.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dt_time.Location = new System.Drawing.Point(106, 20);
            this.dt_time.Name = "dt_time";
            this.dt_time.ShowUpDown = true;
            this.dt_time.Size = new System.Drawing.Size(72, 21);
            this.dt_time.TabIndex = 4;
            this.dt_time.Value = new System.DateTime(2017, 4, 25, 23, 0, 0, 0);
            // 
            // cb_timeDaysum
            // 
            this.cb_timeDaysum.AutoSize = true;
            this.cb_timeDaysum.Location = new System.Drawing.Point(285, 24);
            this.cb_timeDaysum.Name = "cb_timeDaysum";
            this.cb_timeDaysum.Size = new System.Drawing.Size(72, 16);
            this.cb_timeDaysum.TabIndex = 5;
            this.cb_timeDaysum.Text = "处方统计";
            this.cb_timeDaysum.UseVisualStyleBackColor = true;
            // 
            // cb_closeSystem
            // 
            this.cb_closeSystem.AutoSize = true;
            this.cb_closeSystem.Location = new System.Drawing.Point(457, 25);
            this.cb_closeSystem.Name = "cb_closeSystem";
            this.cb_closeSystem.Size = new System.Drawing.Size(48, 16);
            this.cb_closeSystem.TabIndex = 4;
            this.cb_closeSystem.Text = "开启";
            this.cb_closeSystem.UseVisualStyleBackColor = true;
            // 
            // cb_timeBak
            // 
            this.cb_timeBak.AutoSize = true;
            this.cb_timeBak.Location = new System.Drawing.Point(361, 24);
            this.cb_timeBak.Name = "cb_timeBak";
            this.cb_timeBak.Size = new System.Drawing.Size(84, 16);
            this.cb_timeBak.TabIndex = 4;
            this.cb_timeBak.Text = "自动数据备份";
            this.cb_timeBak.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(184, 26);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 12);
            this.label3.TabIndex = 3;
            this.label3.Text = "备份时间";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(71, 25);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(29, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "开启";
            // 
            // btn_enter
            // 
            this.btn_enter.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_enter.Location = new System.Drawing.Point(266, 549);
            this.btn_enter.Name = "btn_enter";
            this.btn_enter.Size = new System.Drawing.Size(118, 40);
            this.btn_enter.TabIndex = 111;
            this.btn_enter.Text = "确认";
            this.btn_enter.UseVisualStyleBackColor = true;
            this.btn_enter.Click += new System.EventHandler(this.btn_OpenFunction_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rb_noreset);
            this.groupBox1.Controls.Add(this.rb_restartpc);
            this.groupBox1.Controls.Add(this.rb_restartsoft);
            this.groupBox1.Controls.Add(this.cb_week5);
            this.groupBox1.Controls.Add(this.cb_week7);
            this.groupBox1.Controls.Add(this.cb_week6);
            this.groupBox1.Controls.Add(this.cb_week3);
            this.groupBox1.Controls.Add(this.cb_week4);
            this.groupBox1.Controls.Add(this.cb_week1);
            this.groupBox1.Controls.Add(this.cb_week2);
            this.groupBox1.Controls.Add(this.dt_restart_time);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new System.Drawing.Point(61, 398);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(943, 144);
            this.groupBox1.TabIndex = 112;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "【重启设置】";
            // 
            // rb_noreset
            // 
            this.rb_noreset.AutoSize = true;
            this.rb_noreset.Checked = true;
            this.rb_noreset.Location = new System.Drawing.Point(347, 30);
            this.rb_noreset.Name = "rb_noreset";
            this.rb_noreset.Size = new System.Drawing.Size(119, 16);
            this.rb_noreset.TabIndex = 8;
            this.rb_noreset.TabStop = true;
            this.rb_noreset.Text = "返回不自动重启";
            this.rb_noreset.UseVisualStyleBackColor = true;
            // 
            // rb_restartpc
            // 
            this.rb_restartpc.AutoSize = true;
            this.rb_restartpc.Location = new System.Drawing.Point(228, 30);
            this.rb_restartpc.Name = "rb_restartpc";
            this.rb_restartpc.Size = new System.Drawing.Size(95, 16);
            this.rb_restartpc.TabIndex = 8;
            this.rb_restartpc.Text = "重启计算机";
            this.rb_restartpc.UseVisualStyleBackColor = true;
            // 
            // rb_restartsoft
            // 
            this.rb_restartsoft.AutoSize = true;
            this.rb_restartsoft.Location = new System.Drawing.Point(106, 30);
            this.rb_restartsoft.Name = "rb_restartsoft";
            this.rb_restartsoft.Size = new System.Drawing.Size(83, 16);
            this.rb_restartsoft.TabIndex = 8;
            this.rb_restartsoft.Text = "重启该软件";
            this.rb_restartsoft.UseVisualStyleBackColor = true;
            // 
            // cb_week5
            // 
            this.cb_week5.AutoSize = true;
            this.cb_week5.Location = new System.Drawing.Point(347, 65);
            this.cb_week5.Name = "cb_week5";
            this.cb_week5.Size = new System.Drawing.Size(48, 16);
            this.cb_week5.TabIndex = 7;
            this.cb_week5.Text = "周五";
            this.cb_week5.UseVisualStyleBackColor = true;
            // 
            // cb_week7
            // 
            this.cb_week7.AutoSize = true;
            this.cb_week7.Location = new System.Drawing.Point(468, 65);
            this.cb_week7.Name = "cb_week7";
            this.cb_week7.Size = new System.Drawing.Size(48, 16);
            this.cb_week7.TabIndex = 7;
            this.cb_week7.Text = "周日";
            this.cb_week7.UseVisualStyleBackColor = true;
            // 
            // cb_week6
            // 
            this.cb_week6.AutoSize = true;
            this.cb_week6.Location = new System.Drawing.Point(408, 65);
            this.cb_week6.Name = "cb_week6";
            this.cb_week6.Size = new System.Drawing.Size(48, 16);
            this.cb_week6.TabIndex = 7;
            this.cb_week6.Text = "周六";
            this.cb_week6.UseVisualStyleBackColor = true;
            // 
            // cb_week3
            // 
            this.cb_week3.AutoSize = true;
            this.cb_week3.Location = new System.Drawing.Point(228, 65);
            this.cb_week3.Name = "cb_week3";
            this.cb_week3.Size = new System.Drawing.Size(48, 16);
            this.cb_week3.TabIndex = 7;
            this.cb_week3.Text = "周三";
            this.cb_week3.UseVisualStyleBackColor = true;
            // 
            // cb_week4
            // 
            this.cb_week4.AutoSize = true;
            this.cb_week4.Location = new System.Drawing.Point(290, 65);
            this.cb_week4.Name = "cb_week4";
            this.cb_week4.Size = new System.Drawing.Size(48, 16);
            this.cb_week4.TabIndex = 7;
            this.cb_week4.Text = "周四";
            this.cb_week4.UseVisualStyleBackColor = true;
            // 
            // cb_week1
            // 
            this.cb_week1.AutoSize = true;
            this.cb_week1.Location = new System.Drawing.Point(106, 65);
            this.cb_week1.Name = "cb_week1";
            this.cb_week1.Size = new System.Drawing.Size(48, 16);
            this.cb_week1.TabIndex = 7;
            this.cb_week1.Text = "周一";
            this.cb_week1.UseVisualStyleBackColor = true;
            // 
            // cb_week2
            // 
            this.cb_week2.AutoSize = true;
            this.cb_week2.Location = new System.Drawing.Point(169, 65);
            this.cb_week2.Name = "cb_week2";
            this.cb_week2.Size = new System.Drawing.Size(48, 16);
            this.cb_week2.TabIndex = 7;
            this.cb_week2.Text = "周二";
            this.cb_week2.UseVisualStyleBackColor = true;
            // 
            // dt_restart_time
            // 
            this.dt_restart_time.CustomFormat = "H:mm";
            this.dt_restart_time.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dt_restart_time.Location = new System.Drawing.Point(106, 101);
            this.dt_restart_time.Name = "dt_restart_time";
            this.dt_restart_time.ShowUpDown = true;
            this.dt_restart_time.Size = new System.Drawing.Size(72, 21);
            this.dt_restart_time.TabIndex = 4;
            this.dt_restart_time.Value = new System.DateTime(2017, 4, 25, 23, 0, 0, 0);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(47, 105);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "统计";
            // 
            // lb_open_state
            // 
            this.lb_open_state.AutoSize = true;
            this.lb_open_state.Font = new System.Drawing.Font("宋体", 9F);
            this.lb_open_state.Location = new System.Drawing.Point(408, 561);
            this.lb_open_state.Name = "lb_open_state";
            this.lb_open_state.Size = new System.Drawing.Size(65, 12);
            this.lb_open_state.TabIndex = 113;
            this.lb_open_state.Text = "功能未开启";
            // 
            // label13
            // 
            this.label13.ForeColor = System.Drawing.Color.Black;
            this.label13.Location = new System.Drawing.Point(105, 188);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(618, 100);
            this.label13.TabIndex = 6;
            this.label13.Text = "说明：\r\n1.自动备份将在设定的备份时间执行。\r\n2.另存文件目录用于保存另存及压缩后的备份数据。";
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox1.Enabled = false;
            this.checkBox1.Location = new System.Drawing.Point(106, 113);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(204, 16);
            this.checkBox1.TabIndex = 7;
            this.checkBox1.Text = "安全模式下使用不需要登录密码";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 24);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(89, 12);
            this.label6.TabIndex = 7;
            this.label6.Text = "统计后备份目录：";
            // 
            // UBaseSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lb_open_state);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btn_enter);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Name = "UBaseSet";
            this.Size = new System.Drawing.Size(1060, 594);
            this.Load += new System.EventHandler(this.FrmBakDataMainager_Load);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_bakNumber)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox tb_passWord;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox tb_account;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tb_path;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btn_selectpath;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown num_bakNumber;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.DateTimePicker dt_time;
        private System.Windows.Forms.CheckBox cb_timeDaysum;
        private System.Windows.Forms.CheckBox cb_timeBak;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btn_enter;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DateTimePicker dt_restart_time;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox cb_week5;
        private System.Windows.Forms.CheckBox cb_week7;
        private System.Windows.Forms.CheckBox cb_week6;
        private System.Windows.Forms.CheckBox cb_week3;
        private System.Windows.Forms.CheckBox cb_week4;
        private System.Windows.Forms.CheckBox cb_week1;
        private System.Windows.Forms.CheckBox cb_week2;
        private System.Windows.Forms.RadioButton rb_restartpc;
        private System.Windows.Forms.RadioButton rb_restartsoft;
        private System.Windows.Forms.CheckBox cb_closeSystem;
        private System.Windows.Forms.Label lb_open_state;
        private System.Windows.Forms.RadioButton rb_noreset;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox cb_zip_bak;
        private System.Windows.Forms.TextBox tb_zip_bak_path;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button btn_select_zip_bak_path;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.CheckBox cb_remove_suffix;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox checkBox1;




    }
}
