/*
 * Sets the end flag on purchase-order detail lines. It wraps jsondata in fixed text, parses it as
 * a list of PoOrderDetail, and builds one formatted SQL statement per item from is_end and
 * flow_id. All the statements run as one batch. Only if that batch succeeds does changMasterStatus
 * run a second statement over the same flow ids. The first result is returned as JSON, and
 * exceptions are logged and returned as a formatted error string.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Globals.Result;
using Tiger.App.Service.Tool;
using Newtonsoft.Json;
using System.ServiceModel.Web;
using Tiger.App.Service.Utility;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Models;

namespace Tiger.App.Service.Request
{
    public class po_purOrder_end_request : base_request, IRequest
    {
        public string jsondata { get; set; }

        public string Execute()
        {
            try
            {

                // jsondata is placed between two fixed strings before it is parsed into a list.
                List<PoOrderDetail> Detail = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PoOrderDetail>>( zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(275794) + jsondata + zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(284250));

                string sql = "";
                foreach (var item in Detail)
                {
                    sql +=  System.String.Format( zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(614194), item.is_end, item.flow_id);
                }
                // An empty list leaves sql empty, and the empty string is still executed.
                Globals.Result.TigerResult<int> result = DataService.ExecuteNonQuery(this.dbHelper, sql);
                if (result.Result)
                {
                    changMasterStatus(Detail);
                }
                return Newtonsoft.Json.JsonConvert.SerializeObject(result);

            }
            catch (Exception ex)
            {
                Logs.Error(zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(614322), ex.Message);

                return zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(530) + System.String.Format( zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(309920), ex.Message) + zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(664);
            }
        }

        /// <summary>
        /// Joins the flow ids with the separator placed only between entries, so ids 5 and 9 give
        /// "5", separator, "9". The result of this second statement is neither checked nor
        /// returned.
        /// </summary>
        public void changMasterStatus(List<PoOrderDetail> Detail)
        {
            string Ids = "";
            foreach (var item in Detail)
            {
                if (Ids != "")
                {
                    Ids += zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(44836);
                }
                Ids += item.flow_id.ToString();
            }

            string sql = zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(614372) + Ids + zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(614786);

            DataService.ExecuteNonQuery(this.dbHelper, sql);
        }


        public string RequestName()
        {
            return zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(615034);
        }

    }
}
