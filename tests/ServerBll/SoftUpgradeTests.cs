using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Service.OtherUtility;
using Xunit;

namespace Tests.ServerBll
{
    public class SoftUpgradeTests
    {
        class Provider : ISoftUpgradeDataProvider
        {
            public UpgradeItem Item = new UpgradeItem { SoftwareId = "pos", LatestVersion = "1.0", AvailableVersions = new[] { "1.0" } };
            public event EventHandler<VersionChangedEventArgs> Changed;
            public IEnumerable<UpgradeItem> GetUpgradeItems() { return new[] { Item }; }
            public UpgradeItem GetUpgradeItem(string softwareId) { return Item; }
            public byte[] GetFile(string softwareId, string version) { return Encoding.UTF8.GetBytes("package " + version + new string('x', version == "1.1" ? 10 : 0)); }
            public void Raise() { Changed(this, new VersionChangedEventArgs { SoftWareId = "pos" }); }
        }

        [Fact]
        public void NewVersionBecomesLatestAndOldOneStaysServed()
        {
            var provider = new Provider();
            string dir = Path.Combine(Path.GetTempPath(), "soft_" + Guid.NewGuid().ToString("N"));
            var svc = new SoftUpgradeService(dir, provider, new BandWidthController(256) { UnLimitBandWidth = true });

            VersionQueryResult first = svc.GetLatestVersion("pos");
            Assert.Equal("1.0", first.Version);
            Assert.Equal("package 1.0".Length, first.Size);

            provider.Item = new UpgradeItem { SoftwareId = "pos", LatestVersion = "1.1", AvailableVersions = new[] { "1.0", "1.1" } };
            provider.Raise();

            VersionQueryResult second = svc.GetLatestVersion("pos");
            Assert.Equal("1.1", second.Version);
            Assert.Equal("package 1.1".Length + 10, second.Size);

            PackageResult old = svc.GetPackage("pos", "1.0", 0);
            Assert.True(old.Success);
            Assert.Equal("package 1.0", Encoding.UTF8.GetString(old.Content.Skip(6).ToArray()));
            Assert.Equal(VersionQueryError.SoftNotFound, svc.GetPackage("none", "1.0", 0).Error);
            Assert.Equal(VersionQueryError.VersionNotFound, svc.GetPackage("pos", "0.9", 0).Error);
            svc.Dispose();
        }
    }
}
