namespace Tiger.MiddleWare.UI.Action.Alipay
{
    public partial class FrmMap
    {
        /// <summary>
        /// 以已有坐标（“经度,纬度”）或城市名打开地图
        /// </summary>
        public FrmMap(string point) : this()
        {
            Point = point;
        }
    }
}
