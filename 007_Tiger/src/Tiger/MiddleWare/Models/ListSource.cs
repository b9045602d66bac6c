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
    }
}
