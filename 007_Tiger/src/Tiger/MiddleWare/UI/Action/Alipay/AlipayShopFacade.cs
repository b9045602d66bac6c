using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Aop.Api.Domain;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    /// <summary>
    /// 门店审核/操作状态
    /// </summary>
    public static class KoubeiQualityTemplateWriteConst
    {
        public const string OPERATE = "OPERATE";
        public const string OPERATOR_INVALID = "OPERATOR_INVALID";
        public const string SYSTEM_ERROR = "SYSTEM_ERROR";
    }

    /// <summary>
    /// 查询方式：首次、下一页、上一页
    /// </summary>
    public enum PROCESS_MODA
    {
        PROCESS_FIRST,
        PROCESS_PLUS,
        PROCESS_MINUS
    }

    /// <summary>
    /// 翻页按钮状态
    /// </summary>
    public enum BtnState
    {
        NORMAL,
        STEP
    }

    /// <summary>
    /// 支付宝接口的错误应答
    /// </summary>
    public class ErrorResponse
    {
        public string code { get; set; }

        public string msg { get; set; }

        public string sub_code { get; set; }

        public string sub_msg { get; set; }
    }

    /// <summary>
    /// 门店查询失败的信息
    /// </summary>
    public class ErrorInfoSTKoubeiMerchantBaseInfoQueryResponse
    {
        public string shop_id { get; set; }

        public ErrorResponse error_response { get; set; }
    }
}
