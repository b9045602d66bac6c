/*
 * Records a clock entry from the request's operator, address, coordinates and remark, and stores
 * image bytes under a given id. Execute calls Save, which runs a parameterized insert and
 * SCOPE_IDENTITY in one batch and returns the new row's identity as JSON in a TigerResult<long>.
 * SaveImg calls SetDbHelper before its insert, while Save uses dbHelper as already set. Both
 * methods throw an Exception carrying ErrKey and ErrMessage when the database call fails.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Tiger.App.Service.Utility;
using Globals.Result;

namespace Tiger.App.Service.Request
{
    public class user_clock_request : base_request, InterFace.IRequest
    {
        public string address { get; set; }
        
        public string longitude { get; set; }
        
        public string latitude { get; set; }
        
        public string remark { get; set; }

        public string Execute()
        {
            return JsonConvert.SerializeObject(new TigerResult<long>(this.Save()));
        }

        long Save()
        {
            string sql = "";
            var parameters = new List<SqlParameter>();
            // SCOPE_IDENTITY in the same batch returns the identity generated by this insert, not
            // one created in another scope such as a trigger.
            sql = @"insert into [clock]([oper_id],[address],[longitude],[latitude],[remark],[reg_date],[reg_time])values(@oper_id,@address,@longitude,@latitude,@remark,@reg_date,@reg_time);select SCOPE_IDENTITY();";

            parameters.Add(Utility.Utility.CreateDbParameter("oper_id", this.oper_id));
            parameters.Add(Utility.Utility.CreateDbParameter("address", this.address));
            parameters.Add(Utility.Utility.CreateDbParameter("longitude", this.longitude));
            parameters.Add(Utility.Utility.CreateDbParameter("latitude", this.latitude));
            parameters.Add(Utility.Utility.CreateDbParameter("remark", this.remark));
            // reg_date and reg_time each take their own DateTime.Now reading, so the two values
            // can differ slightly.
            parameters.Add(Utility.Utility.CreateDbParameter("reg_date", System.DateTime.Now));
            parameters.Add(Utility.Utility.CreateDbParameter("reg_time", System.DateTime.Now));
            var result = DataService.ExecuteScalar(this.dbHelper, sql, parameters.ToArray());
            if (!result.Result)
            {
                throw new Exception(result.ErrKey + ":" + result.ErrMessage);
            }
            // SCOPE_IDENTITY yields a numeric value that arrives as a decimal, so Convert.ToInt64
            // is used because a direct cast to long would fail.
            return Convert.ToInt64(result.Data);
        }

        public bool SaveImg(string id,byte[] img)
        {
            string sql = @"insert into [clock_img](id,img)values(@id,@img);";
            var parameters = new List<SqlParameter>();
            parameters.Add(Utility.Utility.CreateDbParameter("id", id));
            parameters.Add(Utility.Utility.CreateDbParameter("img", img));
            this.SetDbHelper();
            var result = DataService.ExecuteNonQuery(this.dbHelper, sql,parameters.ToArray());
            if (!result.Result)
            {
                throw new Exception(result.ErrKey + ":" + result.ErrMessage);
            }
            // This line is reached only on success, so it always returns true.
            return result.Result;
        }

        public string RequestName()
        {
            return "user_clock_request";
        }
    }
}
