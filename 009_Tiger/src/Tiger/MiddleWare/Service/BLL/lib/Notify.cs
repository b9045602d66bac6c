using System.IO;
using System.Text;
using System.Web.UI;

namespace Tiger.MiddleWare.Service.BLL.lib
{
    /// <summary>
    /// Stands in for the WeChat pay library's Notify base: the page that receives the gateway's
    /// result notice. GetNotifyData reads the posted XML into a WxPayData; a notice that cannot be
    /// read is answered FAIL at once.
    /// </summary>
    public class Notify
    {
        public Page page { get; set; }

        public Notify(Page page)
        {
            this.page = page;
        }

        public WxPayData GetNotifyData()
        {
            string body;
            using (StreamReader reader = new StreamReader(page.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            WxPayData data = new WxPayData();
            try
            {
                data.FromXml(body);
            }
            catch (WxPayException)
            {
                WxPayData res = new WxPayData();
                res.SetValue("return_code", "FAIL");
                res.SetValue("return_msg", "通知数据无法读取");
                page.Response.Write(res.ToXml());
                page.Response.End();
            }
            return data;
        }

        public virtual void ProcessNotify()
        {
        }
    }
}
