namespace Tiger.MiddleWare.Service
{
    // TEMPORARY, while MiddleWareController.cs is out of the build: it needs BLL pieces
    // (CheckRegister, SmsSendService, ...) that in turn need the server GlobalHelper, which reads
    // MiddleWareController.AppName. Deleted when MiddleWareController.cs compiles.
    public partial class MiddleWareController
    {
        public static string AppName = "MiddleWareService";
    }
}
