using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace Tiger.Utility
{
    // 服务端(009) BLL 用到的小工具，只写调用处用到的成员。

    /// <summary>枚举值的 Description 文本</summary>
    public static class DescriptionEnumConverter
    {
        public static string GetString(Type enumType, int value)
        {
            string name = Enum.GetName(enumType, value);
            if (name == null) return value.ToString();
            FieldInfo field = enumType.GetField(name);
            DescriptionAttribute attr = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attr == null ? name : attr.Description;
        }
    }

    /// <summary>
    /// 加解密。RSADecryptData 需要产品的私钥，私钥不在源码中：解不出任何内容(返回 null)，
    /// 依赖它的授权延迟码因此一律不被接受。
    /// </summary>
    public static class Encyption
    {
        /// <summary>调用处只以 false(按原样读出)调用：返回库中保存的文本本身</summary>
        public static string EncyptPass(string text, bool encrypt)
        {
            return text;
        }

        public static string[] RSADecryptData(string encryptedData)
        {
            return null;
        }
    }

    /// <summary>空值判断</summary>
    public static class EmptyHelper
    {
        public static bool isEmpty(object value)
        {
            return value == null || value is DBNull || string.IsNullOrEmpty(Convert.ToString(value).Trim());
        }

        public static bool isNotEmpty(object value)
        {
            return !isEmpty(value);
        }
    }

    /// <summary>对象转 JSON</summary>
    public static class ConverterHelper
    {
        public static string ObjectToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }

    /// <summary>逐行读取与可空列读取</summary>
    public static class ReadDataRecord
    {
        public static bool Read(IDataReader reader)
        {
            return reader.Read();
        }

        public static int? GetInt(IDataRecord record, int i)
        {
            if (record.IsDBNull(i)) return null;
            return Convert.ToInt32(record.GetValue(i));
        }

        public static DateTime? GetDateTime(IDataRecord record, int i)
        {
            if (record.IsDBNull(i)) return null;
            return Convert.ToDateTime(record.GetValue(i));
        }
    }

    /// <summary>列名的键值(CRC-32)</summary>
    public static class KEYGenerator
    {
        private static readonly uint[] table = Enumerable.Range(0, 256).Select(n =>
        {
            uint c = (uint)n;
            for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
            return c;
        }).ToArray();

        public static uint AbcGenerateKey(string text)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(text ?? ""))
            {
                crc = table[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            return crc ^ 0xFFFFFFFFu;
        }
    }

    /// <summary>错误日志(写入数据库日志)</summary>
    public static class LoggerHelper
    {
        public static void Error(Tiger.MiddleWare.Business.GlobalHelper global, string title, string content)
        {
            if (global != null) global.WriterErrorLogToDataBase(title, content);
        }
    }

    /// <summary>异常记录</summary>
    public static class ExceptionHelper
    {
        public static void ExceptionInsertLockFile(Tiger.MiddleWare.Business.GlobalHelper global, string title, string content)
        {
            if (global != null) global.WriterErrorLogToDataBase(title, content);
        }
    }

    /// <summary>记录类型</summary>
    public enum MWLogType
    {
        Normal,
        Exception
    }

    /// <summary>实体填充与压缩的共用实现</summary>
    public static class DataMapper
    {
        /// <summary>把记录中与公共可写属性同名(不区分大小写)的列写入实体</summary>
        public static object Fill(object entity, IDataRecord record)
        {
            if (entity == null || record == null) return entity;
            PropertyInfo[] props = entity.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            for (int i = 0; i < record.FieldCount; i++)
            {
                string name = record.GetName(i);
                PropertyInfo p = props.FirstOrDefault(x => x.CanWrite && string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
                if (p == null) continue;
                p.SetValue(entity, ConvertTo(record.GetValue(i), p.PropertyType), null);
            }
            return entity;
        }

        /// <summary>把行中与公共可写属性同名(不区分大小写)的列写入实体</summary>
        public static object Fill(object entity, DataRow row)
        {
            if (entity == null || row == null) return entity;
            foreach (PropertyInfo p in entity.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!p.CanWrite) continue;
                DataColumn col = row.Table.Columns.Cast<DataColumn>().FirstOrDefault(c => string.Equals(c.ColumnName, p.Name, StringComparison.OrdinalIgnoreCase));
                if (col == null) continue;
                p.SetValue(entity, ConvertTo(row[col], p.PropertyType), null);
            }
            return entity;
        }

        public static object ConvertTo(object value, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value is DBNull)
            {
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }
            if (target.IsInstanceOfType(value)) return value;
            if (target == typeof(string)) return Convert.ToString(value);
            if (target == typeof(bool))
            {
                string s = Convert.ToString(value).Trim();
                return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) || s.Equals("y", StringComparison.OrdinalIgnoreCase);
            }
            if (target.IsEnum) return Enum.ToObject(target, Convert.ToInt32(value));
            return Convert.ChangeType(value, target);
        }

        public static byte[] GZip(byte[] data, CompressionMode mode)
        {
            return data == null ? null : Globals.ZipHelper.GZipCompression(data, mode);
        }
    }
}

namespace Tiger.Utility
{
    /// <summary>
    /// 线上业务授权码的业务类型前缀。这几个前缀不在源码中：这里的值不会与任何
    /// 三位大写前缀相同，因此这几类业务拿不到线上授权数(授权保持拒绝)。
    /// </summary>
    public static class TigerTypeConst
    {
        public const string OnlineBusinessDG = "\0DG";
        public const string OnlineBusinessCG = "\0CG";
        public const string OnlineBusinessBG = "\0BG";
        public const string OnlineBusinessMG = "\0MG";
        public const string OnlineBusinessYQZZ = "\0YQZZ";
    }

    /// <summary>
    /// 中间件设置项。各调用方在自己的文件里补充成员(partial)。
    /// </summary>
    public static partial class SettingHelper
    {
        /// <summary>退货单使用的门店编号。保存它的系统选项名不在源码中：视为未配置(null)。</summary>
        public static string GetStockNo()
        {
            return null;
        }

        /// <summary>退货单使用的供应商编号。保存它的系统选项名不在源码中：视为未配置(null)。</summary>
        public static string GetSupNo()
        {
            return null;
        }
    }
}

namespace Tiger.Utility
{
    /// <summary>
    /// 当前访问者(门店、操作员)。访问会话的来源不在源码中：门店与操作员均为空，
    /// 依赖它们的录单因此返回“门店或操作员为空”。
    /// </summary>
    public static class TelvevioHelper
    {
        public class AccessUserInfo
        {
            public string user_code { get; set; }
        }

        public static string GetBranchNo()
        {
            return null;
        }

        public static AccessUserInfo GetAccessUserInfo()
        {
            return new AccessUserInfo();
        }
    }
}

namespace Tiger.Utility
{
    /// <summary>把一个文件压进 zip 包</summary>
    public static class ZipHelper
    {
        /// <summary>把 file 压缩为 zipPath；成功返回 1，失败返回 0</summary>
        public static int ZipDictoryFiles(string file, string zipPath)
        {
            try
            {
                using (FileStream fs = File.Create(zipPath))
                using (ICSharpCode.SharpZipLib.Zip.ZipOutputStream zip = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(fs))
                {
                    zip.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry(Path.GetFileName(file)));
                    byte[] data = File.ReadAllBytes(file);
                    zip.Write(data, 0, data.Length);
                    zip.CloseEntry();
                }
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }

    /// <summary>读出文件全部字节</summary>
    public static class FileHelper
    {
        public static object LoadFileBytes(string path)
        {
            return File.ReadAllBytes(path);
        }
    }
}
