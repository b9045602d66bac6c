/*
 * Sends SMS messages through one of two gateway helpers, chosen by settings loaded from the
 * database. The static constructor fills the shared smsSender once, before any static member is
 * first used, by reading key/value rows through GetSendSmsTerrace. SendSms then checks the
 * caller's registration and the loaded credentials and dispatches to the JXT or KLT helper.
 * InsertSmsTerraceInfo builds one SQL text from resource fragments and runs it, and
 * GetSmsTerraceInfo reads the settings rows into a caller-supplied object without touching the
 * shared one. The queries and some names differ when the product type is NewMBBMobileReport.
 */
using System;
using System.Text;
using System.ServiceModel;
using System.Data;
using System.Data.SqlClient;
using Tiger.Utility.DbAccess;
using Tiger.Utility.Product;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Service.Sms;
using Tiger.MiddleWare.Service.Sms.KLT;
using Tiger.MiddleWare.Service.Sms.JXT;

namespace Tiger.MiddleWare.Service.BLL
{
    /// <summary>
    /// 发送短信
    /// </summary>
    public class SendSmsHelper
    {
        /// <summary>
        /// Settings shared by every SendSms call. GetSendSmsTerrace replaces this as a whole,
        /// assigning a fresh object before it reads any rows, so a failed load leaves a partly
        /// filled or empty sender rather than null.
        /// </summary>
        public static SmsSender smsSender;

        /// <summary>
        /// Runs once per application domain. Its return value is ignored, so a failed load is
        /// reported only through the error log written by GetSendSmsTerrace.
        /// </summary>
        static SendSmsHelper()
        {
            GetSendSmsTerrace();
        }

        /// <summary>
        /// 发送短信
        /// </summary>
        /// <param name="branchNo">分行号</param>
        /// <param name="terminalNo">终端号</param>
        /// <param name="mobileNo">手机号码</param>
        /// <param name="sms">短信内容</param>
        /// <returns></returns>
        public static W82RetMsg SendSms(string branchNo, string terminalNo, string mobileNo, string sms)
        {
            // Registration is checked first: ApplyUsersMiddleWare sets State and may write its
            // reason into Msg through the ref field, and a false State is returned as is.
            W82RetMsg retMsg = new W82RetMsg();

            //应用有效性
            retMsg.State = CheckRegister.ApplyUsersMiddleWare(branchNo, terminalNo, ref retMsg.Msg);
            if (!retMsg.State)
            {
                return retMsg;
            }

            //##2参数检验
            if (string.IsNullOrEmpty(smsSender.SenderPassWord) || string.IsNullOrEmpty(smsSender.SenderAccount))
            {
                // Reached when the loaded account or password is null or empty, for example when
                // the settings rows are missing or the load failed; no gateway is contacted.
                retMsg.State = false;
                retMsg.Msg = "短信未能发送！";
                return retMsg;
            }

            SmsTerrace _smsTerrace = smsSender.SmsTerrace;

            //##3分平台发短信
            switch (_smsTerrace)
            {
                // JXT needs a service URL in addition to the credentials; without one the send is
                // refused with a configuration message.
                case SmsTerrace.JXT:
                    Tiger.MiddleWare.Service.Sms.JXT.JXTSmsHelper _jxt = new JXTSmsHelper();
                    if (string.IsNullOrEmpty(smsSender.ServiceUrl))
                    {
                        retMsg.State = false;
                        retMsg.Msg = "短信平台地址未配置！";
                    }
                    else
                    {
                        // The static JXT sender reports success through State and writes its
                        // message into Msg by ref.
                        retMsg.State = JXTSmsHelper.SendMessage(mobileNo, sms, ref retMsg.Msg);
                    }
                    break;
                case SmsTerrace.KLT:
                    KLTShortMessageHelper _klt = new KLTShortMessageHelper();
                    // KLT is sent through a new helper instance per call, which also returns
                    // success and writes its message into Msg by ref.
                    retMsg.State = _klt.SendMessage(mobileNo, sms, ref retMsg.Msg);
                    break;
                default:
                    break;
            }

            return retMsg;
        }

