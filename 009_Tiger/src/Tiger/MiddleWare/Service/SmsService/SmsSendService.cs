/*
 * Picks which SMS provider handles a send, using the SmsTerrace value read from the shared
 * SendSmsHelper.smsSender settings on every call. 科訊平臺 routes to KLTService and 亿美平台 routes to
 * QF2Service. Any other value gives State false with a message meaning unknown platform.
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
    class SmsSendService : MiddleWareBase
    {
        public override W82RetMsg SendSms(string branchNo, string terminalNo, string mobileNo, string sms)
        {
            W82RetMsg retMsg = new W82RetMsg();
            SmsTerrace terrace = SendSmsHelper.smsSender.SmsTerrace;
            if (terrace == SmsTerrace.科訊平臺)
            {
                return KLTService.SendSms(branchNo, terminalNo, mobileNo, sms);
            }
            if (terrace == SmsTerrace.亿美平台)
            {
                // Voice delivery applies only to immediate sends on 亿美平台, and only when
                // IsSendVoiceMessage is set.
                if (SendSmsHelper.smsSender.IsSendVoiceMessage)
                    return QF2Service.SendVoiceSms(branchNo, terminalNo, mobileNo, sms);
                return QF2Service.SendSms(branchNo, terminalNo, mobileNo, sms);
            }
            retMsg.State = false;
            retMsg.Msg = "未知平台";
            return retMsg;
        }

        /// <summary>
        /// Scheduled sends have no voice branch. On 亿美平台 they always go to
        /// QF2Service.SendSmsOfDate, whatever IsSendVoiceMessage says.
        /// </summary>
        public override W82RetMsg SendSmsOfDate(string branchNo, string terminalNo, string mobileNo, string date, string time, string sms)
        {
            // This object is used only on the unknown-platform path, since the provider paths
            // return their own W82RetMsg.
            W82RetMsg retMsg = new W82RetMsg();
            SmsTerrace terrace = SendSmsHelper.smsSender.SmsTerrace;
            if (terrace == SmsTerrace.科訊平臺)
            {
                return KLTService.SendSmsOfDate(branchNo, terminalNo, mobileNo, date, time, sms);
            }
            if (terrace == SmsTerrace.亿美平台)
            {
                return QF2Service.SendSmsOfDate(branchNo, terminalNo, mobileNo, date, time, sms);
            }
            retMsg.State = false;
            retMsg.Msg = "未知平台";
            return retMsg;
        }
    }
}
