/*
 * Loads every row of the w82_item table into the shared ListItems cache and hands it out in pages
 * of up to 1000 items, starting at an offset the caller gives. The cache is filled on first use,
 * or again when the offset is greater than its count. Other calls are served from memory without a
 * query. Each row becomes a W82ItemInfo: every lowercased column name is turned into a key by
 * KEYGenerator.AbcGenerateKey, and a switch on that key picks the property and the conversion. Any
 * exception is logged and returned as null, the same value returned when the offset is past the
 * end of the data.
 */
using System;
using System.Linq;
using Tiger.MiddleWare.Models;
using System.Data;
using System.Collections.Generic;
using Tiger.NewHandler;
using TigerData.Client.Model;
using Tiger.Utility;

namespace Tiger.MiddleWare.Service.BLL
{
    public partial class ItemInOutHelper
    {
        /// <summary>
        /// Returns the slice of the cached list that begins at itemIndex. It holds 1000 items when
        /// that many remain and the rest otherwise, and it is null when itemIndex is at or past the
        /// end. Calling with 0, 1000, 2000 and so on walks the whole table until null comes back.
        /// </summary>
        public static W82ItemInfo[] GetItemInfo(int itemIndex)
        {
            try
            {
                // Reloads only when the cache is empty or itemIndex lies strictly beyond it. An
                // itemIndex equal to Count does not reload, so with 2500 cached items a call with
                // 2500 falls through and returns null. A table with no rows leaves the list empty,
                // so every later call queries again.
                if (ListItems.Count == 0 || ListItems.Count < itemIndex)
                {
                    // The list is cleared before the query runs. Rows are collected separately and
                    // added only after the read completes, so if the query or the read fails part
                    // way, the list is left empty and the next call reloads it.
                    ListItems.Clear();
                    List<W82ItemInfo> loadedItems = new List<W82ItemInfo>();

                    // The using blocks dispose the reader and connection even when a conversion
                    // throws, before the catch below logs the error.
                    using (IDbConnection dbConnection = GlobalHelper._Global.CreatePesslDbConnection())
                    {
                        dbConnection.Open();
                        // select * returns whatever columns the table currently has, so the set of
                        // properties filled depends on which of those columns have a matching case
                        // below.
                        using (IDataReader dataReader = GlobalHelper._Global.ExecuteDataReader(dbConnection, "select * from w82_item"))
                        {
                            // The column count and names are fixed for one result set, so the
                            // count is read once, outside the row loop.
                            int fieldLengh = dataReader.FieldCount;
                            string sFeildName = "";
                            uint crc32Value;
                            W82ItemInfo item = null;
                            int i = 0;

                            // Each row read produces one W82ItemInfo, and rows are appended in the
                            // order the reader returns them.
                            while (ReadDataRecord.Read(dataReader))
                            {
                                // A new object is made for every row; the variable declared above
                                // only holds the reference to the current one.
                                item = new W82ItemInfo();
                                for (i = 0; i < fieldLengh; i++)
                                {
                                    sFeildName = dataReader.GetName(i);
                                    // The name is lowercased before the key is made, so matching
                                    // does not depend on how the column name is cased in the
                                    // database. Each case constant stands for one column, and the
                                    // assignment inside it shows which property that column fills.
                                    crc32Value = KEYGenerator.AbcGenerateKey(sFeildName.ToLower());

                                    // There is no default branch: a column whose key matches no
                                    // case is skipped silently, and its property keeps its default
                                    // value.
                                    switch (crc32Value)
                                    {
                                        case 3174040380:
                                            // Text columns are converted with ToString. A database
                                            // null becomes an empty string rather than null, and a
                                            // number or date stored in such a column arrives in
                                            // its default string form.
                                            string bonded_flag = (dataReader.GetValue(i).ToString());
                                            item.bonded_flag = bonded_flag;
                                            break;
                                        case 3588021619:
                                            // Dates and integers go through the ReadDataRecord
                                            // helpers, which return nullable values, unlike the
                                            // text columns handled with ToString.
                                            DateTime? create_date = ReadDataRecord.GetDateTime(dataReader, i);
                                            item.create_date = create_date;
                                            break;
                                        case 552643070:
                                            string creator = (dataReader.GetValue(i).ToString());
                                            item.creator = creator;
                                            break;
                                        case 1641369964:
                                            // Stored into a nullable int property, so whatever
                                            // null the helper returns is kept rather than turned
                                            // into zero.
                                            int? currentbond = ReadDataRecord.GetInt(dataReader, i);
                                            item.currentbond = currentbond;
                                            break;
                                        case 4242484772:
                                            string customerid = (dataReader.GetValue(i).ToString());
                                            item.customerid = customerid;
                                            break;
                                        case 3773353134:
                                            string editor = (dataReader.GetValue(i).ToString());
                                            item.editor = editor;
                                            break;
                                        case 4004152857:
                                            string expirechange = (dataReader.GetValue(i).ToString());
                                            item.expirechange = expirechange;
                                            break;
                                        case 2648161431:
                                            int? id = ReadDataRecord.GetInt(dataReader, i);
                                            item.id = id;
                                            break;
                                        case 2322047511:
                                            string ipluhend = (dataReader.GetValue(i).ToString());
                                            item.ipluhend = ipluhend;
                                            break;
                                        case 2388300711:
                                            string ipluhstart = (dataReader.GetValue(i).ToString());
                                            item.ipluhstart = ipluhstart;
                                            break;
                                        case 1673821019:
                                            string itemCode = (dataReader.GetValue(i).ToString());
                                            item.itemCode = itemCode;
                                            break;
                                        case 952957625:
                                            string itemID = (dataReader.GetValue(i).ToString());
                                            item.itemID = itemID;
                                            break;
                                        case 607019098:
                                            string itemname = (dataReader.GetValue(i).ToString());
                                            item.itemname = itemname;
                                            break;
                                        case 2358544202:
                                            string itemno = (dataReader.GetValue(i).ToString());
                                            item.itemno = itemno;
                                            break;
                                        case 2085759229:
                                            // A flag is true only when the value's text is exactly
                                            // "1", and any other text, including a null column,
                                            // gives false. For example, an integer 1 becomes "1"
                                            // and so true, while 0 or 2 give false.
                                            bool limitreturn = (dataReader.GetValue(i).ToString() == "1") ? true : false;
                                            item.limitreturn = limitreturn;
                                            break;
                                        case 3717477814:
                                            string ManeData = (dataReader.GetValue(i).ToString());
                                            item.ManeData = ManeData;
                                            break;
                                        case 2420739285:
                                            int? maxfraction = ReadDataRecord.GetInt(dataReader, i);
                                            item.maxfraction = maxfraction;
                                            break;
                                        case 1261986203:
                                            int? maxprior = ReadDataRecord.GetInt(dataReader, i);
                                            item.maxprior = maxprior;
                                            break;
                                        case 2826230212:
                                            string nativeplace = (dataReader.GetValue(i).ToString());
                                            item.nativeplace = nativeplace;
                                            break;
                                        case 2520777809:
                                            // Uses the same exact "1" test as the other flag
                                            // columns.
                                            bool needexpire = (dataReader.GetValue(i).ToString() == "1") ? true : false;
                                            item.needexpire = needexpire;
                                            break;
                                        case 2753116493:
                                            bool needproduce = (dataReader.GetValue(i).ToString() == "1") ? true : false;
                                            item.needproduce = needproduce;
                                            break;
                                        case 1679775516:
                                            // Uses the same "1" test; the property name is used as
                                            // it stands.
                                            bool _20No = (dataReader.GetValue(i).ToString() == "1") ? true : false;
                                            item._20No = _20No;
                                            break;
                                        case 1609668029:
                                            string outofbonds = (dataReader.GetValue(i).ToString());
                                            item.outofbonds = outofbonds;
                                            break;
                                        case 2007577716:
                                            string outofexpire = (dataReader.GetValue(i).ToString());
                                            item.outofexpire = outofexpire;
                                            break;
                                        case 1244160480:
                                            string promoteout = (dataReader.GetValue(i).ToString());
                                            item.promoteout = promoteout;
                                            break;
                                        case 731922352:
                                            string pvendorid = (dataReader.GetValue(i).ToString());
                                            item.pvendorid = pvendorid;
                                            break;
                                        case 3242449691:
                                            string showmakeno = (dataReader.GetValue(i).ToString());
                                            item.showmakeno = showmakeno;
                                            break;
                                        case 3803376740:
                                            string status = (dataReader.GetValue(i).ToString());
                                            item.status = status;
                                            break;
                                        case 3792016198:
                                            string stock_unit = (dataReader.GetValue(i).ToString());
                                            item.stock_unit = stock_unit;
                                            break;
                                        case 2912563721:
                                            // Uses the same exact "1" test; stockcheck and
                                            // stockcheck2 come from two separate columns and are
                                            // set independently.
                                            bool stockcheck = (dataReader.GetValue(i).ToString() == "1") ? true : false;
                                            item.stockcheck = stockcheck;
                                            break;
                                        case 2857583540:
                                            bool stockcheck2 = (dataReader.GetValue(i).ToString() == "1") ? true : false;
                                            item.stockcheck2 = stockcheck2;
                                            break;
                                        case 743843412:
                                            string svendorid = (dataReader.GetValue(i).ToString());
                                            item.svendorid = svendorid;
                                            break;
                                        case 646405394:
                                            string tariff = (dataReader.GetValue(i).ToString());
                                            item.tariff = tariff;
                                            break;
                                        case 1066921150:
                                            string TariffDesc = (dataReader.GetValue(i).ToString());
                                            item.TariffDesc = TariffDesc;
                                            break;
                                        case 876627611:
                                            string tel = (dataReader.GetValue(i).ToString());
                                            item.tel = tel;
                                            break;
                                        case 3792472900:
                                            string unit = (dataReader.GetValue(i).ToString());
                                            item.unit = unit;
                                            break;
                                        case 302728448:
                                            // Stored as a nullable int like the other integer
                                            // columns, through the same helper.
                                            int? validperiod = ReadDataRecord.GetInt(dataReader, i);
                                            item.validperiod = validperiod;
                                            break;
                                        case 972746140:
                                            string vendorid = (dataReader.GetValue(i).ToString());
                                            item.vendorid = vendorid;
                                            break;
                                        case 1785884221:
                                            string vendorname = (dataReader.GetValue(i).ToString());
                                            item.vendorname = vendorname;
                                            break;
                                        case 1554398702:
                                            // The last text column handled; any column after it in
                                            // the switch order simply has no case.
                                            string wear_tax = (dataReader.GetValue(i).ToString());
                                            item.wear_tax = wear_tax;
                                            break;

                                    }
                                }
                                // The item is added even if no column matched, in which case all
                                // its properties hold their defaults.
                                loadedItems.Add(item);
                            }
                        }
                    }
                    ListItems.AddRange(loadedItems);
                }

                // With 2500 cached items: itemIndex 1000 passes 2500 >= 2000 and returns items
                // 1000 to 1999. itemIndex 2000 fails that test, and 2500 <= 2000 is false, so the
                // last branch returns the 500 items from 2000. itemIndex 2500 meets Count <=
                // itemIndex and returns null. ToArray gives a new array on every call, but its
                // elements are the same objects held in the cache.
                if (ListItems.Count >= (itemIndex + 1000))
                    return ListItems.GetRange(itemIndex, 1000).ToArray();
                else if (ListItems.Count <= itemIndex)
                    return null;
                else
                    return ListItems.GetRange(itemIndex, ListItems.Count - itemIndex).ToArray();
            }
            catch (Exception err)
            {
                // Failures from opening the connection, running the query, a conversion or
                // GetRange are logged with the full exception text under this method's name.
                LoggerHelper.Error(GlobalHelper._Global,"ItemInOutHelper.GetItemInfo",err.ToString());
                // A negative itemIndex skips the reload and makes GetRange throw
                // ArgumentOutOfRangeException, which also ends here. A caller cannot tell this
                // null from the past-the-end null, so a loop that pages until null also stops on
                // an error.
                return null;
            }
        }
    }
}
