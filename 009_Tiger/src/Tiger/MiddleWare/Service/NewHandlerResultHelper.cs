using Globals.Result;
using Newtonsoft.Json;

namespace Tiger.App.Service
{
    /// <summary>
    /// App 服务的应答：成功/失败结果（同 App 服务的 TigerResult JSON），以及带流水号和代码的包装。
    /// </summary>
    public static class NewHandlerResultHelper
    {
        public static string GetSuccessResult()
        {
            return JsonConvert.SerializeObject(new TigerResult<string>(true, ""));
        }

        public static string GetFailResult(string errKey)
        {
            return JsonConvert.SerializeObject(new TigerResult<string>(false, errKey, errKey));
        }

        public static string GetPackageResult(int serialNo, int code, string result)
        {
            return JsonConvert.SerializeObject(new { SerialNo = serialNo, Code = code, Result = result });
        }
    }
}
