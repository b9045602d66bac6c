using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Text;

namespace Tiger.DataAccessEx.Build
{
	/// <summary>
	/// sqlite数据构造器
	/// </summary>
	public class SQLiteBuildAccess : IDisposable
	{
		/// <summary>
		/// Shared by every method and closed and disposed in Dispose, so the instance owns the
		/// connection passed to the constructor.
		/// </summary>
		public SQLiteConnection Connection;

		public SQLiteBuildAccess(SQLiteConnection _connection)
		{
			Connection = _connection;
		}

		public static string GetConnectionString(string dbName)
		{
			// Side effect: an empty database file is created if none exists at dbName, even before
			// any connection is opened.
			CreateDatabase(dbName);
			SQLiteConnectionStringBuilder sb = new SQLiteConnectionStringBuilder();
			sb.DataSource = dbName;
			return sb.ToString();
		}

		private static void CreateDatabase(object dbName)
		{
			if (!File.Exists((string)dbName))
				SQLiteConnection.CreateFile((string)dbName);
		}

		/// <summary>
		/// Tables are created in list order; a failure stops the loop and leaves the earlier tables
		/// in place.
		/// </summary>
		public void CreateTables(IList<TableSchema> tableInfos)
		{
			foreach (var tableInfo in tableInfos)
				CreateTable(tableInfo);
		}

