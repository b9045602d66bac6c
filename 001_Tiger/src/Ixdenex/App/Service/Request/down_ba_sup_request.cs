/*
 * Answers a download request for the "BaSup" supplier table with a serialized TigerResult. If
 * getLastFile returns a file, that file goes back at once. Otherwise the code fetches supplier
 * rows through ba_sup_request and converts them. It serializes them, blanks their nulls and writes
 * them with Utility.WriteData, then packs the written folder with zipjson. Failures come back as
 * TigerResult<string> with Result false and an ErrKey: the fetch's own ErrKey, or "reqerror".
 */
using System;
using System.Linq;
using Globals;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Models;

namespace Tiger.App.Service.Request
{
    public class down_ba_sup_request : down_request, IRequest
    {
        public string Execute()
        {
            // tb_name is set first because every later helper call and the tag are built from it.
            tb_name = "BaSup";

            try
            {
                Globals.Result.TigerResult<DownFile> UpdateResult = new Globals.Result.TigerResult<DownFile>();
                UpdateResult.Result = true;
                DownFile lastZip = getLastFile(tb_name);
                if (lastZip != null)
                {
                    UpdateResult.Data = lastZip;
                    return JsonConvert.SerializeObject(UpdateResult);
                }
                else
                {
                    // The tag is "BaSup" followed by a 17-digit timestamp down to milliseconds.
                    string tag = tb_name + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                    // When checkFile reports false, the reply still has Result true but carries
                    // allow_updates false and a memo instead of a file.
                    if (!checkFile(tb_name))
                    {
                        DownFile busyFile = new DownFile();
                        busyFile.allow_updates = false;
                        busyFile.key = tb_name;
                        busyFile.path = "";
                        busyFile.filename = "";
                        busyFile.memo = "数据正在生成中，请稍后再试";
                        UpdateResult.Data = busyFile;
                        return JsonConvert.SerializeObject(UpdateResult);
                    }
                    delFiles(tag, tb_name);

                    //拉取数据
                    ba_sup_request requestData = new ba_sup_request();
                    requestData.oper_id = oper_id;
                    requestData.serial_no = serial_no;
                    requestData.uuid = uuid;
                    // SetDbHelper runs after the identity fields are copied and before Sup() is
                    // called.
                    requestData.SetDbHelper();
                    var dataA = requestData.Sup();

                    string msg;
                    if (dataA.Result)
                    {
                        //将数据转换成供应商信息
                        var result = requestData.ConverGroup(dataA.Data);
                        //写入本地数据
                        string json = JsonConvert.SerializeObject(result);
                        // This blanks every JSON null literal, leaving string values untouched.
                        json = BlankNulls(json);
                        // tag is passed by ref, so any value WriteData leaves in it is the one
                        // zipjson later receives; msg is treated as a file path.
                        msg = Utility.Utility.WriteData(serial_no, writekey, tb_name, json, 1, ref tag);
                    }
                    else
                    {
                        Globals.Result.TigerResult<string> TigerError = new Globals.Result.TigerResult<string>(false, dataA.ErrMessage);
                        TigerError.ErrKey = dataA.ErrKey;
                        return JsonConvert.SerializeObject(TigerError);
                    }
                    string param = "";

                    // The folder of the written file is what gets packed.
                    param = msg.Substring(0, msg.LastIndexOf("\\"));

                    UpdateResult.Data = zipjson(param, tag, tb_name);

                    // A packing result with allow_updates false is turned into a failure whose
                    // message is the memo.
                    if (UpdateResult.Data.allow_updates)
                    {
                        return JsonConvert.SerializeObject(UpdateResult);
                    }
                    else
                    {
                        Globals.Result.TigerResult<string> TigerReturnA = new Globals.Result.TigerResult<string>(false, UpdateResult.Data.memo);
                        TigerReturnA.ErrKey = "reqerror";
                        return JsonConvert.SerializeObject(TigerReturnA);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the steps above becomes a failure reply rather than propagating
                // to the caller.
                Globals.Result.TigerResult<string> Error = new Globals.Result.TigerResult<string>(false, ex.Message);
                Error.ErrKey = "reqerror";
                return JsonConvert.SerializeObject(Error);
            }

        }

        public string RequestName()
        {
            return "down_ba_sup_request";
        }

        internal static string BlankNulls(string json)
        {
            // Dates stay strings and floats parse as decimal, so re-serializing does not reformat
            // those values.
            JToken root = JsonConvert.DeserializeObject<JToken>(json, new JsonSerializerSettings
            {
                DateParseHandling = DateParseHandling.None,
                FloatParseHandling = FloatParseHandling.Decimal
            });
            // Empty input or a top-level null yields an empty JSON string literal.
            if (root == null || root.Type == JTokenType.Null)
                return "\"\"";
            JContainer container = root as JContainer;
            if (container != null)
            {
                // The matches are copied with ToList before replacing, since Replace changes the
                // tree that Descendants walks; {"a":null,"b":[null,1]} becomes
                // {"a":"","b":["",1]}.
                foreach (JToken t in container.Descendants().Where(d => d.Type == JTokenType.Null).ToList())
                    t.Replace(new JValue(""));
            }
            // The output is compact, and a scalar root comes back unchanged.
            return root.ToString(Formatting.None);
        }
    }
}
