/*
 * Defines the data used for signature verification. VerifysignEntity holds a typed last-update
 * time, machine entries, a list of OcsInfo records and an extended serial-number string. Each
 * OcsInfo gives a version, a point count and a validity time kept as text. VerifySession holds a
 * session's serial number, uuid, user, edition, optional refresh time and extended serial numbers.
 * The classes only store values and do not validate or convert anything.
 */
using System;
using System.Collections.Generic;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 验签用实体类
    /// </summary>
    public class VerifysignEntity
    {
        private DateTime _lastUpdateDateTime;
        /// <summary>
        /// 最后更新时间
        /// </summary>
        public DateTime LastUpdateDateTime
        {
            get { return this._lastUpdateDateTime; }
            set { this._lastUpdateDateTime = value; }
        }
        /// <summary>
        /// Neither this list nor OcsInfos is created by the class, so both are null until assigned.
        /// </summary>
        private List<string> _machinerys;
        /// <summary>
        /// 机器信息
        /// </summary>
        public List<string> Machinerys
        {
            get { return this._machinerys; }
            set { this._machinerys = value; }
        }
        private List<OcsInfo> _ocsInfos;
        public List<OcsInfo> OcsInfos
        {
            get { return this._ocsInfos; }
            set { this._ocsInfos = value; }
        }
        private string _extendSerialnos;
        public string extend_serialnos
        {
            get { return this._extendSerialnos; }
            set { this._extendSerialnos = value; }
        }
    }

    /// <summary>
    /// Ocs信息类
    /// </summary>
    public class OcsInfo
    {
        private string _version;
        public string Version 
        {
            get { return this._version; }
            set { this._version = value; }
        }
        private int _points;
        public int Points 
        {
            get { return this._points; }
            set { this._points = value; }
        }
        /// <summary>
        /// Kept as a string, so no date format is checked when it is assigned.
        /// </summary>
        private string _validateDateTime;
        public string ValidateDateTime
        {
            get { return this._validateDateTime; }
            set { this._validateDateTime = value; }
        }
    }

    /// <summary>
    /// 验证Session
    /// </summary>
    public class VerifySession
    {
        private string _serialNo;
        /// <summary>
        /// Property names here are lower-case with underscores, unlike the other classes in this
        /// file, so any code or name-based mapping must use them exactly as written.
        /// </summary>
        public string serial_no { get { return this._serialNo; } set { this._serialNo = value; } }
        private string _uuid;
        public string uuid { get { return this._uuid; } set { this._uuid = value; } }
        private string _user;
        public string user { get { return this._user; } set { this._user = value; } }
        private string _edition;
        public string edition { get { return this._edition; } set { this._edition = value; } }
        /// <summary>
        /// Nullable, so a session with no refresh time reads as null rather than DateTime.MinValue.
        /// </summary>
        private DateTime? _refreshDatetime;
        public DateTime? refresh_datetime { get { return this._refreshDatetime; } set { this._refreshDatetime = value; } }
        private string _extendSerialnos;
        public string extend_serialnos { get { return this._extendSerialnos; } set { this._extendSerialnos = value; } }
    }
}
