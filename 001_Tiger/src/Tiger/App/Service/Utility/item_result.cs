namespace Tiger.App.Service.Utility
{
    public class item_result
    {
    }
}
