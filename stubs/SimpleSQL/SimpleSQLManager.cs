// Stand-in for SimpleSQL's SimpleSQLManager (the SQLite component for Unity), over Microsoft.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace SimpleSQL
{
	public class SimpleSQLManager : MonoBehaviour
	{
		/// <summary>File name of the database under Application.persistentDataPath.</summary>
		public string databaseFile = "ar.db";

		/// <summary>Full path of the database file.</summary>
		public string DatabasePath { get { return Path.Combine(Application.persistentDataPath, databaseFile); } }

		// Opens the database; a new file gets the schema from Resources/database/schema.sql.
		SqliteConnection Open()
		{
			string path = DatabasePath;
			string schema = File.Exists(path) ? null : File.ReadAllText(Path.Combine(Engine.ResourcesPath, "database", "schema.sql"));
			if (schema != null && Path.GetDirectoryName(path) != "") Directory.CreateDirectory(Path.GetDirectoryName(path));
			var c = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
			c.Open();
			if (schema != null)
			{
				var cmd = c.CreateCommand();
				cmd.CommandText = schema;
				cmd.ExecuteNonQuery();
			}
			return c;
		}

		// Builds a command; each ? outside quotes becomes @pN, bound to args[N].
		static SqliteCommand Command(SqliteConnection c, string sql, object[] args)
		{
			var sb = new StringBuilder();
			char quote = '\0';
			int n = 0;
			foreach (char ch in sql)
			{
				if (quote != '\0') { if (ch == quote) quote = '\0'; sb.Append(ch); }
				else if (ch == '\'' || ch == '"' || ch == '`') { quote = ch; sb.Append(ch); }
				else if (ch == '?') sb.Append("@p" + n++);
				else sb.Append(ch);
			}
			var cmd = c.CreateCommand();
			cmd.CommandText = sb.ToString();
			for (int i = 0; args != null && i < args.Length; i++)
				cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
			return cmd;
		}

		public int Execute(string sql, params object[] args)
		{
			using (var c = Open())
				return Command(c, sql, args).ExecuteNonQuery();
		}

		/// <summary>The first row of the query as a T; recordExists tells whether there was one.</summary>
		public T QueryFirstRecord<T>(out bool recordExists, string sql, params object[] args) where T : new()
		{
			using (var c = Open())
			using (var r = Command(c, sql, args).ExecuteReader())
			{
				recordExists = r.Read();
				if (!recordExists) return default(T);
				T row = new T();
				var cols = Columns(typeof(T));
				for (int i = 0; i < r.FieldCount; i++)
				{
					var col = cols.FirstOrDefault(m => string.Equals(m.Name, r.GetName(i), StringComparison.OrdinalIgnoreCase));
					if (col != null) col.Set(row, r.GetValue(i));
				}
				return row;
			}
		}

		/// <summary>Inserts the object into the table of its class name; AutoIncrement keys are left to the database.</summary>
		public int Insert(object obj)
		{
			var cols = Columns(obj.GetType()).Where(m => !m.AutoIncrement).ToList();
			string sql = "INSERT INTO `" + obj.GetType().Name + "` (" + string.Join(",", cols.Select(m => "`" + m.Name + "`")) +
				") VALUES (" + string.Join(",", cols.Select(m => "?")) + ")";
			return Execute(sql, cols.Select(m => m.Get(obj)).ToArray());
		}

		/// <summary>Updates the row with the object's primary key.</summary>
		public int UpdateTable(object obj)
		{
			var cols = Columns(obj.GetType());
			var keys = cols.Where(m => m.PrimaryKey).ToList();
			var rest = cols.Where(m => !m.PrimaryKey).ToList();
			if (keys.Count == 0) throw new InvalidOperationException(obj.GetType().Name + " has no PrimaryKey");
			if (rest.Count == 0) return 0;
			string sql = "UPDATE `" + obj.GetType().Name + "` SET " + string.Join(",", rest.Select(m => "`" + m.Name + "` = ?")) +
				" WHERE " + string.Join(" AND ", keys.Select(m => "`" + m.Name + "` = ?"));
			return Execute(sql, rest.Concat(keys).Select(m => m.Get(obj)).ToArray());
		}

		/// <summary>Any query, as rows of values readable by column index or name.</summary>
		public SimpleDataTable QueryGeneric(string sql, params object[] args)
		{
			var table = new SimpleDataTable();
			using (var c = Open())
			using (var r = Command(c, sql, args).ExecuteReader())
			{
				for (int i = 0; i < r.FieldCount; i++) table.columns.Add(new SimpleDataColumn(r.GetName(i)));
				while (r.Read())
				{
					var values = new object[r.FieldCount];
					for (int i = 0; i < r.FieldCount; i++) values[i] = r.IsDBNull(i) ? null : r.GetValue(i);
					table.rows.Add(new SimpleDataRow(table.columns, values));
				}
			}
			return table;
		}

		// A column of a row class: a public field or read/write property of a simple type.
		class Column
		{
			public string Name;
			public Type Type;
			public bool PrimaryKey, AutoIncrement;
			public Func<object, object> Get;
			public Action<object, object> SetRaw;

			public void Set(object row, object v)
			{
				Type t = Nullable.GetUnderlyingType(Type) ?? Type;
				if (v == null || v is DBNull) v = null;
				else if (t.IsEnum) v = v is string s ? Enum.Parse(t, s) : Enum.ToObject(t, Convert.ToInt64(v));
				else if (!t.IsInstanceOfType(v)) v = Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
				if (v != null || !Type.IsValueType || Nullable.GetUnderlyingType(Type) != null) SetRaw(row, v);
			}
		}

		static bool Simple(Type t)
		{
			t = Nullable.GetUnderlyingType(t) ?? t;
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(byte[]);
		}

		static List<Column> Columns(Type type)
		{
			var list = new List<Column>();
			foreach (var p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
				if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && Simple(p.PropertyType))
					list.Add(new Column { Name = p.Name, Type = p.PropertyType, Get = p.GetValue, SetRaw = p.SetValue,
						PrimaryKey = p.IsDefined(typeof(PrimaryKeyAttribute)), AutoIncrement = p.IsDefined(typeof(AutoIncrementAttribute)) });
			foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				if (Simple(f.FieldType))
					list.Add(new Column { Name = f.Name, Type = f.FieldType, Get = f.GetValue, SetRaw = f.SetValue,
						PrimaryKey = f.IsDefined(typeof(PrimaryKeyAttribute)), AutoIncrement = f.IsDefined(typeof(AutoIncrementAttribute)) });
			return list;
		}
	}
}
