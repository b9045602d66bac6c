namespace Tiger.MiddleWare.Service.BLL
{
    public partial class SaveCardHelper
    {
    }
}
