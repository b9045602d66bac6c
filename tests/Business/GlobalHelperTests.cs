using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using System.Threading;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Business.DBAccessHelper;
using Tiger.MiddleWare.Models;
using Xunit;

namespace Tests.Business
{
    public class GlobalHelperTests
    {
        /// <summary>
        /// 与界面相同的方式创建全局对象（界面的应用名）：这里没有设置（注册表名称隐藏）也没有数据库，
        /// 结果为 state false、没有参数，不抛出异常
        /// </summary>
        static GlobalHelper CreateLikeConsole(out bool state, out Message msg)
        {
            state = true;
            msg = new Message();
            return new GlobalHelper("MiddleWareService", ref state, ref msg, false);
        }

        [Fact]
        public void Start_without_settings_ends_in_false_state_without_crash()
        {
            bool state;
            Message msg;
            GlobalHelper global = CreateLikeConsole(out state, out msg);

            Assert.False(state);
            Assert.Null(global._MiddleWareArgs);
            Assert.Same(global, GlobalHelper.Instance);
            Assert.Null(global.TigerDataHelper);
            Assert.NotEmpty(global.SupportSystems);
        }

        [Fact]
        public void Delay_code_is_refused()
        {
            bool state;
            Message msg;
            GlobalHelper global = CreateLikeConsole(out state, out msg);
            // A code in the shape the check reads (apply time, project, -, delay date) is not accepted:
            // the delay-code format is not in the tree, so no code passes.
            string text = DateTime.Now.ToString("yyyy-MM-dd") + ",p,x," + DateTime.Now.AddDays(5).ToString("yyyy-MM-dd");
            string code = Convert.ToBase64String(global::Globals.ZipHelper.GZipCompression(Encoding.UTF8.GetBytes(text), CompressionMode.Compress));

            Assert.Null(global.CheckSoftDelayInfo(code));
        }

        [Fact]
        public void Version_info_answers_the_parts_of_the_build_file_version()
        {
            bool state;
            Message msg;
            GlobalHelper global = CreateLikeConsole(out state, out msg);
            // 服务部署时记下的版本（主版本号、五位行版本号、构建编号），取自程序集的文件版本
            string version = typeof(GlobalHelper).Assembly.GetCustomAttribute<AssemblyFileVersionAttribute>().Version;
            string[] parts = version.Split('.');

            Assert.Matches("^" + parts[0] + "\\." + parts[1] + ".*" + parts[2] + ".*" + parts[3] + "$", global.GetVersionInfo());
            Assert.Equal(5, parts[2].Length);
        }

        [Fact]
        public void Serial_check_refuses_and_says_why()
        {
            bool state;
            Message msg;
            GlobalHelper global = CreateLikeConsole(out state, out msg);

            Message checkMsg = new Message();
            Assert.False(global.CheckSerailRegister("A1234567890512345", "12345678901234567", ref checkMsg));
            Assert.Equal("序列号无效,请重新确认后输入!", checkMsg.ToString());

            int num = -1;
            Assert.False(global.CheckSerailRegister("A1234567890512345", "12345678901234567", ref num));
        }

        [Fact]
        public void Save_settings_writes_no_hidden_name()
        {
            bool state;
            Message msg;
            GlobalHelper global = CreateLikeConsole(out state, out msg);

            Message saveMsg = new Message();
            // 参数有效，但注册表值名在隐藏字符串表中：什么也不写，返回 false
            Assert.False(global.SaveServiceArgs(new MiddleWareArgs { Port = 8080, DatabaseServer = "localhost" }, ref saveMsg));
            Assert.False(global.SaveServiceOtherArgs(new MiddleWareArgs()));
        }

        class CommandProbe : MSSQLHandler
        {
            public CommandType TypeOf(string text)
            {
                return BuildCommand(new SqlConnection(), null, text, new IDbDataParameter[] { CreateParameter("@key", null) }).CommandType;
            }
        }

        [Fact]
        public void Command_text_without_whitespace_runs_as_stored_procedure()
        {
            CommandProbe probe = new CommandProbe();
            Assert.Equal(CommandType.StoredProcedure, probe.TypeOf("Monitoer_DelOption"));
            Assert.Equal(CommandType.Text, probe.TypeOf("select 1"));
            Assert.Equal(CommandType.Text, probe.TypeOf("delete\tfrom t"));
        }

        [Fact]
        public void Failed_connection_gives_the_message_the_console_retries_on()
        {
            Message msg = new Message();
            Assert.False(MSSQLHandler.SetSqlConnection("Data Source=127.0.0.1,1;Connect Timeout=2;User ID=u;Password=p", ref msg));
            Assert.StartsWith("数据库连接失败：", msg.ToString());
            Assert.False(new MSSQLHandler().TestConnection());
        }

        [Fact]
        public void Dongle_calls_fail_and_report_without_a_dongle_server()
        {
            TigerYunDogHelper dog = new TigerYunDogHelper();
            W82RetMsg login = dog.Login("S0001", "001122334455");
            Assert.False(login.State);
            Assert.False(string.IsNullOrEmpty(login.Msg));
            // 未登录时不调用服务
            Assert.Null(dog.TigerSoftdog(7, new byte[] { 99 }));
        }

        [Fact]
        public void Pay_log_is_exported_to_the_daily_file()
        {
            bool state;
            Message msg;
            GlobalHelper global = CreateLikeConsole(out state, out msg);
            global._MiddleWareArgs = new MiddleWareArgs();
            string title = "pay-" + Guid.NewGuid().ToString("N");
            global.WriterPayLogToDataBase(title, "content");

            string file = AppDomain.CurrentDomain.BaseDirectory + "\\pay_log" + "\\" + DateTime.Today.ToString("yyyyMMdd") + "_log.txt";
            MethodInfo export = typeof(GlobalHelper).GetMethod("ExportPayLogs", BindingFlags.NonPublic | BindingFlags.Instance);
            Thread thread = new Thread(() => export.Invoke(global, null)) { IsBackground = true };
            thread.Start();

            bool found = false;
            for (int i = 0; i < 50 && !found; i++)
            {
                Thread.Sleep(100);
                found = File.Exists(file) && File.ReadAllText(file).Contains(title + " >> content");
            }
            Assert.True(found);
        }
    }
}
