/*
 * A WCF service that runs named requests: it turns a request name into the type
 * "Tiger.App.Service.Request.{name}_request", creates that type by reflection, and fills it from
 * the JSON argument. The request object then gets a database helper and runs. Get returns a string
 * result, and both AppExecute and Execute pass their calls to it. ExecuteExtend follows the same
 * path but returns bytes. The static constructor reads app settings into ConnectionSetting and
 * starts SessionManager before any request is served. Validata and its two helpers check a sign
 * made of an MD5 hex digest, a dot and a 14-digit timestamp.
 */
using Globals.Result;
using Newtonsoft.Json;
using System;
using System.Reflection;
using System.ServiceModel;
using System.Security.Cryptography;
using System.Text;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Models;
using Tiger.App.Service.Request;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service
{
    /// <summary>
    /// With a single instance and multiple concurrency, one object serves all calls at the same
    /// time, so any state the class holds is shared across those calls; the class only keeps static
    /// fields.
    /// </summary>
    [ServiceBehavior(ConcurrencyMode=ConcurrencyMode.Multiple,InstanceContextMode= InstanceContextMode.Single)]
    [System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
    public class ClientService : IClient
    {
        /// <summary>
        /// 启动时初始化
        /// </summary>
        static ClientService()
        {
            ClientService.DefaultConnection = "Data Source=db-server.example;Initial Catalog=SampleDb;Persist Security Info=True;User ID=sa;Password=<password>";
            bool OnlineConnctionString = false;
            var _config = System.Configuration.ConfigurationManager.AppSettings["MiddleWare"];
            if (!string.IsNullOrEmpty(_config))
            {
               // Convert.ToBoolean accepts only "true" or "false", in any letter case, and throws
               // on any other value, so a bad MiddleWare setting stops the type from initializing.
               OnlineConnctionString = Convert.ToBoolean(_config);
            }

            ConnectionSetting.IsMiddleWare = OnlineConnctionString;
            var _config2 = System.Configuration.ConfigurationManager.AppSettings["ConnectionStr"];
            if (!string.IsNullOrEmpty(_config2))
            {
                // ConnectionStr overrides the stored connection string only when it is set and not
                // empty.
                ConnectionSetting.OnlineConnctionString = _config2;
            }
            // SessionManager is started last, after ConnectionSetting has been filled.
            SessionManager.Instance.Init();
        }

        private static string m_DefaultConnection;

        /// <summary>
        /// 默认连接
        /// </summary>
        public static string DefaultConnection
        {
            get
            {
                return m_DefaultConnection;
            }
            private set
            {
                m_DefaultConnection = value;
            }
        }


        /// <summary>
        /// 公开接口方式1，PHP调用服务
        /// </summary>
        /// <param name="name"></param>
        /// <param name="json"></param>
        /// <returns></returns>
        public string Get(string name, string json)
        {
            IRequest _serverContract = null;
            var type = "";
            object _server = null;
            string _result = string.Empty;

            Logs.Debug("request", string.Format("request_name:{0},param:{1}", name, json));

            // Trim runs before any check, so a null name or null json throws here, outside the try
            // block.
            name = name.Trim();
            json = json.Trim();

            // For example, the name "user_login" becomes
            // "Tiger.App.Service.Request.user_login_request". CreateInstance returns null when the
            // executing assembly has no such type, and the lookup is case-sensitive.
            type = string.Format("Tiger.App.Service.Request.{0}_request", name);
            _server = Assembly.GetExecutingAssembly().CreateInstance(type);

            if (_server != null)
            {
                // The instance from CreateInstance is used only to get its type. A new object is
                // built from the JSON, and the cast on the next line also runs before the try
                // block.
                _server = JsonConvert.DeserializeObject(json, _server.GetType());//按请求类型反序列化json
                _serverContract = (IRequest)_server;//转换为接口
            }

            if (_serverContract != null)
            {
                try
                {
                    var _info = _serverContract.SetDbHelper();
                    // If the helper setup fails, its result object is serialized and returned in
                    // place of the Execute output.
                    if (_info.Result)
                    {
                        _result = _serverContract.Execute();
                    }
                    else
                    {
                        _result = Newtonsoft.Json.JsonConvert.SerializeObject(_info);
                    }

                    return _result;
                }
                catch (Exception ex)
                {
                    string _errKey = "Err_Exception";
                    // The text before the first colon becomes the error key, so a message such as
                    // "DbErr: lost" gives "DbErr". A message with no colon keeps "Err_Exception".
                    if (ex.Message.Contains(":"))
                    {
                        _errKey = ex.Message.Split(':')[0];
                    }

                    Logs.Error("acp_exception", name + ",msg:" + ex.ToString());
                    var _result1 = new TigerResult<string>(false, ex.ToString());
                    _result1.ErrKey = _errKey;
                    return Newtonsoft.Json.JsonConvert.SerializeObject(_result1);
                }
            }

            // This point is reached only when no request type matched or the JSON deserialized to
            // null.
            Logs.Debug("request", string.Format("request_name:{0},param:{1}", name, json));

            // The not-found reply is XML, while every other reply from Get is JSON.
            return string.Format(@"
                <Request>
                    <ResultCode>{0}</ResultCode>
                    <ResultNote>{1}</ResultNote>

                </Request>
                ", "Fail", "request not found");
            
        }


        /// <summary>
        /// 服务端App服务（TigerAppService.AppExecute）调用：请求名与json参数
        /// </summary>
        public string AppExecute(string name, string json)
        {
            return this.Get(name, json);
        }

        /// <summary>
        /// 公共方法实现（C#调用服务）
        /// </summary>
        /// <param name="Params">服务传入参数</param>
        /// <returns></returns>
        public string Execute(Parameter Params)
        {
            return this.Get(Params.request, Params.param);
        }
        /// <summary>
        /// 公共方法实现，返回二进制结果
        /// </summary>
        /// <param name="Params"></param>
        /// <returns></returns>
        public byte[] ExecuteExtend(Parameter Params)
        {
            // Trim runs before any check, so a null request or null param throws here.
            var request = Params.request.Trim();
            var param = Params.param.Trim();
            Logs.Debug(request, param);
            IRequestExtend serverContract = null;
            var type = string.Format("Tiger.App.Service.Request.{0}_request", request);
            var server = Assembly.GetExecutingAssembly().CreateInstance(type);

            if (server != null)
            {
                server = JsonConvert.DeserializeObject(param, server.GetType());//按请求类型反序列化json
                serverContract = (IRequestExtend)server;//转换为接口
            }

            if (serverContract != null)
            {
                try
                {
                    // A failed helper setup is not reported; the caller gets null, just as for a
                    // missing request or an exception.
                    if (serverContract.SetDbHelper().Result)
                    {
                        return serverContract.Execute();
                    }
                }
                catch (Exception ex)
                {
                    Logs.Error("acp_exception", ex.ToString());
                }
                
            }
            else
            {
                Logs.Debug("acp_exception", string.Format("request_name:{0},param:{1}", request, param));

            }

            return null;
        }



        /// <summary>
        /// Sends back msg unchanged inside a Success XML reply.
        /// </summary>
        public string Test(string msg)
        {
            return string.Format(@"
                <Request>
                    <ResultCode>{0}</ResultCode>
                    <ResultNote>{1}</ResultNote>

                </Request>
                ", "Success", msg);
        }

        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        private bool Validata(base_request _requst,string name, out string msg)
        {
            msg = "";
            // The checks run in this order: the uuid must be present, the sign must be present,
            // the timestamp must be in range, and the digest must match.
            var serial_no = _requst.serial_no;
            var uuid = _requst.uuid;
            var sign = _requst.sign;

            //uuid为交易生成，
            if (string.IsNullOrEmpty(uuid))
            {
                msg = "未设置.uuid";
                return false;
            }
            //签名
            if (string.IsNullOrEmpty(sign))
            {
                msg = "未设置.uuid";
                return false;
            }

            //验证sign:签名前缀+SerialNo+请求名+uuid+时间戳+签名后缀
            if (!ValidataDateTime(sign))//验证sign时间，12小时内有效
            {
                msg = "sign_timeout.";
                return false;
            }
            if (!ValidataSign(serial_no, name, uuid, sign))
            {
                msg = "sign_error.";
                return false;
            }

            return true;//验证成功
        }

        /// <summary>
        /// 验证sign时间匹配时间替代
        /// </summary>
        /// <param name="sign"></param>
        /// <returns></returns>
        private bool ValidataDateTime(string sign)
        {
            try
            {
                // The part after the first dot must be at least 14 digits, read as yyyyMMddHHmmss
                // and rebuilt as "yyyy-MM-dd HH:mm:ss". A missing part, a short part or an
                // unparseable date throws and returns false.
                string _source = sign.Split('.')[1];
                string _dst = "";
                _dst = string.Format("{0}-{1}-{2} {3}:{4}:{5}", _source.Substring(0, 4), _source.Substring(4, 2), _source.Substring(6, 2), _source.Substring(8, 2), _source.Substring(10, 2), _source.Substring(12, 2));
                var tim = DateTime.Now - DateTime.Parse(_dst);
                // Math.Abs lets the timestamp fall up to 12 hours in the past or in the future.
                return (Math.Abs(tim.TotalHours) < 12);
            }
            catch (Exception e)
            {
                Logs.Error("валидация времени трафика",e.Message);
               return false;
            }
           
        }

        /// <summary>
        /// 验证签名
        /// </summary>
        /// <returns></returns>
        private bool ValidataSign(string serial_no,string request,string uuid,string sign)
        {
            byte[] _sign_hash;
                       
            try
            {
                 MD5 md5 = MD5.Create();
                var tim = sign.Split('.')[1];
                // The hash input joins the fixed prefix, serial_no, the request name, uuid, the
                // sign's timestamp and the fixed suffix, encoded as UTF-8.
                _sign_hash = md5.ComputeHash(Encoding.UTF8.GetBytes("SIGN_PREFIX_PLACEHOLDER"+serial_no + request + uuid + tim + "SIGN_SUFFIX_PLACEHOLDER"));
                StringBuilder  sb = new StringBuilder();
                for (int i = 0; i < _sign_hash.Length; i++)
                {
                   // 字母小写 x: 字母大写X
                    sb.Append(_sign_hash[i].ToString("x2"));
                }
                // Each byte gives two lowercase hex characters, so a 16-byte digest gives 32
                // characters. The comparison is exact, so a sign with uppercase hex does not
                // match.
                return (sb.ToString() + "." + tim == sign);
            }
            catch (Exception e)
            {
                Logs.Error("валидация подписи", request+",msg:"+e.Message);

                return false;
            }
        }


    }
}
