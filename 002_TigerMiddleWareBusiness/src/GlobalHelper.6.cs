namespace Tiger.MiddleWare.Business
{
    public partial class GlobalHelper
    {
    }
}
