/*
 * Wraps Alipay offline-market queries for the partial AlipayHelper class: branch application audit
 * state, batches of application orders, batches of shop IDs and the detail of a single shop. Each
 * of these methods builds its BizContent JSON by string concatenation and sends it through
 * AlipayClient.Execute with _AlipayInfo.SessionKey. It treats response code "10000" as success and
 * otherwise puts Code, Msg and SubMsg into the ref message, returning false; exceptions are caught
 * the same way. QueryInformation runs returned order fields through Replace, which maps values via
 * the Translation dictionary. GetAreas and the int overload of GetBranchItemType return fixed
 * lists, while the string overload searches BranchType.
 */
using Aop.Api;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Security;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Aop.Api.Request;
using Aop.Api.Response;
using Aop.Api.Domain;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using TigerData.Client.Model;
using System.Runtime.CompilerServices;
using Tiger.Global;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    partial class AlipayHelper
    {
        /// <summary>
        ///     查询网点状态
        /// </summary>
        /// <param name="shopID"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool QueryBranchState(ref string shopID, string applyID, ref string message)
        {
            try
            {
                AlipayOfflineMarketApplyorderBatchqueryRequest request = new AlipayOfflineMarketApplyorderBatchqueryRequest();
                // The query window runs from yesterday's local date to tomorrow's (yyyy-MM-dd),
                // with page 1 and 20 per page. applyID is placed between quotes as-is, so it must
                // not contain quotes or backslashes or the JSON breaks.
                request.BizContent = "{" +
                        "\"apply_id\":\"" + applyID + "\"," +
                        "\"start_time\":\"" + DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") + "\"," +
                        "\"end_time\":\"" + DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "\"," +
                        "  \"page_no\":\"1\"," +
                        "  \"page_size\":\"20\"" +
                        "  }";
                AlipayOfflineMarketApplyorderBatchqueryResponse response = AlipayClient.Execute(request, null, _AlipayInfo.SessionKey);
                // Ordinal comparison here, unlike the case-insensitive check in the other methods;
                // a null Code also fails and is reported with empty text.
                if (response.Code != "10000")
                {
                    message = "申请失败：" + response.Code + "  " + response.Msg + "  " + response.SubMsg;
                    return false;
                }
                // No order for this applyID in the window is treated as a dead application, and
                // its stored flow ID is removed. message is set before DeleteAlipayFlowID, which
                // takes message by ref, so anything that call writes replaces this text.
                if (response.BizOrderInfos == null || response.BizOrderInfos.Count() == 0)
                {
                    message = "未查询到网点申请记录。";
                    DeleteAlipayFlowID(applyID, ref message);
                    return false;
                }
                // Only the first returned order is examined, even though up to 20 may come back.
                var bizInfo = response.BizOrderInfos.First();
                var state = bizInfo.AuditState;
                // CREATED and STARTED are pending states: false is returned without deleting the
                // flow ID, so the same applyID can be queried again later.
                if (state == "CREATED")
                {
                    message = "请耐心等待审核流程的开始。";
                    //审核流程已创建
                    return false;
                }
                else if (state == "STARTED")
                {
                    message = "网点申请已开始。";
                    //审核流程已开始
                    return false;
                }
                else if (state == "PASS")
                {
                    //门店的id
                    shopID = bizInfo.ShopId;
                    // PASS is the only path that writes shopID and the only one returning true;
                    // every other path leaves the caller's shopID unchanged.
                    message = "网点申请已通过。";
                    return true;
                }
                else if (state == "APPLY_REJECT")
                {
                    // Deletion runs before the message is set, so the rejection text with
                    // ResultDesc replaces whatever DeleteAlipayFlowID put into message.
                    DeleteAlipayFlowID(applyID, ref message);
                    message = "您的网点申请被拒绝。" + bizInfo.ResultDesc;
                    return false;
                }
                else
                {
                    // Any unlisted state also deletes the flow ID; here the message is set first,
                    // so the delete call may overwrite it.
                    message = "您的网点申请失败。";
                    DeleteAlipayFlowID(applyID, ref message);
                    return false;
                }
            }
            catch (Exception e)
            {
                // e.ToString() puts the exception type, message and stack trace into the
                // user-facing message.
                message = "查询网点状态异常：" + e.ToString();
                return false;
            }
        }

        /// <summary>
        ///      查询网点申请信息
        /// </summary>
        /// <param name="type">申请审核状态:0 审核通过  1 审核中 2 审核失败</param>
        /// <param name="mode">申请类型  审核已通过（1申请入驻    4修改网点） 审核失败（1申请进驻 2关闭网点  3逻辑删除） 审核中 4修改网点）</param>
        /// <param name="startDate">开始日期</param>
        /// <param name="endDate">结束日期</param>
        /// <param name="page">当前页数</param>
        /// <param name="sumPage">总页数</param>
        /// <param name="sponse">返回值</param>
        /// <param name="message"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool QueryInformation(string type, string mode, string startDate, string endDate, string page, ref string sumPage, ref List<BizOrderQueryResponse> sponse, ref string message)
        {
            try
            {
                AlipayOfflineMarketApplyorderBatchqueryRequest request = new AlipayOfflineMarketApplyorderBatchqueryRequest();
                // mode, type, dates and page go in verbatim as JSON strings, so they must contain
                // no quotes. The page size is fixed at 20, so sumPage counts pages of 20 orders.
                request.BizContent = "{" +
                        "\"apply_type\":\"" + mode + "\"," +
                        "\"state\":\"" + type + "\"," +
                        "\"start_time\":\"" + startDate + "\"," +
                        "\"end_time\":\"" + endDate + "\"," +
                        "  \"page_no\":\"" + page + "\"," +
                        "  \"page_size\":\"20\"" +
                        "  }";
                AlipayOfflineMarketApplyorderBatchqueryResponse response = AlipayClient.Execute(request, null, _AlipayInfo.SessionKey);
                // A null Code becomes "", which fails the check below instead of throwing.
                var code = response.Code ?? "";
                if (code.Equals("10000", StringComparison.CurrentCultureIgnoreCase))
                {
                    // An empty result still counts as success: the caller gets sumPage "0" and an
                    // empty list rather than null.
                    if (response.BizOrderInfos == null || response.BizOrderInfos.Count() == 0)
                    {
                        sumPage = "0";
                        sponse = new List<BizOrderQueryResponse>();
                        return true;
                    }
                    // sponse is the response's own list, so the Replace pass below rewrites those
                    // objects in place, not copies.
                    sponse = response.BizOrderInfos;
                    foreach (var item in sponse)
                    {
                        // Each of these five fields is mapped through Translation: null or empty
                        // becomes "", a known key becomes its translation, and anything else stays
                        // unchanged.
                        item._exists = Replace(item._exists);
                        item._temporarily = Replace(item._temporarily);
                        item.submitTime = Replace(item.submitTime);
                        item.AuditState = Replace(item.AuditState);
                        item.areaid = Replace(item.areaid);
                    }
                    sumPage = response.SumPage.ToString();
                    return true;
                }
                else
                {
                    message = "审核批量查询：" + response.Code + "  " + response.Msg + "  " + response.SubMsg;
                    return false;
                }

            }
            catch (Exception e)
            {
                message = "审核批量查询异常：" + e.ToString();
                return false;
            }
        }

        /// <summary>
        /// 请求省市列表
        /// </summary>
        /// <param name="fAreaID">区域的父级id</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<AreaInfo> GetAreas(string fAreaID)
        {

            // Always a single entry; fAreaID does not select anything and is only copied into
            // FAreaID.
            List<AreaInfo> listArea = new List<AreaInfo>()
            {
                new AreaInfo(){ AreaID="100000",AreaName="中国",FAreaID= fAreaID}
            };
            return listArea;
        }

        /// <summary>
        /// 获取网点类型的下拉列表
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal object GetBranchItemType(int typeID, string fName)
        {
            // Every branch, including default, returns a new one-item list with an empty ItemID
            // and "请选择" in all four name fields. Neither typeID nor fName changes the result.
            switch (typeID)
            {
                case 1:
                    return new List<AlipayBranchItemTypeInfo>() { new AlipayBranchItemTypeInfo() { ItemID = "", ItemNameE = "请选择", ItemNameC = "请选择", ItemNameT = "请选择", ItemNameK = "请选择" } };
                case 2:
                    return new List<AlipayBranchItemTypeInfo>() { new AlipayBranchItemTypeInfo() { ItemID = "", ItemNameE = "请选择", ItemNameC = "请选择", ItemNameT = "请选择", ItemNameK = "请选择" } };
                case 3:
                    return new List<AlipayBranchItemTypeInfo>() { new AlipayBranchItemTypeInfo() { ItemID = "", ItemNameE = "请选择", ItemNameC = "请选择", ItemNameT = "请选择", ItemNameK = "请选择" } };
                default:
                    return new List<AlipayBranchItemTypeInfo>() { new AlipayBranchItemTypeInfo() { ItemID = "", ItemNameE = "请选择", ItemNameC = "请选择", ItemNameT = "请选择", ItemNameK = "请选择" } };
            }
        }

        /// <summary>
        /// 获取网点类型
        /// </summary>
        /// <param name="itemTypeID">网点类型id</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal AlipayBranchItemTypeInfo GetBranchItemType(string itemTypeID)
        {
            // Exact string match on ItemID; returns the first matching entry, or null when none
            // matches. BranchType is scanned twice, once to count and once to fetch.
            if (BranchType.FindAll(p => p.ItemID == itemTypeID).Count() > 0)
            {
                return BranchType.Where(p => p.ItemID == itemTypeID).First();
            }
            return null;
        }

        /// <summary>
        /// 获取支付宝商户编号ID
        /// </summary>
        /// <param name="page">查询的页码</param>
        /// <param name="shopids">返回值</param>
        /// <param name="currentPage"></param>
        /// <param name="sumPage"></param>
        /// <param name="message">返回信息</param>
        /// <returns>true 查询成功  false 查询失败,失败原因会返回到message中</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool GetAlipayShopID(int page, ref List<string> shopids, ref string currentPage, ref string sumPage, ref string message)
        {
            try
            {
                AlipayOfflineMarketShopBatchqueryRequest request = new AlipayOfflineMarketShopBatchqueryRequest();
                // Only page_no is sent; the int page is written as a quoted string, e.g. 3 becomes
                // "3".
                request.BizContent = "{" +
                      "  \"page_no\":\"" + page + "\"" +
                      "  }";

                AlipayOfflineMarketShopBatchqueryResponse response = AlipayClient.Execute(request, null, _AlipayInfo.SessionKey);
                var code = response.Code ?? "";
                if (!code.Equals("10000", StringComparison.CurrentCultureIgnoreCase))
                {
                    message = "批量查询商户信息：" + response.Code + "  " + response.Msg + "  " + response.SubMsg;
                    return false;
                }
                // The three outputs are taken straight from the response and are written only on
                // success; on failure the caller's values are left untouched.
                shopids = response.ShopIds;
                currentPage = response.CurrentPage;
                sumPage = response.SumPage;
                return true;
            }
            catch (Exception e)
            {
                message = "批量查询商户信息异常：" + e.ToString();
                return false;
            }
        }

        /// <summary>
        /// 获取门店信息
        /// </summary>
        /// <param name="shopID">门店的id</param>
        /// <param name="shop">查询到的门店信息</param>
        /// <param name="message">返回信息</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool GetAlipayShopInfo(string shopID, out AlipayShopInfo shop, ref string message)
        {
            // shop must be assigned on every path as an out parameter. Setting it first means any
            // failure or exception leaves the caller with null.
            shop = null;
            try
            {
                AlipayOfflineMarketShopQuerydetailRequest request = new AlipayOfflineMarketShopQuerydetailRequest();
                // shopID is inserted unquoted as a raw JSON value, so it must already be a valid
                // JSON literal, such as a digit string, or the request body is malformed.
                request.BizContent = "{" +
                      "\"shop_id\":" + shopID +
                      "  }";

                // This call's success check below is case-insensitive, and a null Code becomes ""
                // and fails.
                AlipayOfflineMarketShopQuerydetailResponse response = AlipayClient.Execute(request, null, _AlipayInfo.SessionKey);
                
                var code = response.Code ?? "";
                if (!code.Equals("10000", StringComparison.CurrentCultureIgnoreCase))
                {
                    message = "查询门店信息：" + response.Code + "  " + response.Msg + "  " + response.SubMsg;
                    return false;
                }

                // shop is assigned only after the whole initializer succeeds. decimal.Parse uses
                // the current culture and throws on bad text, which the catch turns into false
                // with shop still null; an empty Longitude gives zero. Yes/no fields are true only
                // for exactly "Y", so null, empty or "N" give false.
                shop = new AlipayShopInfo()
                {
                    shopid = response.ShopId,
                    shopname = response.ShopName,
                    brandid = response.BrandId,
                    longitude = response.Longitude.IsNullOrEmpty() ? decimal.Zero : decimal.Parse(response.Longitude),
                    is_running = response.IsRunning == "Y",
                    invoicename = response.InvoiceName,
                    storecode = response.StoreCode,
                    operation = response.buildingName,
                    districtcode = response.DistrictCode,
                    districtname = response.DistrictName,
                    address = response.Address,
                    entry_date = response.EntryDate,
                    reservation_hotline = response.reservation_hotline,
                    city = response.CityCode,
                    opentime = response.openTime,
                    business_license_no = response.BusinessLicenseNo,
                    max_consumption = response.MaxConsumption,
                    user_wifi = !response.user_wifi.IsNullOrEmpty() ? response.user_wifi.Equals("Y") : false,
                    min_consumption = response.MinConsumption,
                    counter_number = response.counter_number,
                    GPAvg = response.GPAvg,
                    brandname = response.BrandName,
                    isConnectedShop = response.IsConnectedShop,
                    MCC = response.MCC,
                    isv = response.Isv,
                    status = response.ValidateStatus,
                    free_parking = !response.free_parking.IsNullOrEmpty() ? response.free_parking.Equals("Y") : false,
                    StoreSecurityLicense = response.StoreSecurityLicense,
                    MarketsLicense = response.MarketsLicense,
                    GameMachineLicense = response.GameMachineLicense,
                    LoanLicense = response.LoanLicense,
                    box_service = !response.box_service.IsNullOrEmpty() ? response.box_service.Equals("Y") : false,
                    HousingLoanLicense = response.HousingLoanLicense,
                    TelecomAccessLicense = response.TelecomAccessLicense,
                    VATLicense = response.VATLicense,
                    BookTradeLicense = response.BookTradeLicense,
                    FoodBusinessLicense = response.FoodBusinessLicense,
                    smoking = !response.smoking.IsNullOrEmpty() ? response.smoking.Equals("Y") : false,
                    smoking_area = !response.smoking_area.IsNullOrEmpty() ? response.smoking_area.Equals("Y") : false,
                };
            }
            catch (Exception e)
            {
                // Reached from a failed Execute or from a parse failure in the initializer, in
                // both cases with shop still null.
                message = "获取门店信息异常：" + e.ToString();
                return false;
            }
            // Only reached after shop has been fully built.
            return true;
        }

        /// <summary>
        /// 字符转换
        /// </summary>
        /// <param name="oldVal">需要转换的字符</param>
        /// <returns>转换后的字符串</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string Replace(string oldVal)
        {
            // Null or empty input returns "", so callers never get null back, e.g. a missing
            // AuditState becomes "".
            if (oldVal.IsNullOrEmpty())
            {
                return "";
            }
            else if (Translation.Keys.Contains(oldVal))
            {
                // The lookup is an exact key match on Translation; values with no key, such as
                // different casing, come back unchanged.
                return Translation[oldVal];
            }
            return oldVal;
        }

    }
}
