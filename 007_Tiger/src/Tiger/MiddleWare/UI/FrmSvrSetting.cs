/*
 * Backs a settings dialog for the middleware service that has three separate save paths. The basic
 * save builds a MiddleWareArgs from the database and port fields and persists it through
 * GlobalHelper._Global.SaveServiceArgs. It then recreates the global helper and closes with OK.
 * The system save checks the network password, gathers the monitoring, restart and logging options
 * into another MiddleWareArgs and persists it through PM_SaveAppHalfway. A domain section rewrites
 * entries in the HostsLines list and passes it to HostsHelper.UpdateHosts, while a test button
 * pings each configured domain.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Tiger.MiddleWare.UI.Action;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Business;
using System.Net.NetworkInformation;

namespace Tiger.MiddleWare.UI
{
    /// <summary>
    /// 默认的系统设置界面
    /// </summary>
    public partial class FrmSvrSetting : FrmNewBase
    {
        /// <summary>
        /// connectionState：数据库是否已连通，决定 OnLoadSetting 是否读取服务地址等数据库配置
        /// </summary>
        public FrmSvrSetting(bool connectionState)
        {
            InitializeComponent();
            // ConnectionState is set, and the product list is bound to cbb_database, before
            // OnLoadSetting runs, so both are in place when the stored settings are read.
            ConnectionState = connectionState;
            cbb_database.DataSource = GlobalHelper._Global.SupportSystems;
            OnLoadSetting();
        }

        /// <summary>
        /// Every message in this form, whether success or error, goes through this one modal box.
        /// </summary>
        private void MessageShwo(string message)
        {
            MessageBox.Show(message);
        }

        /// <summary>
        /// 保存基础设置（数据库、服务端口、产品），成功后重新读取配置，并以 OK 关闭让主窗体重启服务
        /// </summary>
        private void bt_save_Click(object sender, EventArgs e)
        {
            try
            {
                MiddleWareArgs args = new MiddleWareArgs();
                // The server and port are joined with a comma into one string, so host dbhost with
                // port 1500 gives "dbhost,1500". Convert.ToInt32 rounds the numeric box's decimal
                // value.
                args.DatabaseServer = tb_DatabaseServer.Text.Trim() + "," + Convert.ToInt32(num_DatabasePort.Value);
                args.Port = Convert.ToInt32(num_middlewarePort.Value);
                // The cast uses as, so an empty selection or an item that is not a ProductInfo
                // yields null instead of an exception.
                args.Product = cbb_database.SelectedValue as Tiger.Utility.Product.ProductInfo;
                args.DatabaseUID = tb_database_uid.Text.Trim();
                args.DatabasePWD = tb_database_pwd.Text.Trim();
                Business.Message msg = new Business.Message();
                // On failure msg carries the reason, and the method returns with the form still
                // open so the values can be corrected.
                if (!GlobalHelper._Global.SaveServiceArgs(args, ref msg))
                {
                    MessageShwo("保存操作失败：" + msg.ToString());
                    return;
                }
                // This is reached only after a successful save. A failed save returns earlier and
                // leaves the current helper in place.
                GlobalHelper.ReCreateGlobalHelper();
                isEdit = true;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            catch (Exception e1)
            {
                // Exceptions are shown in full, including those from the conversions above.
                // DialogResult is not set on this path.
                MessageShwo("保存操作产生错误：" + e1.ToString());
            }
        }

        /// <summary>
        /// 保存系统设置
        /// </summary>
        private void btn_other_save_Click(object sender, EventArgs e)
        {
            try
            {
                //设置网络访问密码
                if (!String.IsNullOrEmpty(tb_lockPass.Text) && tb_lockPass.Text != "network")
                {
                    MessageShwo("网络访问密码只允许为空或者为network");
                    return;
                }

                Business.GlobalHelper notifygh = GlobalHelper._Global;
                MiddleWareArgs args = new MiddleWareArgs();
                // After the check above, the text is either empty or network, so this yields one
                // of those two strings.
                args.lockPass = (string.IsNullOrEmpty(this.tb_lockPass.Text.Trim())) ? "" : this.tb_lockPass.Text.Trim().Replace("'", "''"); ;
                args.check_service_state = this.cb_check_service_state.Checked;
                // Convert.ToInt32 rounds each numeric box's decimal value to a whole number.
                args.check_service_number = Convert.ToInt32(this.num_check_service_number.Value);
                args.check_service_time = Convert.ToInt32(this.num_check_service_time.Value);
                args.checkrunState = this.cb_checkrunState.Checked;
                args.checkrunState_time = Convert.ToInt32(this.num_checkrunState_time.Value);
                args.syncdatetime = this.cb_syncdatetime.Checked;
                args.minrun = this.cb_minrun.Checked;
                args.autoSyncTigerDomain = this.cb_autoSyncTigerDomain.Checked;
                args.auto_restart_system = this.cb_auto_restart_system.Checked;
                args.auto_restart_system_time = Convert.ToInt32(this.num_auto_restart_system_time.Value);
                args.paylog = this.cb_paylog.Checked;
                args.https_tls = this.cb_https_tls.Checked;
                args.netwok_speed = Convert.ToInt32(num_netwok_speed.Value);
                // A false result returns early, but the finally block below still runs.
                if (notifygh.PM_SaveAppHalfway(args) == false)
                {//保存配置文件
                    MessageShwo("保存操作失败...");
                    return;
                }
                // The static lockPass changes only after the save succeeds, so a failed save
                // leaves the running value as it was.
                GlobalHelper.lockPass = this.tb_lockPass.Text.Trim().Replace("'", "''");
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            catch (Exception e1)
            {
                MessageShwo("保存操作产生错误：" + e1.ToString());
            }
            finally
            {
                // This runs on every exit path: the validation return, the save-failure return,
                // success and caught exceptions. So isOpenSetting is cleared even when the dialog
                // stays open.
                GlobalHelper.isOpenSetting = false;
            }
        }

        /// <summary>
        /// 开启循环性能监测
        /// </summary>
        private void cb_check_service_state_CheckedChanged(object sender, EventArgs e)
        {
            // The interval and count boxes can be edited only while monitoring is checked.
            // btn_other_save_Click still reads and saves their values when they are disabled.
            this.num_check_service_time.Enabled = this.cb_check_service_state.Checked;
            this.num_check_service_number.Enabled = this.cb_check_service_state.Checked;
        }

        private void cb_checkrunState_CheckedChanged(object sender, EventArgs e)
        {
            // This follows the same pattern as the monitoring boxes, for the run-state check
            // interval.
            this.num_checkrunState_time.Enabled = this.cb_checkrunState.Checked;
        }

        /// <summary>
        /// Load fires after the constructor's OnLoadSetting, so the fixed IsOn and Enabled values
        /// below override whatever state the toggles had before.
        /// </summary>
        private void FrmSvrSetting_Load(object sender, EventArgs e)
        {
            // The toggle is hidden here and shown only by F1 in FrmSvrSetting_KeyUp, although it
            // is switched on and enabled further down.
            this.ubtn_yunpay.Visible = false;
            //===============服务设置===============
            //是否开启乐刷渠道
            this.ubtn_lqb.IsOn = true; this.ubtn_lqb.Enabled = true;
            //是否强制驱动立减金
            this.ubtn_prize.IsOn = true; this.ubtn_prize.Enabled = false;
            //是否开启自动进货服务
            this.ubtn_autobuy.IsOn = true; this.ubtn_autobuy.Enabled = false;
            //是否开启积分订单代发
            this.ubtn_integralpay.IsOn = true; this.ubtn_integralpay.Enabled = true;
            //是否开启开票处理
            this.ubtn_invoice.IsOn = true; this.ubtn_invoice.Enabled = false;
            //===============服务设置===============

            //===============代发订单处理===============
            //是否开启[云支付]代发
            this.ubtn_yunpay.IsOn = true; this.ubtn_yunpay.Enabled = true;
            //是否开启[微信]代发
            this.ubtn_wechat.IsOn = true; this.ubtn_wechat.Enabled = true;
            //是否开启[联动支付]代发
            this.ubtn_umpay.IsOn = true; this.ubtn_umpay.Enabled = true;
            //是否开启[支付宝]代发
            this.ubtn_alipay.IsOn = true; this.ubtn_alipay.Enabled = true;
            //是否开启[翼支付]代发
            this.ubtn_bestpay.IsOn = true; this.ubtn_bestpay.Enabled = true;
            //是否开启[App]代发
            this.ubtn_app.IsOn = true; this.ubtn_app.Enabled = false;
            //是否开启[供应商订单查询]服务
            this.ubtn_supplierquery.IsOn = true; this.ubtn_supplierquery.Enabled = false;
            //是否开启[Mobile]代发
            this.ubtn_mobile.IsOn = true; this.ubtn_mobile.Enabled = false;
            //是否开启[OMC代发]代发
            this.ubtn_omc.IsOn = true; this.ubtn_omc.Enabled = false;
            //是否开启[微信扫码订单]代发
            this.ubtn_wechatscanbuy.IsOn = true; this.ubtn_wechatscanbuy.Enabled = false;
            //是否开启[LS代发]代发
            this.ubtn_tigerpay.IsOn = true; this.ubtn_tigerpay.Enabled = true;
            //是否开启[OK代发]代发
            this.ubtn_okpay.IsOn = true; this.ubtn_okpay.Enabled = true;
            //是否开启[移动代发]代发
            this.ubtn_mobileautobuy.IsOn = true; this.ubtn_mobileautobuy.Enabled = false;
            //是否开启[支付宝扫码订单]代发
            this.ubtn_alipayscanbuy.IsOn = true; this.ubtn_alipayscanbuy.Enabled = false;
            //===============代发订单处理===============
        }

        /// <summary>
        /// 修改访问控制-适应摄政服务
        /// </summary>
        private void btn_domain_enter_Click(object sender, EventArgs e)
        {
            try
            {
                // Maps each domain text box to its IP. An empty IP means the domain's hosts line
                // is removed. If two boxes hold the same domain text, Add throws, and the catch
                // below reports it.
                Dictionary<string, string> domains = new Dictionary<string, string>();

                //验证并添加到集合
                if (!string.IsNullOrEmpty(this.tb_alipay_domain_ip.Text) && !this.tb_alipay_domain_ip.Text.Contains("."))
                {
                    MessageShwo("支付IP地址格式有误【" + this.tb_alipay_domain_ip.Text + "】");
                    return;
                }
                // IP validation only requires a dot, so "abc" is rejected but "1.2" passes. All
                // five pairs are checked before any hosts line changes, because each failing check
                // returns before the loop.
                domains.Add(this.tb_alipay_domain.Text.Trim(), this.tb_alipay_domain_ip.Text.Trim());

                if (!string.IsNullOrEmpty(this.tb_wechat_domain_ip.Text) && !this.tb_wechat_domain_ip.Text.Contains("."))
                {
                    MessageShwo("微信IP地址格式有误【" + this.tb_wechat_domain_ip.Text + "】");
                    return;
                }
                domains.Add(this.tb_wechat_domain.Text.Trim(), this.tb_wechat_domain_ip.Text.Trim());

                if (!string.IsNullOrEmpty(this.tb_wechat_domain2_ip.Text) && !this.tb_wechat_domain2_ip.Text.Contains("."))
                {
                    MessageShwo("微信IP地址格式有误【" + this.tb_wechat_domain2_ip.Text + "】");
                    return;
                }
                domains.Add(this.tb_wechat_domain2.Text.Trim(), this.tb_wechat_domain2_ip.Text.Trim());

                if (!string.IsNullOrEmpty(this.tb_leshua_domain_ip.Text) && !this.tb_leshua_domain_ip.Text.Contains("."))
                {
                    MessageShwo("微信IP地址格式有误【" + this.tb_leshua_domain_ip.Text + "】");
                    return;
                }
                domains.Add(this.tb_leshua_domain.Text.Trim(), this.tb_leshua_domain_ip.Text.Trim());

                if (!string.IsNullOrEmpty(this.tb_leshua_domain2_ip.Text) && !this.tb_leshua_domain2_ip.Text.Contains("."))
                {
                    MessageShwo("微信IP地址格式有误【" + this.tb_leshua_domain2_ip.Text + "】");
                    return;
                }
                domains.Add(this.tb_leshua_domain2.Text.Trim(), this.tb_leshua_domain2_ip.Text.Trim());


                //修改域名访问控制

                foreach (string key in domains.Keys)
                {
                    // For a non-empty IP, the first line containing the domain as a substring is
                    // replaced with "IP<tab>domain", otherwise a new line is appended. For an
                    // empty IP, the matching line is removed.
                    if (!string.IsNullOrEmpty(domains[key]))
                    {
                        // FindIndex returns -1 when no line contains the key. The same predicate
                        // is evaluated a second time to get the index it writes to.
                        if (HostsLines.FindIndex(delegate(string line)
                        {
                            return line.Contains(key);
                        }) > 0)
                        {
                            HostsLines[HostsLines.FindIndex(delegate(string line)
                            {
                                return line.Contains(key);
                            })] = domains[key] + "	" + key;
                        }
                        else
                        {
                            // Appended lines put a tab between the address and the domain, the
                            // usual hosts file layout.
                            HostsLines.Add(domains[key] + "	" + key);
                        }
                    }
                    else
                    {
                        if (HostsLines.FindIndex(delegate(string line)
                        {
                            return line.Contains(key);
                        }) > 0)
                        {
                            HostsLines.RemoveAt(HostsLines.FindIndex(delegate(string line)
                            {
                                return line.Contains(key);
                            }));
                        }
                    }
                }
                // The edited list is written back in one call, after all five domains have been
                // processed.
                Tiger.Global.HostsHelper.UpdateHosts(HostsLines);
                MessageShwo("修改操作成功，重启保存系统设置后生效");
            }
            catch (Exception e1)
            {
                MessageShwo(e1.ToString());
            }
        }

        private void FrmSvrSetting_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Only F1 is handled, and it reveals the yunpay toggle hidden on load. The empty
                // catch swallows any error from this handler.
                if (e.KeyCode == Keys.F1)
                {
                    this.ubtn_yunpay.Visible = true;
                }
            }
            catch (Exception)
            {

            }
        }

        private void btn_domainTest_Click(object sender, EventArgs e)
        {
            try
            {
                //ping域名地址
                Ping p = new Ping();
                // One Ping instance is reused for five sends. They run one after another, and each
                // blocks the UI thread until a reply arrives or the send times out.
                bool result = true;
                // Every domain is tested even after an earlier one fails, so each unreachable
                // domain gets its message label shown. result ends up false if any send fails.
                if (p.Send((this.tb_alipay_domain.Text)).Status != IPStatus.Success)
                {
                    result = false;
                    this.tb_alipay_domain_msg.Visible = true;
                }
                if (p.Send((this.tb_wechat_domain.Text)).Status != IPStatus.Success)
                {
                    result = false;
                    this.tb_wechat_domain_msg.Visible = true;
                }
                if (p.Send((this.tb_wechat_domain2.Text)).Status != IPStatus.Success)
                {
                    result = false;
                    this.tb_wechat_domain2_msg.Visible = true;
                }
                if (p.Send((this.tb_leshua_domain.Text)).Status != IPStatus.Success)
                {
                    result = false;
                    this.tb_leshua_domain_msg.Visible = true;
                }
                if (p.Send((this.tb_leshua_domain2.Text)).Status != IPStatus.Success)
                {
                    result = false;
                    this.tb_leshua_domain2_msg.Visible = true;
                }
                if (result)
                {
                    MessageShwo("本机网络连接正常");
                }
                else
                {
                    MessageShwo("本机网络连接不通，建议检查网络后再启动服务，来保证服务正常运行……");
                }
            }
            catch (Exception e1)
            {
                // An empty domain box or a name that cannot be resolved makes Send throw instead
                // of returning a status. That lands here and skips the remaining checks.
                MessageShwo(e1.ToString());
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer's components container is disposed here; the base class handles
            // everything else.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
