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

    /// <summary>
    /// 门店修改的应答
    /// </summary>
    public class ShopUpdateResult
    {
        public ErrorResponse Response { get; set; }

        public bool IsSuccess()
        {
            return Response == null;
        }
    }

    /// <summary>
    /// 口碑门店查询与修改：经 AlipayHelper 调用支付宝开放平台（门店批量查询、明细查询、修改）
    /// </summary>
    public class AlipayShopFacade
    {
        public List<AlipayShop> QueryAlipayShops(string shopID, string storeID, string licenceCode)
        {
            AlipayHelper helper = AlipayHelper.Instance();
            string token = helper._AlipayInfo == null ? null : helper._AlipayInfo.AppAuthToken;
            string message = "";
            List<string> shopIDs = new List<string>();
            if (!string.IsNullOrEmpty(shopID))
            {
                shopIDs.Add(shopID);
            }
            else
            {
                string currentPage = "", sumPage = "";
                if (!helper.GetAlipayShopID(token, 1, ref shopIDs, ref currentPage, ref sumPage, ref message))
                {
                    return new List<AlipayShop> { Failed(shopID, message) };
                }
            }
            List<AlipayShop> shops = new List<AlipayShop>();
            foreach (string id in shopIDs)
            {
                AlipayShopInfo info;
                if (!helper.GetAlipayShopInfo(token, id, out info, ref message))
                {
                    shops.Add(Failed(id, message));
                    continue;
                }
                if ((!string.IsNullOrEmpty(storeID) && info.StoreID != storeID) || (!string.IsNullOrEmpty(licenceCode) && info.LicenceCode != licenceCode))
                {
                    continue;
                }
                shops.Add(new AlipayShop
                {
                    ShopId = info.ShopID, StoreId = info.StoreID, StoreName = info.BranchShopName, MainShopName = info.MainShopName,
                    Licence = info.LicenceName, LicenceCode = info.LicenceCode, Address = info.Address, MobilePhoneNo = info.ContactNumber,
                    LongitudeAndlatitude = info.Longitude + "," + info.Latitude, BrandName = info.BrandName, NotifyMobile = info.NotifyMobile,
                    BusinessTime = info.BusinessTime, AvgPrice = info.AvgPrice.ToString(), Logo = info.BrandLogo,
                    ProcessInfo = KoubeiQualityTemplateWriteConst.OPERATOR_INVALID, ProcessInfoView = info.AuditStatus
                });
            }
            return shops;
        }

        public ShopUpdateResult SaleShopUpdate(AlipayShop shop)
        {
            string message = "";
            if (AlipayHelper.Instance().EditAlipayShopStoreID(shop.ShopId, shop.StoreId, ref message))
            {
                return new ShopUpdateResult();
            }
            return new ShopUpdateResult { Response = new ErrorResponse { sub_msg = message } };
        }

        static AlipayShop Failed(string shopID, string message)
        {
            return new AlipayShop
            {
                ShopId = shopID,
                ProcessInfo = "FAIL",
                ErrorInfo = new ErrorInfoSTKoubeiMerchantBaseInfoQueryResponse { shop_id = shopID, error_response = new ErrorResponse { sub_msg = message } }
            };
        }
    }
}
