/*
 * Loads the middleware's saved settings into a server settings dialog and tells its caller whether
 * the service settings were changed. OnLoadSetting copies the shared global middleware arguments
 * into the database, port, service-check, restart, logging and TLS controls. It hides or removes
 * payment buttons and tabs according to the product type. Only when ConnectionState is true does
 * it read the local and internet service addresses from the ini settings. It then scans the hosts
 * file for the payment domains shown on the form and fills in their IPs. On close, the isEdit flag
 * decides whether DialogResult becomes OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;
using Tiger.Global;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.Utility;
using Tiger.Utility.Product;

namespace Tiger.MiddleWare.UI
{
    /// <summary>
    /// 服务器设置窗体
    /// </summary>
    public partial class FrmSvrSetting : FrmNewBase
    {
        #region  私有变量

        /// <summary>
        /// Gates the ini-based loading in OnLoadSetting: while it is false, loading shows a
        /// database-connection failure message and skips the yunpay check and the local and
        /// internet address steps.
        /// </summary>
        private bool ConnectionState = false; //连接数据库状态
        /// <summary>
        /// Holds the LinkAddress ini value as it stood when the settings were loaded; it is an
        /// empty string if none was configured.
        /// </summary>
        private string old_address;
        /// <summary>
        /// Lines returned by HostsHelper.GetHosts during loading; each one is searched for every
        /// payment domain to fill the matching IP boxes.
        /// </summary>
        private List<string> HostsLines;
        /// <summary>
        /// Read in FrmSvrSetting_FormClosed; when true, the form closes with DialogResult.OK.
        /// </summary>
        private bool isEdit = false;    //是否在本次中修改了服务配置

        #endregion
        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabPage tab_baseSetting;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown num_DatabasePort;
        private System.Windows.Forms.NumericUpDown num_middlewarePort;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tb_DatabaseServer;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbb_database;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button bt_save;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tab_maddlewareRegeditSetting;
        private Action.UFuncationButton ubtn_wechat;
        private Action.UFuncationButton ubtn_alipay;
        private Action.UFuncationButton ubtn_lqb;
        private Action.UFuncationButton ubtn_bestpay;
        private Action.UFuncationButton ubtn_integralpay;
        private Action.UFuncationButton ubtn_umpay;
        private Action.UFuncationButton ubtn_okpay;
        private Action.UFuncationButton ubtn_nahuasuan;
        private System.Windows.Forms.TabPage tab_otherSetting;
        private System.Windows.Forms.Button btn_other_save;
        private System.Windows.Forms.NumericUpDown num_check_service_time;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown num_check_service_number;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox cb_check_service_state;
        private Action.UFuncationButton ubtn_yunpay;
        private System.Windows.Forms.TabPage tab_otherRegeditSetting;
        private Action.UFuncationButton ubtn_app;
        private Action.UFuncationButton ubtn_supplierquery;
        private Action.UFuncationButton ubtn_wechatscanbuy;
        private Action.UFuncationButton ubtn_mobile;
        private Action.UFuncationButton ubtn_autobuy;
        private Action.UFuncationButton ubtn_alipayscanbuy;
        private System.Windows.Forms.NumericUpDown num_checkrunState_time;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox cb_checkrunState;
        private System.Windows.Forms.CheckBox cb_syncdatetime;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.CheckBox cb_minrun;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txt_local_address;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.NumericUpDown num_internet_port;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txt_internet_address;
        private Action.UFuncationButton ubtn_omc;
        private Action.UFuncationButton ubtn_mobileautobuy;
        private System.Windows.Forms.TabPage tab_daysumBak;
        private Action.DaysumBak.UBaseSet uBaseSet1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox tb_leshua_domain_ip;
        private System.Windows.Forms.TextBox tb_wechat_domain2_ip;
        private System.Windows.Forms.TextBox tb_wechat_domain_ip;
        private System.Windows.Forms.TextBox tb_alipay_domain_ip;
        private System.Windows.Forms.TextBox tb_leshua_domain;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox tb_wechat_domain2;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox tb_wechat_domain;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox tb_alipay_domain;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btn_domain_enter;
        private System.Windows.Forms.GroupBox groupBox4;
        private Action.UFuncationButton ubtn_tigerpay;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox tb_lockPass;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox tb_leshua_domain2_ip;
        private System.Windows.Forms.TextBox tb_leshua_domain2;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label28;
        private Action.UFuncationButton ubtn_prize;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Button btn_domainTest;
        private System.Windows.Forms.Label tb_alipay_domain_msg;
        private System.Windows.Forms.Label tb_leshua_domain2_msg;
        private System.Windows.Forms.Label tb_leshua_domain_msg;
        private System.Windows.Forms.Label tb_wechat_domain2_msg;
        private System.Windows.Forms.Label tb_wechat_domain_msg;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.TabPage tab_package;
        private UPackageController uPackageController1;
        private System.Windows.Forms.TabPage tabPage2;
        private UDataBaseBak uDataBaseBak1;
        private System.Windows.Forms.CheckBox cb_auto_restart_system;
        private System.Windows.Forms.NumericUpDown num_auto_restart_system_time;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.TextBox tb_database_pwd;
        private System.Windows.Forms.TextBox tb_database_uid;
        private System.Windows.Forms.Label label38;
        private Action.PayService.UPayService uPayService1;
        private Action.UFuncationButton ubtn_invoice;
        private System.Windows.Forms.CheckBox cb_paylog;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.CheckBox cb_autoSyncTigerDomain;
        private System.Windows.Forms.CheckBox cb_https_tls;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown num_netwok_speed;
        private System.Windows.Forms.TabPage tabPage3;

        #endregion
        #region 加载配置
        /// <summary>
        /// 加载配置文件
        /// </summary>
        private void OnLoadSetting()
        {
            // One catch covers this whole block, so a bad value shows the exception text and skips
            // every later step in the block. A non-numeric port is one such value, and so is a
            // number outside a NumericUpDown's Minimum/Maximum, which throws on assignment. Hosts
            // loading below sits in its own try and still runs.
            try
            {
                // With no middleware arguments, nothing here is populated and the controls keep
                // their designer values.
                if (GlobalHelper._Global._MiddleWareArgs != null)
                {
                    cbb_database.SelectedValue = GlobalHelper._Global._MiddleWareArgs.Product;
                    // DbHosting may carry the port after a comma: "server,1433" gives server text
                    // "server" and port 1433. Without a comma the whole string becomes the server
                    // and the port control keeps its current value.
                    if (GlobalHelper._Global._MiddleWareArgs.DbHosting.Contains(','))
                    {
                        tb_DatabaseServer.Text = GlobalHelper._Global._MiddleWareArgs.DbHosting.ToString().Split(',')[0];
                        num_DatabasePort.Value = Convert.ToInt32(GlobalHelper._Global._MiddleWareArgs.DbHosting.ToString().Split(',')[1]);
                    }
                    else
                    {
                        tb_DatabaseServer.Text = GlobalHelper._Global._MiddleWareArgs.DbHosting.ToString();
                    }
                    // This value is replaced further down by the port parsed from the LinkAddress
                    // ini value, if that parse succeeds.
                    num_middlewarePort.Value = Convert.ToInt32(GlobalHelper._Global._MiddleWareArgs.SvrPort);
                    cb_check_service_state.Checked = GlobalHelper._Global._MiddleWareArgs.CheckServiceState;
                    num_check_service_number.Value = Convert.ToInt32(GlobalHelper._Global._MiddleWareArgs.CheckServiceNumber);
                    num_check_service_time.Value = Convert.ToInt32(GlobalHelper._Global._MiddleWareArgs.CheckServiceTime);
                    cb_checkrunState.Checked = GlobalHelper._Global._MiddleWareArgs.ServiceCheckStatus;
                    num_checkrunState_time.Value = Convert.ToInt32(GlobalHelper._Global._MiddleWareArgs.ServiceCheckTime);
                    cb_syncdatetime.Checked = GlobalHelper._Global._MiddleWareArgs.SyncDateTime;
                    cb_minrun.Checked = GlobalHelper._Global._MiddleWareArgs.MinRun;
                    cb_autoSyncTigerDomain.Checked = GlobalHelper._Global._MiddleWareArgs.AutoSyncTigerDomain;
                    tb_database_uid.Text = GlobalHelper._Global._MiddleWareArgs.Uid;
                    tb_database_pwd.Text = GlobalHelper._Global._MiddleWareArgs.Pwd;
                    cb_auto_restart_system.Checked = GlobalHelper._Global._MiddleWareArgs.AutoRestart;
                    num_auto_restart_system_time.Value = Convert.ToInt32(GlobalHelper._Global._MiddleWareArgs.RestartTime);
                    cb_paylog.Checked = GlobalHelper._Global._MiddleWareArgs.Enblepaylog;
                    cb_https_tls.Checked = GlobalHelper._Global._MiddleWareArgs.EnableTLS;
                    num_netwok_speed.Value = Convert.ToInt32(GlobalHelper._Global._MiddleWareArgs.NetworkSpeed);
                    #region 判断产品提示

                    // The mywin, mywinnew, shtb and fruit Android/Windows products show the mobile
                    // button; packageFruit and metercopy hide the lqb, bestpay and app buttons.
                    ProductType productType = GlobalHelper._Global._MiddleWareArgs.ProductType;

                    if (productType == ProductType.mywin || productType == ProductType.mywinnew
                        || productType == ProductType.shtbandroid || productType == ProductType.shtbwindows
                        || productType == ProductType.fruitandroid || productType == ProductType.fruitwindows)
                    {
                        ubtn_mobile.Visible = true;
                    }
                    else if (productType == ProductType.packageFruit || productType == ProductType.metercopy)
                    {
                        ubtn_lqb.Visible = false;
                        ubtn_bestpay.Visible = false;
                        ubtn_app.Visible = false;
                    }

                    // This is a separate check, not an else branch, because metercopy already had
                    // buttons hidden above. It ends with lqb, bestpay, app and integralpay hidden
                    // and the daysumBak tab removed.
                    if (GlobalHelper._Global._MiddleWareArgs.ProductType == ProductType.metercopy)
                    {
                        tabControl1.TabPages.Remove(tab_daysumBak);
                        ubtn_integralpay.Visible = false;
                    }
                    #endregion

                    // The lock password is filled in whatever the connection state, before the
                    // ConnectionState check.
                    tb_lockPass.Text = GlobalHelper.GetLockPass();

                    // The failure message does not end loading: only the yunpay and address steps
                    // are skipped, and hosts loading still follows.
                    if (!ConnectionState)
                    {
                        MessageBox.Show("数据库连接失败，请检查数据库配置。");
                    }
                    else
                    {
                        // The yunpay button is hidden when the YunPay ini value is empty or
                        // whitespace.
                        if (string.IsNullOrWhiteSpace(GlobalHelper._Global.GetIni("YunPay", "")))
                        {
                            ubtn_yunpay.Visible = false;
                        }

                        //加载当前服务地址
                        string linkAddress = GlobalHelper._Global.GetIni("LinkAddress", "");
                        string internetAddress = GlobalHelper._Global.GetIni("InternetAddress", "");
                        // Missing addresses only warn and switch to the base settings tab. Parsing
                        // still runs afterwards, and a value that fails to parse leaves its URL
                        // and port controls as they were.
                        if (string.IsNullOrWhiteSpace(linkAddress) || string.IsNullOrWhiteSpace(internetAddress))
                        {
                            MessageBox.Show("服务地址未配置，请先完成基础设置。");
                            tabControl1.SelectedTab = tab_baseSetting;
                        }
                        old_address = linkAddress;
                        // On success the local port overwrites the SvrPort value assigned earlier,
                        // so the ini address wins over the middleware arguments.
                        if (LinkAddressHelper.ParseLinkAddress(linkAddress, out LinkAddrss address))
                        {
                            txt_local_address.Text = address.Url;
                            num_middlewarePort.Value = Convert.ToInt32(address.Port);
                        }
                        // The same out variable is reused; a successful parse of the internet
                        // address fills its own URL and port controls.
                        if (LinkAddressHelper.ParseLinkAddress(internetAddress, out address))
                        {
                            txt_internet_address.Text = address.Url;
                            num_internet_port.Value = Convert.ToInt32(address.Port);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            //加载hosts文件	
            try
            {
                // The domain text boxes must already hold their domain names, because their Text
                // is the search key for each hosts line.
                HostsLines = HostsHelper.GetHosts();
                foreach (var line in HostsLines)
                {
                    // Matching is a plain substring test. A line holding a longer name that
                    // contains the domain also matches, and later matching lines overwrite earlier
                    // ones. An empty domain box matches every line, leaving the first field of the
                    // last line.
                    if (line.Contains(tb_alipay_domain.Text))
                    {
                        // Takes the first whitespace-separated field. "A\tB" becomes "A B", then
                        // "A,B", and Split yields "A". Extra spaces only add empty fields after
                        // it, but leading whitespace makes the first field empty.
                        tb_alipay_domain_ip.Text = line.Replace("\t", " ").Replace("  ", " ").Replace(" ", ",").Split(',')[0];
                    }
                    if (line.Contains(tb_wechat_domain.Text))
                    {
                        tb_wechat_domain_ip.Text = line.Replace("\t", " ").Replace("  ", " ").Replace(" ", ",").Split(',')[0];
                    }
                    if (line.Contains(tb_wechat_domain2.Text))
                    {
                        tb_wechat_domain2_ip.Text = line.Replace("\t", " ").Replace("  ", " ").Replace(" ", ",").Split(',')[0];
                    }
                    if (line.Contains(tb_leshua_domain.Text))
                    {
                        tb_leshua_domain_ip.Text = line.Replace("\t", " ").Replace("  ", " ").Replace(" ", ",").Split(',')[0];
                    }
                    if (line.Contains(tb_leshua_domain2.Text))
                    {
                        tb_leshua_domain2_ip.Text = line.Replace("\t", " ").Replace("  ", " ").Replace(" ", ",").Split(',')[0];
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($" 获取域名配置出现错误\r\n{ex.ToString()}");
            }
        }
        #endregion

        /// <summary>
        /// Runs after the form has closed. The code that showed the dialog gets OK only when isEdit
        /// was set during this session; otherwise DialogResult is left as the close set it.
        /// </summary>
        private void FrmSvrSetting_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (isEdit)
            {
                //调用修改服务后，之后进行信息提示的需求修改
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }
    }
}
