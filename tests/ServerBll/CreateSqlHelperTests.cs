using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Tiger.MiddleWare.Service.BLL;
using Xunit;

namespace Tests.ServerBll
{
    public class CreateSqlHelperTests
    {
        [AttributeInfo(ColumnsName = "t_card")]
        public class Card
        {
            [AttributeInfo(ColumnsName = "card_id", IsInsert = true, IsSelect = true)]
            public string CardId { get; set; }

            [AttributeInfo(ColumnsName = "amt", IsInsert = true, IsUpdate = true, IsSelect = true)]
            public decimal Amount { get; set; }

            [AttributeInfo(ColumnsName = "oper_id", IsInsert = true, DefaultValue = "9999")]
            public string OperId { get; set; }
        }

        public class Flag
        {
            public bool Used { get; set; }

            public System.DateTime Closed { get; set; }
        }

        [Fact]
        public void SetValReadsAStoredFalseFlagAsFalse_AndKeepsARowWithoutADate()
        {
            var table = new System.Data.DataTable();
            table.Columns.Add("Used", typeof(bool));
            table.Columns.Add("Closed", typeof(System.DateTime));
            table.Rows.Add(false, System.DBNull.Value);

            Assert.False(((Flag)CreateSqlHelper.SetVal(new Flag { Used = true }, table.Rows[0])).Used);
        }

        [Fact]
        public void BuildsInsertUpdateAndSelectFromMarks()
        {
            var card = new Card { CardId = "C1", Amount = 12.5m, OperId = "ignored" };

            var pars = new List<SqlParameter>();
            Assert.Equal("Insert Into t_card (card_id,amt,oper_id) Values (@card_id,@amt,@oper_id)",
                CreateSqlHelper.GetAttributeSql(card, SqlType.Insert, ref pars));
            Assert.Equal(new object[] { "C1", 12.5m, "9999" }, pars.Select(p => p.Value).ToArray());

            var upd = new List<SqlParameter>();
            Assert.Equal("Update t_card Set  amt=@amt", CreateSqlHelper.GetAttributeSql(card, SqlType.Update, ref upd));
            Assert.Single(upd);

            var sel = new List<SqlParameter>();
            Assert.Equal(" Select card_id,amt From t_card", CreateSqlHelper.GetAttributeSql(card, SqlType.Select, ref sel));
            Assert.Empty(sel);
        }
    }
}
