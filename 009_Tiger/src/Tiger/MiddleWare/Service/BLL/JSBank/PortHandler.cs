/*
 * Dispatches a bank interface request by type: "RecRequest" posts data1 to the given URL,
 * "ReceiptSet" signs data1 with the loaded certificate, and any other type gets an error message.
 * Exceptions in JSBankPort, PostUrl and DataSign are caught and logged through
 * WriterErrorLogToDataBase, and the value that call returns becomes the Message of the
 * W82NewRetMsg handed back. State is set true only on the success branches of PostUrl and
 * DataSign. The encoding name is resolved with Encoding.GetEncoding in both helpers.
 */
using System;
using Tiger.Global;
using Tiger.MiddleWare.Models;
using System.Text;
using Tiger.MiddleWare.Business;

namespace Tiger.MiddleWare.Service.BLL.JSBank
{
    public class PortHandler
    {
        /// <summary>
        /// 通用接口
        /// </summary>
        /// <param name="type">对应网银接口文档接口名称</param>
        /// <param name="url">网银接口地址，如转账提交接口</param>
        /// <param name="data1">根据业务生产的报文xml</param>
        /// <param name="data2">无参数传空</param>
        /// <param name="data3">无参数传空</param>
        /// <param name="data4">无参数传空</param>
        /// <param name="data5">无参数传空</param>
        /// <param name="encoding">接收加密的编码方式UTF-8</param>
        public static W82NewRetMsg JSBankPort(string type, string url, string data1,
            string data2, string data3, string data4, string data5, string encoding)
        {
            W82NewRetMsg b, c;
            try
            {
                // A null or empty encoding falls back to UTF-8, so the helpers are never handed an
                // empty encoding name.
                if (string.IsNullOrEmpty(encoding))
                {
                    encoding = "UTF-8";
                }

                // data2 to data5 are never read; only data1 is required, and an empty one returns
                // before any network or signing call.
                if (string.IsNullOrEmpty(data1))
                {
                    c = new W82NewRetMsg();
                    c.Message = "请选择请求的xml报文(data1)";
                }
                else
                {
                    // Type matching is exact and case-sensitive, so "recrequest" falls through to
                    // the unknown-type branch.
                    if (type == "RecRequest")
                    {
                        //发送加密报文到网银
                        b = PostUrl(url, data1, encoding);
                    }
                    else if (type == "ReceiptSet")
                    {
                        //要发送的报文加密
                        b = DataSign(data1, encoding);

                    }
                    else
                    {
                        b = new W82NewRetMsg();
                        b.Message = "接口类型(type)不存在";
                    }
                    c = b;
                }

            }
            catch (Exception ex)
            {
                c = new W82NewRetMsg();
                // The logger's return value is reused as the caller-facing message.
                c.Message = GlobalHelper._Global
                    .WriterErrorLogToDataBase("JSBank_PortHandler", "error:" + ex.ToString());
            }
            return c;

        }
        
        /// <summary>
        /// 发送加密报文到网银
        /// </summary>
        private static W82NewRetMsg PostUrl(object url, object data,
           object encoding)
        {
            W82NewRetMsg a;
            try
            {
                string resultMsg = "";
                // The response body comes back through the ref parameter, and the TLS setting is
                // read from the shared middleware arguments.
                HttpHelper.PostWebRequestJSBank((string)url,
                    (string)data, Encoding.GetEncoding((string)encoding),
                    ref resultMsg, GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                a = new W82NewRetMsg();
                a.State = true;
                // resultMsg starts as an empty string, so RetValue is empty if the helper writes
                // nothing back.
                a.RetValue = resultMsg;
                a.Message = "请求结果为空";
            }
            catch (Exception ex)
            {
                a = new W82NewRetMsg();
                a.Message = GlobalHelper._Global
                    .WriterErrorLogToDataBase("JSBank_PortHandler", "PostUrl方法error：" + ex.ToString());
            }
            return a;
        }

        /// <summary>
        /// 加密
        /// </summary>
        private static W82NewRetMsg DataSign(object data, object encoding)
        {
            W82NewRetMsg a,b;
            try
            {
                string sign = "", msg = "";

                if (SignHelper.sign((string)data, Encoding.GetEncoding((string)encoding), ref sign, ref msg))
                {
                    //返回数字签名
                    a = new W82NewRetMsg();
                    a.State = true;
                    // The signature is prefixed with "sign:", so a Base64 value "AbC=" is returned
                    // as "sign:AbC=".
                    a.RetValue = "sign:" + sign;
                    a.Message = "签名成功";

                }
                else
                {
                    //签名异常
                    b = new W82NewRetMsg();
                    // On failure SignHelper supplies the reason through msg, such as the
                    // key-not-loaded message.
                    b.Message = msg;
                    a = b;
                }
                
            }
            catch (Exception ex)
            {
                b = new W82NewRetMsg();
                b.Message = GlobalHelper._Global
                    .WriterErrorLogToDataBase("JSBank_PortHandler", "DataSign方法  : " + ex.ToString());
                a = b;
            }
            return a;
        }
    }
}
