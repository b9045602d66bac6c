using System.Collections.Generic;
using Tiger.Utility.DBUpdate;

namespace Tiger.MiddleWare.Service.DBUpdate
{
    /// <summary>
    /// 数据库函数的升级定义（与 SqlDefinitions、ProcDefinitions 同样经 Instance 取得）。
    /// 本源码中没有函数脚本，列表为空，升级时没有要执行的函数。
    /// </summary>
    public class FuncDefinitions
    {
        private static readonly FuncDefinitions _instance = new FuncDefinitions();
        private readonly List<FunctionInfo> _funclist = new List<FunctionInfo>();

        private FuncDefinitions()
        {
        }

        public static FuncDefinitions Instance
        {
            get { return _instance; }
        }

        public List<FunctionInfo> Functions
        {
            get { return _funclist; }
        }
    }
}
