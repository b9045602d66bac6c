// Stand-in for the Alipay SDK (Aop.Api.Request): the request classes the program builds.
// Each names its gateway method; the parameters are the biz_content text (and the image fields for an upload).
using System.Collections.Generic;

namespace Aop.Api.Request
{
    public class AlipayTradePayRequest : AopRequest<Aop.Api.Response.AlipayTradePayResponse>
    {
        public override string GetApiName() { return "alipay.trade.pay"; }
    }

    public class AlipayTradePrecreateRequest : AopRequest<Aop.Api.Response.AlipayTradePrecreateResponse>
    {
        public override string GetApiName() { return "alipay.trade.precreate"; }
    }

    public class AlipayTradeQueryRequest : AopRequest<Aop.Api.Response.AlipayTradeQueryResponse>
    {
        public override string GetApiName() { return "alipay.trade.query"; }
    }

    public class AlipayTradeCancelRequest : AopRequest<Aop.Api.Response.AlipayTradeCancelResponse>
    {
        public override string GetApiName() { return "alipay.trade.cancel"; }
    }

    public class AlipayTradeRefundRequest : AopRequest<Aop.Api.Response.AlipayTradeRefundResponse>
    {
        public override string GetApiName() { return "alipay.trade.refund"; }
    }

    public class AlipayTradeFastpayRefundQueryRequest : AopRequest<Aop.Api.Response.AlipayTradeFastpayRefundQueryResponse>
    {
        public override string GetApiName() { return "alipay.trade.fastpay.refund.query"; }
    }

    public class ZolozAuthenticationCustomerSmilepayInitializeRequest : AopRequest<Aop.Api.Response.ZolozAuthenticationCustomerSmilepayInitializeResponse>
    {
        public override string GetApiName() { return "zoloz.authentication.customer.smilepay.initialize"; }
    }

    public class AlipayOfflineMarketShopCreateRequest : AopRequest<Aop.Api.Response.AlipayOfflineMarketShopCreateResponse>
    {
        public override string GetApiName() { return "alipay.offline.market.shop.create"; }
    }

    public class AlipayOfflineMarketShopModifyRequest : AopRequest<Aop.Api.Response.AlipayOfflineMarketShopModifyResponse>
    {
        public override string GetApiName() { return "alipay.offline.market.shop.modify"; }
    }

    public class AlipayOfflineMarketShopBatchqueryRequest : AopRequest<Aop.Api.Response.AlipayOfflineMarketShopBatchqueryResponse>
    {
        public override string GetApiName() { return "alipay.offline.market.shop.batchquery"; }
    }

    public class AlipayOfflineMarketShopQuerydetailRequest : AopRequest<Aop.Api.Response.AlipayOfflineMarketShopQuerydetailResponse>
    {
        public override string GetApiName() { return "alipay.offline.market.shop.querydetail"; }
    }

    public class AlipayOfflineMarketShopAuditQueryRequest : AopRequest<Aop.Api.Response.AlipayOfflineMarketShopAuditQueryResponse>
    {
        public override string GetApiName() { return "alipay.offline.market.shop.audit.query"; }
    }

    public class AlipayOfflineMarketShopItemtypeBatchqueryRequest : AopRequest<Aop.Api.Response.AlipayOfflineMarketShopItemtypeBatchqueryResponse>
    {
        public override string GetApiName() { return "alipay.offline.market.shop.itemtype.batchquery"; }
    }

    public class AlipayOfflineMarketApplyorderBatchqueryRequest : AopRequest<Aop.Api.Response.AlipayOfflineMarketApplyorderBatchqueryResponse>
    {
        public override string GetApiName() { return "alipay.offline.market.applyorder.batchquery"; }
    }

    public class AlipayOfflineMaterialImageUploadRequest : AopRequest<Aop.Api.Response.AlipayOfflineMaterialImageUploadResponse>
    {
        public string ImageName { get; set; }
        public string ImageType { get; set; }
        public FileItem ImageContent { get; set; }

        public override string GetApiName() { return "alipay.offline.material.image.upload"; }

        public override IDictionary<string, string> GetParameters()
        {
            IDictionary<string, string> p = base.GetParameters();
            p["image_name"] = ImageName;
            p["image_type"] = ImageType;
            if (ImageContent != null) p["image_content"] = ImageContent.GetFileName();
            return p;
        }
    }
}
