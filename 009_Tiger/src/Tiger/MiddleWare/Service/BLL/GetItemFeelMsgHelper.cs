using System.Linq;
using TigerData.ClientModels;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.Service.BLL
{
    /// <summary>
    /// 自助机查商品：在 ItemInOutHelper 缓存的商品资料（w82_item）中按商品编码查找
    /// </summary>
    public static class GetItemFeelMsgHelper
    {
        /// <summary>
        /// 按商品编码取缓存中的商品
        /// </summary>
        public static ResultInfo CacheMsg(string appId, string itemCode, string msg, string extInfo)
        {
            return Find(itemCode);
        }

        /// <summary>
        /// 按条码/商品编码取商品的简要资料
        /// </summary>
        public static ResultInfo GetItemLittleData(string storeCode, string barCode, string queryType, string deviceCode, string extInfo)
        {
            return Find(barCode);
        }

        private static ResultInfo Find(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return new ResultInfo(false, "商品编码为空");
            }
            if (ItemInOutHelper.ListItems == null || ItemInOutHelper.ListItems.Count == 0)
            {
                ItemInOutHelper.GetItemInfo(0);
            }
            W82ItemInfo item = ItemInOutHelper.ListItems == null ? null : ItemInOutHelper.ListItems.FirstOrDefault(o => o != null && (o.item_no == code || o.itemno == code || o.item_subno == code));
            if (item == null)
            {
                return new ResultInfo(false, "商品不存在");
            }
            ResultInfo result = new ResultInfo(true, "");
            result.Value = item;
            return result;
        }
    }
}
