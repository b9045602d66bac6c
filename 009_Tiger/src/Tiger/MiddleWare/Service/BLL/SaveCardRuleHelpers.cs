using Tiger.MiddleWare.Models;

// 储值前的价格限制与管理规则检查（SaveCardHelper.SaveCardPayAndResult / SaveCardCharge 调用）。
// 规则所在的表、过程和设置都不在代码树中，也无法由调用方推出：这里不发明规则，
// 检查一律不予通过（GetCompOperID 无授权操作员，调用方因此答复“由于管理规则限制,该会员无法办理储值”，不写任何记录）。
namespace Tiger.MiddleWare.Service.BLL
{
    /// <summary>门店是否有价格限制：限制表不在代码树中，未知门店不按有限制处理（规则检查仍会拒绝）</summary>
    public static class ProductRestrictHelper
    {
        public static bool HasPriceRestrict(string branchNo)
        {
            return false;
        }
    }

    /// <summary>会员价时段检查：规则不在代码树中，不予通过</summary>
    public static class BaseApplyHelper
    {
        public static W82RetMsg IsVipPriceBySpareTime(string cardId, string branchNo, string payDate, string amount, string business)
        {
            return new W82RetMsg { State = false, Msg = "由于管理规则限制,该会员无法办理" + business };
        }
    }

    /// <summary>管理规则：按业务取允许办理的操作员；规则不在代码树中，不返回操作员（即不允许）</summary>
    public static class BaseRuleHelper
    {
        public static string GetCompOperID(string business, string cardId)
        {
            return null;
        }
    }
}
