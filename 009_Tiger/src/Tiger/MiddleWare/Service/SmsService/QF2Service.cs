/*
 * Sends text, voice or scheduled text messages through QFSms2Service for a branch terminal. Each
 * method first registers the branch and terminal via CheckRegister. It then requires a non-empty
 * account and password in the shared SendSmsHelper.smsSender settings. Only then does it create a
 * fresh QFSms2Service and forward the message. Results come back in W82RetMsg, with the service's
 * return value as State and its ref message as Msg.
 */
using System;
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
    class QF2Service
    {
        /// <summary>
        /// The object parameters are cast to string, so a non-string argument throws
        /// InvalidCastException instead of producing a failed result.
        /// </summary>
        public static W82RetMsg SendSms(object branchNo, object terminalNo, object mobileNo, object sms)
        {
            W82RetMsg retMsg = retMsg = new W82RetMsg();
            retMsg.State = CheckRegister.ApplyUsersMiddleWare((string)branchNo,
                                                              (string)terminalNo,
                                                              ref retMsg.Msg);
            // A failed registration returns at once, keeping the text CheckRegister wrote into Msg
            // through the ref argument.
            if (!retMsg.State)
            {
                return retMsg;
            }
            string password = SendSmsHelper.smsSender.SenderPassWord;
            string account = SendSmsHelper.smsSender.SenderAccount;
            // If either credential is null or empty, the call ends with State false and a message
            // saying the sender account password must not be empty.
            if (string.IsNullOrEmpty(password) || string.IsNullOrEmpty(account))
            {
                retMsg.Msg = "發送短信賬戶密碼不能為空";
                retMsg.State = false;
                return retMsg;
            }
            QFSms2Service helper = new QFSms2Service();
            // The third argument is the schedule slot that SendSmsOfDate fills, and here it is an
            // empty string.
            retMsg.State = helper.SendMessage((string)mobileNo,
                                              (string)sms,
                                              "",
                                              ref retMsg.Msg);
            return retMsg;
        }

        /// <summary>
        /// This is the voice variant. It runs the same registration and credential checks but calls
        /// SendVoiceMessage, which takes no schedule argument.
        /// </summary>
        public static W82RetMsg SendVoiceSms(object branchNo, object terminalNo, object mobileNo, object sms)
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
            QFSms2Service helper = new QFSms2Service();
            retMsg.State = helper.SendVoiceMessage((string)mobileNo,
                                              (string)sms,
                                              ref retMsg.Msg);
            return retMsg;
        }

        public static W82RetMsg SendSmsOfDate(object branchNo, object terminalNo, object mobileNo,
            object date, object time, object sms)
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
            QFSms2Service helper = new QFSms2Service();
            // The date is trimmed but the time is not, and the two are joined with a "|"
            // separator. A date of " d1 " and a time of "t1" give "d1|t1", while a time of " t1"
            // would keep its leading space.
            retMsg.State = helper.SendMessage((string)mobileNo,
                                              (string)sms,
                                              ((string)date).Trim() + "|" + (string)time,
                                              ref retMsg.Msg);
            return retMsg;
        }
    }
}
