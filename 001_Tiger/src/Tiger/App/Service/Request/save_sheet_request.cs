/*
 * Turns a JSON sheet into a save call. Execute deserializes jsondata into SheetInfo and checks the
 * header fields that its sheet_type requires. It also requires at least one detail line, then
 * passes the sheet to import_data_request.Save with this request's operator, serial and uuid
 * values. Every outcome, including a thrown exception, comes back as a serialized
 * TigerResult<string>, and failures carry ErrKey "save_sheet".
 */
using Tiger.App.Service;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Models;
using Globals.Result;
using Newtonsoft.Json;
using System.Linq;
using System;

namespace Tiger.App.Service.Request
{
    public class save_sheet_request : base_request, Tiger.App.Service.InterFace.IRequest
    {

        public string jsondata { get; set; }
        public string Execute()
        {
            // Only the Save branches and the catch assign this; earlier checks return directly.
            string val_res = "";
            // Each flag marks one header field as required. All start false, so a sheet_type the
            // switch does not list requires none of them.
            bool wdate = false, vdate = false, chkbranch = false, chkdbranch = false, chksupno = false;
            try
            {
                var data = JsonConvert.DeserializeObject<SheetInfo>(jsondata);

                if (data == null)
                {
                    TigerResult<string> ret0 = new TigerResult<string>(false, "no data");
                    ret0.ErrKey = "save_sheet";
                    return JsonConvert.SerializeObject(ret0);
                }

                // For example, IO needs branch_no, d_branch_no and work_date. The six types in the
                // middle group add supcust_no and valid_date but not d_branch_no, and AP needs
                // only branch_no and work_date.
                switch (data.sheet_type)
                {
                    case SheetType.IO:
                        chkbranch = true;
                        chkdbranch = true;
                        wdate = true;
                        break;
                    case SheetType.SS:
                    case SheetType.SO:
                    case SheetType.RI:
                    case SheetType.PO:
                    case SheetType.PI:
                    case SheetType.RO:
                        chksupno = true;
                        chkbranch = true;
                        wdate = true;
                        vdate = true;
                        break;
                    case SheetType.AP:
                        chkbranch = true;
                        wdate = true;
                        break;
                }

                // Any single missing field fails the whole request with one generic message that
                // does not name the field.
                if ((chksupno && string.IsNullOrEmpty(data.supcust_no))
                    || (chkbranch && string.IsNullOrEmpty(data.branch_no))
                    || (wdate && string.IsNullOrEmpty(data.work_date))
                    || (vdate && string.IsNullOrEmpty(data.valid_date))
                    || (chkdbranch && string.IsNullOrEmpty(data.d_branch_no)))
                {
                    TigerResult<string> ret1 = new TigerResult<string>(false, "required field missing");
                    ret1.ErrKey = "save_sheet";
                    return JsonConvert.SerializeObject(ret1);
                }

                // A null Details and an empty Details are both rejected before anything is saved.
                if (data.Details == null || data.Details.Count() == 0)
                {
                    TigerResult<string> ret2 = new TigerResult<string>(false, "no detail");
                    ret2.ErrKey = "save_sheet";
                    return JsonConvert.SerializeObject(ret2);
                }

                // Branch, operator, serial and uuid are copied onto the importer, since Save
                // receives only the sheet itself.
                import_data_request req = new import_data_request();
                req.branch_no = data.branch_no;
                req.oper_id = this.oper_id;
                req.serial_no = this.serial_no;
                req.uuid = this.uuid;
                string tmp = req.Save(data);

                // A null or empty string from Save counts as failure.
                if (!string.IsNullOrEmpty(tmp))
                {
                    // The non-empty result becomes both the message and Data.
                    val_res = JsonConvert.SerializeObject(new TigerResult<string>(true, tmp){ Data = tmp});
                }
                else
                {
                    TigerResult<string> ret1 = new TigerResult<string>(false, "save error[" + tmp + "]");
                    ret1.ErrKey = "save_sheet";
                    val_res = JsonConvert.SerializeObject(ret1);
                }
            }
            catch (Exception ex)
            {
                // Deserialization errors and anything thrown by Save end here, and the exception
                // text is returned as the message.
                TigerResult<string> ret1 = new TigerResult<string>(false, ex.Message); ret1.ErrKey = "save_sheet";
                val_res = JsonConvert.SerializeObject(ret1);
            }
            return val_res;
        }

        /// <summary>
        /// This name differs from the "save_sheet" ErrKey used in the results.
        /// </summary>
        public string RequestName()
        {
            return "save_sheet_master";
        }
    }
}
