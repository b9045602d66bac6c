using Tiger.MiddleWare.Business;

namespace Tiger.Utility.Product
{
    /// <summary>
    /// 当前产品
    /// </summary>
    public static class ProductManagement
    {
        /// <summary>
        /// 当前中间件设置中的产品类型；未加载设置时为默认值
        /// </summary>
        public static ProductType GetCurrentProductType()
        {
            GlobalHelper global = GlobalHelper.Instance;
            if (global == null || global._MiddleWareArgs == null || global._MiddleWareArgs.Product == null)
                return default(ProductType);
            return global._MiddleWareArgs.Product.ProductType;
        }
    }
}
