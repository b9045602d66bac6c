/*
 * Carries verify-sign data with the same members as VerifysignEntity plus a serial number. Both
 * the serial number and the last update time are held as plain strings rather than parsed values.
 */
using System.Collections.Generic;

namespace Tiger.MiddleWare.Service
{
    public class TempVerifysignEntity
    {
        private string _serialNo;
        public string SerialNo
        {
            get { return this._serialNo; }
            set { this._serialNo = value; }
        }
        private string _lastUpdateDateTime;
        public string LastUpdateDateTime
        {
            get { return this._lastUpdateDateTime; }
            set { this._lastUpdateDateTime = value; }
        }
        /// <summary>
        /// Neither list is created by this class, so both stay null until a caller assigns them.
        /// </summary>
        private List<string> _machinerys;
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
}
