using System;

// 代用件（stand-in）：代替外部厂商的 HS_BillManage 动态库（电子秤 PLU 读取）。
// 该库不在本机；调用像缺少该库时一样抛出 DllNotFoundException，调用方（GetItemPlu）捕获后答复 State=false。
namespace Tiger.MiddleWare.Service
{
    public static class BillHS
    {
        public static string HS_GetPlu(string itemNo, int count)
        {
            throw new DllNotFoundException("HS_BillManage");
        }
    }
}
