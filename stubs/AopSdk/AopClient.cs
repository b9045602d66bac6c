// Stand-in for the Alipay SDK (Aop.Api): the gateway client IAopClient / DefaultAopClient.
// There is no Alipay gateway here. Execute builds the request's parameters (the local work) and hands
// them to Answer, which by default answers as a gateway that has not been paid / refused the call.
// Only a test's own call may set another Answer.
using System;
using System.Collections.Generic;

namespace Aop.Api
{
    public interface IAopClient
    {
        T Execute<T>(IAopRequest<T> request) where T : AopResponse;
        T Execute<T>(IAopRequest<T> request, string accessToken) where T : AopResponse;
        T Execute<T>(IAopRequest<T> request, string accessToken, string appAuthToken) where T : AopResponse;
    }

    public class DefaultAopClient : IAopClient
    {
        /// <summary>Fills the gateway's answer from the request parameters (method, app_id, biz_content, auth_token, app_auth_token ...).</summary>
        public static Action<IDictionary<string, string>, AopResponse> Answer = NotPaid;

        private readonly string serverUrl;
        private readonly string appId;
        private readonly string format;
        private readonly string version;
        private readonly string signType;
        private readonly string charset;
        private int timeout = 100000;

        public DefaultAopClient(string serverUrl, string appId, string privateKeyPem, string format, string version, string signType, string alipayPulicKey, string charset)
        {
            this.serverUrl = serverUrl;
            this.appId = appId;
            this.format = format;
            this.version = version;
            this.signType = signType;
            this.charset = charset;
        }

        public void SetTimeout(int timeout)
        {
            this.timeout = timeout;
        }

        public T Execute<T>(IAopRequest<T> request) where T : AopResponse
        {
            return Execute(request, null, null);
        }

        public T Execute<T>(IAopRequest<T> request, string accessToken) where T : AopResponse
        {
            return Execute(request, accessToken, null);
        }

        public T Execute<T>(IAopRequest<T> request, string accessToken, string appAuthToken) where T : AopResponse
        {
            Dictionary<string, string> p = new Dictionary<string, string>();
            p["method"] = request.GetApiName();
            p["app_id"] = appId;
            p["format"] = format;
            p["version"] = string.IsNullOrEmpty(version) ? "1.0" : version;
            p["sign_type"] = signType;
            p["charset"] = charset;
            p["timestamp"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            if (!string.IsNullOrEmpty(accessToken)) p["auth_token"] = accessToken;
            if (!string.IsNullOrEmpty(appAuthToken)) p["app_auth_token"] = appAuthToken;
            foreach (KeyValuePair<string, string> kv in request.GetParameters())
            {
                p[kv.Key] = kv.Value;
            }
            T response = Activator.CreateInstance<T>();
            Answer(p, response);
            return response;
        }

        /// <summary>The gateway's answer when nothing was paid: a business failure with the trade unknown to it.</summary>
        public static void NotPaid(IDictionary<string, string> parameters, AopResponse response)
        {
            response.Code = "40004";
            response.Msg = "Business Failed";
            response.SubCode = "ACQ.TRADE_NOT_EXIST";
            response.SubMsg = "交易不存在";
            response.Body = "{\"code\":\"40004\",\"msg\":\"Business Failed\",\"sub_code\":\"ACQ.TRADE_NOT_EXIST\",\"sub_msg\":\"交易不存在\"}";
        }
    }

    public interface IAopRequest<T> where T : AopResponse
    {
        string GetApiName();
        IDictionary<string, string> GetParameters();
    }

    /// <summary>Common part of every request: the biz_content JSON text.</summary>
    public abstract class AopRequest<T> : IAopRequest<T> where T : AopResponse
    {
        public string BizContent { get; set; }

        public void SetBizContent(string bizContent)
        {
            BizContent = bizContent;
        }

        public abstract string GetApiName();

        public virtual IDictionary<string, string> GetParameters()
        {
            Dictionary<string, string> p = new Dictionary<string, string>();
            if (BizContent != null) p["biz_content"] = BizContent;
            return p;
        }
    }

    [Serializable]
    public abstract class AopObject
    {
    }

    [Serializable]
    public abstract class AopResponse
    {
        public string Code { get; set; }
        public string Msg { get; set; }
        public string SubCode { get; set; }
        public string SubMsg { get; set; }
        public string Body { get; set; }

        public bool IsError
        {
            get { return !string.IsNullOrEmpty(SubCode); }
        }
    }

    /// <summary>A file sent as a request part (image upload).</summary>
    public class FileItem
    {
        private readonly string filePath;

        public FileItem(string filePath)
        {
            this.filePath = filePath;
        }

        public string GetFileName()
        {
            return System.IO.Path.GetFileName(filePath);
        }
    }
}

namespace AopMsg
{
    /// <summary>Stand-in for the Alipay SDK's answer codes.</summary>
    public static class Sdk
    {
        /// <summary>the call succeeded</summary>
        public const string CODE_SUCCCESS = "10000";
        /// <summary>the trade is still waiting for the buyer (not paid)</summary>
        public const string NO_TRADEPAYMENT = "10003";
    }
}
