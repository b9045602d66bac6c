using System.Data;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.AppService
{
    /// <summary>Dispatch by request name, the session rule and login.</summary>
    public class ClientServiceTests
    {
        [Fact]
        public void Unknown_request_name_gets_the_not_found_answer()
        {
            var service = AppServiceFixture.Service(out var db);
            string answer = service.Get("no_such", "{}");
            Assert.Contains("<ResultCode>Fail</ResultCode>", answer);
            Assert.Contains("request not found", answer);
            Assert.Empty(db.Commands);
        }

        [Fact]
        public void A_device_that_has_not_logged_in_is_refused_before_the_handler_runs()
        {
            var service = AppServiceFixture.Service(out var db);
            var answer = JObject.Parse(service.AppExecute("ba_unit", "{\"serial_no\":\"S1\",\"uuid\":\"stranger\"}"));
            Assert.False((bool)answer["Result"]);
            Assert.Equal("Err_Session", (string)answer["ErrKey"]);
            Assert.DoesNotContain(db.Commands, c => c.Contains("ba_unit"));
        }

        [Fact]
        public void Login_opens_the_session_and_the_named_handler_then_runs()
        {
            var service = AppServiceFixture.Service(out var db);
            var user = new DataTable();
            foreach (var c in new[] { "oper_id", "oper_user", "edition", "branch_no" }) user.Columns.Add(c);
            user.Rows.Add("u1", "User One", "Sale_W57", "0");
            db.Tables["from user  where"] = user;
            var funcs = new DataTable();
            funcs.Columns.Add("func_id"); funcs.Columns.Add("power");
            funcs.Rows.Add("posSale", "y");
            db.Tables["from app_user_func"] = funcs;
            string uuid = System.Guid.NewGuid().ToString("N");
            string unit = "{\"serial_no\":\"S1\",\"uuid\":\"" + uuid + "\"}";

            Assert.False((bool)JObject.Parse(service.Get("ba_unit", unit))["Result"]);

            var login = JObject.Parse(service.Get("login", "{\"serial_no\":\"S1\",\"uuid\":\"" + uuid + "\",\"user\":\"u1\",\"password\":\"pw\"}"));
            Assert.True((bool)login["Result"], login.ToString());
            Assert.Equal("posSale", (string)login["Data"]["funcs"][0]["func_id"]);

            var units = JObject.Parse(service.Get("ba_unit", unit));
            Assert.True((bool)units["Result"]);
            Assert.Contains(db.Commands, c => c.Contains("from ba_unit"));
        }

        [Fact]
        public void Login_without_a_device_id_is_refused()
        {
            var service = AppServiceFixture.Service(out var db);
            var answer = JObject.Parse(service.Get("login", "{\"serial_no\":\"S1\",\"user\":\"u1\",\"password\":\"pw\"}"));
            Assert.False((bool)answer["Result"]);
            Assert.Equal("UserError", (string)answer["ErrKey"]);
            Assert.DoesNotContain(db.Commands, c => c.Contains("oper_passwd"));
        }
    }
}
