// Stand-in for SimpleSQL's generic query result types (SimpleDataTable, SimpleDataRow).
using System;
using System.Collections.Generic;

namespace SimpleSQL
{
	public class SimpleDataTable
	{
		public List<SimpleDataRow> rows = new List<SimpleDataRow>();
	}

	public class SimpleDataRow
	{
		readonly List<string> columns;
		readonly object[] fields;

		internal SimpleDataRow(List<string> columns, object[] fields)
		{
			this.columns = columns;
			this.fields = fields;
		}

		public object this[int index] { get { return fields[index]; } }

		public object this[string name] { get { return fields[columns.FindIndex(c => string.Equals(c, name, StringComparison.OrdinalIgnoreCase))]; } }
	}
}
