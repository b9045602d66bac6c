// 代用件（stand-in）：代替外部电子券平台（电子券分摊、使用、收款计算）的处理器。
// 该平台不在本机，也不在代码树中；每个调用都答复“失败”（false）并给出原因，绝不答复成功。
namespace Tiger.NewHandler.Handler
{
    /// <summary>
    /// 电子券平台的代用件：不连接任何平台，一律拒绝。
    /// </summary>
    public static class DZQHandler
    {
        private const string Refused = "电子券平台不可用";

        public static bool DZQGetdzqCalc(string branchNo, string vipNo, string itemStr, out string message, out string currentWord)
        {
            message = Refused;
            currentWord = "";
            return false;
        }

        public static bool DZQUsedzqCalc(string branchNo, string flowNo, string dzqNo, out string message)
        {
            message = Refused;
            return false;
        }

        public static bool DZQCreateCalc(string branchNo, string payString, string saleString, string vipNo, out string message, out string currentWord)
        {
            message = Refused;
            currentWord = "";
            return false;
        }
    }
}
