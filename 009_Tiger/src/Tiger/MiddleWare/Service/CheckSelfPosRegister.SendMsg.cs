// Stands in for the product cloud's offline-device registration call (the other half of the
// partial BLL.CheckSelfPosRegister): the cloud and its message protocol are outside this program.
// Adding or deleting an offline device is a licence operation, so it is refused.
using TigerData.ClientModels;

namespace Tiger.MiddleWare.Service.BLL
{
    public partial class CheckSelfPosRegister
    {
        public static ResultInfo sendMsg(string verifyMac, string data, string sign, int requestNumber)
        {
            return new ResultInfo(false, "云平台不可用，离线设备未变更");
        }
    }
}
