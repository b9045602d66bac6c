namespace Tiger.MiddleWare.Service
{
    // 混淆器外提的方法（Service.svc.cs 调用）：方法体不在代码树中，保持隐藏。
    // 只作声明：返回 null（调用方按空结果处理），静态初始化什么也不做。
    public abstract partial class MiddleWareBase
    {
        private static object TigerActionBackByte2(string type, string par1, string par2, string par3, string par4, string par5, string par6, string par7, byte[] par8, byte[] par9)
        {
            return null;
        }

        private static object TigerActionBackJson2(string type, string par1, string par2, string par3, string par4, string par5, string par6, string par7, byte[] par8, byte[] par9)
        {
            return null;
        }

        private static object TigerActionBackStr2(string type, string par1, string par2, string par3, string par4, string par5, string par6, string par7, byte[] par8, byte[] par9)
        {
            return null;
        }

        private static void InitializeStatic()
        {
        }
    }
}
