using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Globals;
using Newtonsoft.Json;
using Tiger.DataAccessEx;
using Tiger.MobileReport.ClientModels;
using Xunit;

namespace Tests.DataAccessEx
{
    public class AgentSqlHelperTests
    {
        /// <summary>
        /// Answers one request of the agent helper on localhost; returns the decoded request.
        /// </summary>
        static Task<(string path, NameValueCollection form, ActionBase action)> Serve(HttpListener listener, int status, ActionResponseBase response)
        {
            return Task.Run(() =>
            {
                HttpListenerContext ctx = listener.GetContext();
                string body = new StreamReader(ctx.Request.InputStream, Encoding.ASCII).ReadToEnd();
                NameValueCollection form = HttpUtility.ParseQueryString(body);
                string dat = form["dat"];
                dat = dat.PadRight(dat.Length + (4 - dat.Length % 4) % 4, '=');
                ActionBase action = JsonConvert.DeserializeObject<ActionBase>(Encoding.UTF8.GetString(Convert.FromBase64String(dat)));
                ctx.Response.StatusCode = status;
                byte[] reply = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new ActionBase() { Response = response }));
                if (action.Request.IsCompression) reply = ZipHelper.GZipCompression(reply, CompressionMode.Compress);
                ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                ctx.Response.Close();
                return (ctx.Request.Url.AbsolutePath, form, action);
            });
        }

        static HttpListener Listen(out string address)
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            address = "http://127.0.0.1:" + port;
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(address + "/");
            listener.Start();
            return listener;
        }

        [Fact]
        public void QuerySentAsActionAndTableDecoded()
        {
            string address;
            using (HttpListener listener = Listen(out address))
            {
                DataTable dt = new DataTable("t");
                dt.Columns.Add("item_no", typeof(string));
                dt.Rows.Add("0001");
                var served = Serve(listener, 200, new ActionResponseBase()
                {
                    ResultState = true,
                    Result = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(dt)).ToList()
                });
                DbHelper helper = DbHelper.GetAgentHelper(address, "u1", "SN1");

                DataTable result = helper.ExecuteDataTable("select item_no from t_bd_item_info where item_no = @no",
                    new System.Data.SqlClient.SqlParameter("@no", "0001"));

                var req = served.Result;
                Assert.Equal("/" + ActionBase.Route, req.path);
                Assert.Equal("SN1", req.form["SerialNo"]);
                Assert.Equal("u1", req.form["UserId"]);
                Assert.Equal("tigerDB", req.form["Platform"]);
                Assert.Equal(req.action.Guid, req.form["Guid"]);
                Assert.Equal(ExecutionType.ExecuteDataTable, req.action.Request.ExecutionType);
                Assert.Equal("select item_no from t_bd_item_info where item_no = @no", req.action.Request.Command);
                Assert.Equal("@no", req.action.Request.SqlParameters.Single().ParameterName);
                Assert.True(req.action.Request.DisableTransaction);
                Assert.Equal("0001", result.Rows[0]["item_no"]);
            }
        }

        [Fact]
        public void FailedReplyAndMissingRouteBecomeErrors()
        {
            string address;
            using (HttpListener listener = Listen(out address))
            {
                DbHelper helper = DbHelper.GetAgentHelper(address, "u1", "SN1");

                var refused = Serve(listener, 200, new ActionResponseBase() { ResultState = false, Message = "sql error" });
                Exception ex = Assert.ThrowsAny<Exception>(() => helper.ExecuteNonQuery("delete from t"));
                refused.Wait();
                Assert.Equal("sql error", ex.Message);

                var missing = Serve(listener, 404, new ActionResponseBase());
                ex = Assert.ThrowsAny<Exception>(() => helper.ExecuteScalar("select 1"));
                missing.Wait();
                Assert.Contains("TigerWeb", ex.Message);
            }
        }
    }
}
