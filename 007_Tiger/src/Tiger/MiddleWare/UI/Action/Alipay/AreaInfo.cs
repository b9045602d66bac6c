/*
 * Carries an area's ID, name, FAreaID and Code as unvalidated strings; nothing here links or looks
 * up areas.
 */
using System;
using System.Web;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    /// <summary>
    /// 地区信息实体类
    /// </summary>
    public class AreaInfo
    {
        public string AreaID { get; set; }
        public string AreaName { get; set; }
        public string FAreaID { get; set; }
        public string Code { get; set; }
    }
}
