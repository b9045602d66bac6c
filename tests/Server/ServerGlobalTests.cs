using Tiger.MiddleWare.Service;
using Xunit;

namespace Tests.Server
{
    public class ServerGlobalTests
    {
        [Fact]
        public void WithoutSettingsTheServerGlobalIsNotReadyButServesUpgrades()
        {
            // 服务启动时的第一步（MiddleWareController.Open）：没有有效设置时全局对象未就绪，
            // 控制器因此等待数据库；升级文件服务照样建立。
            GlobalHelper.ReCreateGlobalHelper();
            Assert.False(GlobalHelper._GlobalState);
            Assert.NotNull(GlobalHelper._Global);
            Assert.NotNull(GlobalHelper.fileSvc);
            Assert.Null(GlobalHelper._AutoBusiness);
        }
    }
}