        /// <summary>
        /// 修改短信模版的msgid
        /// </summary>
        /// <param name="newMsgID"></param>
        /// <returns></returns>
        public static bool UpdateSmsMsgID(int newMsgID)
        {
            return false;
        }

        /// <summary>
        /// 获取短信终端
        /// </summary>
        /// <returns></returns>
        public static bool GetSendSmsTerrace()
        {
            // Holds the key of the current row. Each row is one setting, with the key in column 1
            // and the value in column 0.
            string _value = "";
            try
            {
                // A new object for each load, so settings from an earlier load never mix with the
                // new ones.
                smsSender = new SmsSender();

                string sql = string.Format(Tiger.MiddleWareResList.SQL204514_015);

                // The NewMBBMobileReport product reads its settings with a different query
                // resource.
                if (GlobalHelper._Global._MiddleWareArgs.Product.ProductType == ProductType.NewMBBMobileReport)
                {
                    sql = string.Format(Tiger.MiddleWareResList.SQL204514_017);
                }

                using (IDbConnection _con = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    _con.Open();

                    IDataReader dr = GlobalHelper._Global.GetDBHelper().ExecuteReader(_con, sql);
                    while (dr.Read())
                    {
                        // Keys are compared exactly and case-sensitively. Unknown keys are
                        // ignored, and if a key is repeated, the last row wins.
                        _value = dr.GetString(1);

                        if (_value == "smsTerrace")
                        {
                            // Enum.Parse throws for a name that is not an SmsTerrace member. That
                            // ends the loop, logs the error and returns false, keeping the rows
                            // read so far.
                            smsSender.SmsTerrace = (SmsTerrace)Enum.Parse(typeof(SmsTerrace), dr.GetString(0));
                        }
                        else if (_value == "senderAccount")
                        {
                            smsSender.SenderAccount = dr.GetString(0);
                        }
                        else if (_value == "senderPassword")
                        {
                            smsSender.SenderPassWord = dr.GetString(0);
                        }
                        else if (_value == "extendCode")
                        {
                            smsSender.ExtendCode = dr.GetString(0);
                        }
                        else if (_value == "serverUrl")
                        {
                            smsSender.ServiceUrl = dr.GetString(0);
                        }
                        else if (_value == "isSendVoiceMessage")
                        {
                            // Only the trimmed text "1" means true: " 1 " gives true, while "true"
                            // or "0" give false.
                            smsSender.IsSendVoiceMessage = dr.GetString(0).Trim().Equals("1") ? true : false;
                        }
                    }
                    dr.Close();
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, including opening the connection or running the query, is logged to
                // the database and reported as false.
                GlobalHelper._Global.WriterErrorLogToDataBase("LOG-MiddleWare-Error", "短信终端:" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 插入短信终端参数
        /// </summary>
        /// <param name="sender"></param>
        /// <returns></returns>
        public static W82RetMsg InsertSmsTerraceInfo(SmsSender sender)
        {
            // The SQL text starts with a leading resource fragment, followed by one formatted
            // fragment per setting in the order terrace, account, password, extend code, URL and
            // voice flag.
            W82RetMsg retMsg = new W82RetMsg();
            string _sql = Tiger.MiddleWareResList.SQL204514_033;

            _sql += string.Format(Tiger.MiddleWareResList.SQL204514_019, sender.SmsTerrace.ToString());
            // Values are embedded as text, so each string goes through EscapeSqlValue. A null
            // value formats as empty text in string.Format.
            _sql += string.Format(Tiger.MiddleWareResList.SQL204514_021, EscapeSqlValue(sender.SenderAccount));
            _sql += string.Format(Tiger.MiddleWareResList.SQL204514_023, EscapeSqlValue(sender.SenderPassWord));
            // Optional values fall back to empty text when they are null or empty.
            _sql += string.Format(Tiger.MiddleWareResList.SQL204514_025, string.IsNullOrEmpty(sender.ExtendCode) ? "" : EscapeSqlValue(sender.ExtendCode));
            _sql += string.Format(Tiger.MiddleWareResList.SQL204514_027, string.IsNullOrEmpty(sender.ServiceUrl) ? "" : EscapeSqlValue(sender.ServiceUrl));
            // The voice flag is written as 1 or 0, matching the "1" test used when it is read
            // back.
            _sql += string.Format(Tiger.MiddleWareResList.SQL204514_031, sender.IsSendVoiceMessage ? 1 : 0);

            if (GlobalHelper._Global._MiddleWareArgs.Product.ProductType == ProductType.NewMBBMobileReport)
            {
                // For NewMBBMobileReport, names in the assembled text are rewritten to the names
                // its query reads; for example, server_url becomes serverUrl.
                _sql = _sql.Replace("sending_password", "senderPassword");
                _sql = _sql.Replace("server_url", "serverUrl");
                _sql = _sql.Replace("is_send_voice", "isSendVoiceMessage");
            }

            try
            {
                using (IDbConnection _con = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    _con.Open();

                    // Success is set only after ExecuteNonQuery returns without throwing.
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(_sql, new IDbDataParameter[0]);
                    retMsg.State = true;
                    retMsg.Msg = "ok";
                }
            }
            catch (Exception ex)
            {
                // On failure only the log is written; State and Msg stay as the new W82RetMsg set
                // them.
                GlobalHelper._Global.WriterErrorLogToDataBase("LOG-MiddleWare-Error", "插入短信终端参数:" + ex.ToString());
            }
            return retMsg;
        }

        /// <summary>
        /// 获取短信终端参数
        /// </summary>
        /// <returns></returns>
        public static bool GetSmsTerraceInfo(ref SmsSender sender)
        {
            // Fills the caller's object in place and leaves the shared smsSender unchanged. Each
            // row is read with the key in column 0 and the value in column 1. A null sender makes
            // the first matching assignment throw, which is logged and returns false.
            string _value = "";
            try
            {
                string sql = Tiger.MiddleWareResList.SQL204514_015;

                if (GlobalHelper._Global._MiddleWareArgs.Product.ProductType == ProductType.NewMBBMobileReport)
                {
                    sql = string.Format(Tiger.MiddleWareResList.SQL204514_017);
                }

                using (IDbConnection _con = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    _con.Open();
                    IDataReader dr = GlobalHelper._Global.GetDBHelper().ExecuteReader(_con, sql);
                    while (dr.Read())
                    {
                        _value = dr.GetString(0);

                        if (_value == "smsTerrace")
                        {
                            // The same parsing rules apply as in the shared load: an unknown
                            // terrace name throws and ends the read with false, leaving earlier
                            // assignments in place.
                            sender.SmsTerrace = (SmsTerrace)Enum.Parse(typeof(SmsTerrace), dr.GetString(1));
                        }
                        else if (_value == "senderAccount")
                        {
                            sender.SenderAccount = dr.GetString(1);
                        }
                        else if (_value == "senderPassword")
                        {
                            sender.SenderPassWord = dr.GetString(1);
                        }
                        else if (_value == "extendCode")
                        {
                            sender.ExtendCode = dr.GetString(1);
                        }
                        else if (_value == "serverUrl")
                        {
                            sender.ServiceUrl = dr.GetString(1);
                        }
                        else if (_value == "isSendVoiceMessage")
                        {
                            sender.IsSendVoiceMessage = dr.GetString(1).Trim().Equals("1") ? true : false;
                        }
                    }
                    dr.Close();
                    // Returning inside the using block still disposes the connection; the reader
                    // is closed just before.
                    return true;
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("LOG-MiddleWare-Error", "获取短信终端:" + ex.ToString());
                return false;
            }
        }

        private static string EscapeSqlValue(string value)
        {
            // Doubles each single quote so a value can sit inside a quoted SQL literal; for
            // example, O'Neil becomes O''Neil. Null stays null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
