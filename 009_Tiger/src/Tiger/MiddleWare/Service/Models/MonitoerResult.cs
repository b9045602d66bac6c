using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tiger.MiddleWare.Models.MonitoerInfo
{
    /// <summary>
    /// OMC 监控/价格屏接口的统一应答。调用处用过多种写法
    /// (Result/IsSuccess/success/State，Message/message/msg/Msg，ToJson/toJson，setReturnValue/setErrorMsg)，
    /// 都落在同一组值上；输出 JSON 时只写 success、code、message、data 等主成员。
    /// </summary>
    public class MonitoerResult
    {
        [JsonProperty("success")] public bool success { get; set; }
        [JsonProperty("code")] public int code { get; set; }
        [JsonProperty("message")] public string message { get; set; }
        [JsonProperty("data")] public object Data { get; set; }
        [JsonProperty("date", NullValueHandling = NullValueHandling.Ignore)] public string Date { get; set; }
        [JsonProperty("computer_name", NullValueHandling = NullValueHandling.Ignore)] public string ComputerName { get; set; }
        [JsonProperty("appid_list", NullValueHandling = NullValueHandling.Ignore)] public IEnumerable<string> AppIDList { get; set; }

        [JsonIgnore] public bool Result { get { return success; } set { success = value; } }
        [JsonIgnore] public bool IsSuccess { get { return success; } set { success = value; } }
        [JsonIgnore] public bool State { get { return success; } set { success = value; } }
        [JsonIgnore] public string Message { get { return message; } set { message = value; } }
        [JsonIgnore] public string msg { get { return message; } set { message = value; } }
        [JsonIgnore] public string Msg { get { return message; } set { message = value; } }

        public void setReturnValue(bool value) { success = value; }
        public void setErrorMsg(string errorMsg) { success = false; message = errorMsg; }
        public void setComputenName(string name) { ComputerName = name; }

        public string ToJson() { return JsonConvert.SerializeObject(this); }
        public string toJson() { return ToJson(); }
    }
}
