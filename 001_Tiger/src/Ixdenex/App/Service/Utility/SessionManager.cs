/*
 * Keeps connection sessions in a static dictionary keyed by identity, with every read and write
 * done under one static lock. The static constructor creates the single instance returned by
 * Instance, and Init must be called to start the timer that every 30 minutes drops sessions idle
 * longer than 30 minutes. VerifySession first registers or touches the identity as unverified,
 * then reports Success only for sessions already marked verified. Calling AddOrUpdateSession with
 * verify true is what marks a session verified.
 */
using Globals;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tiger.App.Service.Utility
{
    /// <summary>
    /// Session管理器
    /// </summary>
    public class SessionManager
    {
        /// <summary>
        /// 单例实例
        /// </summary>
        public static SessionManager Instance
        {
            get
            {
             

                return pool;
            }
        }
        /// <summary>
        /// 心跳时间,当Session会话，当30分钟内没有活动视作失效，需要重新登录
        /// </summary>
        private int _BEATTIM = 30 * 60 * 1000;

        #region Public Method

        /// <summary>
        /// 初始化方法
        /// </summary>
        public void Init()
        {
          
            //session更新线程
            _taskTimer = new System.Threading.Timer(UpdateSession, null, _BEATTIM, _BEATTIM);
  
        }

        #endregion Public Method

        #region Private Method

        /// <summary>
        /// 定时整理Session
        /// </summary>
        /// <param name="obj"></param>
        private void UpdateSession(object obj)
        {
         
            lock (lockobj)
            {
                // Walks from the last index down and takes a fresh snapshot of Values on each
                // pass, so removing the current entry leaves the lower indices still to be visited
                // in place.
                int i = sessionDic.Count - 1;
                while (i >= 0)
                {
                    var session = sessionDic.Values.ToList()[i];

                    // With a 30 minute beat, a session last active at 10:00 is removed on the
                    // first timer tick after 10:30.
                    if (session.LastActiveTime.AddMilliseconds(_BEATTIM) < DateTime.Now)
                    {

                        sessionDic.Remove(session.Identity);
                    }
                    i--;
                };
            }
        }
        #endregion

        #region Public Method
        /// <summary>
        /// 校验当期和Session是否有效
        /// </summary>
        /// <param name="identity">Session 编号</param>
        /// <returns>校验是否正确</returns>
        public VerifyType VerifySession(string identity)
        {
            // A new identity is stored unverified, and an existing one only gets its time
            // refreshed with Verify unchanged. So an unknown identity normally ends up as
            // LoseeFficacy below rather than Failed.
            AddOrUpdateSession(identity, false);
            lock (lockobj)
            {
            if (sessionDic.ContainsKey(identity))
            {

                if (sessionDic.TryGetValue(identity, out var session))
                {
                    if (session.Verify)
                    {
                        // A verified session gets its idle time reset on each successful check,
                        // keeping it clear of the expiry sweep.
                        session.KeepLive();
                        return VerifyType.Success;
                    }
                    else
                    {
                        return VerifyType.LoseeFficacy;
                    }
                }
            }
            else
            {
                return VerifyType.Failed;
            }
            }
            return VerifyType.Failed;
        }
        #endregion

        #region Public Method
        /// <summary>
        /// 添加会话信息
        /// </summary>
        /// <param name="identity">连接的唯一标识</param>
        /// <param name="verify">是否校验账户</param>
        public AppSession AddOrUpdateSession(string identity, bool verify = true)
        {

            AppSession session = null;
            lock (lockobj)
            {
            if (sessionDic.ContainsKey(identity))
            {
                sessionDic.TryGetValue(identity, out session);
                // With verify false only the time is refreshed, so an unverified touch never
                // clears an earlier verification.
                if (verify)
                {
                    session.KeepLive();
                }
                else
                {
                    session.LastActiveTime = DateTime.Now;
                }
            }
            else
            {
                // A new entry takes its Verify flag straight from the caller, so it is true only
                // when verify is true.
                AppSession session_new = new AppSession();
                session_new.Identity = identity;
                session_new.Verify = verify;
                session_new.LastActiveTime = DateTime.Now;
                session = session_new;
                sessionDic[identity] = session;

            }
            }
            return session;
        }
        #endregion

        #region Member

        /// <summary>
        /// 单例锁
        /// </summary>
        static object lockobj = new object();

        /// <summary>
        /// 计时器
        /// </summary>
        System.Threading.Timer _taskTimer = null;

        /// <summary>
        /// 单例实例
        /// </summary>
        private static SessionManager pool;

        #endregion

        /// <summary>
        /// 会话信息，与连接对象映射
        /// </summary>
        static Dictionary<string, AppSession> sessionDic = new Dictionary<string, AppSession>();

        #region IoC
        /// <summary>
        /// Runs before the first use of the class, so Instance is set before any caller reads it.
        /// </summary>
        static SessionManager()
        {
            pool = new SessionManager();
        }

        public SessionManager()
        {

            _BEATTIM = 1000 * 30 * 60;
        }

        #endregion
    }
}
