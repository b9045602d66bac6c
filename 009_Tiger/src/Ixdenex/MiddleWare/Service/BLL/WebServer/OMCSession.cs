/*
 * Mutable record of one web session as kept by OMCSessionManager: its identity key, SelfPosType,
 * the last activity time the manager checks for expiry, and a Verify flag the manager counts and
 * tests.
 */
using System;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.Service.BLL.WebServer
{
	public class OMCSession
	{
		private string identity;

		private SelfPosType selfPosType;

		private DateTime lastActiveTime;

		private bool verify;

		public string Identity
		{
			get
			{
				return identity;
			}
			set
			{
				identity = value;
			}
		}

		public SelfPosType SelfPosType
		{
			get
			{
				return selfPosType;
			}
			set
			{
				selfPosType = value;
			}
		}

		public DateTime LastActiveTime
		{
			get
			{
				return lastActiveTime;
			}
			set
			{
				lastActiveTime = value;
			}
		}

		public bool Verify
		{
			get
			{
				return verify;
			}
			set
			{
				verify = value;
			}
		}
	}
}
