using System.Collections.Generic;
using Tiger.Utility;

namespace Tiger.MiddleWare.Service.BLL
{
    /// <summary>
    /// 通信流水与通信日志：写入服务端的系统日志（LogUtility）
    /// </summary>
    public class LogHelper
    {
        public static readonly LogHelper Instance = new LogHelper();

        /// <summary>
        /// 日志关联对象的类别
        /// </summary>
        public enum jxcObjtype
        {
            /// <summary>通信交易</summary>
            Communication_Tran
        }

        /// <summary>
        /// 是否生成通信日志
        /// </summary>
        public static bool MustUpDrawerLogRes = true;

        /// <summary>
        /// 把一次通信的内容按通信编号和对象类别加入流水文件
        /// </summary>
        public void SaveRelationInfo(int transId, string content, int objType)
        {
            LogUtility.WriteSysLog("通信流水[" + objType + ":" + transId + "]\r\n" + content);
        }

        /// <summary>
        /// 生成门店/机号的通信日志，记下本次的通信编号
        /// </summary>
        public static void GenerateDrawerLog(int logType, string branchNo, string posID, bool mustUp, List<int> transIds, string content)
        {
            if (!mustUp)
            {
                return;
            }
            LogUtility.WriteSysLog("通信日志[" + logType + "] 门店=" + branchNo + " 机号=" + posID + " 通信编号=" + string.Join(",", transIds) + "\r\n" + content);
        }
    }
}
