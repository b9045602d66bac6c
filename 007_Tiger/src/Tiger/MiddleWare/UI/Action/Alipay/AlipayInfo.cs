namespace Tiger.MiddleWare.UI.Action.Alipay
{
    public class AlipayInfo
    {
    }
}
