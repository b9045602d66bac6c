using System;
using System.Threading;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using Tiger.DataAccessEx;
using Tiger.DataAccessEx.Common;
using Xunit;

namespace Tests.DataAccessEx
{
    public class SqlTextTests
    {
        [Fact]
        public void PagedSqlServerSelectIntoTempTable()
        {
            // The call of 001 pos_sale_query_request (table names as it builds them).
            string into = "into #tmp638000000000000000";
            List<DbParameter> pars;

            string page1 = new SqlTextSelect(DatabaseType.MSSQL, "#tmp27", "", "", "", "flow_no", new[] { into }, 20, 1).ToString(out pars);
            string page3 = new SqlTextSelect(DatabaseType.MSSQL, "#tmp27", "", "", "", "flow_no", new[] { into }, 20, 3).ToString(out pars);

            Assert.Equal("select top 20 * " + into + " from #tmp27", page1);
            Assert.Equal("select top 20 * " + into + " from #tmp27 where flow_no not in (select top 40 flow_no from #tmp27)", page3);
            Assert.Empty(pars);
            Assert.Equal("select top 20 flow_no,oper_name from t where flow_no not in (select top 20 flow_no from t)",
                new SqlTextSelect(DatabaseType.SqlServer, "t", "", "", "", "flow_no", new[] { "flow_no", "oper_name" }, 20, 2).ToString());
        }

        [Fact]
        public void PagedSqlServerSelectNeedsKey()
        {
            Assert.Throws<NullReferenceException>(() => new SqlTextSelect(DatabaseType.SqlServer, "t", "", "", "", "", null, 20, 2));
        }

        [Fact]
        public void SqliteHelperRunsSelectBuiltFromConditions()
        {
            OnOwnThread(SqliteRoundTrip);
        }

        [Fact]
        public void SqliteFieldDeleteKeepsKeysNotNullAndDefaults()
        {
            OnOwnThread(() =>
            {
                string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
                using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + file))
                {
                    var build = new Tiger.DataAccessEx.Build.SQLiteBuildAccess(connection);
                    connection.Open();
                    new System.Data.SQLite.SQLiteCommand("create table item (id integer primary key autoincrement, name text not null default 'x', gone text); insert into item (name, gone) values ('a', 'g')", connection).ExecuteNonQuery();

                    build.DeleteField("item", "gone");

                    Assert.Equal(new[] { "id", "name" }, build.GetFieldNames("item"));
                    connection.Open();
                    new System.Data.SQLite.SQLiteCommand("insert into item default values", connection).ExecuteNonQuery();
                    Assert.Throws<System.Data.SQLite.SQLiteException>(() => new System.Data.SQLite.SQLiteCommand("insert into item (name) values (null)", connection).ExecuteNonQuery());
                    DataTable rows = new DataTable();
                    rows.Load(new System.Data.SQLite.SQLiteCommand("select id, name from item order by id", connection).ExecuteReader());
                    Assert.Equal("1 a,2 x", string.Join(",", rows.Select().Select(r => r[0] + " " + r[1])));
                }
                File.Delete(file);
            });
        }

        /// <summary>
        /// Under Mono a WCF call (tests/Server) can leave a completed ambient transaction on a pool
        /// thread, which SQLite's Open then refuses to run under: run on a thread of its own.
        /// </summary>
        static void OnOwnThread(Action run)
        {
            Exception error = null;
            Thread thread = new Thread(() => { try { run(); } catch (Exception ex) { error = ex; } });
            thread.Start();
            thread.Join();
            if (error != null) throw error;
        }

        static void SqliteRoundTrip()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
            DbHelper helper = DbHelper.GetSqliteHelper("Data Source=" + file);
            try
            {
                helper.ExecuteNonQuery("create table item (name text, qty int)");
                foreach (var row in new[] { new object[] { "a", 1 }, new object[] { "b", 5 }, new object[] { "c", 9 } })
                    helper.ExecuteNonQuery("insert into item (name, qty) values (:n, :q)",
                        Par(":n", row[0]), Par(":q", row[1]));

                CondCollection conds = new CondCollection() { DatabaseType = DatabaseType.SQLITE };
                conds.AddCond("qty", CondOpr.GreaterThan, 1, CondRel.And, "q");
                conds.AddCond("name", CondOpr.NotEquals, "b", CondRel.And, "n");
                conds.AddCond("qty", CondOpr.NotIN, new[] { 1, 5 }, CondRel.And);
                CondCollection child = new CondCollection() { DatabaseType = DatabaseType.SQLITE };
                child.AddCond("qty = 9", CondRel.Or);
                conds.SetChildCondCollection(child, CondRel.And);
                OrderCollection orders = new OrderCollection();
                orders.AddOrder("qty", OrderBy.DESC);
                List<DbParameter> pars;
                string sql = new SqlTextSelect(DatabaseType.SQLITE, "item", new[] { "name", "qty" }, conds, orders).ToString(out pars);

                // A new helper per read, as 001's ConnectionSetting.ReportSqlitebDB hands out.
                DbHelper reader = DbHelper.GetSqliteHelper("Data Source=" + file);
                DataTable dt = reader.ExecuteDataTable(sql, pars.ToArray());
                reader.Dispose();

                Assert.Equal(1, dt.Rows.Count);
                Assert.Equal("c", dt.Rows[0]["name"]);
                Assert.Equal(3L, Convert.ToInt64(helper.ExecuteScalar("select count(*) from item")));
            }
            finally
            {
                helper.Dispose();
                File.Delete(file);
            }
        }

        static IDbDataParameter Par(string name, object value)
        {
            return Tiger.DataAccessEx.Tools.DbTools.CreateDbParameter(DatabaseType.SQLITE, name, "", value);
        }
    }
}
