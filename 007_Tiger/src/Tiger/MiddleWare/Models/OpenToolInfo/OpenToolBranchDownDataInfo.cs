namespace Tiger.MiddleWare.Models.OpenToolInfo
{
    public class OpenToolBranchDownDataInfo
    {
        public string BranchNo { get; set; }

        public bool IsDown { get; set; }

        public OpenToolType Type { get; set; }

    }
}
