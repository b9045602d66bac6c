using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Service.OtherUtility;
using Xunit;

namespace Tests.ServerBll
{
    public class UpgradeTests
    {
        class OneFileProvider : IFileUpgradeDataProvider
        {
            public byte[] Content;
            public IEnumerable<PublishedFile> GetAllPublishedFiles()
            {
                return new[] { new PublishedFile { Category = 1, FileName = "a.dll", PublishTime = new DateTime(2020, 1, 1) } };
            }
            public byte[] GetFile(string fName, DateTime publishTime) { return fName == "a.dll" ? Content : null; }
        }

        static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "upg_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void StartsOnTheShippedFileListAndListsByCategoryMask()
        {
            // The shipped provider names JT808Protocol.dll more than once.
            using (var svc = new FileUpgradeService(TempDir(), 20, new FileUpgradeDataProvider(), new BandWidthController(256)))
            {
                string[] cat2 = svc.GetFileDescriptions(2).Select(d => d.Name).Distinct().OrderBy(n => n).ToArray();
                Assert.Equal(new[] { "JT808Protocol.dll", "Newtonsoft.Json.dll" }, cat2);
                Assert.Contains(svc.GetFileDescriptions(1), d => d.Name == "HID.Net.dll");
                Assert.Equal(VersionQueryError.SoftNotFound, svc.StartGetFile("none.dll", 0).Error);
                Assert.Equal(VersionQueryError.VersionNotFound, svc.StartGetFile("HID.Net.dll", 1).Error);
            }
        }

        [Fact]
        public void ServesFileInPrefixedChunksWithMd5()
        {
            byte[] content = Enumerable.Range(0, 300000).Select(i => (byte)i).ToArray();
            var bw = new BandWidthController(256);
            using (var svc = new FileUpgradeService(TempDir(), 20, new OneFileProvider { Content = content }, bw))
            {
                long ver = new DateTime(2020, 1, 1).Ticks;
                FileMd5QueryResult info = svc.StartGetFile("a.dll", ver);
                Assert.True(info.Success);
                Assert.Equal(300000, info.Size);
                using (var ms = new MemoryStream(content))
                    Assert.Equal(PackageServiceExtention.GetMD5(ms), info.Md5);

                PackageResult r = svc.GetFile("a.dll", ver, 100);
                Assert.True(r.Success);
                int len = BitConverter.ToInt32(r.Content, 0);
                Assert.Equal(80 * 1024, len);
                Assert.Equal(1, r.Content[4]);   // limited bandwidth flag
                Assert.Equal(content.Skip(100).Take(len), r.Content.Skip(6));

                bw.UnLimitBandWidth = true;
                PackageResult last = svc.GetFile("a.dll", ver, 299990);
                Assert.Equal(10, BitConverter.ToInt32(last.Content, 0));
                Assert.Equal(0, last.Content[4]);
            }
        }

        [Fact]
        public void BandWidthIsSharedWithinASecondAndSplitInTheNext()
        {
            var bw = new BandWidthController(256);
            Assert.Equal(80, bw.GetSizeForNewConnection());
            Assert.Equal(80, bw.GetSizeForNewConnection());
            Assert.Equal(80, bw.GetSizeForNewConnection());
            Assert.Equal(0, bw.GetSizeForNewConnection());  // 240 + 80 > 256
            Thread.Sleep(1100);
            Assert.Equal(256 / 4, bw.GetSizeForNewConnection());
        }
    }
}