		/// <summary>
		/// Builds one clause per field, e.g. an autoincrement key Id gives "Id  integer primary key
		/// autoincrement" and a non-nullable Name of type TEXT with default 'x' gives "Name TEXT
		/// not null default 'x'".
		/// </summary>
		public void CreateTable(TableSchema tableInfo)
		{
			var sql = new StringBuilder();
			sql.Append("CREATE TABLE IF NOT EXISTS ");
			sql.Append(tableInfo.TableName);
			sql.Append("(");

			var first = true;
			foreach (var column in tableInfo.FieldInfos)
			{
				if (!first)
					sql.Append(",");
				else
					first = false;
				sql.Append(column.FieldName);
				sql.Append(" ");
				// An autoincrement column is always typed integer, whatever DataType holds.
				if (column.IsAutoIncrement)
				{
					sql.Append(" integer");
				}
				else
				{
					sql.Append(column.DataType);
				}
				if (column.IsPrimaryKey)
				{
					sql.Append(" primary key");
				}
				// Not null is only written for columns that are not autoincrement.
				if (column.IsAutoIncrement)
				{
					sql.Append(" autoincrement");
				}
				else if (!column.Nullable)
				{
					sql.Append(" not null");
				}
				// DefaultValue is pasted in as raw SQL, so a text default must carry its own
				// quotes; values read back by GetFieldInfos already do.
				if (column.DefaultValue != null)
				{
					sql.Append(" default ");
					sql.Append(column.DefaultValue);
				}
			}
			sql.Append(");");

			using (var command = new SQLiteCommand(sql.ToString(), Connection))
			{
				if (Connection.State != System.Data.ConnectionState.Open)
					Connection.Open();
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// 判断表是否已经存在
		/// </summary>
		public bool ExistsTable(string tableName)
		{
			SQLiteParameter[] parameters;

			const string SQL = @"select count(*) from sqlite_master where type=@type and [name]=@name";
			parameters = new SQLiteParameter[] {
				new SQLiteParameter("type", "table"),
				new SQLiteParameter("name", tableName),
			};

			bool b = false;
			if (Connection.State != System.Data.ConnectionState.Open) Connection.Open();
			using (var command = new SQLiteCommand(SQL, Connection))
			{
				command.Parameters.AddRange(parameters);
				// ExecuteScalar returns the row count, so any count above zero means a table of
				// that name exists.
				b = Convert.ToInt32(command.ExecuteScalar()) > 0;
			}
			return b;
		}

		/// <summary>
		/// 判断字段是否已经存在
		/// </summary>
		public bool ExistsField(string tableName, string field)
		{
			IDataReader reader;

			var command = new SQLiteCommand("PRAGMA table_info (" + tableName + ");", Connection);
			if (Connection.State != System.Data.ConnectionState.Open) Connection.Open();
			// Returning from inside the loop still disposes the reader, which closes the
			// connection.
			using (reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
			{
				while (reader.Read())
				{
					var fieldName = reader["name"].ToString();
					// Field names are compared without regard to case.
					if (string.Equals(field, fieldName, StringComparison.InvariantCultureIgnoreCase))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 获得字段列表
		/// </summary>
		public IList<string> GetFieldNames(string tableName)
		{
			IList<string> list = new List<string>();
			IDataReader reader;

			var command = new SQLiteCommand("PRAGMA table_info (" + tableName + ");", Connection);
			if (Connection.State != System.Data.ConnectionState.Open) Connection.Open();
			using (reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
			{
				while (reader.Read())
					list.Add(reader["name"].ToString());
			}
			return list;
		}

		/// <summary>
		/// 获得字段信息列表
		/// </summary>
		public IList<UFieldInfo> GetFieldInfos(string tableName)
		{
			IList<UFieldInfo> list = new List<UFieldInfo>();
			IDataReader reader;

			var command = new SQLiteCommand("PRAGMA table_info (" + tableName + ");", Connection);
			if (Connection.State != System.Data.ConnectionState.Open) Connection.Open();
			using (reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
			{
				while (reader.Read())
				{
					var info = new UFieldInfo(
						reader["name"].ToString(),
						reader["type"].ToString(),
						!Convert.ToBoolean(reader["notnull"]),
						reader["dflt_value"] is DBNull ? null : reader["dflt_value"].ToString(),
						Convert.ToBoolean(reader["pk"]));
					list.Add(info);
				}
			}
			return list;
		}
		
		/// <summary>
		/// 添加字段
		/// </summary>
		public void AddField(string tableName, string fieldName, string fieldType)
		{
			const string SQL = @"alter table {0} add column {1} {2}";
			var sql = string.Format(SQL, tableName, fieldName, fieldType);
			if (Connection.State != System.Data.ConnectionState.Open) Connection.Open();
			using (var command = new SQLiteCommand(sql, Connection))
			{
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// 修改字段名称
		/// </summary>
		public void RenameField(string tableName, string oldField, string newField)
		{
			const string SQL = @"alter table {0} rename column {1} to {2}";
			var sql = string.Format(SQL, tableName, oldField, newField);
			if (Connection.State != System.Data.ConnectionState.Open) Connection.Open();
			using (var command = new SQLiteCommand(sql, Connection))
			{
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// 删除字段
		/// </summary>
		public void DeleteField(string tableName, string fieldName)
		{
			DeleteFields(tableName, new List<string>() { fieldName });
		}

		/// <summary>
		/// 删除字段列表
		/// </summary>
		public void DeleteFields(string tableName, IList<string> fieldNames)
		{
			// The copy is created from the source's own column list (type, primary key, not null
			// and default, and autoincrement as its CREATE text declares it) less the deleted
			// fields, so keys are still generated afterwards; a copy left behind by an earlier
			// failed call is dropped first. The data then goes in with INSERT ... SELECT, column
			// for column in the same order.
			string tempTableName = "_tangTemporaryTable";
			// Read before the copy exists; this order matches GetFieldInfos, so the INSERT columns
			// line up with the copy's columns.
			IList<string> tmpFieldNames = GetFieldNames(tableName);
			string createSql;
			if (Connection.State != System.Data.ConnectionState.Open) Connection.Open();
			using (var command = new SQLiteCommand("select sql from sqlite_master where type='table' and [name]=@name", Connection))
			{
				command.Parameters.Add(new SQLiteParameter("name", tableName));
				// The CREATE statement text is used only to find out whether the table declares
				// autoincrement.
				createSql = Convert.ToString(command.ExecuteScalar());
			}
			var schema = new TableSchema(tempTableName);
			foreach (var info in GetFieldInfos(tableName))
			{
				// The whole CREATE text is searched, so if any column says autoincrement, every
				// primary key column is marked autoincrement.
				info.IsAutoIncrement = info.IsPrimaryKey && createSql.IndexOf("autoincrement", StringComparison.OrdinalIgnoreCase) >= 0;
				// For a List<string> argument the match is exact and case-sensitive, unlike
				// ExistsField.
				if (!fieldNames.Contains(info.FieldName))
					schema.FieldInfos.Add(info);
			}
			DeleteTable(tempTableName);
			CreateTable(schema);

			var sql = new StringBuilder();

			sql.Append(@"INSERT INTO ");
			sql.Append(tempTableName);
			sql.Append(@" select ");

			var first = true;
			foreach (var field in tmpFieldNames)
			{
				// Skips exactly the columns left out of the copy's schema, so the select list and
				// the new table have the same count.
				if (fieldNames.Contains(field))
					continue;
				if (!first)
					sql.Append(",");
				else
					first = false;
				sql.Append(field);
			}

			sql.Append(@" from ");
			sql.Append(tableName);

			if (Connection.State != System.Data.ConnectionState.Open) Connection.Open();
			using (var command = new SQLiteCommand(sql.ToString(), Connection))
			{
				command.ExecuteNonQuery();
			}

			// The source is dropped only after the copy is filled; if the rename then fails the
			// data stays in the copy table.
			DeleteTable(tableName);
			RenameTable(tempTableName, tableName);
		}

		/// <summary>
		/// 删除表
		/// </summary>
		public void DeleteTable(string tableName)
		{
			const string SQL = @"DROP TABLE IF EXISTS {0}";
			var sql = string.Format(SQL, tableName);
			if (Connection.State != System.Data.ConnectionState.Open) Connection.Open();
			using (var command = new SQLiteCommand(sql, Connection))
			{
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// 重命名表名称
		/// </summary>
		public void RenameTable(string oldName, string newName)
		{
			const string SQL = @"alter table {0} Rename TO {1}";
			var sql = string.Format(SQL, oldName, newName);
			if (Connection.State != System.Data.ConnectionState.Open) Connection.Open();
			using (var command = new SQLiteCommand(sql, Connection))
			{
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// 释放资源
		/// </summary>
		public void Dispose()
		{
			// Closing then disposing ends the connection for this instance; no method can run
			// afterwards.
			Connection.Close();
			Connection.Dispose();
		}
	}
}
