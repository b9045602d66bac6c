/*
 * Answers an app version query with a JSON reply. GetVersion reads data/version.json under the
 * current path and deserializes it, but only when app_type is "windows". Execute wraps that result
 * in a TigerResult, or builds a fallback when nothing was read.
 */
using Newtonsoft.Json;
using Tiger.App.Service.InterFace;
using System.IO;
using Tiger.App.Service.Models;
using Tiger.App.Service.Utility;
using Globals.Result;


namespace Tiger.App.Service.Request
{
    /// <summary>
    /// 查询应用版本
    /// </summary>
    public class ba_version_request : Tiger.App.Service.Request.base_request, Tiger.App.Service.InterFace.IRequest
    {
        /// <summary>
        /// windows, android
        /// </summary>
        public string app_type { get; set; }


        /// <summary>
        /// 重写，令之初始化时不检查session
        /// </summary>
        public override bool VerifySession { get { return false; } }

        public BaVersion GetVersion()
        {
            string filePath = Utility.Utility.getCurrentPath("", @"data/");
            // Any other app_type, including null, skips the file and returns null.
            if (this.app_type == "windows")
            {
                filePath = filePath + "version.json";
                // A missing file also ends in the null return below.
                if (File.Exists(filePath))
                {
                    string version_content = File.ReadAllText(filePath);
                    return JsonConvert.DeserializeObject<BaVersion>(version_content);
                }
            }
            return null;
        }

        public string Execute()
        {
            TigerResult<BaVersion> result = new TigerResult<BaVersion>();
            BaVersion version = GetVersion();
            // The totals are fixed at one, because the reply always carries exactly one version
            // object.
            result.Total = new Total(1, 1, 1);
            if (version == null)
            {
                // With no stored version, the reply echoes the requested app_type and sets state
                // to "update".
                BaVersion version2 = new BaVersion();
                version2.app_type = this.app_type;
                version2.state = @"update";
                result.Data = version2;
            }
            else
                result.Data = version;
            return JsonConvert.SerializeObject(result);
        }

        public string RequestName()
        {
            return "ba_version";
        }
    }
}
