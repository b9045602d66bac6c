/*
 * Reads top-up records for stored-value cards or member accounts, and card-replacement records,
 * from the database. Each reader builds a SQL string from a resource template plus optional filter
 * fragments. It then maps each row into a list model and wraps the result in a W82NewRetMsg, which
 * linqDataBaseHelper._TransformString turns into the returned string.
 * GetSaveCardReplaceLog20150410 is the public entry that picks a replacement-log reader from the
 * configured product type. Failures are written to the error log and reported through State false
 * and a resource message rather than thrown.
 */
using System;
using System.Collections.Generic;
using Tiger.MiddleWare.Business;
using System.Data;
using Tiger.MiddleWare.Models;
using System.ServiceModel;
using Newtonsoft.Json;
using Tiger.Utility;
using Tiger.Utility.Product;
using Tiger.Global;
using Communication.Core;
using LitJson;
using Newtonsoft.Json.Linq;

namespace Tiger.MiddleWare.Service.BLL
{
    public partial class SaveCardHelper
    {
        /// <summary>
        /// Returns the top-up flow for stored-value cards, filtered by card and date range. The
        /// arguments are typed object but are cast with (string), so a non-string argument throws
        /// at the cast and lands in the catch block, which returns the error message instead.
        /// </summary>
        private static string GetSavingCardAddMoneyFlow(object cardID, object startDate, object endDate)
        {
            IDataReader _Reader = null;

            List<W82SaveCardAddMoneyFlow> _AddMoneyLogList;
            W82SaveCardAddMoneyFlow _AddMoneyModel;

            W82NewRetMsg _RetMsgModel = new W82NewRetMsg();

            try
            {
                // The connection is disposed when the using block ends, on both the success path
                // and the exception path.
                using (var _WebConnection = GlobalHelper._Global.DatabaseFactory().GetConnection())
                {
                    _WebConnection.Open();

                    // The base query text is looked up indirectly: the resource value is a key
                    // passed to GetValueFromProperty, whose result is cast to string.
                    string _SQLString = (string)(HOperateFileIOHeler.GetValueFromProperty(Res.SaveCard_GetSaveCardAddMoneyFlow));

                    _AddMoneyLogList = new List<W82SaveCardAddMoneyFlow>();

                    // Filter fragments are appended after the base query in order: card first,
                    // then one date fragment. For example, with card "C01", a start date and an
                    // empty end date, the query is base + WhereCardID + DateFrom.
                    if (!string.IsNullOrEmpty((string)cardID))
                    {
                        // Each single quote in the value is doubled before formatting, so A'1
                        // becomes A''1 inside the fragment.
                        _SQLString = _SQLString + string.Format(Res.SaveCard_WhereCardID, Convert.ToString(cardID).Replace("'", "''"));
                    }
                    if (!string.IsNullOrEmpty((string)startDate) && !string.IsNullOrEmpty((string)endDate))
                    {
                        _SQLString = _SQLString + string.Format(Res.SaveCard_DateFromTo, Convert.ToString(startDate).Replace("'", "''"), Convert.ToString(endDate).Replace("'", "''"));
                    }
                    else if (!string.IsNullOrEmpty((string)startDate))
                    {
                        _SQLString = _SQLString + string.Format(Res.SaveCard_DateFrom, Convert.ToString(startDate).Replace("'", "''"));
                    }
                    else
                    {
                        // This branch runs whenever startDate is empty, including when endDate is
                        // also empty; in that case an empty string is formatted into the DateEnd
                        // fragment.
                        _SQLString = _SQLString + string.Format(Res.SaveCard_DateEnd, Convert.ToString(endDate).Replace("'", "''"));
                    }

                    // The reader is created on the same open connection, so it must be read and
                    // closed before the using block disposes that connection.
                    _Reader = GlobalHelper._Global.DatabaseFactory().CreateDataReader(_WebConnection, _SQLString, null);

                    while (_Reader.Read())
                    {
                        _AddMoneyModel = new W82SaveCardAddMoneyFlow();

                        // Column 0 is read without a DBNull check, unlike columns 1 to 7, whose
                        // fields keep their defaults when the value is null.
                        _AddMoneyModel.card_id = (string)HOperateXmlHelper.TransformToString(_Reader.GetValue(0));

                        if (!_Reader.IsDBNull(1))
                        {
                            _AddMoneyModel.card_name = (string)HOperateXmlHelper.TransformToString(_Reader.GetValue(1));
                        }

                        if (!_Reader.IsDBNull(2))
                        {
                            _AddMoneyModel.branch_no = (string)HOperateXmlHelper.TransformToString(_Reader.GetValue(2));
                        }

                        if (!_Reader.IsDBNull(3))
                        {
                            _AddMoneyModel.oper_date = _Reader.GetDateTime(3).ToString("yyyy-MM-dd HH:mm:ss");
                        }

                        if (!_Reader.IsDBNull(4))
                        {
                            // Column 4 is cast straight to string rather than going through
                            // TransformToString, so a non-string column type throws here.
                            _AddMoneyModel.oper_id = (string)_Reader.GetValue(4);
                        }

                        if (!_Reader.IsDBNull(5))
                        {
                            // Columns 5 to 7 must be decimal-typed in the query result for
                            // GetDecimal to succeed.
                            _AddMoneyModel.topUp_money = _Reader.GetDecimal(5);
                        }

                        if (!_Reader.IsDBNull(6))
                        {
                            _AddMoneyModel.old_card_amt = _Reader.GetDecimal(6);
                        }

                        if (!_Reader.IsDBNull(7))
                        {
                            _AddMoneyModel.new_card_amt = _Reader.GetDecimal(7);
                        }

                        _AddMoneyLogList.Add(_AddMoneyModel);
                    }

                    _Reader.Close();

                    // State true is set only after every row has been read, so an empty result
                    // still reports success with an empty list in RetValue.
                    _RetMsgModel.State = true;

                    _RetMsgModel.RetValue = (string)(linqDataBaseHelper._TransformString(_AddMoneyLogList));
                }
            }
            catch (Exception e)
            {
                // The full exception text, prefixed by a method-specific resource label, goes to
                // the error log file; the caller only gets the generic Err_Message.
                GlobalHelper._Global.OperateFileIOHeler().WriteLineLog(Res.ErrLogPath, Res.SaveCardDay_GetSaveCardAddMoneyFlow + HOperateXmlHelper.TransformToString(e.ToString()));

                _RetMsgModel.State = false;
                _RetMsgModel.Message = Res.Err_Message;


                return (string)(linqDataBaseHelper._TransformString(_RetMsgModel));
            }
            return (string)(linqDataBaseHelper._TransformString(_RetMsgModel));
        }
        /// <summary>
        /// Same steps as GetSavingCardAddMoneyFlow, including the filter order and column mapping.
        /// The differences are that the base query comes from the
        /// SaveCard_GetVipAccountAddMoneyFlow key and that errors are logged under a different
        /// label.
        /// </summary>
        private static string GetVipAccountAddMoneyFlow(object cardID, object startDate, object endDate)
        {
            IDataReader _Reader = null;

            List<W82SaveCardAddMoneyFlow> _AddMoneyLogList;
            W82SaveCardAddMoneyFlow _AddMoneyModel;

            W82NewRetMsg _RetMsgModel = new W82NewRetMsg();

            try
            {
                using (var _WebConnection = GlobalHelper._Global.DatabaseFactory().GetConnection())
                {
                    _WebConnection.Open();

                    string _SQLString = (string)(HOperateFileIOHeler.GetValueFromProperty(Res.SaveCard_GetVipAccountAddMoneyFlow));

                    _AddMoneyLogList = new List<W82SaveCardAddMoneyFlow>();

                    if (!string.IsNullOrEmpty((string)cardID))
                    {
                        // Uses the same card and date fragment resources as the stored-value card
                        // query, so both base queries must accept the same appended filter text.
                        _SQLString = _SQLString + string.Format(Res.SaveCard_WhereCardID, Convert.ToString(cardID).Replace("'", "''"));
                    }
                    if (!string.IsNullOrEmpty((string)startDate) && !string.IsNullOrEmpty((string)endDate))
                    {
                        _SQLString = _SQLString + string.Format(Res.SaveCard_DateFromTo, Convert.ToString(startDate).Replace("'", "''"), Convert.ToString(endDate).Replace("'", "''"));
                    }
                    else if (!string.IsNullOrEmpty((string)startDate))
                    {
                        _SQLString = _SQLString + string.Format(Res.SaveCard_DateFrom, Convert.ToString(startDate).Replace("'", "''"));
                    }
                    else
                    {
                        _SQLString = _SQLString + string.Format(Res.SaveCard_DateEnd, Convert.ToString(endDate).Replace("'", "''"));
                    }

                    _Reader = GlobalHelper._Global.DatabaseFactory().CreateDataReader(_WebConnection, _SQLString, null);

                    while (_Reader.Read())
                    {
                        _AddMoneyModel = new W82SaveCardAddMoneyFlow();

                        _AddMoneyModel.card_id = (string)(HOperateXmlHelper.TransformToString(_Reader.GetValue(0)));

                        if (!_Reader.IsDBNull(1))
                        {
                            _AddMoneyModel.card_name = (string)(HOperateXmlHelper.TransformToString(_Reader.GetValue(1)));
                        }

                        if (!_Reader.IsDBNull(2))
                        {
                            _AddMoneyModel.branch_no = (string)(HOperateXmlHelper.TransformToString(_Reader.GetValue(2)));
                        }

                        if (!_Reader.IsDBNull(3))
                        {
                            _AddMoneyModel.oper_date = _Reader.GetDateTime(3).ToString("yyyy-MM-dd HH:mm:ss");
                        }

                        if (!_Reader.IsDBNull(4))
                        {
                            _AddMoneyModel.oper_id = (string)(_Reader.GetValue(4));
                        }

                        if (!_Reader.IsDBNull(5))
                        {
                            _AddMoneyModel.topUp_money = _Reader.GetDecimal(5);
                        }

                        if (!_Reader.IsDBNull(6))
                        {
                            _AddMoneyModel.old_card_amt = _Reader.GetDecimal(6);
                        }

                        if (!_Reader.IsDBNull(7))
                        {
                            _AddMoneyModel.new_card_amt = _Reader.GetDecimal(7);
                        }

                        _AddMoneyLogList.Add(_AddMoneyModel);
                    }

                    _Reader.Close();

                    _RetMsgModel.State = true;

                    _RetMsgModel.RetValue = (string)(linqDataBaseHelper._TransformString(_AddMoneyLogList));
                }
            }
            catch (Exception e)
            {
                GlobalHelper._Global.OperateFileIOHeler().WriteLineLog(Res.ErrLogPath, Res.SaveCardDay_GetVipAccountAddMoneyFlow + HOperateXmlHelper.TransformToString(e.ToString()));

                _RetMsgModel.State = false;
                _RetMsgModel.Message = Res.Err_Message;


                return (string)(linqDataBaseHelper._TransformString(_RetMsgModel));
            }
            return (string)(linqDataBaseHelper._TransformString(_RetMsgModel));
        }
        /// <summary>
        /// Chooses the replacement-log reader by the configured product type. The first group of
        /// types goes to GetVipAccounReplaceLog and the second group to GetSaveCardReplaceLog.
        /// </summary>
        public static string GetSaveCardReplaceLog20150410(string startDate, string endDate)
        {
            switch (GlobalHelper._Global._MiddleWareArgs.GetProductType())
            {
                case ProductType.fc_fgdsj:
                case ProductType.fc_tkpos_xf_hyk:
                case ProductType.fc_tkpos_xf_cz:
                case ProductType.fc_tkpos_cllhzz:
                case ProductType.fc_product8:
                case ProductType.fc_product9:
                case ProductType.fc_product14:
                case ProductType.fc_product65:
                case ProductType.fc_product66:
                    return GetVipAccounReplaceLog(startDate, endDate);
                case ProductType.fc_tkpos_zf:
                case ProductType.fc_tkpos_xl:
                case ProductType.fc_product15:
                case ProductType.fc_product31:
                case ProductType.fc_product52:
                case ProductType.fc_product100:
                    return GetSaveCardReplaceLog(startDate, endDate);
                default:
                    // An unlisted product type returns the Err_HardwareState resource string as
                    // is, not wrapped in a W82NewRetMsg like the other paths.
                    return Res.Err_HardwareState;
            }
        }
        /// <summary>
        /// Returns card-replacement records within a date range. Both dates are required: if either
        /// is empty, no query runs and the result is State false with the SaveCardDay_NoData
        /// message.
        /// </summary>
        private static string GetSaveCardReplaceLog(object startDate, object endDate)

