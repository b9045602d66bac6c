/*
 * Clears the cached entries for the caller's serial_no. It calls ClearCach and then ClearData
 * under two data names. Success returns an empty string result, and an exception returns a failure
 * carrying its message.
 */
using System;
using System.Data.SqlClient;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Models;
using Newtonsoft.Json;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    /// <summary>
    /// 清除缓存
    /// </summary>
    public class sys_clear_cache_request : base_request, IRequest
    {
        public string Execute()
        {
            var result = new Globals.Result.TigerResult<string>("");
            try
            {
                // If this call throws, the two ClearData calls that follow are skipped.
                Utility.Utility.ClearCach(serial_no);

                // Clears the data stored under "tmsconline" and then under "tmscdayonline" for the
                // same serial_no.
                Utility.Utility.ClearData(serial_no, "tmsconline");

                Utility.Utility.ClearData(serial_no, "tmscdayonline");

            }
            catch (Exception ex)
            {
                // On failure the result reports the failure with the exception message.
                result = new Globals.Result.TigerResult<string>(false, ex.Message);
            }
            // The result is serialized here on both the success and failure paths.
            return JsonConvert.SerializeObject(result);

        }

        /// <summary>
        /// Returns the key that identifies this request.
        /// </summary>
        public string RequestName()
        {
            return "sys_clear_cache";
        }
    }
}
