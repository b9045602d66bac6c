/*
 * Wraps Alipay offline-market shop calls: binding a local shop to an Alipay store, paging through
 * Alipay shop IDs, and reading one shop's details. It also supplies fixed option lists for
 * trade-flow choices. Each call builds a request, fills BizContent with hand-concatenated JSON,
 * runs it through AlipayClient.Execute with an auth token, and turns the response into a bool
 * result plus a message passed by ref. Exceptions are caught inside each method and reported
 * through that message instead of being thrown. The static constructor fills _alipayHelper once,
 * before the type is first used.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Collections.Generic;
using Tiger.Global;
using Tiger.Utility;
using Tiger.Utility.Product;
using Tiger.Utility.DbAccess;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.MiddleWare.Business;

namespace Tiger.MiddleWare.UI.Action.Alipay {
    /// <summary>
    /// 支付宝处理
    /// </summary>
    internal partial class AlipayHelper {

        /// <summary>
        /// 静态构造器
        /// </summary>
        static AlipayHelper() {
            // The runtime runs this once, when the type is first touched, so _alipayHelper is set
            // before any member reads it.
            _alipayHelper = new AlipayHelper();
        }

        /// <summary>
        /// 绑定支付宝门店
        /// </summary>
        /// <param name="store_id">支付宝门店号</param>
        /// <param name="shopID">掌柜门店号</param>
        /// <returns></returns>
        internal bool EditAlipayShopStoreID(string shopID, string store_id, ref string message) {
            try {
                Aop.Api.Request.AlipayOfflineMarketShopModifyRequest request = new Aop.Api.Request.AlipayOfflineMarketShopModifyRequest();
                // A new GUID is generated on every call, so each modify request carries its own
                // out_request_no.
                request.BizContent = "{" +
                "\"shop_id\":\"" + shopID + "\"," +
                "\"store_id\":\"" + store_id + "\"," +
                "\"out_request_no\":\"" + System.Guid.NewGuid().ToString() + "\"," +
                "  }";
                // This uses the stored app auth token from _AlipayInfo, while the two query
                // methods take the token as a parameter.
                Aop.Api.Response.AlipayOfflineMarketShopModifyResponse response = AlipayClient.Execute(request, null, _AlipayInfo.AppAuthToken);
                // A reply whose Msg contains 门店重复 (duplicate store) counts as success, so binding
                // a pair that Alipay already reports as a duplicate still returns true.
                if (!response.IsError || response.Msg.Contains("门店重复")) {
                    // On success, message is set to ApplyId followed by the raw response body.
                    message = response.ApplyId + response.Body;
                } else {
                    // The failure text joins Msg, SubMsg and the raw body, so both the error
                    // summary and the full reply reach the caller.
                    message = "绑定支付宝门店失败：\r\n" + response.Msg + " - " + response.SubMsg + "  - " + response.Body;
                    return false;
                }
            } catch (Exception ex) {
                // Network or parse errors end here, and the full exception text, stack trace
                // included, goes into message.
                message = "绑定支付宝门店失败\r\n" + ex.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取支付宝所有门店集合
        /// </summary>
        internal bool GetAlipayShopID(string token, int page, ref List<string> branchs, ref string currentPage, ref string sumPage, ref string message) {
            try {
                Aop.Api.Request.AlipayOfflineMarketShopBatchqueryRequest request = new Aop.Api.Request.AlipayOfflineMarketShopBatchqueryRequest();
                // page_num is the caller's page number and page_size is fixed at 200, so for
                // example 450 shops span three pages.
                request.BizContent = "{"
                    + "\"page_num\":" + page + ","
                    + "    \"page_size\":\"200\"" +
                    "  }";
                // The caller supplies the token here instead of the stored _AlipayInfo token.
                Aop.Api.Response.AlipayOfflineMarketShopBatchqueryResponse response = AlipayClient.Execute(request, null, token);
                if (response.IsError) {
                    message = "获取支付宝门店失败：\r\n" + response.Msg + " - " + response.SubMsg + "  - " + response.Body;
                    return false;
                }
                // Paging values come back as strings; on an error or exception, all three ref
                // outputs keep whatever the caller passed in.
                currentPage = response.CurrentPage;
                sumPage = response.SumPage;
                branchs = response.ShopIds;
            } catch (Exception ex) {
                message = "获取支付宝门店失败\r\n" + ex.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取支付宝门店
        /// </summary>
        /// <param name="token"></param>
        /// <param name="shopID">掌柜门店号</param>
        /// <returns></returns>
        internal bool GetAlipayShopInfo(string token, string shopID, out AlipayShopInfo shop, ref string message) {
            // Because shop is an out parameter it must be assigned on every path, so it starts
            // null and stays null on any failure.
            shop = null;
            try {
                Aop.Api.Request.AlipayOfflineMarketShopQuerydetailRequest request = new Aop.Api.Request.AlipayOfflineMarketShopQuerydetailRequest();
                request.BizContent = "{" +
                "\"shop_id\":\"" + shopID + "\"" +
                 "  }";
                Aop.Api.Response.AlipayOfflineMarketShopQuerydetailResponse response = AlipayClient.Execute(request, null, token);
                if (response.IsError) {
                    message = "获取支付宝门店失败：\r\n" + response.Msg + " - " + response.SubMsg + "  - " + response.Body;
                    return false;
                }
                AlipayShopInfo shopinfo = new AlipayShopInfo();
                shopinfo.ShopID = response.ShopId;
                shopinfo.ServiceTel = response.ServiceTel;
                shopinfo.Memo = response.Memo;
                // A blank AvgPrice becomes 0; otherwise Convert.ToDecimal parses it, and a
                // non-numeric value throws and ends in the catch with false.
                shopinfo.AvgPrice = string.IsNullOrWhiteSpace(response.AvgPrice) ? 0 : Convert.ToDecimal(response.AvgPrice);
                // Status, Adname, InnerPic3, Wifi and Parking are stored as bools that are true
                // only when the returned text contains a slash; the four besides Status treat
                // blank text as false.
                shopinfo.Status = response.Status.Contains("/");
                shopinfo.Longitude = response.Longitude;
                shopinfo.Latitude = response.Latitude;
                shopinfo.CountryCode = response.CountryCode;
                shopinfo.ProvCode = response.ProvCode;
                shopinfo.CityCode = response.CityCode;
                shopinfo.DistrictCode = response.DistrictCode;
                shopinfo.Category = response.Category;
                shopinfo.Address = response.Address;
                shopinfo.Address1 = response.Address1;
                shopinfo.Address2 = response.Address2;
                shopinfo.Address3 = response.Address3;
                shopinfo.Landmark = response.Landmark;
                shopinfo.Adname = !string.IsNullOrWhiteSpace(response.Adname) && response.Adname.Contains("/");
                shopinfo.City = response.City;
                shopinfo.District = response.District;
                shopinfo.Country = response.Country;
                shopinfo.OpenDateRange = response.OpenDateRange;
                shopinfo.Front = response.Front;
                shopinfo.Signboard = response.Signboard;
                shopinfo.InnerPic1 = response.InnerPic1;
                shopinfo.InnerPic2 = response.InnerPic2;
                shopinfo.InnerPic3 = !string.IsNullOrWhiteSpace(response.InnerPic3) && response.InnerPic3.Contains("/");
                shopinfo.BusinessTime = response.BusinessTime;
                shopinfo.ContactNumber = response.ContactNumber;
                shopinfo.NotifyMobile = response.NotifyMobile;
                shopinfo.BrandName = response.BrandName;
                shopinfo.Wifi = !string.IsNullOrWhiteSpace(response.Wifi) && response.Wifi.Contains("/");
                shopinfo.BrandLogo = response.BrandLogo;
                shopinfo.MainShopName = response.MainShopName;
                shopinfo.BranchShopName = response.BranchShopName;
                shopinfo.LicenceCode = response.LicenceCode;
                shopinfo.LicenceName = response.LicenceName;
                shopinfo.Parking = !string.IsNullOrWhiteSpace(response.Parking) && response.Parking.Contains("/");
                // This runs only after every field is copied, so a failure midway leaves shop null
                // rather than half filled.
                shop = shopinfo;
            } catch (Exception ex) {
                // Any exception thrown while mapping, such as from the decimal parse, is reported
                // here with false.
                message = "获取支付宝门店失败\r\n" + ex.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 交易方式
        /// </summary>
        /// <returns></returns>
        internal List<ListSource> GetTransFlowType() {
            // The first entry has an empty Value as a 请选择 placeholder, so picking it yields an
            // empty code rather than a trade type.
            return new List<ListSource>() {
                new ListSource() { Value = "", Name = "请选择" },
                new ListSource() { Value = "WALLET", Name = "单边记账" },
                new ListSource() { Value = "WIRELESS_MOBILE", Name = "移动网络" },
                new ListSource() { Value = "WIRELESS_WIFI", Name = "WIFI上网" },
                new ListSource() { Value = "WIRELESS_OTHER", Name = "其他无线连接" }
            };
        }

        /// <summary>
        /// 撤回方式
        /// </summary>
        /// <returns></returns>
        internal List<ListSource> GetTransFlowMode() {
            // Values are fixed status codes, and the leading entry with an empty Value marks that
            // no mode has been chosen.
            return new List<ListSource>() {
                new ListSource() { Value = "", Name = "请选择" },
                new ListSource() { Value = "CLOSE", Name = "支付被关闭" },
                new ListSource() { Value = "PAYMENT_REFUND", Name = "支付被退款" },
                new ListSource() { Value = "PAYMENT_REVERSAL", Name = "支付被冲正（撤销）" },
                new ListSource() { Value = "REFUND_FAILED", Name = "退款失败" },
                new ListSource() { Value = "REFUND_REVERSED", Name = "退款被冲正" },
                new ListSource() { Value = "REFUND_SUCCESS", Name = "退款成功" }
            };
        }
    }
}
