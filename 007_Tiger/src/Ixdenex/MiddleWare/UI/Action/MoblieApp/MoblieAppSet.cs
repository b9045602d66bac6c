/*
 * A settings control whose confirm button reads the product serial number and sends it to a web
 * service to get the mobile app's agent and notice host and port. It stores each pair as its own
 * system option. An empty serial, empty reply or unparsable reply shows a message and stops before
 * anything is saved. On success it sets the hosting form's DialogResult to OK, which closes the
 * form when it is shown as a modal dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tiger.MiddleWare.Business;
using Tiger.Global;
using Tiger.Utility.Product;
using Tiger.Utility.DbAccess;
using Tiger.Utility;


namespace Tiger.MiddleWare.UI.Action.MoblieApp
{
    public class MoblieAppSet : UserControl
    {
        public MoblieAppSet()
        {
            InitializeComponent();
        }

        private void btn_enter_Click(object sender, EventArgs e)
        {
            try
            {
              
                // The serial number is the only key sent to the address service, so nothing is
                // requested without it.
                string appkey = ProductUtility.GetProductSerialNo(GlobalHelper._Global.GetDBHelper(), GlobalHelper._Global._MiddleWareArgs.Product.ProductType);

                if (string.IsNullOrEmpty(appkey))
                {
                    MessageBox.Show("获取产品序列号失败");
                    return;
                }
       
              
                //获取app的代理机器和端口
                string json = HttpHelper.GetHttp("https://app-service.example/app_address?serialno=" + appkey, GlobalHelper._Global._MiddleWareArgs.HttpsTls);
     

 				if (string.IsNullOrEmpty(json) )
                {

                    MessageBox.Show("获取信息失败，请查看您的网络或联系公司人员");
                    return;
                
                }

            
                    // A reply that parses to null gets the same message as an empty reply, and no
                    // option has been written yet at this point.
                    app_address ip_address = JsonTools.JavaJsonToObject<app_address>(json);
                    if (ip_address == null)
                    {
                        MessageBox.Show("获取信息失败，请查看您的网络或联系公司人员");
                        return;
                    }
                    // The agent and notice pairs are wrapped separately, and the ToString text of
                    // each wrapper is what gets stored and what is requested below.
                    LinkAddrss addrss = new LinkAddrss(ip_address.agent_host, ip_address.agent_port);

                  
                   LinkAddrss addrss1 = new LinkAddrss(ip_address.notice_host, ip_address.notice_port);
                    //保存代理机器IP和端口

                    GlobalHelper._Global.SetSysOptionValue("agent_srv_addr", addrss.ToString());

                    // Each address has its own option key, the ones the server's agent reads.
                    GlobalHelper._Global.SetSysOptionValue("notice_srv_addr", addrss1.ToString());

                    // Sends one request to the saved agent address after both options are written,
                    // and ignores the reply. If this request throws, the catch shows the error,
                    // but the options stay saved and the dialog is not closed.
                    HttpHelper.GetHttp(new LinkAddrss(ip_address.agent_host, ip_address.agent_port).ToString(), GlobalHelper._Global._MiddleWareArgs.HttpsTls);
               
                    // Set before the success box, so a modal host closes once that box is
                    // dismissed.
                    FindForm().DialogResult = DialogResult.OK;
                         
                    MessageBox.Show("获取信息成功");
            }
            catch (Exception ex)
            {
                // Shows only the exception's message text, whether it came from the serial lookup,
                // the request, parsing or saving.
                MessageBox.Show(ex.Message);

            }
        }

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
            this.label24 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btn_enter
            // 
            this.btn_enter.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btn_enter.Location = new System.Drawing.Point(198, 138);
            this.btn_enter.Name = "btn_enter";
            this.btn_enter.Size = new System.Drawing.Size(139, 36);
            this.btn_enter.TabIndex = 137;
            this.btn_enter.Text = "确定";
            this.btn_enter.UseVisualStyleBackColor = true;
            this.btn_enter.Click += new System.EventHandler(this.btn_enter_Click);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.ForeColor = System.Drawing.Color.Black;
            this.label24.Location = new System.Drawing.Point(90, 40);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(395, 60);
            this.label24.TabIndex = 165;
            this.label24.Text = "点击确定，获取手机APP的代理地址和通知地址";
            // 
            // MoblieAppSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label24);
            this.Controls.Add(this.btn_enter);
            this.Name = "MoblieAppSet";
            this.Size = new System.Drawing.Size(750, 533);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected string ip = string.Empty;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btn_enter;
        private System.Windows.Forms.Label label24;
    }
}