        {

            IDataReader _Reader = null;

            List<W82ReplaceCardLog> _ReplaceCardLogList;
            W82ReplaceCardLog _ReplaceCardLogModel;

            W82NewRetMsg _RetMsgModel = new W82NewRetMsg();

            string _RetValue = null;

            try
            {
                using (var _WebConnection = GlobalHelper._Global.DatabaseFactory().GetConnection())
                {
                    _WebConnection.Open();

                    // Unlike the add-money readers, the resource string itself is the query and is
                    // used as a format string with placeholders {0} and {1} for the start and end
                    // dates.
                    string _SQLString = Res.SaveCard_GetSaveCardReplaceLog;

                    _ReplaceCardLogList = new List<W82ReplaceCardLog>();

                    if (!string.IsNullOrEmpty((string)startDate) && !string.IsNullOrEmpty((string)endDate))
                    {
                        // Both dates have their single quotes doubled before being formatted into
                        // the query.
                        _SQLString = string.Format(_SQLString, Convert.ToString(startDate).Replace("'", "''"), Convert.ToString(endDate).Replace("'", "''"));

                        _Reader = GlobalHelper._Global.DatabaseFactory().CreateDataReader(_WebConnection, _SQLString, null);

                        while (_Reader.Read())
                        {
                            _ReplaceCardLogModel = new W82ReplaceCardLog();

                            // Only three columns are mapped: 0 for the new card, 13 for the
                            // operation date and 16 for the old card. The query must therefore
                            // return at least 17 columns.
                            _ReplaceCardLogModel.new_card_ID = (string)(HOperateXmlHelper.TransformToString(_Reader.GetValue(0)));

                            if (!_Reader.IsDBNull(13))
                            {
                                // The date is formatted with the NormalDateFormat resource, not
                                // the literal pattern used by the add-money readers.
                                _ReplaceCardLogModel.oper_date = _Reader.GetDateTime(13).ToString(Res.NormalDateFormat);
                            }

                            if (!_Reader.IsDBNull(16))
                            {
                                _ReplaceCardLogModel.old_card_ID = (string)HOperateXmlHelper.TransformToString(_Reader.GetValue(16));
                            }

                            _ReplaceCardLogList.Add(_ReplaceCardLogModel);
                        }

                        _Reader.Close();

                        _RetMsgModel.State = true;
                        _RetMsgModel.RetValue = (string)(linqDataBaseHelper._TransformString(_ReplaceCardLogList));
                    }

                    else
                    {

                        _RetMsgModel.State = false;
                        _RetMsgModel.Message = Res.SaveCardDay_NoData;
                    }


                    // The result is converted once at this point for both the success and the
                    // missing-dates outcomes, and then returned after the try block.
                    _RetValue = (string)(linqDataBaseHelper._TransformString(_RetMsgModel));

                }
            }
            catch (Exception e)
            {
                GlobalHelper._Global.OperateFileIOHeler().WriteLineLog(Res.ErrLogPath, Res.SaveCardDay_GetSaveCardReplaceLog + HOperateXmlHelper.TransformToString(e.ToString()));

                _RetMsgModel.State = false;
                // The catch path reports SaveCardDay_Err_Message, a different message from the
                // Err_Message used by the add-money readers.
                _RetMsgModel.Message = Res.SaveCardDay_Err_Message;

                _RetValue = (string)(linqDataBaseHelper._TransformString(_RetMsgModel));
            }

           
            // Holds either the converted result from the try block or the converted error model
            // from the catch block.
            return _RetValue;
        }
    }
}
