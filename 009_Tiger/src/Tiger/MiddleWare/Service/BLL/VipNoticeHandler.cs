using System;

// 代用件（stand-in）：代替会员整合接口（外部会员平台）的通知处理器。平台不在本机；
// 加入通知即抛出异常，调用方（SendVipNotice）记日志并答复“失败”。
namespace Tiger.MiddleWare.Service.BLL
{
    public class VipNoticeHandler
    {
        private static readonly VipNoticeHandler instance = new VipNoticeHandler();

        public static VipNoticeHandler GetInstance()
        {
            return instance;
        }

        public void AddVipNotice(string sendType, string branchNo, string vipNo, string flowNo, decimal amount, decimal integral, string time,
                                 string other1, string other2, string other3, string other4, string items)
        {
            throw new InvalidOperationException("会员整合平台不可用");
        }
    }
}
