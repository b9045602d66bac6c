/*
 * Handles one request about the images stored for an item, chosen by the direction code, and
 * returns the outcome as a JSON string. Saving and deleting address one image by item number and
 * index, fetching one reads a single binary column, and fetching all reads up to four picture
 * columns from a view. Stored images are raw bytes; requests and responses carry them as base64
 * text with a JPEG data-URI prefix, stripped on save and added back on read. Every path, including
 * validation failures and exceptions, ends by serializing a TigerResult.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Globals.Result;
using Newtonsoft.Json;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    /// <summary>
    /// Request object whose public properties are filled in before Execute is called; RequestName
    /// returns the key this request is identified by.
    /// </summary>
    public class ba_item_image_request : base_request, InterFace.IRequest
    {
        /// <summary>
        /// Required for every direction; it is trimmed before use, so a value of only spaces passes
        /// the empty check and becomes an empty key.
        /// </summary>
        public string item_no { get; set; }
        /// <summary>
        /// Picks the image slot for save, delete and get-one; get-all ignores it and numbers
        /// results 1 to 4 itself.
        /// </summary>
        public int index { get; set; }
        /// <summary>
        /// Only read when saving, as base64 text, optionally carrying the JPEG data-URI prefix.
        /// </summary>
        public string image64 { get; set; }
        /// <summary>
        /// 0:save 1:delete 2:get one 3:get all
        /// </summary>
        public int direction { get; set; }
        /// <summary>
        /// Never throws for errors inside the try block: each branch sets json, and the catch turns
        /// exceptions into a failed result carrying the exception message.
        /// </summary>
        public string Execute()
        {
            string json = null;
            string sql = null;
            List<SqlParameter> lstParam;
            // Runs before the try block, so a failure while preparing the database helper is not
            // converted into a JSON error.
            SetDbHelper();
            try
            {
                if (string.IsNullOrEmpty(item_no) == false)
                {
                    //对item_no操作
                    item_no = item_no.Trim();
                    sql = string.Empty;
                    lstParam = new List<SqlParameter>();

                    switch (direction)
                    {
                        case 0:
                            if (string.IsNullOrEmpty(image64) == false)
                            {
                                // Only the exact JPEG prefix is removed; any other data-URI
                                // prefix, such as one for PNG, is left in place, FromBase64String
                                // throws FormatException, and the catch reports that message.
                                byte[] bimage = Convert.FromBase64String(image64.Replace("data:image/jpeg;base64,", ""));
                                if (bimage != null)
                                {
                                    // Upsert in one statement: if a row with this item_no and
                                    // index exists its pic is replaced, otherwise a new row is
                                    // inserted, so saving the same slot twice keeps one row.
                                    sql = string.Format("if exists(select 1 from ba_item_image where item_no=@item_no and [index]={0}) update ba_item_image set pic=@pic where item_no=@item_no and [index]={0} else insert into ba_item_image (item_no,[index],pic) values(@item_no,{1},@pic)", index, index);
                                    lstParam.Add(Utility.Utility.CreateDbParameter("@item_no", item_no));
                                    lstParam.Add(Utility.Utility.CreateDbParameter("@pic", bimage));

                                    // The result of ExecuteNonQuery is serialized as returned.
                                    json = JsonConvert.SerializeObject(DataService.ExecuteNonQuery(dbHelper, sql, lstParam.ToArray()));
                                }
                                else
                                {
                                    TigerResult<string> result = new TigerResult<string>(false, "图片不存在");
                                    result.ErrKey = "";
                                    json = JsonConvert.SerializeObject(result);
                                }
                            }
                            else
                            {
                                TigerResult<string> result = new TigerResult<string>(false, "数据错误");
                                result.ErrKey = "";
                                json = JsonConvert.SerializeObject(result);
                            }
                            break;
                        case 1:
                            // Deleting a slot that has no row still goes through ExecuteNonQuery
                            // and returns its result.
                            sql = string.Format("delete from ba_item_image where item_no=@item_no and [index]={0}", index);
                            lstParam.Add(Utility.Utility.CreateDbParameter("@item_no", item_no));

                            json = JsonConvert.SerializeObject(DataService.ExecuteNonQuery(dbHelper, sql, lstParam.ToArray()));
                            break;
                        case 2:
                            //取得一张图片的内容，Binary
                            sql = string.Format("SELECT top 1 [pic] from ba_item_image where item_no=@item_no and [index]={0}", index);
                            lstParam.Add(Utility.Utility.CreateDbParameter("@item_no", item_no));

                            // ExecuteScalar yields the first column of the first row; Data is null
                            // when no row matches or pic is null.
                            TigerResult<byte[]> result2 = DataService.ExecuteScalar<byte[]>(dbHelper, sql, lstParam.ToArray());
                            if (result2.Result)
                            {
                                // A missing image is reported as success with an empty string as
                                // data, not as an error.
                                if (result2.Data == null)
                                {
                                    TigerResult<string> result1 = new TigerResult<string>(true, "");
                                    result1.ErrKey = "";
                                    result1.Result = true;
                                    result1.Data = "";
                                    json = JsonConvert.SerializeObject(result1);
                                }
                                else
                                {
                                    string material64 = Convert.ToBase64String(result2.Data);
                                    TigerResult<item_image> resultA = new TigerResult<item_image>(true, "");
                                    resultA.ErrKey = "";
                                    resultA.Result = true;
                                    // The returned index echoes the requested one, and the bytes
                                    // are re-encoded with the JPEG data-URI prefix.
                                    resultA.Data = new item_image() { index = this.index, image64 = "data:image/jpeg;base64," + material64 };

                                    json = JsonConvert.SerializeObject(resultA);
                                }
                            }
                            else
                            {
                                TigerResult<string> result1 = new TigerResult<string>(false, result2.ErrMessage);
                                result1.ErrKey = "";
                                json = JsonConvert.SerializeObject(result1);
                            }
                            break;
                        case 3:
                            // The view exposes the item's images as four columns, so at most four
                            // images are returned.
                            sql = "select pic1,pic2,pic3,pic4 from v_item_image where item_no=@item_no";
                            lstParam.Add(Utility.Utility.CreateDbParameter("@item_no", item_no));

                            TigerResult<DataSet> result3 = DataService.ExecuteDataSet(dbHelper, sql, lstParam.ToArray());
                            if (result3.Result)
                            {
                                List<item_image> images = null;
                                // When the query finds no row, images stays null, so the success
                                // result carries null data rather than an empty list.
                                if (result3.Data != null && result3.Data.Tables.Count > 0 && result3.Data.Tables[0].Rows.Count > 0)
                                {
                                    images = new List<item_image>();
                                    // Only the first row is read; a null column, or one whose
                                    // value is not a byte array, is skipped, so a result of slots
                                    // 1 and 3 can leave gaps in the indexes.
                                    DataRow row = result3.Data.Tables[0].Rows[0];
                                    byte[] pic1 = row["pic1"] as byte[];
                                    byte[] pic2 = row["pic2"] as byte[];
                                    byte[] pic3 = row["pic3"] as byte[];
                                    byte[] pic4 = row["pic4"] as byte[];
                                    if (pic1 != null)
                                        images.Add(new item_image() { index = 1, image64 = "data:image/jpeg;base64," + Convert.ToBase64String(pic1) });
                                    if (pic2 != null)
                                        images.Add(new item_image() { index = 2, image64 = "data:image/jpeg;base64," + Convert.ToBase64String(pic2) });
                                    if (pic3 != null)
                                        images.Add(new item_image() { index = 3, image64 = "data:image/jpeg;base64," + Convert.ToBase64String(pic3) });
                                    if (pic4 != null)
                                        images.Add(new item_image() { index = 4, image64 = "data:image/jpeg;base64," + Convert.ToBase64String(pic4) });
                                }

                                // The failure branch below uses a different data type, but it is
                                // serialized the same way, with the error message from the data
                                // set query.
                                TigerResult<List<item_image>> resultL = new TigerResult<List<item_image>>(true, "");
                                resultL.ErrKey = "";
                                resultL.Result = true;
                                resultL.Data = images;
                                json = JsonConvert.SerializeObject(resultL);
                            }
                            else
                            {
                                TigerResult<item_image> result1 = new TigerResult<item_image>(false, result3.ErrMessage);
                                result1.ErrKey = "";
                                json = JsonConvert.SerializeObject(result1);
                            }
                            break;
                        // Any direction outside 0 to 3 is rejected with an error result before any
                        // SQL runs.
                        default:
                            TigerResult<string> resultD = new TigerResult<string>(false, "数据错误");
                            resultD.ErrKey = "";
                            json = JsonConvert.SerializeObject(resultD);
                            break;
                    }
                }
                else
                {
                    // Validation failure for a null or empty item_no; no database call is made.
                    TigerResult<string> result2 = new TigerResult<string>(false, "必须提供item_no来操作明细数据");
                    result2.ErrKey = "";
                    json = JsonConvert.SerializeObject(result2);
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged and returned to the caller.
                Tool.Logs.Error("RequestResult", ex.Message);
                TigerResult<string> result = new TigerResult<string>(false, ex.Message);
                result.ErrKey = "";
                json = JsonConvert.SerializeObject(result);
            }
            return json;
        }

        public string RequestName()
        {
            return "ba_item_image";
        }

        /// <summary>
        /// Serialization shape for image results: the slot index and the base64 data URI.
        /// </summary>
        public class item_image
        {
            public int index { get; set; }
            public string image64 { get; set; }
        }
    }
}
