using Tiger.MiddleWare.Service.BLL;
using Xunit;

namespace Tests.ServerBll
{
    public class ItemInOutHelperTests
    {
        static string Message(object reply)
        {
            return (string)reply.GetType().GetProperty("Message").GetValue(reply, null);
        }

        [Fact]
        public void OvoparkStatusesTwoAndFourAreAnsweredWithoutWriting()
        {
            object skipped = ItemInOutHelper.SendovoparkData("", "", "{\"item_no\":\"0001\",\"isrowno\":\"2\"}");
            Assert.Equal("状态无需同步", Message(skipped));

            object ignored = ItemInOutHelper.SendovoparkData("", "", "{\"docno\":\"D1\",\"isrowno\":\"4\"}");
            Assert.Equal("状态已忽略", Message(ignored));
        }
    }
}
