using Newtonsoft.Json;

namespace Tiger.App.Service.Utility
{
    /// <summary>
    /// 通用结果（ToString为json）
    /// </summary>
    public class General_result
    {
        public General_result(bool result, string info, string code)
        {
            Result = result;
            Info = info;
            Code = code;
        }

        public bool Result { get; set; }

        public string Info { get; set; }

        public string Code { get; set; }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
