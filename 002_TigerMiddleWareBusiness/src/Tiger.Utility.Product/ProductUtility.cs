using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Tiger.MiddleWare.Business;
using Tiger.Utility.DbAccess;
using Tiger.Utility.DBUpdate;

namespace Tiger.Utility.Product
{
    /// <summary>
    /// 产品注册信息与数据库升级。
    /// 注册信息保存在产品库的系统参数表 Sys_Options(Option_Name, Option_Value) 中：
    /// 主产品为 SerialNo / RegisterNo，增值软件为 {名称}SerialNo / {名称}RegisterNo，延迟码为 {名称}。
    /// </summary>
    public static class ProductUtility
    {
        /// <summary>
        /// 增值软件登记（ValueAddSoftSaveRegister）使用的名称，与界面读取延迟信息的名称相同
        /// </summary>
        const string ValueAddSoftName = "SoftDellyed";

        static string GetOption(DbExecutor db, string name)
        {
            try
            {
                object value = db.ExecuteScalar("select Option_Value from Sys_Options where Option_Name=@name", db.CreateParameter("@name", name));
                return value == null || value is DBNull ? "" : value.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        static bool SetOption(DbExecutor db, string name, string value)
        {
            try
            {
                db.ExecuteNonQuery("delete from Sys_Options where Option_Name=@name; insert into Sys_Options(Option_Name,Option_Value) values(@name,@value)",
                    db.CreateParameter("@name", name), db.CreateParameter("@value", value ?? ""));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 主产品序列号
        /// </summary>
        public static string GetProductSerialNo(DbExecutor db, ProductType type)
        {
            return GetOption(db, "SerialNo");
        }

        /// <summary>
        /// 主产品注册号
        /// </summary>
        public static string GetProductRegisterNo(DbExecutor db, ProductType type)
        {
            return GetOption(db, "RegisterNo");
        }

        /// <summary>
        /// 增值软件序列号
        /// </summary>
        public static string ValueAddSoftGetSerialNo(DbExecutor db, ProductType type, string name)
        {
            return GetOption(db, name + "SerialNo");
        }

        /// <summary>
        /// 增值软件注册号
        /// </summary>
        public static string ValueAddSoftGetRegisterNo(DbExecutor db, ProductType type, string name)
        {
            return GetOption(db, name + "RegisterNo");
        }

        /// <summary>
        /// 增值软件登记
        /// </summary>
        public static bool ValueAddSoftSaveRegister(DbExecutor db, ProductType type, string serialNo, string registerNo)
        {
            return SetOption(db, ValueAddSoftName + "SerialNo", serialNo) && SetOption(db, ValueAddSoftName + "RegisterNo", registerNo);
        }

        /// <summary>
        /// 授权延迟码（压缩加密文本）
        /// </summary>
        public static string ValueAddSoftGetExpireData(DbExecutor db, string name)
        {
            return GetOption(db, name);
        }

        public static bool ValueAddSoftSaveExpireData(DbExecutor db, string name, string encrypted)
        {
            return SetOption(db, name, encrypted);
        }

        /// <summary>
        /// 增值软件注册检查：按 GlobalHelper.CheckSerailRegister 计算，注册码中的数量为授权数
        /// </summary>
        public static CheckRegistionResult1 ValueAddSoftCheckRegistion1(string serialNo, string registerNo)
        {
            CheckRegistionResult1 result = new CheckRegistionResult1();
            int num = 0;
            if (GlobalHelper.Instance != null && !string.IsNullOrEmpty(serialNo) && !string.IsNullOrEmpty(registerNo)
                && GlobalHelper.Instance.CheckSerailRegister(serialNo, registerNo, ref num))
            {
                result.IsRegistion = true;
                result.LicenseCount = num;
            }
            return result;
        }

        /// <summary>
        /// 按 ExecuteIndex 顺序执行当前产品（或 All）适用的升级脚本；失败时 errorScript 为出错的脚本和原因
        /// </summary>
        public static bool ExecuteDBUpdate<T>(GlobalHelper global, IEnumerable<T> updates, string logPath, out string errorScript) where T : DBUpdateInfo
        {
            errorScript = "";
            ProductType current = global._MiddleWareArgs.Product.ProductType;
            foreach (T update in updates.OrderBy(u => u.ExecuteIndex))
            {
                if (update.SupportSystems == null || !(update.SupportSystems.Contains(current) || update.SupportSystems.Contains(ProductType.All)))
                    continue;
                foreach (string script in update.GetScripts())
                {
                    try
                    {
                        global.GetDBHelper().ExecuteNonQuery(script, null);
                    }
                    catch (Exception ex)
                    {
                        errorScript = script + "\r\n" + ex.Message;
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
