/*
 * Exposes a service whose operations first check global gate flags and then pass the work to
 * helper classes. The constructor sets up shared global state through GlobalHelper, and every
 * operation reads that state: MustUpGrade, the registration check, allow_noregedit_use and
 * StopRights. Calls are refused in that order, and the reason goes back in the result object's
 * message or state fields. UpdateDataBase runs three script stages in sequence and retries the
 * whole sequence once. Several members are virtual, so a derived class can replace them.
 */
using System;
using System.Web;
using System.Web.Services;
using Newtonsoft.Json;
using System.Web.Services.Protocols;
using System.ServiceModel.Web;
using System.ServiceModel;
using Tiger.Global;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Service.BLL;
using Tiger.MiddleWare.Service.DBUpdate;
using Tiger.Utility.DbAccess;
using Tiger.Utility.DBUpdate;
using Tiger.Utility;
using Tiger.Utility.Product;
using Tiger.NewHandler.Handler;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Tiger.MiddleWare.Service
{
    [SoapRpcService(RoutingStyle = SoapServiceRoutingStyle.SoapAction)]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    [ServiceThrottling(2147483647, 999999, 999999)]
    [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public abstract partial class MiddleWareBase : IMiddleWare
    {

        /// <summary>
        /// RSA加密算法
        /// </summary>
        /// <param name="pbPubKey"></param>
        /// <param name="pbData"></param>
        /// <returns></returns>
        [DllImport("HAIDEBTN.DLL")]
        public static extern Int64 RSAEncryptData(Byte[] pbPubKey, [In, Out] Byte[] pbData);

        /// <summary>
        /// RSA解密算法
        /// </summary>
        /// <param name="pbPriKey"></param>
        /// <param name="pbData"></param>
        /// <returns></returns>
        [DllImport("HAIDEBTN.DLL")]
        public static extern Int64 RSADecryptData(Byte[] pbPriKey, [In, Out] Byte[] pbData);


        /// <summary>
        /// 临时测试
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void Test()
        {

            // Blocks the calling thread for one second and does nothing else.
            System.Threading.Thread.Sleep(1000);

        }


        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public MiddleWareBase()
        {
            // The service behavior uses InstanceContextMode.PerCall, so this global and access
            // setup runs for every incoming call, not once per process. Global setup runs before
            // the access setup, which receives this instance.
            GlobalHelper.InitGlobal();
            GlobalHelper.InitAccess(this);
        }


        /// <summary>
        /// 验证数据库
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public bool ValidateDataBase()
        {
           
            // Returns true without checking anything, so callers can't use it to detect a bad
            // database.
            return true;
        }


        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public bool UpdateDataBase()
        {
            // Starts the update as the first attempt; only attempt 1 is allowed the single retry.
            return UpdateDataBase(1);
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public bool UpdateDataBase(int number = 1)
        {
            string errorScript;
            // When the global object exists but TestConnection fails, this logs and waits five
            // seconds but does not return. The update below is attempted anyway.
            if (GlobalHelper._Global == null || !GlobalHelper._Global.TestConnection())
            {
                GlobalHelper._Global.writeMiddleWareDebugLogFormat("数据库升级", "获取不到数据库名");
                System.Threading.Thread.Sleep(5000);
            }
            errorScript = "";
            //开始升级
            //脚本执行类访问数据库对应的类
            if (!ProductUtility.ExecuteDBUpdate(GlobalHelper._Global, SqlDefinitions.Instance.SqlList, GlobalHelper._Global._MiddleWareArgs.LogPath, out errorScript))
            {
                // The retry restarts the whole sequence, not just the failed stage. For example,
                // if attempt 1 fails at procedures, it waits 3 s and attempt 2 reruns the SQL list
                // and then the procedures. A second failure logs and returns false. A caller that
                // passes any number other than 1 gets no retry.
                if (number == 1)
                {
                    System.Threading.Thread.Sleep(3000);
                    return UpdateDataBase(number + 1);
                }
                // Only the final failed attempt is logged, so a failure in the first attempt that
                // a retry fixes leaves no entry here.
                GlobalHelper._Global.writeMiddleWareDebugLogFormat("数据库升级", "升级时错误:" + errorScript);
                return false;
            }
            //升级存储过程
            if (!ProductUtility.ExecuteDBUpdate(GlobalHelper._Global, ProcDefinitions.Instance.Procdures, GlobalHelper._Global._MiddleWareArgs.LogPath, out errorScript))
            {
                if (number == 1)
                {
                    System.Threading.Thread.Sleep(3000);
                    return UpdateDataBase(number + 1);
                }
                GlobalHelper._Global.writeMiddleWareDebugLogFormat("数据库升级", "存储过程升级时错误:" + errorScript);
                return false;

            }

            //升级函数
            if (!ProductUtility.ExecuteDBUpdate(GlobalHelper._Global, FuncDefinitions.Instance.Functions, GlobalHelper._Global._MiddleWareArgs.LogPath, out errorScript))
            {
                if (number == 1)
                {
                    System.Threading.Thread.Sleep(3000);
                    return UpdateDataBase(number + 1);
                }
                GlobalHelper._Global.writeMiddleWareDebugLogFormat("数据库升级", "函数升级时错误:" + errorScript);
                return false;
            }
            // Reached only when all three stages succeed in the same attempt.
            return true;
        }

        /// <summary>
        /// Does nothing here; a derived class can override it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void TestConnection()
        {
        }

        /// <summary>
        /// 根据sql语句生成csv格式的报表数据
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public virtual byte[] GenerateCsvBySql(string sql,string key,int cacheMinutes)
        {
            try
            {
                // While an upgrade is pending, the result is an empty array. That looks the same
                // as the failure result in the catch below, so callers can't tell the two apart by
                // the bytes alone.
                if (GlobalHelper.MustUpGrade)
                {
                    return new byte[] { };
                }
                // The key and cacheMinutes values are passed unchanged to CsvHandler along with
                // the SQL.
                return CsvHandler.GenerateCsv(sql,key,cacheMinutes);
            }
            catch (Exception ex)
            {
                // Any exception from report generation is logged with its full text and turned
                // into an empty array instead of reaching the caller.
                GlobalHelper._Global.writeMiddleWareDebugLogFormat("生成报表数据失败-", ex.ToString());
                return new byte[] { };
            }
        }


        /// <summary>
        /// 发送短信
        /// </summary>
        /// <param name="branchNo"></param>
        /// <param name="terminalNo"></param>
        /// <param name="mobileNo"></param>
        /// <param name="sms"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg SendSms(string branchNo, string terminalNo, string mobileNo, string sms)
        {
            W82RetMsg res;
            // Only the upgrade case sets State to false explicitly. Otherwise a freshly
            // constructed W82RetMsg is returned and no sending is done here, so whatever State and
            // Msg hold comes from that type's defaults or from an override.
            if (GlobalHelper.MustUpGrade)
            {
                res = new W82RetMsg();
                res.Msg = "服务器升级中";
                res.State = false;
                return res;
            }
            res = new W82RetMsg();
            return res;
        }


        /// <summary>
        /// 定时发送短信
        /// </summary>
        /// <param name="branchNo"></param>
        /// <param name="terminalNo"></param>
        /// <param name="mobileNo"></param>
        /// <param name="date"></param>
        /// <param name="time"></param>
        /// <param name="sms"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg SendSmsOfDate(string branchNo, string terminalNo, string mobileNo, string date, string time, string sms)
        {
            W82RetMsg res;
            // Same behavior as SendSms: the date, time and message parameters are not used in this
            // base version.
            if (GlobalHelper.MustUpGrade)
            {
                res = new W82RetMsg();
                res.Msg = "服务器升级中";
                res.State = false;
                return res;
            }
            res = new W82RetMsg();
            return res;
        }

        /// <summary>
        /// 乐钱包卡充值
        /// </summary>
        /// <param name="trans_no">上送银行流水号</param>
        /// <param name="cardId">卡号</param>
        /// <param name="remark">记账摘要</param>
        /// <param name="amount">交易金额</param>
        /// <returns>是否执行成功-如果成功将执行过程中产生的流水号通过MSG返回</returns>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg PayOrTopUP(string branchNo, string terminalNo, string trans_no, string lqb_pass, string cardId, string remark, decimal amount)
        {
            try
            {
                // The gates run in a fixed order: upgrade pending, then the registration check,
                // then StopRights. The first one that matches decides the message.
                if (GlobalHelper.MustUpGrade)
                {

                    var retMsg = new W82RetMsg();
                    retMsg.Msg = "服务器升级中";
                    retMsg.State = false;
                    return retMsg;

                }

                var _RetMsg = new W82RetMsg();
                var ss = "";
                // Registration only blocks the call when allow_noregedit_use is false; with that
                // flag set, an unregistered install goes on to the StopRights check.
                if (CheckRegister.UserRights.HasRights() == false && (GlobalHelper.allow_noregedit_use == false))
                {
                    _RetMsg = new W82RetMsg();
                    _RetMsg.State = false;
                    _RetMsg.Msg = "未注册";
                    return _RetMsg;
                }
                // Unlike the checks above, this branch does not return at once; it falls through
                // to the common return below with State false.
                if (GlobalHelper.StopRights)
                {
                    _RetMsg = new W82RetMsg();
                    _RetMsg.State = false;
                    _RetMsg.Msg = "没有使用权限";
                }
                else
                {

                    _RetMsg = new W82RetMsg();
                    // The handler's bool result becomes State, and the string it fills through ss
                    // becomes Msg, which carries any serial number produced on success.
                    _RetMsg.State = LQBHandler.PayOrTopUP(branchNo, terminalNo,trans_no,lqb_pass, cardId, remark, amount, ref ss);
                    _RetMsg.Msg = ss;
                }

                return _RetMsg;


            }
            catch (Exception e)
            {
                var retMsg = new W82RetMsg();
                // Msg is set to the value returned by the logging call, and State keeps the
                // default of a new W82RetMsg.
                retMsg.Msg = GlobalHelper._Global.writeMiddleWareDebugLogFormat("乐钱包卡充值失败-", e.ToString());
                return retMsg;
            }
        }

        /// <summary>
        /// 乐钱包卡修改支付密码
        /// </summary>
        /// <param name="cardId">卡号</param>
        /// <param name="oldPwd">原始密码</param>
        /// <param name="newPwd">新密码</param>
        /// <returns>是否执行成功-如果成功将执行过程中产生的流水号通过MSG返回</returns>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg ModifyPayPassWord(string branchNo, string terminalNo, string cardId, string oldPwd,string newPwd)
        {
            try
            {
                // The same gate order as PayOrTopUP: upgrade, registration (unless
                // allow_noregedit_use), then StopRights.
                if (GlobalHelper.MustUpGrade)
                {

                    var retMsg = new W82RetMsg();
                    retMsg.Msg = "服务器升级中";
                    retMsg.State = false;
                    return retMsg;

                }

                var _RetMsg = new W82RetMsg();
                var ss = "";
                if (CheckRegister.UserRights.HasRights() == false && (GlobalHelper.allow_noregedit_use == false))
                {
                    _RetMsg = new W82RetMsg();
                    _RetMsg.State = false;
                    _RetMsg.Msg = "未注册";
                    return _RetMsg;
                }
                if (GlobalHelper.StopRights)
                {
                    _RetMsg = new W82RetMsg();
                    _RetMsg.State = false;
                    _RetMsg.Msg = "没有使用权限";
                }
                else
                {

                    _RetMsg = new W82RetMsg();
                    // The handler's bool result becomes State, and its ss text becomes Msg.
                    _RetMsg.State = LQBHandler.ModifyPayPassWord(branchNo, terminalNo, cardId, oldPwd,newPwd, ref ss);
                    _RetMsg.Msg = ss;
                }

                return _RetMsg;

            }
            catch (Exception e)
            {
                var retMsg = new W82RetMsg();
                // Exceptions are logged, and the log call's return value becomes the message;
                // State is left at its default.
                retMsg.Msg = GlobalHelper._Global.writeMiddleWareDebugLogFormat("乐钱包卡修改密码失败-", e.ToString());
                return retMsg;
            }
        }

        /// <summary>
        /// 获取储值卡信息
        /// </summary>
        /// <param name="cardId"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82Cardinfo GetCardInfo(string branchNo, string terminalNo, string cardId)
        {
            // This first instance is replaced on every path below, whether by a gate result, the
            // parsed reply or the catch block's new object.
            W82Cardinfo _RetMsg = new W82Cardinfo();
            try
            {
                if (GlobalHelper.MustUpGrade)
                {

                    _RetMsg = new W82Cardinfo();

                    _RetMsg.Message = "服务器升级中";
                    _RetMsg.State = false;



                    return _RetMsg;
                }
                if (CheckRegister.UserRights.HasRights() == false && (GlobalHelper.allow_noregedit_use == false))
                {
                    _RetMsg = new W82Cardinfo();
                    _RetMsg.State = false;
                    _RetMsg.Message = "未注册";
                    return _RetMsg;
                }
                if (GlobalHelper.StopRights)
                {
                    _RetMsg = new W82Cardinfo();
                    _RetMsg.State = false;
                    _RetMsg.Message = "没有使用权限";

                }
                else
                {
                    // The handler returns a JSON string, and JavaJsonToObject parses it into
                    // W82Cardinfo. Any exception thrown while getting or parsing it is handled by
                    // the catch below.
                    string res = LQBHandler.GetCardInfo(branchNo, terminalNo, cardId);
                    _RetMsg = JsonTools.JavaJsonToObject<W82Cardinfo>(res);
                }
                return _RetMsg;

            }
            catch (Exception e)
            {
                var retRetMsg = new W82Cardinfo();
                // The log call's return value is used as the message text for the caller.
                retRetMsg.Message = GlobalHelper._Global.writeMiddleWareDebugLogFormat("乐钱包卡获取卡信息失败-", e.ToString());
                return retRetMsg;
            }
        }

        /// <summary>
        /// 修改储值卡积分
        /// </summary>
        /// <param name="custID"></param>
        /// <param name="flowNo"></param>
        /// <param name="cardID"></param>
        /// <param name="integral"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82NewRetMsg EditVipCardIntegral(string custID, string flowNo, string cardID, decimal integral)
        {
            // This method has no try/catch, so an exception from the gates or from VipCardHelper
            // reaches the service caller directly.
            if (GlobalHelper.MustUpGrade)
            {

                var retMsg = new W82NewRetMsg();
                retMsg.Message = "服务器升级中";
                retMsg.State = false;
                return retMsg;
            }
   
            var _RetMsg = new W82NewRetMsg();
            if (CheckRegister.UserRights.HasRights() == false && (GlobalHelper.allow_noregedit_use == false))
            {
                _RetMsg = new W82NewRetMsg();
                _RetMsg.State = false;
                _RetMsg.Message = "未注册";
                return _RetMsg;
            }
            // Here StopRights returns at once, unlike the fall-through pattern in PayOrTopUP.
            if (GlobalHelper.StopRights)
            {
                _RetMsg = new W82NewRetMsg();
                _RetMsg.State = false;
                _RetMsg.Message = "没有使用权限";
                return _RetMsg;
            }
            // The helper builds and returns its own W82NewRetMsg; this method adds nothing to it.
            return Service.BLL.VipCardHelper.EditVipCardIntegral(custID, flowNo, cardID, integral);

        }

        /// <summary>
        /// 根据概率返回抽奖序号,未中奖返回-1
        /// </summary>
        /// <param name="branchNo"></param>
        /// <param name="flowNo"></param>
        /// <param name="amount"></param>
        /// <param name="vipType"></param>
        /// <param name="payAmount"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public virtual long GetRandPrize(ref string errorMsg,string branchNo, string flowNo, decimal amount, string vipType, decimal payAmount)
        {
            // -1 means both "no prize" and "refused"; only errorMsg tells them apart, so callers
            // must check it when they get -1.
            if (GlobalHelper.MustUpGrade)
            {
                errorMsg = "服务器升级中";
                return -1;
            }
            if (CheckRegister.UserRights.HasRights() == false && (GlobalHelper.allow_noregedit_use == false))
            {
                errorMsg = "未注册";
                return -1;
            }
            if (GlobalHelper.StopRights)
            {
                // The StopRights text here differs from the "没有使用权限" used by the other operations.
                errorMsg = "系统使用权限已经到期";
                return -1;
            }
            // errorMsg is passed by reference, so the helper can overwrite whatever the caller
            // supplied.
            return SweepstakeHelper.GetRandPrize(ref errorMsg,  branchNo,  flowNo,  amount, vipType, payAmount);
        }


        /// <summary>
        /// 获取保存的卡信息
        /// </summary>
        /// <param name="cardId"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82SaveCardInfo GetSaveCardInfo(string cardId)
        {
            if (GlobalHelper.MustUpGrade)
            {

                // The object is constructed twice; only the second instance is filled in and
                // returned.
                var retRetMsg = new W82SaveCardInfo();
                retRetMsg = new W82SaveCardInfo();
                retRetMsg.Message = "服务器升级中";
                retRetMsg.State = false;
                return retRetMsg;
            }
            
            var _RetMsg = new W82SaveCardInfo();
            if (CheckRegister.UserRights.HasRights() == false && (GlobalHelper.allow_noregedit_use == false))
            {
                _RetMsg = new W82SaveCardInfo();
                _RetMsg.State = false;
                // This operation uses "系统未注册" instead of the "未注册" text the others return.
                _RetMsg.Message = "系统未注册";
                return _RetMsg;
            }
            if (GlobalHelper.StopRights)
            {
                _RetMsg = new W82SaveCardInfo();
                _RetMsg.State = false;
                _RetMsg.Message = "没有使用权限";
                return _RetMsg;
            }

            // There is no try/catch here either, so failures inside SaveCardHelper reach the
            // caller as exceptions.
            return BLL.SaveCardHelper.GetSaveCardInfo(cardId);
        }
    }
}
