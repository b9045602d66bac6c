/*
 * Data-only classes with public properties and no logic; the token result nests a list of card
 * records.
 */
using System.Collections.Generic;
namespace Tiger.MiddleWare.Service.BLL
{
    public class ICRMPayResult
    {
        public long transId { get; set; }
        public long salesTradeNo { get; set; }
    }

    public class ICRMCardResult
    {
        public string cardNo { get; set; }
        public string cardId { get; set; }
        public decimal saccBalance { get; set; }
        public decimal balance { get; set; }
    }

    public class ICRMGetTokenResult
    {
        public string securityToken { get; set; }
        public string errCode { get; set; }
        public string errText { get; set; }
        public string code { get; set; }
        public string message { get; set; }
        public string token { get; set; }
        /// <summary>
        /// Each entry is an ICRMCardResult, and the list stays null until assigned because the
        /// property has no initializer.
        /// </summary>
        public List<ICRMCardResult> memberList { get; set; }
    }
}
