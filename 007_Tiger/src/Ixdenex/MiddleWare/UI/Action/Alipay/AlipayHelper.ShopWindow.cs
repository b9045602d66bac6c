/*
 * Wraps Alipay offline-market shop calls made through the Aop.Api SDK: it lists item types for a
 * branch, pages through a shop list, reads one shop's detail, modifies shops and queries an audit
 * result. Every public method takes the same List<AlipayInfo>, reads the connection and signing
 * settings from its first entry only, and builds its own DefaultAopClient. No client or state is
 * shared, so the methods can be called in any order. A null or empty list makes FirstOrDefault
 * yield null, and reading its fields then throws. Each request carries a JSON string built by
 * concatenation in BizContent, and mapped results get fresh Guid ids.
 */
using Aop.Api;
using Aop.Api.Domain;
using Aop.Api.Request;
using Aop.Api.Response;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Web;
using Tiger.Global;
using Tiger.MiddleWare.Business;
using Tiger.Utility;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    /// <summary>
    /// 阿里支付宝
    /// </summary>
    partial class AlipayHelper
    {
        /// <summary>
        /// 获取支付宝门店类型
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public List<AlipayBranchItemTypeInfo> BranchItem(List<AlipayInfo> values, int branch_store_id)
        {
            #region API路径

            //请求路径
            String url = values.FirstOrDefault().serverUrl;
            //1000
            String appId = values.FirstOrDefault().appId;
            //秘钥
            string privateKey = values.FirstOrDefault().privateKey;
            //阿里公钥
            string alipayPublicKey = values.FirstOrDefault().alipayPublicKey;
            //请求类型
            string format = values.FirstOrDefault().format;
            //版本
            string version = values.FirstOrDefault().version;
            //signType
            string signType = values.FirstOrDefault().signType;
            //字符集
            string Charset = values.FirstOrDefault().charset;

            #endregion

            // 设置支付宝请求
            IAopClient client = new DefaultAopClient(url, appId, privateKey, format, version, signType, alipayPublicKey, Charset);
            // 封装请求支付信息
            AlipayOfflineMarketShopItemtypeBatchqueryRequest request = new AlipayOfflineMarketShopItemtypeBatchqueryRequest();
            // The int is written as a JSON string, so branch_store_id 12 gives
            // {"branch_store_id":"12"}.
            request.BizContent = "{" + "\"branch_store_id\":\"" + branch_store_id + "\"" + "}";

            //返回对象
            AlipayOfflineMarketShopItemtypeBatchqueryResponse response = client.Execute(request);
            // An error response yields null rather than an empty list, so callers must test for
            // null before iterating.
            if (response.IsError)
            {
                return null;
            }
            else
            {
                // A successful response with no item types still returns an empty, non-null list,
                // which callers can tell apart from the null error result.
                List<AlipayBranchItemTypeInfo> lt = new List<AlipayBranchItemTypeInfo>();
                IList<ShopItemType> list = response.ShopItemtypes;

                foreach (var item in list)
                {
                    AlipayBranchItemTypeInfo al = new AlipayBranchItemTypeInfo();
                    // Guid.NewGuid gives every mapped item a new Id on each call, so two calls for
                    // the same branch return equal TypeID values under different Id values.
                    al.Id = System.Guid.NewGuid();
                    al.TypeID = item.TypeId;
                    al.OneItemType = item.OneItemType;
                    al.TwoItemType = item.TwoItemType;
                    al.ThreeItemType = item.ThreeItemType;
                    al.Desc = item.Desc;
                    lt.Add(al);
                }
                return lt;
            }
        }

        /// <summary>
        /// 查询服务窗列表信息
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public List<AlipayShopWidowInfo> ShopWindowBatchQuery(List<AlipayInfo> values)
        {
            #region API路径

            //请求路径
            String url = values.FirstOrDefault().serverUrl;
            //1000
            String appId = values.FirstOrDefault().appId;
            //秘钥
            string privateKey = values.FirstOrDefault().privateKey;
            //阿里公钥
            string alipayPublicKey = values.FirstOrDefault().alipayPublicKey;
            //请求类型
            string format = values.FirstOrDefault().format;
            //版本
            string version = values.FirstOrDefault().version;
            //signType
            string signType = values.FirstOrDefault().signType;
            //字符集
            string Charset = values.FirstOrDefault().charset;

            #endregion

            // page_no starts at 1, so the first request below fetches page 1 only to learn the
            // total page count.
            int page_no = 1;

            // 设置支付宝请求
            IAopClient client = new DefaultAopClient(url, appId, privateKey, format, version, signType, alipayPublicKey, Charset);
            // 封装请求支付信息
            AlipayOfflineMarketShopBatchqueryRequest request = new AlipayOfflineMarketShopBatchqueryRequest();
            // store_id is a fixed literal rather than a parameter, so every call asks for the same
            // store's shop list.
            request.BizContent = "{" +
                                 "\"store_id\":\"2017071700400008097037582678\"," +
                                 "\"page_no\":\"" + page_no + "\"" +
                                 "}";

            List<AlipayShopWidowInfo> lt = new List<AlipayShopWidowInfo>();

            AlipayOfflineMarketShopBatchqueryResponse response = client.Execute(request);

            var CurrentPageno = response.CurrentPageno;
            var TotalPageno = response.TotalPageno;


            // Pages 1 through TotalPageno are requested by rewriting BizContent on the same
            // request object. With TotalPageno 3 this sends page_no 1, 2 and 3 after the first
            // call, so page 1 is fetched twice, but its items are added once, from inside the
            // loop. A total that converts to 0, including null, skips the loop.
            for (int i = 0; i < Convert.ToInt32(TotalPageno); i++)
            {
                page_no = i + 1;
                request.BizContent = "{" +
                                 "\"store_id\":\"2017071700400008097037582678\"," +
                                 "\"page_no\":\"" + page_no + "\"" +
                                 "}";

                response = null;
                // Each page replaces response, and items from the call made before the loop are
                // never read.
                response = client.Execute(request);

                // Items from every page are appended to one list in page order, so the result
                // holds the shops of all pages together.
                foreach (var item in response.ShopBaseInfos)
                {
                    AlipayShopWidowInfo al = new AlipayShopWidowInfo();
                    al.address = item.Address;
                    al.address_code = item.AddressCode;
                    al.alipay_shop_code = item.AlipayShopCode;
                    al.brand_id = item.BrandId;

                    al.brand_name = item.BrandName;
                    al.business_time = item.BusinessTime;
                    al.city_code = item.CityCode;
                    al.district_code = item.DistrictCode;
                    // The id is new on each call and does not come from Alipay; store_id and
                    // alipay_shop_code are the fields that identify a shop across calls.
                    al.id = Guid.NewGuid();
                    al.is_online = item.IsOnline;

                    al.is_operating = item.IsOperating;
                    al.latitude = item.Latitude;
                    al.longitude = item.Longitude;
                    al.store_id = item.StoreId;
                    al.store_name = item.StoreName;
                    lt.Add(al);
                }

            }
            // When the loop does not run, this is an empty list, not null.
            return lt;
        }


        /// <summary>
        /// 获取服务窗详细信息
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public AlipayShopInfo ShopWindonw(List<AlipayInfo> values, string BranchStoreId)
        {
            #region API路径

            //请求路径
            String url = values.FirstOrDefault().serverUrl;
            //1000
            String appId = values.FirstOrDefault().appId;
            //秘钥
            string privateKey = values.FirstOrDefault().privateKey;
            //阿里公钥
            string alipayPublicKey = values.FirstOrDefault().alipayPublicKey;
            //请求类型
            string format = values.FirstOrDefault().format;
            //版本
            string version = values.FirstOrDefault().version;
            //signType
            string signType = values.FirstOrDefault().signType;
            //字符集
            string Charset = values.FirstOrDefault().charset;

            #endregion

            // 设置支付宝请求
            IAopClient client = new DefaultAopClient(url, appId, privateKey, format, version, signType, alipayPublicKey, Charset);
            // 封装请求支付信息
            AlipayOfflineMarketShopQuerydetailRequest request = new AlipayOfflineMarketShopQuerydetailRequest();
            // BranchStoreId is placed between quotes as given; a null value concatenates as an
            // empty string, giving "branch_store_id":"".
            request.BizContent = "{" +
            "\"branch_store_id\":\"" + BranchStoreId + "\"" +
            "}";

            // 调用方法返回对象
            AlipayOfflineMarketShopQuerydetailResponse response = client.Execute(request);


            // An error response yields null, the same convention as BranchItem.
            if (response.IsError)
            {
                return null;
            }
            else
            {


                AlipayShopInfo al = new AlipayShopInfo();

                al.address = response.Address;
                al.audit_images = response.AuditImages;
                al.auth_letter = response.AuthLetter;
                // A null or empty AvgPrice leaves avg_price unset; other text that is not a number
                // throws. It parses with the current culture, so "12.50" reads as 12.50 only where
                // '.' is the decimal separator.
                if (!string.IsNullOrEmpty(response.AvgPrice))
                    al.avg_price = decimal.Parse(response.AvgPrice);
                // Only the exact string "T" maps to true, and "F", "t" or null all give false. The
                // same rule holds for is_operating_online, no_smoking, parking, is_online and wifi
                // below.
                al.box = response.Box == "T";
                al.branch_shop_name = response.BranchShopName;

                al.brand_logo = response.BrandLogo;
                al.brand_name = response.BrandName;
                al.business_certificate = response.BusinessCertificate;
                al.business_certificate_expires = response.BusinessCertificateExpires;
                al.business_time = response.BusinessTime;
                al.category_id = response.CategoryId;

                al.city_code = response.CityCode;
                al.contact_number = response.ContactNumber;
                // creator takes CreateChannel, and later other_authorization takes
                // OtherAuthImages, so the two sides do not share names here; match fields by these
                // assignments, not by name.
                al.creator = response.CreateChannel;
                al.district_code = response.DistrictCode;
                // A new Guid is assigned on each call, so repeated detail reads of one branch give
                // different id values.
                al.id = Guid.NewGuid();
                al.implement_id = response.ImplementId;

                al.is_operating_online = response.IsOperatingOnline == "T";
                al.latitude = response.Latitude;
                al.licence = response.Licence;
                al.licence_code = response.LicenceCode;
                al.licence_expires = response.LicenceExpires;
                al.licence_name = response.LicenceName;

                al.longitude = response.Longitude;
                al.main_image = response.MainImage;
                al.main_shop_name = response.MainShopName;
                al.no_smoking = response.NoSmoking == "T";
                al.notify_mobile = response.NotifyMobile;
                al.online_image = response.OnlineImage;

                al.operate_notify_url = response.OperateNotifyUrl;
                al.other_authorization = response.OtherAuthImages;
                al.parking = response.Parking == "T";
                al.pay_type = response.PayType;
                al.province_code = response.ProvinceCode;
                al.store_id = response.StoreId;

                al.value_added = response.ValueAdded;
                al.isv_uid = response.IsvUid;
                al.is_online = response.IsOnline == "T";
                al.wifi = response.Wifi == "T";

                return al;

            }
        }


        /// <summary>
        /// 新增或修改服务窗信息
        /// </summary>
        /// <param name="values"></param>
        /// <param name="alipayShopInfos">集团门点信息</param>
        /// <returns></returns>
        public String ShopWindonw(List<AlipayInfo> values, List<AlipayShopInfo> alipayShopInfos)
        {
            #region API路径

            //请求路径
            String url = values.FirstOrDefault().serverUrl;
            //1000
            String appId = values.FirstOrDefault().appId;
            //秘钥
            string privateKey = values.FirstOrDefault().privateKey;
            //阿里公钥
            string alipayPublicKey = values.FirstOrDefault().alipayPublicKey;
            //请求类型
            string format = values.FirstOrDefault().format;
            //版本
            string version = values.FirstOrDefault().version;
            //signType
            string signType = values.FirstOrDefault().signType;
            //字符集
            string Charset = values.FirstOrDefault().charset;

            #endregion

            // 设置支付宝请求
            IAopClient client = new DefaultAopClient(url, appId, privateKey, format, version, signType, alipayPublicKey, Charset);

            // Every item whose id is not null is sent in turn. The method returns at once on the
            // first error, so later items are then not sent.
            String msg = null;
            foreach (var item in alipayShopInfos)
            {
                //修改服务窗
                if (item.id != null)
                {
                    // 封装请求支付信息
                    AlipayOfflineMarketShopModifyRequest request = new AlipayOfflineMarketShopModifyRequest();
                    // Only category_id and store_id are sent, and no other field of the item
                    // reaches the modify request. A null category_id concatenates as an empty
                    // string, giving "category_id":"".
                    request.BizContent = "{" +
                         "\"category_id\":\"" + item.category_id + "\"," +
                "\"store_id\":\"" + item.store_id + "\"" +
                " }";

                    // 调用方法返回对象
                    AlipayOfflineMarketShopModifyResponse response = client.Execute(request);

                    // Both branches give back Msg, so the caller cannot tell success from failure by
                    // the returned text alone.
                    if (response.IsError)
                    {
                        return response.Msg;
                    }
                    else
                    {
                        msg = response.Msg;
                    }
                }
            }
            // This returns the last message, or null when the list is empty or no item has a
            // non-null id. In that case no request is made.
            return msg;
        }

        /// <summary>
        /// 查询经营信息审核结果
        /// </summary>
        /// <param name="values"></param>
        /// <param name="ExternalId">为门店主营商户编号，由文档开头的参数规范定义。</param>
        /// <returns></returns>
        public String QueyOperateResult(List<AlipayInfo> values,String ExternalId)
        {
            #region API路径

            //请求路径
            String url = values.FirstOrDefault().serverUrl;
            //1000
            String appId = values.FirstOrDefault().appId;
            //秘钥
            string privateKey = values.FirstOrDefault().privateKey;
            //阿里公钥
            string alipayPublicKey = values.FirstOrDefault().alipayPublicKey;
            //请求类型
            string format = values.FirstOrDefault().format;
            //版本
            string version = values.FirstOrDefault().version;
            //signType
            string signType = values.FirstOrDefault().signType;
            //字符集
            string Charset = values.FirstOrDefault().charset;

            #endregion

            // 设置支付宝请求
            IAopClient client = new DefaultAopClient(url, appId, privateKey, format, version, signType, alipayPublicKey, Charset);

            // Unlike the other methods, this request sends three keys: external_id from the
            // parameter, plus fixed mobile and query_operation values.
            AlipayOfflineMarketShopAuditQueryRequest request = new AlipayOfflineMarketShopAuditQueryRequest();
            // The spaces before the closing brace sit outside any JSON value, so they do not
            // change the payload's meaning.
            request.BizContent = "{" +
            "\"external_id\":\"" + ExternalId + "\"," +
            "\"mobile\":\"13800000000\"," +
            "\"query_operation\":\"operating_info\"" +
            "  }";
            AlipayOfflineMarketShopAuditQueryResponse response = client.Execute(request);
            // Both branches return Msg, so, as with the modify method, the returned text alone
            // does not show whether the audit query failed.
            if (response.IsError)
            {
                return response.Msg;
            }
            else
            {
                return response.Msg;
            }
        }
    }
}
