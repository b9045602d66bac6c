using System;
using System.Data;
using System.IO.Compression;
using Newtonsoft.Json;
using Tiger.Utility;

namespace Tiger.MiddleWare.Service.BLL
{
    /// <summary>
    /// ElementaryHelper 各部分调用、但没有任何部分写出的私有小工具：
    /// 产品类型解析、行到实体的填充、序列化与压缩。
    /// </summary>
    partial class ElementaryHelper
    {
        /// <summary>按名称(不区分大小写)取产品类型；名称不认识时为默认值</summary>
        private static Tiger.Utility.Product.ProductType GetProductType(string productName)
        {
            Tiger.Utility.Product.ProductType type;
            Enum.TryParse((productName ?? "").Trim(), true, out type);
            return type;
        }

        private static object FillDataReader(object model, DataRow row)
        {
            return DataMapper.Fill(model, row);
        }

        private static string Serializer(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        private static byte[] Compress(byte[] data, CompressionMode mode)
        {
            return DataMapper.GZip(data, mode);
        }
    }
}
