/*
 * Lets the user edit and save the Alipay authorization settings held in the shared
 * AlipayHelper._AlipayHelper._AlipayInfo object. The constructor fills the controls from that
 * object, and the branch checkbox handler keeps the dependent branch controls in step with it. The
 * confirm handler reads the main and branch middleware addresses from system options and checks
 * them against the displayed ones. It then requests an auth token for the entered PID and writes
 * everything back through SaveAlipaySetting. Each doubtful step asks the user whether to continue
 * instead of failing outright.
 */
#region

using System;
using OpenToolInfo = Tiger.MiddleWare.Models.OpenToolInfo;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.Global;

#endregion

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    public class UBaseSet : UserControl
    {
        public EventHandler NextAction;

        /// <summary>
        /// Controls are only filled when a main middleware address is already stored; otherwise the
        /// designer defaults stay, including the placeholder address text.
        /// </summary>
        public UBaseSet()
        {
            InitializeComponent();

            try
            {
                if (!string.IsNullOrEmpty(AlipayHelper._AlipayHelper._AlipayInfo.MiddleWareUrl))
                {
                    tb_PID.Text = AlipayHelper._AlipayHelper._AlipayInfo.AlipayPID;
                    // Setting Checked raises CheckedChanged only when the value changes, so
                    // cb_OpenBranch_CheckedChanged enables cb_isEditBranch only when this value is
                    // true.
                    cb_OpenBranch.Checked = AlipayHelper._AlipayHelper._AlipayInfo.IsOpenBranch;
                    if (!string.IsNullOrEmpty(AlipayHelper._AlipayHelper._AlipayInfo.MiddleWareUrl))
                        tb_MiddleWareUrl.Text = AlipayHelper._AlipayHelper._AlipayInfo.MiddleWareUrl;
                    if (!string.IsNullOrEmpty(AlipayHelper._AlipayHelper._AlipayInfo.BranchMiddleWareUrl))
                        tb_BranchMidderWareUrl.Text = AlipayHelper._AlipayHelper._AlipayInfo.BranchMiddleWareUrl;
                    cb_isEditBranch.Checked = AlipayHelper._AlipayHelper._AlipayInfo.IsUserMainBranch;
                    cb_OpenBranch.Checked = AlipayHelper._AlipayHelper._AlipayInfo.IsOpenBranch;
                    btn_selectBranch.Enabled = AlipayHelper._AlipayHelper._AlipayInfo.IsOpenBranch;
                }
            }
            catch (Exception exception)
            {
                // Concatenating the exception shows its full ToString text, not just the message
                // as the confirm handler does.
                MessageBox.Show("请求授权时出错" + exception);
            }
        } //构造函数

        private void btn_selectBranch_Click(object sender, EventArgs e)
        {
            if (cb_OpenBranch.Checked)
            {
                FrmBranchDownData frm = new FrmBranchDownData(OpenToolInfo.OpenToolType.Alipay);
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.ShowDialog();
            }
        }

        private void btn_enter_Click(object sender, EventArgs e)
        {
            try
            {
                string url = "";
                // Both options default to an empty string when unset, and the empty checks below
                // stop the save on the main address and, in branch mode, on the branch address.
                string middlewareurl = GlobalHelper._Global.GetSysOptionValue(CommonData.Configs.GeneralStorage.MiddlewareUri, "");
                string branchurl = GlobalHelper._Global.GetSysOptionValue("<branch-middleware-url-option>", "");

                if (string.IsNullOrEmpty(middlewareurl))
                {
                    MessageBox.Show("总店必须填写支付宝总店中间件地址");
                    return;
                }

                // The displayed address is the one loaded in the constructor, and the box is
                // disabled so the user cannot edit it. When nothing was loaded, the placeholder
                // text is not contained in the option value, so the user is asked whether to save
                // anyway.
                if (!middlewareurl.Contains(tb_MiddleWareUrl.Text))
                {
                    if (MessageBox.Show("运行中间件地址和总店中间件地址不符，中间件地址为" + middlewareurl + "是否依然保存此授权信息？", "保存授权", MessageBoxButtons.YesNo) ==
                        DialogResult.No)
                        return;
                }

                if (cb_OpenBranch.Checked)
                {
                    if (string.IsNullOrEmpty(branchurl))
                    {
                        MessageBox.Show("支付宝分店必须填写支付宝分店中间件地址");
                        return;
                    }

                    if (!branchurl.Contains(tb_BranchMidderWareUrl.Text))
                    {
                        if (MessageBox.Show("运行中间件地址和分店中间件地址不符，分店中间件地址为" + branchurl + "是否依然保存此授权信息？", "保存授权", MessageBoxButtons.YesNo) ==
                            DialogResult.No)
                            return;
                    }
                }

                // Only the branch address has the token stripped. When branch mode is off and the
                // option is empty, BranchMiddleWareUrl ends up holding just the suffix.
                branchurl = branchurl.Replace("<branch-url-token>", "");
                // These fields and IsEdit are written into the shared object before the auth
                // request, so they stay changed even if a later prompt returns early.
                AlipayHelper._AlipayHelper._AlipayInfo.AlipayAccount = "";
                AlipayHelper._AlipayHelper._AlipayInfo.BranchMiddleWareUrl = branchurl + "<url-suffix>";
                AlipayHelper._AlipayHelper._AlipayInfo.MiddleWareUrl = middlewareurl + "<url-suffix>";
                AlipayHelper._AlipayHelper._AlipayInfo.IsOpenBranch = cb_OpenBranch.Checked;
                AlipayHelper._AlipayHelper._AlipayInfo.IsUserMainBranch = cb_isEditBranch.Checked;
                AlipayHelper._AlipayHelper._AlipayInfo.IsMiniMch = false;

                AlipayHelper._AlipayHelper.IsEdit = true;

                W82NewRetMsg d = GlobalHelper._Global.TigerDataHelper.GetAlipayAuth(tb_PID.Text.Trim(), GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                // A failed state or a warning in the message both need explicit consent; a success
                // with an empty RetValue is asked about separately below.
                if (d.State == false || d.Message.Contains("<auth-warning>"))
                {
                    if (MessageBox.Show("授权验证未通过：" + d.Message + "，继续保存授权吗？", "继续保存", MessageBoxButtons.YesNo) !=
                        DialogResult.Yes)
                        return;
                }

                if (d.State == true && string.IsNullOrEmpty(d.RetValue))
                {
                    if (MessageBox.Show("未获取到授权信息，继续保存授权吗？", "继续保存", MessageBoxButtons.YesNo) !=
                        DialogResult.Yes)
                        return;
                }

                AlipayHelper._AlipayHelper._AlipayInfo.AlipayPID = tb_PID.Text.Trim();
                // When the user chose to continue, the token is stored even if it is empty or came
                // from a failed request.
                AlipayHelper._AlipayHelper._AlipayInfo.Token = d.RetValue;

                // On failure SaveAlipaySetting leaves its message in url, which the else branch
                // displays.
                if (AlipayHelper._AlipayHelper.SaveAlipaySetting(ref url)) //保存支付宝授权信息
                {
                    MessageBox.Show("支付宝授权设置信息修改成功！");
                    // Closing with OK tells the host form that the settings changed.
                    this.FindForm().DialogResult = DialogResult.OK; //将返回值改为OK
                }
                else
                    MessageBox.Show(url);
            }
            catch (Exception exception)
            {
                MessageBox.Show("修改支付宝授权设置出错" + exception.Message);
            }
        }

        /// <summary>
        /// Turning branch mode off also clears cb_isEditBranch, so the main-branch flag cannot be
        /// saved as true while branch mode is off.
        /// </summary>
        private void cb_OpenBranch_CheckedChanged(object sender, EventArgs e)
        {
            cb_isEditBranch.Enabled = cb_OpenBranch.Checked;
            if (!cb_OpenBranch.Checked)
            {
                cb_isEditBranch.Checked = false;
            }
            btn_selectBranch.Enabled = cb_OpenBranch.Checked;
        }

        /// <summary>
        /// The auth page opens only after FrmAuthConfirm returns OK.
        /// </summary>
        private void btn_GetAuth_Click(object sender, EventArgs e)
        {
            if (new FrmAuthConfirm().ShowDialog() == DialogResult.OK)
            {
                //进行请求授权跳转页面
                new FrmAuth().ShowDialog();
            }
        }

        #region 组建放置

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            btn_GetAuth = new System.Windows.Forms.Button();
            btn_enter = new System.Windows.Forms.Button();
            groupBox1 = new System.Windows.Forms.GroupBox();
            label23 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            cb_isEditBranch = new System.Windows.Forms.CheckBox();
            btn_selectBranch = new System.Windows.Forms.Button();
            cb_OpenBranch = new System.Windows.Forms.CheckBox();
            label9 = new System.Windows.Forms.Label();
            label18 = new System.Windows.Forms.Label();
            tb_PID = new System.Windows.Forms.MaskedTextBox();
            label4 = new System.Windows.Forms.Label();
            label11 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            tb_MiddleWareUrl = new System.Windows.Forms.MaskedTextBox();
            label1 = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            tb_BranchMidderWareUrl = new System.Windows.Forms.MaskedTextBox();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // btn_GetAuth
            // 
            btn_GetAuth.ForeColor = System.Drawing.Color.Black;
            btn_GetAuth.Location = new System.Drawing.Point(114, 212);
            btn_GetAuth.Name = "btn_GetAuth";
            btn_GetAuth.Size = new System.Drawing.Size(252, 23);
            btn_GetAuth.TabIndex = 54;
            btn_GetAuth.Text = "请求授权";
            btn_GetAuth.UseVisualStyleBackColor = true;
            btn_GetAuth.Click += new System.EventHandler(btn_GetAuth_Click);
            // 
            // btn_enter
            // 
            btn_enter.ForeColor = System.Drawing.Color.Black;
            btn_enter.Location = new System.Drawing.Point(248, 330);
            btn_enter.Name = "btn_enter";
            btn_enter.Size = new System.Drawing.Size(117, 41);
            btn_enter.TabIndex = 45;
            btn_enter.Text = "确认";
            btn_enter.UseVisualStyleBackColor = true;
            btn_enter.Click += new System.EventHandler(btn_enter_Click);
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(label8);
            groupBox1.Controls.Add(tb_BranchMidderWareUrl);
            groupBox1.Controls.Add(label23);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(cb_isEditBranch);
            groupBox1.Controls.Add(btn_selectBranch);
            groupBox1.Controls.Add(cb_OpenBranch);
            groupBox1.Controls.Add(label9);
            groupBox1.ForeColor = System.Drawing.Color.Black;
            groupBox1.Location = new System.Drawing.Point(5, 52);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(911, 154);
            groupBox1.TabIndex = 52;
            groupBox1.TabStop = false;
            groupBox1.Text = "授权";
            // 
            // label23
            // 
            label23.ForeColor = System.Drawing.Color.Black;
            label23.Location = new System.Drawing.Point(260, 118);
            label23.Name = "label23";
            label23.Size = new System.Drawing.Size(210, 17);
            label23.TabIndex = 39;
            label23.Text = "点击选择分店按钮选择分店，或者通过下载、解析授权口令的方式选择服务器。";
            // 
            // label2
            // 
            label2.ForeColor = System.Drawing.Color.Black;
            label2.Location = new System.Drawing.Point(369, 51);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(210, 17);
            label2.TabIndex = 34;
            label2.Text = "(目前对此项设置没有做限制)";
            // 
            // cb_isEditBranch
            // 
            cb_isEditBranch.AutoSize = true;
            cb_isEditBranch.Enabled = false;
            cb_isEditBranch.ForeColor = System.Drawing.Color.Black;
            cb_isEditBranch.Location = new System.Drawing.Point(109, 50);
            cb_isEditBranch.Name = "cb_isEditBranch";
            cb_isEditBranch.Size = new System.Drawing.Size(264, 16);
            cb_isEditBranch.TabIndex = 26;
            cb_isEditBranch.Text = "本店是总店，其它分店支付宝授权信息也会修改";
            cb_isEditBranch.UseVisualStyleBackColor = true;
            // 
            // btn_selectBranch
            // 
            btn_selectBranch.Enabled = false;
            btn_selectBranch.ForeColor = System.Drawing.Color.Black;
            btn_selectBranch.Location = new System.Drawing.Point(110, 113);
            btn_selectBranch.Name = "btn_selectBranch";
            btn_selectBranch.Size = new System.Drawing.Size(144, 23);
            btn_selectBranch.TabIndex = 38;
            btn_selectBranch.Text = "选择分店";
            btn_selectBranch.UseVisualStyleBackColor = true;
            btn_selectBranch.Click += new System.EventHandler(btn_selectBranch_Click);
            // 
            // cb_OpenBranch
            // 
            cb_OpenBranch.AutoSize = true;
            cb_OpenBranch.ForeColor = System.Drawing.Color.Black;
            cb_OpenBranch.Location = new System.Drawing.Point(110, 26);
            cb_OpenBranch.Name = "cb_OpenBranch";
            cb_OpenBranch.Size = new System.Drawing.Size(264, 16);
            cb_OpenBranch.TabIndex = 2;
            cb_OpenBranch.Text = "开启分店管理模式(总店选择，分店不选择)";
            cb_OpenBranch.UseVisualStyleBackColor = true;
            cb_OpenBranch.CheckedChanged += new System.EventHandler(cb_OpenBranch_CheckedChanged);
            // 
            // label9
            // 
            label9.ForeColor = System.Drawing.Color.Black;
            label9.Location = new System.Drawing.Point(372, 27);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(210, 17);
            label9.TabIndex = 12;
            label9.Text = "(开启后，下面信息会无效)";
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Font = new System.Drawing.Font("宋体", 11F);
            label18.ForeColor = System.Drawing.Color.Black;
            label18.Location = new System.Drawing.Point(371, 339);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(525, 15);
            label18.TabIndex = 51;
            label18.Text = "注意：支付宝PID必须和中间件上绑定的支付宝PID一致，否则支付宝交易会失败。";
            // 
            // tb_PID
            // 
            tb_PID.ForeColor = System.Drawing.Color.Black;
            tb_PID.Location = new System.Drawing.Point(114, 275);
            tb_PID.Name = "tb_PID";
            tb_PID.Size = new System.Drawing.Size(253, 21);
            tb_PID.TabIndex = 47;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.ForeColor = System.Drawing.Color.Black;
            label4.Location = new System.Drawing.Point(3, 278);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(107, 12);
            label4.TabIndex = 41;
            label4.Text = "支付宝账号PID：";
            // 
            // label11
            // 
            label11.ForeColor = System.Drawing.Color.Black;
            label11.Location = new System.Drawing.Point(112, 242);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(411, 20);
            label11.TabIndex = 56;
            label11.Text = "(如果分店或者总店有多个帐号，则需先联系盛云进行互联网账号切换)";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.ForeColor = System.Drawing.Color.Black;
            label5.Location = new System.Drawing.Point(374, 279);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(557, 12);
            label5.TabIndex = 42;
            label5.Text = "点击自助授权之后，会跳转到支付宝授权页面，请按步骤输入支付宝账户密码。";
            // 
            // tb_MiddleWareUrl
            // 
            tb_MiddleWareUrl.Enabled = false;
            tb_MiddleWareUrl.Location = new System.Drawing.Point(114, 14);
            tb_MiddleWareUrl.Name = "tb_MiddleWareUrl";
            tb_MiddleWareUrl.Size = new System.Drawing.Size(196, 21);
            tb_MiddleWareUrl.TabIndex = 91;
            tb_MiddleWareUrl.Text = "服务器IP:管理端口";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(44, 17);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(65, 12);
            label1.TabIndex = 89;
            label1.Text = "总店地址：";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.ForeColor = System.Drawing.Color.Black;
            label7.Location = new System.Drawing.Point(316, 17);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(383, 12);
            label7.TabIndex = 90;
            label7.Text = "(联网支付有效)";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.ForeColor = System.Drawing.Color.Black;
            label3.Location = new System.Drawing.Point(309, 77);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(407, 12);
            label3.TabIndex = 91;
            label3.Text = "(填写完毕分店功能之后，当前分店的支付宝自助授权会失效)";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(14, 77);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(89, 12);
            label8.TabIndex = 89;
            label8.Text = "本店分店地址：";
            // 
            // tb_BranchMidderWareUrl
            // 
            tb_BranchMidderWareUrl.Enabled = false;
            tb_BranchMidderWareUrl.Location = new System.Drawing.Point(109, 74);
            tb_BranchMidderWareUrl.Name = "tb_BranchMidderWareUrl";
            tb_BranchMidderWareUrl.Size = new System.Drawing.Size(194, 21);
            tb_BranchMidderWareUrl.TabIndex = 90;
            tb_BranchMidderWareUrl.Text = "服务器IP:管理端口";
            // 
            // UBaseSet
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            Controls.Add(tb_MiddleWareUrl);
            Controls.Add(label1);
            Controls.Add(label7);
            Controls.Add(label11);
            Controls.Add(btn_GetAuth);
            Controls.Add(groupBox1);
            Controls.Add(label18);
            Controls.Add(tb_PID);
            Controls.Add(label4);
            Controls.Add(label5);
            Controls.Add(btn_enter);
            Name = "UBaseSet";
            Size = new System.Drawing.Size(981, 581);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// InitializeComponent does not assign this, so the null check in Dispose guards the call.
        /// </summary>
        private IContainer components;
        private Button btn_GetAuth;
        private Button btn_enter;
        private GroupBox groupBox1;
        private Label label23;
        private Label label2;
        private CheckBox cb_isEditBranch;
        private Button btn_selectBranch;
        private CheckBox cb_OpenBranch;
        private Label label9;
        private Label label18;
        private MaskedTextBox tb_PID;
        private Label label4;
        private Label label11;
        private Label label5;
        private MaskedTextBox tb_MiddleWareUrl;
        private Label label1;
        private Label label7;
        private Label label3;
        private Label label8;
        private MaskedTextBox tb_BranchMidderWareUrl;


        #endregion
    }
}
