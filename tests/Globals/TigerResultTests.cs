using System.Data;
using Globals;
using Globals.Result;
using Xunit;

namespace Tests.Globals
{
    public class TigerResultTests
    {
        [Fact]
        public void ByteReplyDecodesTableAndKeepsPaging()
        {
            DataTable dt = new DataTable("t");
            dt.Columns.Add("item_no", typeof(string));
            dt.Rows.Add("0001");
            TigerResult<byte[]> wire = new TigerResult<byte[]>(TigerConver.TableToByte(dt)) { Total = new Total(1, 1, 1) };

            TigerResult<DataTable> result = new TigerResult<DataTable>(wire);

            Assert.True(result.Result);
            Assert.Equal("0001", result.Data.Rows[0]["item_no"]);
            Assert.Equal(1, result.Total.TotalCount);
        }

        [Fact]
        public void FailedByteReplyKeepsErrorAndNoData()
        {
            TigerResult<byte[]> wire = new TigerResult<byte[]>(false, "E1", "失败") { Data = new byte[] { 1 } };

            TigerResult<DataTable> result = new TigerResult<DataTable>(wire);

            Assert.False(result.Result);
            Assert.Equal("E1", result.ErrKey);
            Assert.Equal("失败", result.ErrMessage);
            Assert.Null(result.Data);
        }
    }
}
