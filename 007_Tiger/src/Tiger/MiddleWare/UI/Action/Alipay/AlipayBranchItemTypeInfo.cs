namespace Tiger.MiddleWare.UI.Action.Alipay
{
    public class AlipayBranchItemTypeInfo
    {
        public string category1 { get; set; }

        public string category2 { get; set; }

        public string Desc { get; set; }

        public string ID { get; set; }

        public System.Guid Id { get; set; }

        public string IsOperatingOnline { get; set; }

        public string ItemID { get; set; }

        public string ItemNameC { get; set; }

        public string ItemNameE { get; set; }

        public string ItemNameK { get; set; }

        public string ItemNameT { get; set; }

        public string OneItemType { get; set; }

        public string ThreeItemType { get; set; }

        public string TwoItemType { get; set; }

        public string TypeID { get; set; }

    }
}
