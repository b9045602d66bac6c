using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Newtonsoft.Json;
using Tiger.Global;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    /// <summary>
    /// 支付宝缓存数据类别（g_alipayinterfacedata.DataType）
    /// </summary>
    public enum AlipayDataType
    {
        图片 = 1,
        店铺信息 = 2
    }

    /// <summary>
    /// 界面公用方法
    /// </summary>
    public static class GlobalMethods
    {
        public static void Warn(string text)
        {
            MessageBox.Show(text, "提示");
        }

        public static class Misc
        {
            public static bool isEmptyString(string text)
            {
                return string.IsNullOrWhiteSpace(text);
            }
        }

        public static class UI
        {
            /// <summary>
            /// 以列表填充下拉框
            /// </summary>
            public static void GetComBoBoxExtended(ComboBox comboBox, object list)
            {
                comboBox.DataSource = list;
            }
        }

        public static class Convert
        {
            public static int StrToInt(string text)
            {
                int value;
                return int.TryParse(text, out value) ? value : 0;
            }
        }
    }

    /// <summary>
    /// 输入检查
    /// </summary>
    public static class ValidationHelper
    {
        /// <summary>
        /// 必填项为空时提示并返回 false
        /// </summary>
        public static bool knowSaveEmpty(Control control, string name)
        {
            if (string.IsNullOrWhiteSpace(control.Text))
            {
                MessageBox.Show(name + "不能为空");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 人均价格不是整数时提示并返回 true
        /// </summary>
        public static bool RegexIntAverageprice(string text, string name)
        {
            if (Regex.IsMatch(text, @"^\d+$"))
            {
                return false;
            }
            MessageBox.Show(name + "必须为整数");
            return true;
        }
    }

    public static class RegexHelper
    {
        public static bool CheckRegexVal(string pattern, string text, int count, ref string message)
        {
            if (Regex.Matches(text ?? "", pattern).Count >= count)
            {
                return true;
            }
            message = "格式不正确";
            return false;
        }
    }

    public static class NumberUtil
    {
        /// <summary>
        /// 文本是否为数字 0
        /// </summary>
        public static bool StringIsZero(string text)
        {
            decimal value;
            return decimal.TryParse(text, out value) && value == 0;
        }
    }

    /// <summary>
    /// DES 加解密（Base64 文本）
    /// </summary>
    public static class EncryptHelper
    {
        public static string Encrypt(string text, string key)
        {
            using (DES des = CreateDes(key))
            {
                byte[] data = Encoding.UTF8.GetBytes(text ?? "");
                return System.Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string Decrypt(string text, string key)
        {
            using (DES des = CreateDes(key))
            {
                byte[] data = System.Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }

        static DES CreateDes(string key)
        {
            byte[] k = Encoding.UTF8.GetBytes((key ?? "").PadRight(8).Substring(0, 8));
            DES des = DES.Create();
            des.Key = k;
            des.IV = k;
            return des;
        }
    }

    /// <summary>
    /// 经中间件服务转发（POST 到系统选项中的中间件地址）
    /// </summary>
    public static class MiddleWareCom
    {
        public static string transToMiddleWare(string data, string branchNo)
        {
            string result = "";
            string url = GlobalHelper._Global.GetSysOptionValue(CommonData.Configs.GeneralStorage.MiddlewareUri, "");
            if (string.IsNullOrEmpty(url))
            {
                return "";
            }
            return HttpHelper.PostWebRequest(url, data + "&BranchNo=" + System.Web.HttpUtility.UrlEncode(branchNo ?? ""), Encoding.UTF8, ref result, GlobalHelper._Global._MiddleWareArgs.HttpsTls) ? result : "";
        }
    }

    /// <summary>
    /// 选项名
    /// </summary>
    public static class CommonData
    {
        public static class Configs
        {
            public static class GeneralStorage
            {
                public const string MiddlewareUri = "request_url";
            }
        }
    }

    internal static class AlipayObjectExtensions
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static string ToJSON(this object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T GetPropertyValue<T>(this object value, string name)
        {
            var property = value == null ? null : value.GetType().GetProperty(name);
            return property == null ? default(T) : (T)property.GetValue(value, null);
        }
    }
}
