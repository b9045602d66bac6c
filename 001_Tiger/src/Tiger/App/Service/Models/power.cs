using Globals.Enums;

namespace Tiger.App.Service.Models
{
    /// <summary>
    /// 功能权限
    /// </summary>
    public class power
    {
        public power(func func, string value)
        {
            this.func = func;
            this.value = value;
        }

        public func func { get; set; }

        public string value { get; set; }
    }
}
