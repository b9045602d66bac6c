using System;

namespace Tiger.Utility.Product
{
    /// <summary>
    /// 支撑系统（产品）信息
    /// </summary>
    [Serializable]
    public class ProductInfo
    {
        /// <summary>
        /// 产品编码（注册表中保存的产品代码）
        /// </summary>
        public string Guid { get; set; }
        /// <summary>
        /// 产品类型
        /// </summary>
        public ProductType ProductType { get; set; }
        /// <summary>
        /// 产品类型（同 ProductType）
        /// </summary>
        public ProductType Type { get { return ProductType; } set { ProductType = value; } }
        /// <summary>
        /// 产品数据库名
        /// </summary>
        public string DatabaseName { get; set; }
        /// <summary>
        /// 是否为中间件支持的系统
        /// </summary>
        public bool IsSupprotSystem { get; set; }

        /// <summary>
        /// 设置界面把产品当作产品类型使用
        /// </summary>
        public static implicit operator ProductType(ProductInfo product)
        {
            return product == null ? default(ProductType) : product.ProductType;
        }

        public override string ToString()
        {
            return ProductType.ToString();
        }
    }
}
