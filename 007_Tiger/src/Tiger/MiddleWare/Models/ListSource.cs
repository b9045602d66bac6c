namespace Tiger.MiddleWare.Models
{
    /// <summary>
    /// 下拉列表项（显示名、值、编号）
    /// </summary>
    public class ListSource
    {
        public ListSource() { }

        public ListSource(string value, string name)
        {
            Value = value;
            Name = name;
        }

        public string Name { get; set; }

        public string Value { get; set; }

        public string ID { get; set; }

        /// <summary>
        /// 显示名（下拉框 DisplayMember 用的各种写法）
        /// </summary>
        public string key { get { return Name; } }

        public string Display { get { return Name; } }

        public string Lable { get { return Name; } }
    }
}
