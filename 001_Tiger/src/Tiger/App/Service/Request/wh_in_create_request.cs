/*
 * Deserializes jsondata into a SheetInfo, checks it step by step, and hands it to
 * import_data_request.Save. Every check that fails returns at once, as a serialized failed
 * TigerResult<string> with ErrKey "unknown". The checks run in this order: a sheet is present,
 * supcust_no is set, there is at least one detail, and every detail has a price and a real_qty.
 * Thrown exceptions are caught and come back in the same result shape.
 */
using System;
using System.Linq;

namespace Tiger.App.Service.Request
{
    public class wh_in_create_request : base_request, Tiger.App.Service.InterFace.IRequest
    {
        public string jsondata { get; set; }

        public string Execute()
        {
            string msg;
            try
            {
                // Malformed JSON throws and is reported by the catch below. A JSON null gives a
                // null sheet, which the next check handles.
                Tiger.App.Service.Models.SheetInfo json = Newtonsoft.Json.JsonConvert.DeserializeObject<Models.SheetInfo>(this.jsondata);
                //1、判断jsondata用空值没
                if (json == null)
                {
                    Globals.Result.TigerResult<string> r1 = new Globals.Result.TigerResult<string>(false, "入库单不能为空！");
                    r1.ErrKey = "unknown";
                    return Newtonsoft.Json.JsonConvert.SerializeObject(r1);
                }
                //2、判断供应商确是否为空
                if (string.IsNullOrEmpty(json.supcust_no))
                {
                    Globals.Result.TigerResult<string> r1 = new Globals.Result.TigerResult<string>(false, "供应商代码不能为空!");
                    r1.ErrKey = "unknown";
                    return Newtonsoft.Json.JsonConvert.SerializeObject(r1);
                }
                //3、判断入库单明细是则是否为空
                if (json.Details == null || json.Details.Count() == 0)
                {
                    Globals.Result.TigerResult<string> r1 = new Globals.Result.TigerResult<string>(false, "入库单明细不能为空!");
                    r1.ErrKey = "unknown";
                    return Newtonsoft.Json.JsonConvert.SerializeObject(r1);
                }
                // The loop stops at the first detail that lacks a price or a real_qty, so later
                // bad details are not reported. The values are only checked for presence, never
                // parsed as numbers.
                foreach (Tiger.App.Service.Models.SheetDetail d in json.Details)
                {
                    if (string.IsNullOrEmpty(d.price))
                    {
                        Globals.Result.TigerResult<string> r1 = new Globals.Result.TigerResult<string>(false, "入库单明细的单价不能为空!");
                        r1.ErrKey = "unknown";
                        return Newtonsoft.Json.JsonConvert.SerializeObject(r1);
                    }
                    if (string.IsNullOrEmpty(d.real_qty))
                    {
                        Globals.Result.TigerResult<string> r1 = new Globals.Result.TigerResult<string>(false, "入库单明细的数量不能为空!");
                        r1.ErrKey = "unknown";
                        return Newtonsoft.Json.JsonConvert.SerializeObject(r1);
                    }
                }
                //4、保存入库单
                import_data_request request = new import_data_request();
                // branch_no comes from the sheet, while oper_id, serial_no and uuid are copied
                // from this request before Save runs.
                request.branch_no = json.branch_no;
                request.oper_id = this.oper_id;
                request.serial_no = this.serial_no;
                request.uuid = this.uuid;
                msg = request.Save(json);
                // A null or empty string from Save is treated as failure. Any other text is
                // treated as success.
                if (string.IsNullOrEmpty(msg))
                {
                    Globals.Result.TigerResult<string> r2 = new Globals.Result.TigerResult<string>(false, $"商超,{msg}!");
                    r2.ErrKey = "unknown";
                    return Newtonsoft.Json.JsonConvert.SerializeObject(r2);
                }
                // The non-empty text from Save is passed on with a true flag.
                Globals.Result.TigerResult<string> r3 = new Globals.Result.TigerResult<string>(true, msg);
                return Newtonsoft.Json.JsonConvert.SerializeObject(r3);
            }
            catch (Exception ex)
            {
                // Exceptions from deserializing, checking or saving are not rethrown. Each becomes
                // a failed result that carries the exception message.
                Globals.Result.TigerResult<string> r4 = new Globals.Result.TigerResult<string>(false, ex.Message);
                r4.ErrKey = "unknown";
                return Newtonsoft.Json.JsonConvert.SerializeObject(r4);
            }
        }

        public string RequestName()
        {
            return "对象名称:入库单创建";
        }
    }
}
