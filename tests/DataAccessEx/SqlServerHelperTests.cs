using System.Data;
using System.Data.SqlClient;
using Tiger.DataAccessEx;
using Xunit;

namespace Tests.DataAccessEx
{
    public class SqlServerHelperTests
    {
        [Fact]
        public void TextWithoutWhitespaceRunsAsStoredProcedure()
        {
            SqlServerHelper helper = (SqlServerHelper)DbHelper.GetHelper("Data Source=127.0.0.1,1;Initial Catalog=pos;User ID=u;Password=p");

            SqlCommand proc = helper.CreateCommand("pr_app_get_sheet_list", new IDbDataParameter[] { new SqlParameter("@sheet_no", "S1") });
            SqlCommand text = helper.CreateCommand("select MAX(Rid) from ShipReport", null);
            SqlCommand inline = helper.CreateCommand("SP_Get_Sheet_No_ByDate '20240101'", null);

            Assert.Equal(CommandType.StoredProcedure, proc.CommandType);
            Assert.Equal("S1", proc.Parameters["@sheet_no"].Value);
            Assert.Equal(CommandType.Text, text.CommandType);
            Assert.Equal(CommandType.Text, inline.CommandType);
        }
    }
}
