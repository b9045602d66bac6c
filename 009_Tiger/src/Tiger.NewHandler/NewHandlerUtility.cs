using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using Tiger.Utility;

namespace Tiger.NewHandler
{
    /// <summary>数据行/读取器与实体的互转</summary>
    public static class LSH_Object
    {
        public static bool IsNullOrEmpty(object value)
        {
            return EmptyHelper.isEmpty(value);
        }

        public static object DataReaderMapToEntity(object entity, IDataRecord record)
        {
            return DataMapper.Fill(entity, record);
        }
    }

    /// <summary>GZip 压缩/解压</summary>
    public static class StringHelper
    {
        public static object GzipCompress(object data, CompressionMode mode)
        {
            return DataMapper.GZip((byte[])data, mode);
        }
    }

    /// <summary>DataContract 序列化</summary>
    public static class SerializerUtility
    {
        public static object DataContractSeriallizerObjectToBytes(object obj)
        {
            if (obj == null) return null;
            using (MemoryStream ms = new MemoryStream())
            {
                new DataContractSerializer(obj.GetType()).WriteObject(ms, obj);
                return ms.ToArray();
            }
        }
    }
}

namespace Tiger.NewHandler
{
    /// <summary>
    /// 称重复核的 SQL 文本(参考重量的读取/更新、称重记录的写入/查询)。文本不在源码中，取值为 null：
    /// 复核在执行时失败并返回“更新出错”。
    /// </summary>
    public static class ControlConstant
    {
        public static readonly string ITEM_CHECKWEIGHT_SQL = null;
        public static readonly string ITEM_CHECKWEIGHT_UPDATE = null;
        public static readonly string ITEM_CHECKWEIGHT_QUERY = null;
        public static readonly string ITEM_CHECKWEIGHT_UPDREFW = null;
    }
}
