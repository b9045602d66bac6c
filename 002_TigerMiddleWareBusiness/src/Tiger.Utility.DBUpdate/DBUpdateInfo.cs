using System.Collections.Generic;
using Tiger.Utility.Product;

namespace Tiger.Utility.DBUpdate
{
    /// <summary>
    /// 数据库升级项：按 ExecuteIndex 顺序，对 SupportSystems 中的产品（或 All）执行
    /// </summary>
    public abstract class DBUpdateInfo
    {
        public int ExecuteIndex { get; set; }
        public ProductType[] SupportSystems { get; set; }
        /// <summary>
        /// 要执行的脚本（按顺序）
        /// </summary>
        public abstract IEnumerable<string> GetScripts();
    }

    /// <summary>
    /// 升级语句
    /// </summary>
    public class UpdateSqlInfo : DBUpdateInfo
    {
        public string UpdateSQL { get; set; }

        public override IEnumerable<string> GetScripts()
        {
            if (!string.IsNullOrWhiteSpace(UpdateSQL))
                yield return UpdateSQL;
        }
    }

    /// <summary>
    /// 存储过程：先删除同名过程再创建
    /// </summary>
    public class ProcedureInfo : DBUpdateInfo
    {
        public string ProcName { get; set; }
        public string CreateSQL { get; set; }

        public override IEnumerable<string> GetScripts()
        {
            if (string.IsNullOrWhiteSpace(CreateSQL))
                yield break;
            yield return "IF OBJECT_ID(N'[dbo].[" + ProcName.Replace("]", "]]") + "]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[" + ProcName.Replace("]", "]]") + "]";
            yield return CreateSQL;
        }
    }

    /// <summary>
    /// 函数：先删除同名函数再创建
    /// </summary>
    public class FunctionInfo : DBUpdateInfo
    {
        public string FuncName { get; set; }
        public string CreateSQL { get; set; }

        public override IEnumerable<string> GetScripts()
        {
            if (string.IsNullOrWhiteSpace(CreateSQL))
                yield break;
            yield return "IF OBJECT_ID(N'[dbo].[" + FuncName.Replace("]", "]]") + "]') IS NOT NULL DROP FUNCTION [dbo].[" + FuncName.Replace("]", "]]") + "]";
            yield return CreateSQL;
        }
    }
}
