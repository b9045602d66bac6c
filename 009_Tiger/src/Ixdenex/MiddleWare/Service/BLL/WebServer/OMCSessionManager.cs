/*
 * Keeps an in-memory, process-wide table of web sessions keyed by an identity string, with every
 * table access guarded by one static lock. A request's cookie is resolved to an existing session,
 * or a new GUID-keyed session is created and its id written back in the response cookie. Callers
 * then refresh, verify, count or remove sessions by identity. A timer started by the singleton's
 * constructor drops sessions idle longer than one 60-second beat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.Service.BLL.WebServer
{
	public class OMCSessionManager
	{
		private static object lockobj = new object();
		private static Dictionary<string, OMCSession> sessionDic = new Dictionary<string, OMCSession>();
		private static string COOKIES_NAME_USERID;
		private static OMCSessionManager pool = new OMCSessionManager();
		/// <summary>
		/// Beat period in milliseconds, used both as the timer interval and as the idle limit for
		/// expiry.
		/// </summary>
		private int _BEATTIM;
		private Timer _taskTimer;
		public static OMCSessionManager Instance => pool;
		private OMCSessionManager()
		{
			_BEATTIM = 60000;
			// Ticks first after one beat, then every beat; keeping the timer in a field keeps it
			// referenced.
			_taskTimer = new System.Threading.Timer(UpdateStatus, null, _BEATTIM, _BEATTIM);
		}
		private void UpdateStatus(object state)
		{
			lock(lockobj)        {
	                // Counts down over indexes and rebuilds the value list each step so it
	                // reflects earlier removals; a session last active 70 seconds ago is removed,
	                // one active 30 seconds ago stays.
	                for (int i = sessionDic.Count - 1; i >= 0; i--)
	                {
	                    OMCSession oMCSession = sessionDic.Values.ToList()[i];
	                    if (oMCSession.LastActiveTime.AddMilliseconds(_BEATTIM) < DateTime.Now)
	                    {
	                        sessionDic.Remove(oMCSession.Identity);
	                    }
	                }
	            }
		}
		public static int GetSessionCount(SelfPosType selfPosType, string identity)
		{
			lock (lockobj)
			{
				// Counts verified sessions of the given type, leaving out the caller's own
				// identity.
				return sessionDic.Count((KeyValuePair<string, OMCSession> t) => t.Value.SelfPosType == selfPosType && t.Key != identity && t.Value.Verify);
			}
		}
		public void RemoveSession(string identity)
		{
			try
			{
				object sessionLock = lockobj;

					Monitor.Enter(sessionLock);
					try
					{
						sessionDic.Remove(identity);
	                    return;
					}
					finally
					{
						Monitor.Exit(sessionLock);
					}
				
	        }
	        catch (Exception)
	        {

	        }
		}
		public void RefreshSession(string identity)
		{
			try
			{
				object sessionLock = lockobj;

					Monitor.Enter(sessionLock);
					try
					{
						if (sessionDic.ContainsKey(identity))
						{
							sessionDic[identity].LastActiveTime = DateTime.Now;
						}
	                    return;
					}
					finally
					{
						Monitor.Exit(sessionLock);
					}
				}
	        catch
			{
			}
		}
		public bool VerifySession(string identity)
		{
			bool result;
			if (string.IsNullOrEmpty(identity))
			{
				result = false;
			}
			else
			{
				try
				{
					object sessionLock = lockobj;
					Monitor.Enter(sessionLock);
					try
					{
						// The indexer throws for an unknown identity, and the catch turns that
						// into false.
						OMCSession oMCSession = sessionDic[identity];
						result = oMCSession != null && oMCSession.Verify;
					}
					finally
					{
						Monitor.Exit(sessionLock);
					}
				}
				catch
				{
					result = false;
				}
			}
			return result;
		}
		public static OMCSession GetOrCreateSession(HttpListenerContext context)
		{
			// The helpers take this same lock again, and the monitor is re-entrant on the same
			// thread, so they do not block.
			lock (lockobj)
			{
				string sessionIdFromRequest = GetSessionIdFromRequest(context);
				// A non-null id is always in the table, because GetSessionIdFromRequest creates a
				// session for an unknown cookie value under this lock.
				if (sessionIdFromRequest != null)
				{
					return sessionDic[sessionIdFromRequest];
				}
				return CreateSessionOrVerify(context, "");
			}
		}
		private static string GetSessionIdFromRequest(HttpListenerContext context)
		{
	        Cookie cookie = context.Request.Cookies[COOKIES_NAME_USERID];
			if (cookie == null)
			{
				return null;
			}
			lock (lockobj)
			{
				if (sessionDic.ContainsKey(cookie.Value))
				{
					return cookie.Value;
				}
				return CreateSessionOrVerify(context, "").Identity;
			}
		}
		public static OMCSession CreateSessionOrVerify(HttpListenerContext context, string sessionId = "")
		{
	        if (string.IsNullOrEmpty(sessionId))
	        {
	                Guid guid = Guid.NewGuid();
	                sessionId = guid.ToString();
	        }
			OMCSession oMCSession = new OMCSession();
			oMCSession.Identity = sessionId;
			oMCSession.LastActiveTime = DateTime.Now;
			lock (lockobj)
			{
				sessionDic[sessionId] = oMCSession;
			}
			if (context.Response.Cookies[COOKIES_NAME_USERID] == null)
			{
				context.Response.Cookies.Add(new Cookie(COOKIES_NAME_USERID, sessionId));
			}
			else
			{
				context.Response.Cookies[COOKIES_NAME_USERID].Value = sessionId;
			}
			return oMCSession;
		}
	}
}
