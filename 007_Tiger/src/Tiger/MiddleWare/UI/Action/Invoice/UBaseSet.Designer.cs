namespace Tiger.MiddleWare.UI.Action.Invoice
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

        private void InitializeComponent()
        {
            this.btn_enter = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.dg_mchs = new System.Windows.Forms.DataGridView();
            this.label1 = new System.Windows.Forms.Label();
            this.tb_head_no = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tb_head_name = new System.Windows.Forms.TextBox();
            this.cmb_branch_type = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cmb_invoice_type = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tb_org_code = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tb_cert_path = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tb_cert_pwd = new System.Windows.Forms.TextBox();
            this.btn_select_cert = new System.Windows.Forms.Button();
            this.btn_add = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tb_appid = new System.Windows.Forms.TextBox();
            this.user_branch = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.head_no = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.head_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.invoice_type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.org_code = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.appid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cert_path = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cert_pwd = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dg_mchs)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_enter
            // 
            this.btn_enter.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_enter.Location = new System.Drawing.Point(344, 573);
            this.btn_enter.Name = "btn_enter";
            this.btn_enter.Size = new System.Drawing.Size(118, 40);
            this.btn_enter.TabIndex = 137;
            this.btn_enter.Text = "保存";
            this.btn_enter.UseVisualStyleBackColor = true;
            this.btn_enter.Click += new System.EventHandler(this.btn_enter_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(870, 291);
            this.groupBox1.TabIndex = 138;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "商户列表";
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.label10);
            this.panel1.Controls.Add(this.dg_mchs);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 17);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(864, 271);
            this.panel1.TabIndex = 0;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.Location = new System.Drawing.Point(3, 246);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(365, 12);
            this.label10.TabIndex = 113;
            this.label10.Text = "提示：单击行可编辑商户信息，双击行可删除商户信息";
            // 
            // dg_mchs
            // 
            this.dg_mchs.AllowUserToAddRows = false;
            this.dg_mchs.BackgroundColor = System.Drawing.Color.White;
            this.dg_mchs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dg_mchs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.user_branch,
            this.head_no,
            this.head_name,
            this.invoice_type,
            this.org_code,
            this.appid,
            this.cert_path,
            this.cert_pwd});
            this.dg_mchs.Dock = System.Windows.Forms.DockStyle.Top;
            this.dg_mchs.GridColor = System.Drawing.SystemColors.Control;
            this.dg_mchs.Location = new System.Drawing.Point(0, 0);
            this.dg_mchs.Name = "dg_mchs";
            this.dg_mchs.RowTemplate.Height = 23;
            this.dg_mchs.Size = new System.Drawing.Size(864, 243);
            this.dg_mchs.TabIndex = 112;
            this.dg_mchs.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dg_mchs_CellMouseClick);
            this.dg_mchs.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dg_mchs_CellMouseDoubleClick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(61, 121);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 139;
            this.label1.Text = "抬头税号";
            // 
            // tb_head_no
            // 
            this.tb_head_no.Location = new System.Drawing.Point(144, 117);
            this.tb_head_no.Name = "tb_head_no";
            this.tb_head_no.Size = new System.Drawing.Size(253, 21);
            this.tb_head_no.TabIndex = 140;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(49, 156);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 12);
            this.label2.TabIndex = 139;
            this.label2.Text = "发票抬头名称：";
            // 
            // tb_head_name
            // 
            this.tb_head_name.Location = new System.Drawing.Point(144, 152);
            this.tb_head_name.Name = "tb_head_name";
            this.tb_head_name.Size = new System.Drawing.Size(253, 21);
            this.tb_head_name.TabIndex = 140;
            // 
            // cmb_branch_type
            // 
            this.cmb_branch_type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_branch_type.FormattingEnabled = true;
            this.cmb_branch_type.Location = new System.Drawing.Point(144, 20);
            this.cmb_branch_type.Name = "cmb_branch_type";
            this.cmb_branch_type.Size = new System.Drawing.Size(253, 20);
            this.cmb_branch_type.TabIndex = 143;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(49, 23);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(89, 12);
            this.label11.TabIndex = 142;
            this.label11.Text = "开票门店：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(417, 23);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(89, 12);
            this.label4.TabIndex = 142;
            this.label4.Text = "发票类型：";
            // 
            // cmb_invoice_type
            // 
            this.cmb_invoice_type.DisplayMember = "name";
            this.cmb_invoice_type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_invoice_type.FormattingEnabled = true;
            this.cmb_invoice_type.Items.AddRange(new object[] {
            "数电票"});
            this.cmb_invoice_type.Location = new System.Drawing.Point(512, 20);
            this.cmb_invoice_type.Name = "cmb_invoice_type";
            this.cmb_invoice_type.Size = new System.Drawing.Size(253, 20);
            this.cmb_invoice_type.TabIndex = 143;
            this.cmb_invoice_type.ValueMember = "key";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(61, 55);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(77, 12);
            this.label3.TabIndex = 139;
            this.label3.Text = "组织代码：";
            // 
            // tb_org_code
            // 
            this.tb_org_code.Location = new System.Drawing.Point(144, 51);
            this.tb_org_code.Name = "tb_org_code";
            this.tb_org_code.Size = new System.Drawing.Size(253, 21);
            this.tb_org_code.TabIndex = 140;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(85, 86);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 139;
            this.label5.Text = "证书路径：";
            // 
            // tb_cert_path
            // 
            this.tb_cert_path.Location = new System.Drawing.Point(144, 83);
            this.tb_cert_path.Name = "tb_cert_path";
            this.tb_cert_path.ReadOnly = true;
            this.tb_cert_path.Size = new System.Drawing.Size(212, 21);
            this.tb_cert_path.TabIndex = 140;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(453, 85);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 12);
            this.label6.TabIndex = 139;
            this.label6.Text = "证书密码：";
            // 
            // tb_cert_pwd
            // 
            this.tb_cert_pwd.Location = new System.Drawing.Point(512, 82);
            this.tb_cert_pwd.Name = "tb_cert_pwd";
            this.tb_cert_pwd.Size = new System.Drawing.Size(253, 21);
            this.tb_cert_pwd.TabIndex = 140;
            // 
            // btn_select_cert
            // 
            this.btn_select_cert.Location = new System.Drawing.Point(355, 82);
            this.btn_select_cert.Name = "btn_select_cert";
            this.btn_select_cert.Size = new System.Drawing.Size(42, 23);
            this.btn_select_cert.TabIndex = 144;
            this.btn_select_cert.Text = "...";
            this.btn_select_cert.UseVisualStyleBackColor = true;
            this.btn_select_cert.Click += new System.EventHandler(this.button1_Click);
            // 
            // btn_add
            // 
            this.btn_add.Location = new System.Drawing.Point(325, 179);
            this.btn_add.Name = "btn_add";
            this.btn_add.Size = new System.Drawing.Size(123, 25);
            this.btn_add.TabIndex = 145;
            this.btn_add.Text = "添加";
            this.btn_add.UseVisualStyleBackColor = true;
            this.btn_add.Click += new System.EventHandler(this.btn_add_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cmb_branch_type);
            this.groupBox2.Controls.Add(this.btn_add);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.btn_select_cert);
            this.groupBox2.Controls.Add(this.tb_head_no);
            this.groupBox2.Controls.Add(this.cmb_invoice_type);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.tb_org_code);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.tb_head_name);
            this.groupBox2.Controls.Add(this.tb_appid);
            this.groupBox2.Controls.Add(this.tb_cert_pwd);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.tb_cert_path);
            this.groupBox2.Location = new System.Drawing.Point(19, 309);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(845, 225);
            this.groupBox2.TabIndex = 146;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "商户配置";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(423, 54);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(83, 12);
            this.label7.TabIndex = 139;
            this.label7.Text = "应用ID：";
            // 
            // tb_appid
            // 
            this.tb_appid.Location = new System.Drawing.Point(512, 51);
            this.tb_appid.Name = "tb_appid";
            this.tb_appid.Size = new System.Drawing.Size(253, 21);
            this.tb_appid.TabIndex = 140;
            // 
            // user_branch
            // 
            this.user_branch.DataPropertyName = "branch_no";
            this.user_branch.HeaderText = "门店";
            this.user_branch.Name = "user_branch";
            this.user_branch.ReadOnly = true;
            // 
            // head_no
            // 
            this.head_no.DataPropertyName = "invoice_head_no";
            this.head_no.HeaderText = "抬头税号";
            this.head_no.Name = "head_no";
            this.head_no.ReadOnly = true;
            this.head_no.Width = 150;
            // 
            // head_name
            // 
            this.head_name.DataPropertyName = "invoice_head_name";
            this.head_name.HeaderText = "抬头名称";
            this.head_name.Name = "head_name";
            this.head_name.ReadOnly = true;
            this.head_name.Width = 150;
            // 
            // invoice_type
            // 
            this.invoice_type.DataPropertyName = "invoice_type";
            this.invoice_type.HeaderText = "发票类型";
            this.invoice_type.Name = "invoice_type";
            this.invoice_type.ReadOnly = true;
            // 
            // org_code
            // 
            this.org_code.DataPropertyName = "invoice_org_code";
            this.org_code.HeaderText = "组织代码";
            this.org_code.Name = "org_code";
            this.org_code.ReadOnly = true;
            // 
            // appid
            // 
            this.appid.DataPropertyName = "appid";
            this.appid.HeaderText = "应用ID";
            this.appid.Name = "appid";
            this.appid.ReadOnly = true;
            // 
            // cert_path
            // 
            this.cert_path.DataPropertyName = "cert_file_path";
            this.cert_path.HeaderText = "证书路径";
            this.cert_path.Name = "cert_path";
            this.cert_path.ReadOnly = true;
            this.cert_path.Width = 150;
            // 
            // cert_pwd
            // 
            this.cert_pwd.DataPropertyName = "cert_file_pwd";
            this.cert_pwd.HeaderText = "证书密码";
            this.cert_pwd.Name = "cert_pwd";
            this.cert_pwd.ReadOnly = true;
            // 
            // UBaseSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btn_enter);
            this.Name = "UBaseSet";
            this.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.Size = new System.Drawing.Size(870, 658);
            this.groupBox1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dg_mchs)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btn_enter;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.DataGridView dg_mchs;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tb_head_no;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tb_head_name;
        private System.Windows.Forms.ComboBox cmb_branch_type;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cmb_invoice_type;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tb_org_code;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tb_cert_path;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tb_cert_pwd;
        private System.Windows.Forms.Button btn_select_cert;
        private System.Windows.Forms.Button btn_add;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox tb_appid;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.DataGridViewTextBoxColumn user_branch;
        private System.Windows.Forms.DataGridViewTextBoxColumn head_no;
        private System.Windows.Forms.DataGridViewTextBoxColumn head_name;
        private System.Windows.Forms.DataGridViewTextBoxColumn invoice_type;
        private System.Windows.Forms.DataGridViewTextBoxColumn org_code;
        private System.Windows.Forms.DataGridViewTextBoxColumn appid;
        private System.Windows.Forms.DataGridViewTextBoxColumn cert_path;
        private System.Windows.Forms.DataGridViewTextBoxColumn cert_pwd;
    }
}
