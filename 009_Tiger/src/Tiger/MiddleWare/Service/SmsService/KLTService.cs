/*
 * Sends a text message through KLTShortMessageHelper for a branch terminal, either at once or at a
 * given date and time. Each method registers the branch and terminal with CheckRegister, stops if
 * that fails, then requires an account and password in the shared SendSmsHelper.smsSender settings
 * before handing the message to the helper. The W82RetMsg result carries success in State and the
 * reason in Msg.
 */
using System.Security;
using System.Data.SqlClient;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Service.BLL;
using Tiger.MiddleWare.Service.Sms.KLT;
using Tiger.MiddleWare.Service.Sms.QF;
using Tiger.Utility;
using Newtonsoft.Json;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Tiger.MiddleWare.Service.SmsService
{
    class KLTService
    {
        /// <summary>
        /// The object arguments are cast to string, so a non-string value throws
        /// InvalidCastException instead of returning a failed result, while null passes through as
        /// null.
        /// </summary>
        public static W82RetMsg SendSms(object branchNo, object terminalNo, object mobileNo, object sms)
        {
            W82RetMsg retMsg = new W82RetMsg();
            // Msg is passed by ref, so CheckRegister writes its failure text straight into the
            // returned message.
            retMsg.State = CheckRegister.ApplyUsersMiddleWare((string)branchNo,
                                                              (string)terminalNo,
                                                              ref retMsg.Msg);
            if (!retMsg.State)
            {
                return retMsg;
            }
            string password = SendSmsHelper.smsSender.SenderPassWord;
            string account = SendSmsHelper.smsSender.SenderAccount;
            // The credentials come from shared settings, not from the caller. If either is null or
            // empty, State is set false and the send stops.
            if (string.IsNullOrEmpty(password) || string.IsNullOrEmpty(account))
            {
                retMsg.Msg = "發送短信賬戶密碼不能為空";
                retMsg.State = false;
                return retMsg;
            }
            KLTShortMessageHelper helper = new KLTShortMessageHelper();
            // The helper's bool becomes State, and its ref message replaces any text CheckRegister
            // left in Msg.
            retMsg.State = helper.SendMessage((string)mobileNo,
                                              (string)sms,
                                              ref retMsg.Msg);
            return retMsg;
        }
        /// <summary>
        /// Uses the same checks as SendSms, with date and time passed unchanged as separate
        /// strings.
        /// </summary>
        public static W82RetMsg SendSmsOfDate(object branchNo, object terminalNo, object mobileNo, object date, object time, object sms)
        {
            W82RetMsg retMsg = new W82RetMsg();
            retMsg.State = CheckRegister.ApplyUsersMiddleWare((string)branchNo,
                                                              (string)terminalNo,
                                                              ref retMsg.Msg);
            if (!retMsg.State)
            {
                return retMsg;
            }
            string password = SendSmsHelper.smsSender.SenderPassWord;
            string account = SendSmsHelper.smsSender.SenderAccount;
            if (string.IsNullOrEmpty(password) || string.IsNullOrEmpty(account))
            {
                retMsg.Msg = "發送短信賬戶密碼不能為空";
                retMsg.State = false;
                return retMsg;
            }
            KLTShortMessageHelper helper = new KLTShortMessageHelper();
            retMsg.State = helper.SendMessageOfDate((string)mobileNo,
                                                    (string)sms,
                                                    (string)date,
                                                    (string)time,
                                                    ref retMsg.Msg);
            return retMsg;
        }
    }
}
