// Stand-in for SimpleSQL's SimpleSQLManager (the SQLite component for Unity), over Microsoft.Data.Sqlite.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace SimpleSQL
{
	public class SimpleSQLManager : MonoBehaviour
	{
		// The database file, ar.db under Application.persistentDataPath.
		public string DatabasePath { get { return Path.Combine(Application.persistentDataPath, "ar.db"); } }

		// Opens the database; a new file gets the schema from Resources/database/schema.sql.
		SqliteConnection Open()
		{
			string path = DatabasePath;
			string schema = File.Exists(path) ? null : File.ReadAllText(Path.Combine(Engine.ResourcesPath, "database", "schema.sql"));
			if (schema != null) Directory.CreateDirectory(Path.GetDirectoryName(path));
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

		// Builds a command; each ? becomes @pN, bound to args[N].
		static SqliteCommand Command(SqliteConnection c, string sql, object[] args)
		{
			int n = 0;
			var cmd = c.CreateCommand();
			cmd.CommandText = Regex.Replace(sql, @"\?", m => "@p" + n++);
			for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
			return cmd;
		}

		public int Execute(string sql, params object[] args)
		{
			using (var c = Open())
				return Command(c, sql, args).ExecuteNonQuery();
		}

		// The first row of the query as a T (columns to properties by name); recordExists tells whether there was one.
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
					var col = cols.FirstOrDefault(p => string.Equals(p.Name, r.GetName(i), StringComparison.OrdinalIgnoreCase));
					if (col != null && !r.IsDBNull(i)) col.SetValue(row, Convert.ChangeType(r.GetValue(i), col.PropertyType, CultureInfo.InvariantCulture));
				}
				return row;
			}
		}

		// Inserts the object into the table of its class name.
		public int Insert(object obj)
		{
			var cols = Columns(obj.GetType());
			string sql = "INSERT INTO `" + obj.GetType().Name + "` (" + string.Join(",", cols.Select(p => "`" + p.Name + "`")) +
				") VALUES (" + string.Join(",", cols.Select(p => "?")) + ")";
			return Execute(sql, cols.Select(p => p.GetValue(obj)).ToArray());
		}

		// Updates the row with the object's primary key.
		public int UpdateTable(object obj)
		{
			var cols = Columns(obj.GetType());
			var keys = cols.Where(p => p.IsDefined(typeof(PrimaryKeyAttribute))).ToList();
			var rest = cols.Except(keys).ToList();
			if (rest.Count == 0) return 0;
			string sql = "UPDATE `" + obj.GetType().Name + "` SET " + string.Join(",", rest.Select(p => "`" + p.Name + "` = ?")) +
				" WHERE " + string.Join(" AND ", keys.Select(p => "`" + p.Name + "` = ?"));
			return Execute(sql, rest.Concat(keys).Select(p => p.GetValue(obj)).ToArray());
		}

		// Any query, as rows of values readable by column index or name.
		public SimpleDataTable QueryGeneric(string sql, params object[] args)
		{
			var table = new SimpleDataTable();
			using (var c = Open())
			using (var r = Command(c, sql, args).ExecuteReader())
			{
				var names = Enumerable.Range(0, r.FieldCount).Select(r.GetName).ToList();
				while (r.Read())
				{
					var values = new object[r.FieldCount];
					for (int i = 0; i < r.FieldCount; i++) values[i] = r.IsDBNull(i) ? null : r.GetValue(i);
					table.rows.Add(new SimpleDataRow(names, values));
				}
			}
			return table;
		}

		// The columns of a row class: its public read/write properties.
		static PropertyInfo[] Columns(Type type)
		{
			return type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.CanWrite).ToArray();
		}
	}
}
