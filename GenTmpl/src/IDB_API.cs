using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using Mono.Data.Sqlite;

/// <summary>
/// Reads the value library, an SQLite file, for VLibrary and the generators. Every call after
/// OpenAccess reads from that file until Close; without an open file the reads return false.
/// </summary>
public class IDB_API
{
	private DbConnection con;

	public bool OpenAccess(string file)
	{
		Close();
		// A missing file is refused here, because SQLite would create an empty one.
		if (!File.Exists(file)) return false;
		try
		{
			con = new SqliteConnection("Data Source=" + file + ";Read Only=True");
			con.Open();
			return true;
		}
		catch (DbException)
		{
			con = null;
			return false;
		}
	}

	public bool GetColumn(string table, string column, ref List<string> list)
	{
		// Without a column name the table's first column is read.
		VAL_MATRIX rows = new VAL_MATRIX();
		if (!GetQuery(string.Format("select {0} from {1}", column.Length > 0 ? CDB.QuotedName(column) : "*", CDB.QuotedName(table)), ref rows))
			return false;
		list = new List<string>();
		foreach (List<string> row in rows)
			list.Add(row[0]);
		return true;
	}

	public bool GetColumns(string table, List<string> columns, ref VAL_MATRIX list)
	{
		if (columns.Count == 0) return false;
		return GetQuery(string.Format("select {0} from {1}", string.Join(",", columns.ConvertAll(CDB.QuotedName)), CDB.QuotedName(table)), ref list);
	}

	public bool GetQuery(string sql, ref VAL_MATRIX list)
	{
		if (con == null) return false;
		DbCommand cmd = con.CreateCommand();
		cmd.CommandText = sql;
		return Read(cmd, list);
	}

	/// <summary>
	/// Adds every row that the command selects to list, each value as text.
	/// </summary>
	public static bool Read(DbCommand cmd, VAL_MATRIX list)
	{
		try
		{
			using (DbDataReader rd = cmd.ExecuteReader())
			{
				while (rd.Read())
				{
					List<string> row = new List<string>();
					for (int i = 0; i < rd.FieldCount; i++)
						row.Add(Convert.ToString(rd.GetValue(i), CultureInfo.InvariantCulture));
					list.Add(row);
				}
			}
			return true;
		}
		catch (DbException)
		{
			return false;
		}
	}

	public void Close()
	{
		if (con != null) con.Close();
		con = null;
	}
}
