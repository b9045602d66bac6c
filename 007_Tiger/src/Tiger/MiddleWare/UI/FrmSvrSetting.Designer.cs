namespace Tiger.MiddleWare.UI {
    public partial class FrmSvrSetting : FrmNewBase {
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSvrSetting));
            this.tab_baseSetting = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.txt_internet_address = new System.Windows.Forms.TextBox();
            this.label39 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.num_internet_port = new System.Windows.Forms.NumericUpDown();
            this.label41 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label40 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.num_middlewarePort = new System.Windows.Forms.NumericUpDown();
            this.label16 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.txt_local_address = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.num_DatabasePort = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.label38 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cbb_database = new System.Windows.Forms.ComboBox();
            this.label37 = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.tb_database_pwd = new System.Windows.Forms.TextBox();
            this.tb_database_uid = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tb_DatabaseServer = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.bt_save = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tab_maddlewareRegeditSetting = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.uPayService1 = new Tiger.MiddleWare.UI.Action.PayService.UPayService();
            this.ubtn_tigerpay = new Tiger.MiddleWare.UI.Action.UFuncationButton();
            this.ubtn_lqb = new Tiger.MiddleWare.UI.Action.UFuncationButton();
            this.ubtn_prize = new Tiger.MiddleWare.UI.Action.UFuncationButton();
            this.ubtn_integralpay = new Tiger.MiddleWare.UI.Action.UFuncationButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.ubtn_alipay = new Tiger.MiddleWare.UI.Action.UFuncationButton();
            this.ubtn_bestpay = new Tiger.MiddleWare.UI.Action.UFuncationButton();
            this.ubtn_yunpay = new Tiger.MiddleWare.UI.Action.UFuncationButton();
            this.ubtn_umpay = new Tiger.MiddleWare.UI.Action.UFuncationButton();
            this.ubtn_wechat = new Tiger.MiddleWare.UI.Action.UFuncationButton();
            this.ubtn_okpay = new Tiger.MiddleWare.UI.Action.UFuncationButton();
            this.ubtn_nahuasuan = new Tiger.MiddleWare.UI.Action.UFuncationButton();
            this.tab_otherRegeditSetting = new System.Windows.Forms.TabPage();
            this.ubtn_invoice = new Tiger.MiddleWare.UI.Action.UFuncationButton();
            this.ubtn_omc = new Tiger.MiddleWare.UI.Action.UFuncationButton();
            this.ubtn_app = new Tiger.MiddleWare.UI.Action.UFuncationButton();
            this.ubtn_supplierquery = new Tiger.MiddleWare.UI.Action.UFuncationButton();
            this.ubtn_mobileautobuy = new Tiger.MiddleWare.UI.Action.UFuncationButton();
            this.ubtn_autobuy = new Tiger.MiddleWare.UI.Action.UFuncationButton();
            this.ubtn_alipayscanbuy = new Tiger.MiddleWare.UI.Action.UFuncationButton();
            this.ubtn_wechatscanbuy = new Tiger.MiddleWare.UI.Action.UFuncationButton();
            this.ubtn_mobile = new Tiger.MiddleWare.UI.Action.UFuncationButton();
            this.tab_daysumBak = new System.Windows.Forms.TabPage();
            this.uBaseSet1 = new Tiger.MiddleWare.UI.Action.DaysumBak.UBaseSet();
            this.tab_otherSetting = new System.Windows.Forms.TabPage();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.num_netwok_speed = new System.Windows.Forms.NumericUpDown();
            this.tb_lockPass = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.btn_other_save = new System.Windows.Forms.Button();
            this.num_checkrunState_time = new System.Windows.Forms.NumericUpDown();
            this.num_auto_restart_system_time = new System.Windows.Forms.NumericUpDown();
            this.num_check_service_time = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.num_check_service_number = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.cb_https_tls = new System.Windows.Forms.CheckBox();
            this.cb_autoSyncTigerDomain = new System.Windows.Forms.CheckBox();
            this.cb_paylog = new System.Windows.Forms.CheckBox();
            this.cb_minrun = new System.Windows.Forms.CheckBox();
            this.cb_syncdatetime = new System.Windows.Forms.CheckBox();
            this.cb_checkrunState = new System.Windows.Forms.CheckBox();
            this.cb_auto_restart_system = new System.Windows.Forms.CheckBox();
            this.cb_check_service_state = new System.Windows.Forms.CheckBox();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tb_leshua_domain2_msg = new System.Windows.Forms.Label();
            this.tb_leshua_domain_msg = new System.Windows.Forms.Label();
            this.tb_wechat_domain2_msg = new System.Windows.Forms.Label();
            this.tb_wechat_domain_msg = new System.Windows.Forms.Label();
            this.tb_alipay_domain_msg = new System.Windows.Forms.Label();
            this.btn_domainTest = new System.Windows.Forms.Button();
            this.label31 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.tb_leshua_domain2_ip = new System.Windows.Forms.TextBox();
            this.tb_leshua_domain_ip = new System.Windows.Forms.TextBox();
            this.tb_wechat_domain2_ip = new System.Windows.Forms.TextBox();
            this.tb_wechat_domain_ip = new System.Windows.Forms.TextBox();
            this.tb_alipay_domain_ip = new System.Windows.Forms.TextBox();
            this.tb_leshua_domain2 = new System.Windows.Forms.TextBox();
            this.label29 = new System.Windows.Forms.Label();
            this.tb_leshua_domain = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.tb_wechat_domain2 = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.tb_wechat_domain = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.tb_alipay_domain = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btn_domain_enter = new System.Windows.Forms.Button();
            this.tab_package = new System.Windows.Forms.TabPage();
            this.uPackageController1 = new UPackageController();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.uDataBaseBak1 = new UDataBaseBak();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tab_baseSetting.SuspendLayout();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_internet_port)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_middlewarePort)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_DatabasePort)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tab_maddlewareRegeditSetting.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tab_otherRegeditSetting.SuspendLayout();
            this.tab_daysumBak.SuspendLayout();
            this.tab_otherSetting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_netwok_speed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_checkrunState_time)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_auto_restart_system_time)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_check_service_time)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_check_service_number)).BeginInit();
            this.tabPage1.SuspendLayout();
            this.tab_package.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            this.tab_baseSetting.BackColor = System.Drawing.SystemColors.Control;
            this.tab_baseSetting.Controls.Add(this.groupBox5);
            this.tab_baseSetting.Controls.Add(this.groupBox2);
            this.tab_baseSetting.Controls.Add(this.groupBox1);
            this.tab_baseSetting.Controls.Add(this.bt_save);
            this.tab_baseSetting.Location = new System.Drawing.Point(4, 39);
            this.tab_baseSetting.Name = "tab_baseSetting";
            this.tab_baseSetting.Padding = new System.Windows.Forms.Padding(3);
            this.tab_baseSetting.Size = new System.Drawing.Size(1014, 626);
            this.tab_baseSetting.TabIndex = 0;
            this.groupBox5.Controls.Add(this.txt_internet_address);
            this.groupBox5.Controls.Add(this.label39);
            this.groupBox5.Controls.Add(this.label18);
            this.groupBox5.Controls.Add(this.label15);
            this.groupBox5.Controls.Add(this.num_internet_port);
            this.groupBox5.Controls.Add(this.label41);
            this.groupBox5.Location = new System.Drawing.Point(5, 325);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(900, 100);
            this.groupBox5.TabIndex = 34;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "机具：72668";
            this.txt_internet_address.Location = new System.Drawing.Point(117, 24);
            this.txt_internet_address.Name = "txt_internet_address";
            this.txt_internet_address.Size = new System.Drawing.Size(176, 21);
            this.txt_internet_address.TabIndex = 8;
            this.label39.AutoSize = true;
            this.label39.Location = new System.Drawing.Point(299, 62);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(221, 12);
            this.label39.TabIndex = 32;
            this.label39.Text = "※运通微信条码提交必填[encyptkey]";
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(16, 62);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(95, 12);
            this.label18.TabIndex = 31;
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(28, 27);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(83, 12);
            this.label15.TabIndex = 24;
            this.num_internet_port.Location = new System.Drawing.Point(117, 58);
            this.num_internet_port.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.num_internet_port.Name = "num_internet_port";
            this.num_internet_port.Size = new System.Drawing.Size(176, 21);
            this.num_internet_port.TabIndex = 9;
            this.num_internet_port.Value = new decimal(new int[] {
            9008,
            0,
            0,
            0});
            this.label41.AutoSize = true;
            this.label41.ForeColor = System.Drawing.Color.Red;
            this.label41.Location = new System.Drawing.Point(299, 27);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(395, 12);
            this.label41.TabIndex = 29;
            this.label41.Text = "不同机器可以同用一个Key，请根据自己的情况妥善变更密钥用;";
            this.groupBox2.Controls.Add(this.label40);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.num_middlewarePort);
            this.groupBox2.Controls.Add(this.label16);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.txt_local_address);
            this.groupBox2.Location = new System.Drawing.Point(5, 221);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(900, 98);
            this.groupBox2.TabIndex = 33;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "机具：72611";
            this.label40.AutoSize = true;
            this.label40.ForeColor = System.Drawing.Color.Red;
            this.label40.Location = new System.Drawing.Point(299, 26);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(455, 12);
            this.label40.TabIndex = 29;
            this.label40.Text = "请输入您的秘钥，点击刷新视图从服务获取";
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.Color.Red;
            this.label5.Location = new System.Drawing.Point(299, 59);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(161, 12);
            this.label5.TabIndex = 29;
            this.label5.Text = "域名形式：server.example";
            this.num_middlewarePort.Location = new System.Drawing.Point(117, 57);
            this.num_middlewarePort.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.num_middlewarePort.Name = "num_middlewarePort";
            this.num_middlewarePort.Size = new System.Drawing.Size(176, 21);
            this.num_middlewarePort.TabIndex = 7;
            this.num_middlewarePort.Value = new decimal(new int[] {
            9008,
            0,
            0,
            0});
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(4, 59);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(107, 12);
            this.label16.TabIndex = 31;
            this.label16.Text = "手机远程服务IP";
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(16, 25);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(95, 12);
            this.label14.TabIndex = 24;
            this.txt_local_address.Location = new System.Drawing.Point(117, 21);
            this.txt_local_address.Name = "txt_local_address";
            this.txt_local_address.Size = new System.Drawing.Size(176, 21);
            this.txt_local_address.TabIndex = 6;
            this.groupBox1.Controls.Add(this.num_DatabasePort);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label38);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cbb_database);
            this.groupBox1.Controls.Add(this.label37);
            this.groupBox1.Controls.Add(this.label36);
            this.groupBox1.Controls.Add(this.tb_database_pwd);
            this.groupBox1.Controls.Add(this.tb_database_uid);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tb_DatabaseServer);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new System.Drawing.Point(5, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(900, 209);
            this.groupBox1.TabIndex = 32;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "数据库";
            this.num_DatabasePort.Location = new System.Drawing.Point(117, 101);
            this.num_DatabasePort.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.num_DatabasePort.Name = "num_DatabasePort";
            this.num_DatabasePort.Size = new System.Drawing.Size(147, 21);
            this.num_DatabasePort.TabIndex = 3;
            this.num_DatabasePort.Value = new decimal(new int[] {
            1433,
            0,
            0,
            0});
            this.label7.AutoSize = true;
            this.label7.ForeColor = System.Drawing.Color.Red;
            this.label7.Location = new System.Drawing.Point(270, 28);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(95, 12);
            this.label7.TabIndex = 31;
            this.label38.AutoSize = true;
            this.label38.ForeColor = System.Drawing.Color.Red;
            this.label38.Location = new System.Drawing.Point(270, 141);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(167, 12);
            this.label38.TabIndex = 30;
            this.label38.Text = "域名形式：server.example";
            this.label6.AutoSize = true;
            this.label6.ForeColor = System.Drawing.Color.Red;
            this.label6.Location = new System.Drawing.Point(270, 105);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(71, 12);
            this.label6.TabIndex = 30;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(40, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 12);
            this.label1.TabIndex = 20;
            this.label1.Text = "手机工作IP";
            this.cbb_database.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbb_database.FormattingEnabled = true;
            this.cbb_database.Location = new System.Drawing.Point(117, 24);
            this.cbb_database.Name = "cbb_database";
            this.cbb_database.Size = new System.Drawing.Size(147, 20);
            this.cbb_database.TabIndex = 1;
            this.label37.AutoSize = true;
            this.label37.Location = new System.Drawing.Point(40, 177);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(71, 12);
            this.label37.TabIndex = 22;
            this.label36.AutoSize = true;
            this.label36.Location = new System.Drawing.Point(40, 141);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(71, 12);
            this.label36.TabIndex = 22;
            this.tb_database_pwd.Location = new System.Drawing.Point(117, 173);
            this.tb_database_pwd.Name = "tb_database_pwd";
            this.tb_database_pwd.PasswordChar = '*';
            this.tb_database_pwd.Size = new System.Drawing.Size(147, 21);
            this.tb_database_pwd.TabIndex = 5;
            this.tb_database_uid.Location = new System.Drawing.Point(117, 137);
            this.tb_database_uid.Name = "tb_database_uid";
            this.tb_database_uid.Size = new System.Drawing.Size(147, 21);
            this.tb_database_uid.TabIndex = 4;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(40, 66);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 12);
            this.label2.TabIndex = 22;
            this.label2.Text = "数据库服务器";
            this.tb_DatabaseServer.Location = new System.Drawing.Point(117, 62);
            this.tb_DatabaseServer.Name = "tb_DatabaseServer";
            this.tb_DatabaseServer.Size = new System.Drawing.Size(147, 21);
            this.tb_DatabaseServer.TabIndex = 2;
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(40, 105);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 12);
            this.label3.TabIndex = 26;
            this.label3.Text = "数据库端口";
            this.bt_save.ForeColor = System.Drawing.Color.Blue;
            this.bt_save.Location = new System.Drawing.Point(354, 433);
            this.bt_save.Name = "bt_save";
            this.bt_save.Size = new System.Drawing.Size(111, 46);
            this.bt_save.TabIndex = 10;
            this.bt_save.Text = "保存配置并重启动";
            this.bt_save.UseVisualStyleBackColor = true;
            this.bt_save.Click += new System.EventHandler(this.bt_save_Click);
            this.tabControl1.Controls.Add(this.tab_baseSetting);
            this.tabControl1.Controls.Add(this.tab_maddlewareRegeditSetting);
            this.tabControl1.Controls.Add(this.tab_otherRegeditSetting);
            this.tabControl1.Controls.Add(this.tab_daysumBak);
            this.tabControl1.Controls.Add(this.tab_otherSetting);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tab_package);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.ItemSize = new System.Drawing.Size(72, 35);
            this.tabControl1.Location = new System.Drawing.Point(1, 30);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Padding = new System.Drawing.Point(15, 3);
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1022, 669);
            this.tabControl1.TabIndex = 19;
            this.tab_maddlewareRegeditSetting.BackColor = System.Drawing.SystemColors.Control;
            this.tab_maddlewareRegeditSetting.Controls.Add(this.groupBox4);
            this.tab_maddlewareRegeditSetting.Controls.Add(this.groupBox3);
            this.tab_maddlewareRegeditSetting.Location = new System.Drawing.Point(4, 39);
            this.tab_maddlewareRegeditSetting.Name = "tab_maddlewareRegeditSetting";
            this.tab_maddlewareRegeditSetting.Padding = new System.Windows.Forms.Padding(3);
            this.tab_maddlewareRegeditSetting.Size = new System.Drawing.Size(1014, 626);
            this.tab_maddlewareRegeditSetting.TabIndex = 3;
            this.tab_maddlewareRegeditSetting.Text = "后台通知计划秘钥设置";
            this.groupBox4.Controls.Add(this.uPayService1);
            this.groupBox4.Controls.Add(this.ubtn_tigerpay);
            this.groupBox4.Controls.Add(this.ubtn_lqb);
            this.groupBox4.Controls.Add(this.ubtn_prize);
            this.groupBox4.Controls.Add(this.ubtn_integralpay);
            this.groupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox4.Location = new System.Drawing.Point(3, 344);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(1008, 279);
            this.groupBox4.TabIndex = 24;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "后台通知计划秘钥";
            #region 成员：uPayService1 设置
            // uPayService1
            this.uPayService1.Location = new System.Drawing.Point(644, 20);
            this.uPayService1.Name = "uPayService1";
            this.uPayService1.Padding = new System.Windows.Forms.Padding(1);
            this.uPayService1.Size = new System.Drawing.Size(150, 150);
            this.uPayService1.TabIndex = 25;
            #endregion
            #region 成员：ubtn_tigerpay 设置
            // ubtn_tigerpay
            this.ubtn_tigerpay.Checked = false;
            this.ubtn_tigerpay.OpenToolType = Tiger.MiddleWare.Models.OpenToolInfo.OpenToolType.Tigerpay;
            this.ubtn_tigerpay.Location = new System.Drawing.Point(48, 20);
            this.ubtn_tigerpay.Name = "ubtn_tigerpay";
            this.ubtn_tigerpay.Padding = new System.Windows.Forms.Padding(1);
            this.ubtn_tigerpay.Size = new System.Drawing.Size(150, 150);
            this.ubtn_tigerpay.TabIndex = 24;
            this.ubtn_tigerpay.TabStop = false;
            #endregion
            #region 成员：ubtn_lqb 设置
            // ubtn_lqb
            this.ubtn_lqb.Checked = false;
            this.ubtn_lqb.Description = "";
            this.ubtn_lqb.OpenToolType = Tiger.MiddleWare.Models.OpenToolInfo.OpenToolType.Lqb;
            this.ubtn_lqb.Location = new System.Drawing.Point(197, 20);
            this.ubtn_lqb.Name = "ubtn_lqb";
            this.ubtn_lqb.Padding = new System.Windows.Forms.Padding(1);
            this.ubtn_lqb.Size = new System.Drawing.Size(150, 150);
            this.ubtn_lqb.TabIndex = 11;
            this.ubtn_lqb.TabStop = false;
            #endregion
            #region 成员：ubtn_prize 设置
            // ubtn_prize
            this.ubtn_prize.Checked = false;
            this.ubtn_prize.Description = "";
            this.ubtn_prize.OpenToolType = Tiger.MiddleWare.Models.OpenToolInfo.OpenToolType.Prize;
            this.ubtn_prize.Location = new System.Drawing.Point(495, 20);
            this.ubtn_prize.Name = "ubtn_prize";
            this.ubtn_prize.Padding = new System.Windows.Forms.Padding(1);
            this.ubtn_prize.Size = new System.Drawing.Size(150, 150);
            this.ubtn_prize.TabIndex = 15;
            this.ubtn_prize.TabStop = false;
            #endregion
            #region 成员：ubtn_integralpay 设置
            // ubtn_integralpay
            this.ubtn_integralpay.Checked = false;
            this.ubtn_integralpay.Description = "";
            this.ubtn_integralpay.OpenToolType = Tiger.MiddleWare.Models.OpenToolInfo.OpenToolType.Integralpay;
            this.ubtn_integralpay.Location = new System.Drawing.Point(346, 20);
            this.ubtn_integralpay.Name = "ubtn_integralpay";
            this.ubtn_integralpay.Padding = new System.Windows.Forms.Padding(1);
            this.ubtn_integralpay.Size = new System.Drawing.Size(150, 150);
            this.ubtn_integralpay.TabIndex = 15;
            this.ubtn_integralpay.TabStop = false;
            #endregion
            this.groupBox3.Controls.Add(this.ubtn_alipay);
            this.groupBox3.Controls.Add(this.ubtn_bestpay);
            this.groupBox3.Controls.Add(this.ubtn_yunpay);
            this.groupBox3.Controls.Add(this.ubtn_umpay);
            this.groupBox3.Controls.Add(this.ubtn_wechat);
            this.groupBox3.Controls.Add(this.ubtn_okpay);
            this.groupBox3.Controls.Add(this.ubtn_nahuasuan);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox3.Location = new System.Drawing.Point(3, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(1008, 341);
            this.groupBox3.TabIndex = 23;
            this.groupBox3.TabStop = false;
            #region 成员：ubtn_alipay 设置
            // ubtn_alipay
            this.ubtn_alipay.Checked = false;
            this.ubtn_alipay.OpenToolType = Tiger.MiddleWare.Models.OpenToolInfo.OpenToolType.Alipay;
            this.ubtn_alipay.Location = new System.Drawing.Point(48, 20);
            this.ubtn_alipay.Name = "ubtn_alipay";
            this.ubtn_alipay.Padding = new System.Windows.Forms.Padding(1);
            this.ubtn_alipay.Size = new System.Drawing.Size(150, 150);
            this.ubtn_alipay.TabIndex = 9;
            this.ubtn_alipay.TabStop = false;
            #endregion
            #region 成员：ubtn_bestpay 设置
            // ubtn_bestpay
            this.ubtn_bestpay.Checked = false;
            this.ubtn_bestpay.Description = "";
            this.ubtn_bestpay.OpenToolType = Tiger.MiddleWare.Models.OpenToolInfo.OpenToolType.Bestpay;
            this.ubtn_bestpay.Location = new System.Drawing.Point(346, 20);
            this.ubtn_bestpay.Name = "ubtn_bestpay";
            this.ubtn_bestpay.Padding = new System.Windows.Forms.Padding(1);
            this.ubtn_bestpay.Size = new System.Drawing.Size(150, 150);
            this.ubtn_bestpay.TabIndex = 12;
            this.ubtn_bestpay.TabStop = false;
            #endregion
            #region 成员：ubtn_yunpay 设置
            // ubtn_yunpay
            this.ubtn_yunpay.Checked = false;
            this.ubtn_yunpay.Description = "";
            this.ubtn_yunpay.OpenToolType = Tiger.MiddleWare.Models.OpenToolInfo.OpenToolType.Yunpay;
            this.ubtn_yunpay.Location = new System.Drawing.Point(48, 169);
            this.ubtn_yunpay.Name = "ubtn_yunpay";
            this.ubtn_yunpay.Padding = new System.Windows.Forms.Padding(1);
            this.ubtn_yunpay.Size = new System.Drawing.Size(150, 150);
            this.ubtn_yunpay.TabIndex = 22;
            this.ubtn_yunpay.TabStop = false;
            #endregion
            #region 成员：ubtn_umpay 设置
            // ubtn_umpay
            this.ubtn_umpay.Checked = false;
            this.ubtn_umpay.Description = "";
            this.ubtn_umpay.OpenToolType = Tiger.MiddleWare.Models.OpenToolInfo.OpenToolType.Umpay;
            this.ubtn_umpay.Location = new System.Drawing.Point(495, 20);
            this.ubtn_umpay.Name = "ubtn_umpay";
            this.ubtn_umpay.Padding = new System.Windows.Forms.Padding(1);
            this.ubtn_umpay.Size = new System.Drawing.Size(150, 150);
            this.ubtn_umpay.TabIndex = 17;
            this.ubtn_umpay.TabStop = false;
            #endregion
            #region 成员：ubtn_weixin 设置
            // ubtn_weixin
            this.ubtn_wechat.Checked = false;
            this.ubtn_wechat.OpenToolType = Tiger.MiddleWare.Models.OpenToolInfo.OpenToolType.Wechat;
            this.ubtn_wechat.Location = new System.Drawing.Point(197, 20);
            this.ubtn_wechat.Name = "ubtn_weixin";
            this.ubtn_wechat.Padding = new System.Windows.Forms.Padding(1);
            this.ubtn_wechat.Size = new System.Drawing.Size(150, 150);
            this.ubtn_wechat.TabIndex = 10;
            this.ubtn_wechat.TabStop = false;
            #endregion
            #region 成员：ubtn_okpay 设置
            // ubtn_okpay
            this.ubtn_okpay.Checked = false;
            this.ubtn_okpay.Description = "";
            this.ubtn_okpay.OpenToolType = Tiger.MiddleWare.Models.OpenToolInfo.OpenToolType.Okpay;
            this.ubtn_okpay.Location = new System.Drawing.Point(644, 20);
            this.ubtn_okpay.Name = "ubtn_okpay";
            this.ubtn_okpay.Padding = new System.Windows.Forms.Padding(1);
            this.ubtn_okpay.Size = new System.Drawing.Size(150, 150);
            this.ubtn_okpay.TabIndex = 18;
            this.ubtn_okpay.TabStop = false;
            #endregion
            #region 成员：ubtn_nahuasuan 设置
            // ubtn_nahuasuan
            this.ubtn_nahuasuan.Checked = false;
            this.ubtn_nahuasuan.Description = "";
            this.ubtn_nahuasuan.OpenToolType = Tiger.MiddleWare.Models.OpenToolInfo.OpenToolType.NaHuaSuan;
            this.ubtn_nahuasuan.Location = new System.Drawing.Point(197, 169);
            this.ubtn_nahuasuan.Name = "ubtn_nahuasuan";
            this.ubtn_nahuasuan.Padding = new System.Windows.Forms.Padding(1);
            this.ubtn_nahuasuan.Size = new System.Drawing.Size(150, 150);
            this.ubtn_nahuasuan.TabIndex = 19;
            this.ubtn_nahuasuan.TabStop = false;
            #endregion
            this.tab_otherRegeditSetting.BackColor = System.Drawing.SystemColors.Control;
            this.tab_otherRegeditSetting.Controls.Add(this.ubtn_invoice);
            this.tab_otherRegeditSetting.Controls.Add(this.ubtn_omc);
            this.tab_otherRegeditSetting.Controls.Add(this.ubtn_app);
            this.tab_otherRegeditSetting.Controls.Add(this.ubtn_supplierquery);
            this.tab_otherRegeditSetting.Controls.Add(this.ubtn_mobileautobuy);
            this.tab_otherRegeditSetting.Controls.Add(this.ubtn_autobuy);
            this.tab_otherRegeditSetting.Controls.Add(this.ubtn_alipayscanbuy);
            this.tab_otherRegeditSetting.Controls.Add(this.ubtn_wechatscanbuy);
            this.tab_otherRegeditSetting.Controls.Add(this.ubtn_mobile);
            this.tab_otherRegeditSetting.Location = new System.Drawing.Point(4, 39);
            this.tab_otherRegeditSetting.Name = "tab_otherRegeditSetting";
            this.tab_otherRegeditSetting.Padding = new System.Windows.Forms.Padding(3);
            this.tab_otherRegeditSetting.Size = new System.Drawing.Size(1014, 626);
            this.tab_otherRegeditSetting.TabIndex = 6;
            this.tab_otherRegeditSetting.Text = "远程调用秘钥设置";
            #region 成员：ubtn_invoice 设置
            // ubtn_invoice
            this.ubtn_invoice.Checked = false;
            this.ubtn_invoice.Description = "";
            this.ubtn_invoice.OpenToolType = Tiger.MiddleWare.Models.OpenToolInfo.OpenToolType.Invoice;
            this.ubtn_invoice.Location = new System.Drawing.Point(498, 171);
            this.ubtn_invoice.Name = "ubtn_invoice";
            this.ubtn_invoice.Padding = new System.Windows.Forms.Padding(1);
            this.ubtn_invoice.Size = new System.Drawing.Size(150, 150);
            this.ubtn_invoice.TabIndex = 26;
            this.ubtn_invoice.TabStop = false;
            #endregion
            #region 成员：ubtn_omc 设置
            // ubtn_omc
            this.ubtn_omc.Checked = false;
            this.ubtn_omc.Description = "";
            this.ubtn_omc.OpenToolType = Tiger.MiddleWare.Models.OpenToolInfo.OpenToolType.Omc;
            this.ubtn_omc.Location = new System.Drawing.Point(349, 171);
            this.ubtn_omc.Name = "ubtn_omc";
            this.ubtn_omc.Padding = new System.Windows.Forms.Padding(1);
            this.ubtn_omc.Size = new System.Drawing.Size(150, 150);
            this.ubtn_omc.TabIndex = 26;
            this.ubtn_omc.TabStop = false;
            #endregion
            #region 成员：ubtn_app 设置
            // ubtn_app
            this.ubtn_app.Checked = false;
            this.ubtn_app.Description = "";
            this.ubtn_app.OpenToolType = Tiger.MiddleWare.Models.OpenToolInfo.OpenToolType.App;
            this.ubtn_app.Location = new System.Drawing.Point(349, 22);
            this.ubtn_app.Name = "ubtn_app";
            this.ubtn_app.Padding = new System.Windows.Forms.Padding(1);
            this.ubtn_app.Size = new System.Drawing.Size(150, 150);
            this.ubtn_app.TabIndex = 25;
            this.ubtn_app.TabStop = false;
            #endregion
            #region 成员：ubtn_supplierquery 设置
            // ubtn_supplierquery
            this.ubtn_supplierquery.Checked = false;
            this.ubtn_supplierquery.Description = "";
            this.ubtn_supplierquery.OpenToolType = Tiger.MiddleWare.Models.OpenToolInfo.OpenToolType.Supplierquery;
            this.ubtn_supplierquery.Location = new System.Drawing.Point(200, 22);
            this.ubtn_supplierquery.Name = "ubtn_supplierquery";
            this.ubtn_supplierquery.Padding = new System.Windows.Forms.Padding(1);
            this.ubtn_supplierquery.Size = new System.Drawing.Size(150, 150);
            this.ubtn_supplierquery.TabIndex = 24;
            this.ubtn_supplierquery.TabStop = false;
            #endregion
            #region 成员：ubtn_mobileautobuy 设置
            // ubtn_mobileautobuy
            this.ubtn_mobileautobuy.Checked = false;
            this.ubtn_mobileautobuy.Description = "";
            this.ubtn_mobileautobuy.OpenToolType = Tiger.MiddleWare.Models.OpenToolInfo.OpenToolType.Mbanklimkautobuy;
            this.ubtn_mobileautobuy.Location = new System.Drawing.Point(200, 171);
            this.ubtn_mobileautobuy.Name = "ubtn_mobileautobuy";
            this.ubtn_mobileautobuy.Padding = new System.Windows.Forms.Padding(1);
            this.ubtn_mobileautobuy.Size = new System.Drawing.Size(150, 150);
            this.ubtn_mobileautobuy.TabIndex = 23;
            this.ubtn_mobileautobuy.TabStop = false;
            #endregion
            #region 成员：ubtn_autobuy 设置
            // ubtn_autobuy
            this.ubtn_autobuy.Checked = false;
            this.ubtn_autobuy.Description = "";
            this.ubtn_autobuy.OpenToolType = Tiger.MiddleWare.Models.OpenToolInfo.OpenToolType.Autobuy;
            this.ubtn_autobuy.Location = new System.Drawing.Point(51, 171);
            this.ubtn_autobuy.Name = "ubtn_autobuy";
            this.ubtn_autobuy.Padding = new System.Windows.Forms.Padding(1);
            this.ubtn_autobuy.Size = new System.Drawing.Size(150, 150);
            this.ubtn_autobuy.TabIndex = 23;
            this.ubtn_autobuy.TabStop = false;
            #endregion
            #region 成员：ubtn_alipayscanbuy 设置
            // ubtn_alipayscanbuy
            this.ubtn_alipayscanbuy.Checked = false;
            this.ubtn_alipayscanbuy.Description = "";
            this.ubtn_alipayscanbuy.OpenToolType = Tiger.MiddleWare.Models.OpenToolInfo.OpenToolType.Alipayscanbuy;
            this.ubtn_alipayscanbuy.Location = new System.Drawing.Point(647, 22);
            this.ubtn_alipayscanbuy.Name = "ubtn_alipayscanbuy";
            this.ubtn_alipayscanbuy.Padding = new System.Windows.Forms.Padding(1);
            this.ubtn_alipayscanbuy.Size = new System.Drawing.Size(150, 150);
            this.ubtn_alipayscanbuy.TabIndex = 23;
            this.ubtn_alipayscanbuy.TabStop = false;
            #endregion
            #region 成员：ubtn_wechatscanbuy 设置
            // ubtn_wechatscanbuy
            this.ubtn_wechatscanbuy.Checked = false;
            this.ubtn_wechatscanbuy.Description = "";
            this.ubtn_wechatscanbuy.OpenToolType = Tiger.MiddleWare.Models.OpenToolInfo.OpenToolType.Wechatscanbuy;
            this.ubtn_wechatscanbuy.Location = new System.Drawing.Point(498, 22);
            this.ubtn_wechatscanbuy.Name = "ubtn_wechatscanbuy";
            this.ubtn_wechatscanbuy.Padding = new System.Windows.Forms.Padding(1);
            this.ubtn_wechatscanbuy.Size = new System.Drawing.Size(150, 150);
            this.ubtn_wechatscanbuy.TabIndex = 23;
            this.ubtn_wechatscanbuy.TabStop = false;
            #endregion
            #region 成员：ubtn_mobile 设置
            // ubtn_mobile
            this.ubtn_mobile.Checked = false;
            this.ubtn_mobile.Description = "";
            this.ubtn_mobile.OpenToolType = Tiger.MiddleWare.Models.OpenToolInfo.OpenToolType.Mbanklimk;
            this.ubtn_mobile.Location = new System.Drawing.Point(51, 22);
            this.ubtn_mobile.Name = "ubtn_mobile";
            this.ubtn_mobile.Padding = new System.Windows.Forms.Padding(1);
            this.ubtn_mobile.Size = new System.Drawing.Size(150, 150);
            this.ubtn_mobile.TabIndex = 14;
            this.ubtn_mobile.TabStop = false;
            #endregion
            this.tab_daysumBak.Controls.Add(this.uBaseSet1);
            this.tab_daysumBak.Location = new System.Drawing.Point(4, 39);
            this.tab_daysumBak.Name = "tab_daysumBak";
            this.tab_daysumBak.Padding = new System.Windows.Forms.Padding(3);
            this.tab_daysumBak.Size = new System.Drawing.Size(1014, 626);
            this.tab_daysumBak.TabIndex = 8;
            this.tab_daysumBak.Text = "备份模块";
            this.tab_daysumBak.UseVisualStyleBackColor = true;
            #region 成员：uBaseSet1 设置
            // uBaseSet1
            this.uBaseSet1.BackColor = System.Drawing.SystemColors.Control;
            this.uBaseSet1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uBaseSet1.Location = new System.Drawing.Point(3, 3);
            this.uBaseSet1.Name = "uBaseSet1";
            this.uBaseSet1.Size = new System.Drawing.Size(1008, 620);
            this.uBaseSet1.TabIndex = 0;
            #endregion
            this.tab_otherSetting.BackColor = System.Drawing.SystemColors.Control;
            this.tab_otherSetting.Controls.Add(this.label12);
            this.tab_otherSetting.Controls.Add(this.label11);
            this.tab_otherSetting.Controls.Add(this.num_netwok_speed);
            this.tab_otherSetting.Controls.Add(this.tb_lockPass);
            this.tab_otherSetting.Controls.Add(this.label27);
            this.tab_otherSetting.Controls.Add(this.label17);
            this.tab_otherSetting.Controls.Add(this.btn_other_save);
            this.tab_otherSetting.Controls.Add(this.num_checkrunState_time);
            this.tab_otherSetting.Controls.Add(this.num_auto_restart_system_time);
            this.tab_otherSetting.Controls.Add(this.num_check_service_time);
            this.tab_otherSetting.Controls.Add(this.label13);
            this.tab_otherSetting.Controls.Add(this.label35);
            this.tab_otherSetting.Controls.Add(this.label10);
            this.tab_otherSetting.Controls.Add(this.label9);
            this.tab_otherSetting.Controls.Add(this.num_check_service_number);
            this.tab_otherSetting.Controls.Add(this.label8);
            this.tab_otherSetting.Controls.Add(this.cb_https_tls);
            this.tab_otherSetting.Controls.Add(this.cb_autoSyncTigerDomain);
            this.tab_otherSetting.Controls.Add(this.cb_paylog);
            this.tab_otherSetting.Controls.Add(this.cb_minrun);
            this.tab_otherSetting.Controls.Add(this.cb_syncdatetime);
            this.tab_otherSetting.Controls.Add(this.cb_checkrunState);
            this.tab_otherSetting.Controls.Add(this.cb_auto_restart_system);
            this.tab_otherSetting.Controls.Add(this.cb_check_service_state);
            this.tab_otherSetting.Location = new System.Drawing.Point(4, 39);
            this.tab_otherSetting.Name = "tab_otherSetting";
            this.tab_otherSetting.Padding = new System.Windows.Forms.Padding(3);
            this.tab_otherSetting.Size = new System.Drawing.Size(1014, 626);
            this.tab_otherSetting.TabIndex = 4;
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(217, 357);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(287, 12);
            this.label12.TabIndex = 34;
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(35, 357);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(125, 12);
            this.label11.TabIndex = 34;
            this.num_netwok_speed.Location = new System.Drawing.Point(168, 351);
            this.num_netwok_speed.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.num_netwok_speed.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.num_netwok_speed.Name = "num_netwok_speed";
            this.num_netwok_speed.Size = new System.Drawing.Size(43, 21);
            this.num_netwok_speed.TabIndex = 35;
            this.num_netwok_speed.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.tb_lockPass.Location = new System.Drawing.Point(154, 283);
            this.tb_lockPass.MaxLength = 50;
            this.tb_lockPass.Name = "tb_lockPass";
            this.tb_lockPass.PasswordChar = '*';
            this.tb_lockPass.Size = new System.Drawing.Size(262, 21);
            this.tb_lockPass.TabIndex = 32;
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(422, 287);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(281, 12);
            this.label27.TabIndex = 26;
            this.label27.Text = "(数据库最大连接个数修改需要停止附件后修改)";
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(35, 286);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(113, 12);
            this.label17.TabIndex = 26;
            this.label17.Text = "域名质量检测配置：";
            this.btn_other_save.ForeColor = System.Drawing.Color.Blue;
            this.btn_other_save.Location = new System.Drawing.Point(310, 402);
            this.btn_other_save.Name = "btn_other_save";
            this.btn_other_save.Size = new System.Drawing.Size(106, 47);
            this.btn_other_save.TabIndex = 33;
            this.btn_other_save.Text = "保存配置并重启动";
            this.btn_other_save.UseVisualStyleBackColor = true;
            this.btn_other_save.Click += new System.EventHandler(this.btn_other_save_Click);
            this.num_checkrunState_time.Location = new System.Drawing.Point(360, 112);
            this.num_checkrunState_time.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.num_checkrunState_time.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.num_checkrunState_time.Name = "num_checkrunState_time";
            this.num_checkrunState_time.Size = new System.Drawing.Size(43, 21);
            this.num_checkrunState_time.TabIndex = 27;
            this.num_checkrunState_time.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.num_auto_restart_system_time.Location = new System.Drawing.Point(168, 76);
            this.num_auto_restart_system_time.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.num_auto_restart_system_time.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.num_auto_restart_system_time.Name = "num_auto_restart_system_time";
            this.num_auto_restart_system_time.Size = new System.Drawing.Size(43, 21);
            this.num_auto_restart_system_time.TabIndex = 24;
            this.num_auto_restart_system_time.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.num_check_service_time.Location = new System.Drawing.Point(168, 40);
            this.num_check_service_time.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.num_check_service_time.Minimum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.num_check_service_time.Name = "num_check_service_time";
            this.num_check_service_time.Size = new System.Drawing.Size(43, 21);
            this.num_check_service_time.TabIndex = 24;
            this.num_check_service_time.Value = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.label13.AutoSize = true;
            this.label13.ForeColor = System.Drawing.Color.Red;
            this.label13.Location = new System.Drawing.Point(270, 149);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(401, 12);
            this.label13.TabIndex = 23;
            this.label13.Text = "域名:api.example  机构密钥:YOUR_INSTITUTION_KEY";
            this.label35.AutoSize = true;
            this.label35.Location = new System.Drawing.Point(217, 80);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(545, 12);
            this.label35.TabIndex = 23;
            this.label35.Text = "附件远程调用秘钥(覆盖互通调用秘钥)，首次打开需要时，请点击刷新视图从服务获取";
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(409, 116);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(149, 12);
            this.label10.TabIndex = 23;
            this.label10.Text = "虎皮远程服务主机IP：";
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(217, 44);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(221, 12);
            this.label9.TabIndex = 23;
            this.label9.Text = "手机远程服务数据库连接账号";
            this.num_check_service_number.Location = new System.Drawing.Point(441, 40);
            this.num_check_service_number.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.num_check_service_number.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.num_check_service_number.Name = "num_check_service_number";
            this.num_check_service_number.Size = new System.Drawing.Size(43, 21);
            this.num_check_service_number.TabIndex = 25;
            this.num_check_service_number.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(490, 45);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(185, 12);
            this.label8.TabIndex = 21;
            this.cb_https_tls.AutoSize = true;
            this.cb_https_tls.ForeColor = System.Drawing.Color.Red;
            this.cb_https_tls.Location = new System.Drawing.Point(37, 316);
            this.cb_https_tls.Name = "cb_https_tls";
            this.cb_https_tls.Size = new System.Drawing.Size(228, 16);
            this.cb_https_tls.TabIndex = 28;
            this.cb_https_tls.UseVisualStyleBackColor = true;
            this.cb_autoSyncTigerDomain.AutoSize = true;
            this.cb_autoSyncTigerDomain.Location = new System.Drawing.Point(36, 249);
            this.cb_autoSyncTigerDomain.Name = "cb_autoSyncTigerDomain";
            this.cb_autoSyncTigerDomain.Size = new System.Drawing.Size(756, 16);
            this.cb_autoSyncTigerDomain.TabIndex = 31;
            this.cb_autoSyncTigerDomain.Text = "自动同步虎皮的工作网址（同步老虎分类网｛sync.example｝上在线提供的域名到附件设置备用网，定时间域名有可能失效）";
            this.cb_autoSyncTigerDomain.UseVisualStyleBackColor = true;
            this.cb_paylog.AutoSize = true;
            this.cb_paylog.Location = new System.Drawing.Point(36, 216);
            this.cb_paylog.Name = "cb_paylog";
            this.cb_paylog.Size = new System.Drawing.Size(204, 16);
            this.cb_paylog.TabIndex = 30;
            this.cb_paylog.Text = "支付对战记录（占用硬盘较大）";
            this.cb_paylog.UseVisualStyleBackColor = true;
            this.cb_minrun.AutoSize = true;
            this.cb_minrun.Location = new System.Drawing.Point(36, 181);
            this.cb_minrun.Name = "cb_minrun";
            this.cb_minrun.Size = new System.Drawing.Size(216, 16);
            this.cb_minrun.TabIndex = 30;
            this.cb_minrun.Text = "主动最小化进程工作,打开时不自动弹出窗口界面";
            this.cb_minrun.UseVisualStyleBackColor = true;
            this.cb_syncdatetime.AutoSize = true;
            this.cb_syncdatetime.Checked = true;
            this.cb_syncdatetime.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_syncdatetime.ForeColor = System.Drawing.Color.Red;
            this.cb_syncdatetime.Location = new System.Drawing.Point(36, 146);
            this.cb_syncdatetime.Name = "cb_syncdatetime";
            this.cb_syncdatetime.Size = new System.Drawing.Size(228, 16);
            this.cb_syncdatetime.TabIndex = 29;
            this.cb_syncdatetime.Text = "执行一次同步一次虎皮服务器时间";
            this.cb_syncdatetime.UseVisualStyleBackColor = true;
            this.cb_checkrunState.AutoSize = true;
            this.cb_checkrunState.Location = new System.Drawing.Point(36, 115);
            this.cb_checkrunState.Name = "cb_checkrunState";
            this.cb_checkrunState.Size = new System.Drawing.Size(324, 16);
            this.cb_checkrunState.TabIndex = 26;
            this.cb_checkrunState.Text = "检测进程工作模块是否在线,如果没有则启动进程工作模块";
            this.cb_checkrunState.UseVisualStyleBackColor = true;
            this.cb_checkrunState.CheckedChanged += new System.EventHandler(this.cb_checkrunState_CheckedChanged);
            this.cb_auto_restart_system.AutoSize = true;
            this.cb_auto_restart_system.Location = new System.Drawing.Point(36, 79);
            this.cb_auto_restart_system.Name = "cb_auto_restart_system";
            this.cb_auto_restart_system.Size = new System.Drawing.Size(120, 16);
            this.cb_auto_restart_system.TabIndex = 20;
            this.cb_auto_restart_system.UseVisualStyleBackColor = true;
            this.cb_auto_restart_system.CheckedChanged += new System.EventHandler(this.cb_check_service_state_CheckedChanged);
            this.cb_check_service_state.AutoSize = true;
            this.cb_check_service_state.Location = new System.Drawing.Point(36, 43);
            this.cb_check_service_state.Name = "cb_check_service_state";
            this.cb_check_service_state.Size = new System.Drawing.Size(120, 16);
            this.cb_check_service_state.TabIndex = 20;
            this.cb_check_service_state.UseVisualStyleBackColor = true;
            this.cb_check_service_state.CheckedChanged += new System.EventHandler(this.cb_check_service_state_CheckedChanged);
            this.tabPage1.Controls.Add(this.tb_leshua_domain2_msg);
            this.tabPage1.Controls.Add(this.tb_leshua_domain_msg);
            this.tabPage1.Controls.Add(this.tb_wechat_domain2_msg);
            this.tabPage1.Controls.Add(this.tb_wechat_domain_msg);
            this.tabPage1.Controls.Add(this.tb_alipay_domain_msg);
            this.tabPage1.Controls.Add(this.btn_domainTest);
            this.tabPage1.Controls.Add(this.label31);
            this.tabPage1.Controls.Add(this.label30);
            this.tabPage1.Controls.Add(this.label33);
            this.tabPage1.Controls.Add(this.label34);
            this.tabPage1.Controls.Add(this.label32);
            this.tabPage1.Controls.Add(this.label26);
            this.tabPage1.Controls.Add(this.tb_leshua_domain2_ip);
            this.tabPage1.Controls.Add(this.tb_leshua_domain_ip);
            this.tabPage1.Controls.Add(this.tb_wechat_domain2_ip);
            this.tabPage1.Controls.Add(this.tb_wechat_domain_ip);
            this.tabPage1.Controls.Add(this.tb_alipay_domain_ip);
            this.tabPage1.Controls.Add(this.tb_leshua_domain2);
            this.tabPage1.Controls.Add(this.label29);
            this.tabPage1.Controls.Add(this.tb_leshua_domain);
            this.tabPage1.Controls.Add(this.label25);
            this.tabPage1.Controls.Add(this.tb_wechat_domain2);
            this.tabPage1.Controls.Add(this.label23);
            this.tabPage1.Controls.Add(this.label28);
            this.tabPage1.Controls.Add(this.tb_wechat_domain);
            this.tabPage1.Controls.Add(this.label24);
            this.tabPage1.Controls.Add(this.label21);
            this.tabPage1.Controls.Add(this.label22);
            this.tabPage1.Controls.Add(this.tb_alipay_domain);
            this.tabPage1.Controls.Add(this.label20);
            this.tabPage1.Controls.Add(this.label19);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.btn_domain_enter);
            this.tabPage1.Location = new System.Drawing.Point(4, 39);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(1014, 626);
            this.tabPage1.TabIndex = 9;
            this.tabPage1.Text = "基础设置";
            this.tabPage1.UseVisualStyleBackColor = true;
            this.tb_leshua_domain2_msg.AutoSize = true;
            this.tb_leshua_domain2_msg.Location = new System.Drawing.Point(669, 252);
            this.tb_leshua_domain2_msg.Name = "tb_leshua_domain2_msg";
            this.tb_leshua_domain2_msg.Size = new System.Drawing.Size(161, 12);
            this.tb_leshua_domain2_msg.TabIndex = 47;
            this.tb_leshua_domain2_msg.Text = "域名不能访问";
            this.tb_leshua_domain2_msg.Visible = false;
            this.tb_leshua_domain_msg.AutoSize = true;
            this.tb_leshua_domain_msg.Location = new System.Drawing.Point(669, 215);
            this.tb_leshua_domain_msg.Name = "tb_leshua_domain_msg";
            this.tb_leshua_domain_msg.Size = new System.Drawing.Size(161, 12);
            this.tb_leshua_domain_msg.TabIndex = 47;
            this.tb_leshua_domain_msg.Text = "域名不能访问";
            this.tb_leshua_domain_msg.Visible = false;
            this.tb_wechat_domain2_msg.AutoSize = true;
            this.tb_wechat_domain2_msg.Location = new System.Drawing.Point(670, 177);
            this.tb_wechat_domain2_msg.Name = "tb_wechat_domain2_msg";
            this.tb_wechat_domain2_msg.Size = new System.Drawing.Size(161, 12);
            this.tb_wechat_domain2_msg.TabIndex = 47;
            this.tb_wechat_domain2_msg.Text = "域名不能访问";
            this.tb_wechat_domain2_msg.Visible = false;
            this.tb_wechat_domain_msg.AutoSize = true;
            this.tb_wechat_domain_msg.Location = new System.Drawing.Point(670, 141);
            this.tb_wechat_domain_msg.Name = "tb_wechat_domain_msg";
            this.tb_wechat_domain_msg.Size = new System.Drawing.Size(161, 12);
            this.tb_wechat_domain_msg.TabIndex = 47;
            this.tb_wechat_domain_msg.Text = "域名不能访问";
            this.tb_wechat_domain_msg.Visible = false;
            this.tb_alipay_domain_msg.AutoSize = true;
            this.tb_alipay_domain_msg.Location = new System.Drawing.Point(670, 100);
            this.tb_alipay_domain_msg.Name = "tb_alipay_domain_msg";
            this.tb_alipay_domain_msg.Size = new System.Drawing.Size(161, 12);
            this.tb_alipay_domain_msg.TabIndex = 47;
            this.tb_alipay_domain_msg.Text = "域名不能访问";
            this.tb_alipay_domain_msg.Visible = false;
            this.btn_domainTest.Location = new System.Drawing.Point(495, 63);
            this.btn_domainTest.Name = "btn_domainTest";
            this.btn_domainTest.Size = new System.Drawing.Size(168, 23);
            this.btn_domainTest.TabIndex = 46;
            this.btn_domainTest.Text = "测试域名(多个域名请用换行分割)";
            this.btn_domainTest.UseVisualStyleBackColor = true;
            this.btn_domainTest.Click += new System.EventHandler(this.btn_domainTest_Click);
            this.label31.AutoSize = true;
            this.label31.Font = new System.Drawing.Font("宋体", 12f);
            this.label31.Location = new System.Drawing.Point(77, 64);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(360, 16);
            this.label31.TabIndex = 39;
            this.label30.AutoSize = true;
            this.label30.Font = new System.Drawing.Font("宋体", 12f);
            this.label30.Location = new System.Drawing.Point(77, 30);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(896, 16);
            this.label30.TabIndex = 39;
            this.label30.Text = "虎皮后台模拟器密码：虎皮在线模拟器查询密码";
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(167, 447);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(437, 12);
            this.label33.TabIndex = 39;
            this.label33.Text = "保存配置={保存至配置文件备用,但不会重启动进程工作模块}\r\n\r\n保存配置并重启动={不但会保存配置至备用神域名配置文件,并且会重启动进程工作模块，建议修改配置时使用此按钮保存}";
            this.label34.Location = new System.Drawing.Point(191, 534);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(629, 36);
            this.label34.TabIndex = 39;
            this.label32.Location = new System.Drawing.Point(191, 483);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(629, 36);
            this.label32.TabIndex = 39;
            this.label32.Text = "保存配置={保存至配置文件备用,但不会重启动进程工作模块}\r\n\r\n保存配置并重启动={不但会保存配置至备用神域名配置文件,并且会重启动进程工作模块，建议修改配置时使用此按钮保存}";
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(167, 290);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(629, 12);
            this.label26.TabIndex = 39;
            this.label26.Text = "1：end会话结束后,如距启动工作远程超过配置时间,会自动重启工作进程,设置0关闭\r\n2：自动保存日志";
            this.tb_leshua_domain2_ip.Location = new System.Drawing.Point(495, 249);
            this.tb_leshua_domain2_ip.Name = "tb_leshua_domain2_ip";
            this.tb_leshua_domain2_ip.Size = new System.Drawing.Size(168, 21);
            this.tb_leshua_domain2_ip.TabIndex = 44;
            this.tb_leshua_domain_ip.Location = new System.Drawing.Point(495, 211);
            this.tb_leshua_domain_ip.Name = "tb_leshua_domain_ip";
            this.tb_leshua_domain_ip.Size = new System.Drawing.Size(168, 21);
            this.tb_leshua_domain_ip.TabIndex = 42;
            this.tb_wechat_domain2_ip.Location = new System.Drawing.Point(495, 174);
            this.tb_wechat_domain2_ip.Name = "tb_wechat_domain2_ip";
            this.tb_wechat_domain2_ip.Size = new System.Drawing.Size(168, 21);
            this.tb_wechat_domain2_ip.TabIndex = 40;
            this.tb_wechat_domain_ip.Location = new System.Drawing.Point(495, 137);
            this.tb_wechat_domain_ip.Name = "tb_wechat_domain_ip";
            this.tb_wechat_domain_ip.Size = new System.Drawing.Size(168, 21);
            this.tb_wechat_domain_ip.TabIndex = 38;
            this.tb_alipay_domain_ip.Location = new System.Drawing.Point(495, 96);
            this.tb_alipay_domain_ip.Name = "tb_alipay_domain_ip";
            this.tb_alipay_domain_ip.Size = new System.Drawing.Size(168, 21);
            this.tb_alipay_domain_ip.TabIndex = 36;
            this.tb_leshua_domain2.Location = new System.Drawing.Point(274, 249);
            this.tb_leshua_domain2.Name = "tb_leshua_domain2";
            this.tb_leshua_domain2.ReadOnly = true;
            this.tb_leshua_domain2.Size = new System.Drawing.Size(168, 21);
            this.tb_leshua_domain2.TabIndex = 43;
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(448, 253);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(41, 12);
            this.label29.TabIndex = 30;
            this.label29.Text = "微信CT";
            this.tb_leshua_domain.Location = new System.Drawing.Point(274, 211);
            this.tb_leshua_domain.Name = "tb_leshua_domain";
            this.tb_leshua_domain.ReadOnly = true;
            this.tb_leshua_domain.Size = new System.Drawing.Size(168, 21);
            this.tb_leshua_domain.TabIndex = 41;
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(448, 215);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(41, 12);
            this.label25.TabIndex = 30;
            this.label25.Text = "微信CT";
            this.tb_wechat_domain2.Location = new System.Drawing.Point(274, 174);
            this.tb_wechat_domain2.Name = "tb_wechat_domain2";
            this.tb_wechat_domain2.ReadOnly = true;
            this.tb_wechat_domain2.Size = new System.Drawing.Size(168, 21);
            this.tb_wechat_domain2.TabIndex = 39;
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(448, 178);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(41, 12);
            this.label23.TabIndex = 29;
            this.label23.Text = "微信CT";
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(149, 253);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(119, 12);
            this.label28.TabIndex = 27;
            this.label28.Text = "亿和支付宝运通配";
            this.tb_wechat_domain.Location = new System.Drawing.Point(274, 137);
            this.tb_wechat_domain.Name = "tb_wechat_domain";
            this.tb_wechat_domain.ReadOnly = true;
            this.tb_wechat_domain.Size = new System.Drawing.Size(168, 21);
            this.tb_wechat_domain.TabIndex = 37;
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(173, 215);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(95, 12);
            this.label24.TabIndex = 27;
            this.label24.Text = "手机远程服务二";
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(448, 141);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(41, 12);
            this.label21.TabIndex = 26;
            this.label21.Text = "微信CT";
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(167, 178);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(101, 12);
            this.label22.TabIndex = 25;
            this.label22.Text = "JDBC数据库密码";
            this.tb_alipay_domain.Location = new System.Drawing.Point(274, 96);
            this.tb_alipay_domain.Name = "tb_alipay_domain";
            this.tb_alipay_domain.ReadOnly = true;
            this.tb_alipay_domain.Size = new System.Drawing.Size(168, 21);
            this.tb_alipay_domain.TabIndex = 35;
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(191, 141);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(77, 12);
            this.label20.TabIndex = 24;
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(448, 100);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(41, 12);
            this.label19.TabIndex = 23;
            this.label19.Text = "微信CT";
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(179, 101);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(89, 12);
            this.label4.TabIndex = 28;
            this.label4.Text = "JDBC数据库端口";
            this.btn_domain_enter.Location = new System.Drawing.Point(418, 334);
            this.btn_domain_enter.Name = "btn_domain_enter";
            this.btn_domain_enter.Size = new System.Drawing.Size(111, 46);
            this.btn_domain_enter.TabIndex = 45;
            this.btn_domain_enter.Text = "保存配置并重启动";
            this.btn_domain_enter.UseVisualStyleBackColor = true;
            this.btn_domain_enter.Click += new System.EventHandler(this.btn_domain_enter_Click);
            this.tab_package.Controls.Add(this.uPackageController1);
            this.tab_package.Location = new System.Drawing.Point(4, 39);
            this.tab_package.Name = "tab_package";
            this.tab_package.Padding = new System.Windows.Forms.Padding(3);
            this.tab_package.Size = new System.Drawing.Size(1014, 626);
            this.tab_package.TabIndex = 10;
            this.tab_package.UseVisualStyleBackColor = true;
            this.uPackageController1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uPackageController1.Location = new System.Drawing.Point(3, 3);
            this.uPackageController1.Name = "uPackageController1";
            this.uPackageController1.Size = new System.Drawing.Size(1008, 620);
            this.uPackageController1.TabIndex = 0;
            this.tabPage2.Controls.Add(this.uDataBaseBak1);
            this.tabPage2.Location = new System.Drawing.Point(4, 39);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(1014, 626);
            this.tabPage2.TabIndex = 11;
            this.tabPage2.UseVisualStyleBackColor = true;
            #region 成员：uDataBaseBak1 设置
            // uDataBaseBak1
            this.uDataBaseBak1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uDataBaseBak1.Location = new System.Drawing.Point(3, 3);
            this.uDataBaseBak1.Name = "uDataBaseBak1";
            this.uDataBaseBak1.Size = new System.Drawing.Size(1008, 620);
            this.uDataBaseBak1.TabIndex = 0;
            #endregion
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(36, 251);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(756, 16);
            this.checkBox1.TabIndex = 20;
            this.checkBox1.Text = "自动同步虎皮的工作网址（同步老虎分类网｛sync.example｝上在线提供的域名到附件设置备用网，定时间域名有可能失效）";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.tabPage3.Location = new System.Drawing.Point(4, 39);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(1014, 626);
            this.tabPage3.TabIndex = 12;
            this.tabPage3.Text = "上下分附件设置";
            this.tabPage3.UseVisualStyleBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BtnCloseVisible = true;
            this.BtnHelpVisible = true;
            this.BtnMinVisible = true;
            this.ClientSize = new System.Drawing.Size(1024, 700);
            this.Controls.Add(this.tabControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSvrSetting";
            this.TsbVisible = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmSvrSetting_FormClosed);
            this.Load += new System.EventHandler(this.FrmSvrSetting_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FrmSvrSetting_KeyUp);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.tab_baseSetting.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_internet_port)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_middlewarePort)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_DatabasePort)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tab_maddlewareRegeditSetting.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.tab_otherRegeditSetting.ResumeLayout(false);
            this.tab_daysumBak.ResumeLayout(false);
            this.tab_otherSetting.ResumeLayout(false);
            this.tab_otherSetting.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_netwok_speed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_checkrunState_time)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_auto_restart_system_time)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_check_service_time)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_check_service_number)).EndInit();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tab_package.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
