// Stand-in for SimpleSQL's generic query result types (SimpleDataTable, SimpleDataColumn, SimpleDataRow).
using System;
using System.Collections.Generic;

namespace SimpleSQL
{
	public class SimpleDataTable
	{
		public List<SimpleDataColumn> columns = new List<SimpleDataColumn>();
		public List<SimpleDataRow> rows = new List<SimpleDataRow>();
	}

	public class SimpleDataColumn
	{
		public string name;
		public SimpleDataColumn(string name) { this.name = name; }
	}

	public class SimpleDataRow
	{
		List<SimpleDataColumn> columns;
		public object[] fields;

		public SimpleDataRow(List<SimpleDataColumn> columns, object[] fields)
		{
			this.columns = columns;
			this.fields = fields;
		}

		public object this[int index] { get { return fields[index]; } }

		public object this[string name]
		{
			get
			{
				int i = columns.FindIndex(c => string.Equals(c.name, name, StringComparison.OrdinalIgnoreCase));
				if (i < 0) throw new KeyNotFoundException("No column " + name);
				return fields[i];
			}
		}
	}
}
