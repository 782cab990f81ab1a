/*
 * Reads lookup data from a library database named through Initialize and exports its contents.
 * Single columns read through LoadList are cached by table and column, while LoadLists reads
 * several columns without caching. LoadIndex fills the shared index once from _Index in ID order.
 * Both exports walk that index and expect each table entry to be followed directly by its column
 * entries.
 */
using System;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Collections.Generic;
using System.IO;
using System.Xml;

public static class VLibrary
{
	static IDB_API db = new IDB_API();
	static string LibName = "";
	class CacheItem
	{
		public string table;
		public string column;
		public List<string> values;
	};
	static List<CacheItem> cache = new List<CacheItem>();
	public static List<IndexItem> index = new List<IndexItem>();
	public static void Initialize(string name)
	{
		// An empty name keeps the library name already set.
		if (name.Length > 0)
		{
			LibName = name;
		}
	}
	/// <summary>
	/// On a cache hit, list becomes the cached list object itself, so a caller's changes to it show
	/// in later lookups. A failed read is not cached.
	/// </summary>
	public static bool LoadList(string table, string column, ref List<string> list)
	{
		if (IsInCache(table, column, ref list))
		{
			return true;
		}
		if (db.OpenAccess(LibName))
		{
			bool result = db.GetColumn(table, column, ref list);
			if (result)
			{
				AddToCache(table, column, list);
			}
			db.Close();
			return result;
		}
		return false;
	}
	public static bool LoadLists(string table, List<string> columns, ref VAL_MATRIX list)
	{
		if (db.OpenAccess(LibName))
		{
			bool res = db.GetColumns(table, columns, ref list);
			db.Close();
			return res;
		}
		return false;
	}
	static bool IsInCache(string table, string column, ref List<string> list)
	{
		foreach (CacheItem item in cache)
		{
			if (item.table == table && item.column == column)
			{
				list = item.values;
				return true;
			}
		}
		return false;
	}
	static void AddToCache(string table, string column, List<string> list)
	{
		CacheItem item = new CacheItem();
		item.table = table;
		item.column = column;
		item.values = list;
		cache.Add(item);
	}
	public static void LoadIndex()
	{
		// Runs only while the index is empty, so repeat calls reuse the first load.
		if (index.Count == 0 && db.OpenAccess(LibName))
		{
			VAL_MATRIX list = new VAL_MATRIX();
			if (db.GetQuery("select ID,Parent,Name,Column,IsTable,Hidden from _Index order by ID", ref list))
			{
				foreach (List<string> line in list)
				{
					IndexItem item = new IndexItem(
						Convert.ToUInt32(line[0]),
						Convert.ToUInt32(line[1]),
						line[2],
						line[3],
						line[4],
						line[5]);
					index.Add(item);
				}
			}
			db.Close();
		}
	}
	public class IndexItem
	{
		public uint ID;
		public uint Parent;
		public string Table, Column, Comment;
		public bool IsTable;
		public bool IsHidden;
		public IndexItem(uint ID, uint Parent, string Table, string Column, string isTab, string isH)
		{
			this.ID = ID;
			this.Parent = Parent;
			this.Table = Table;
			this.Column = Column;
			// Flags are true only for the exact text True, since each query row arrives as
			// strings.
			IsTable = isTab == "True";
			IsHidden = isH == "True";
			Comment = "";
		}
	}
	/// <summary>
	/// Writes index.txt with one line per named entry, plus one file per table entry. A table line
	/// holds the name, the column count and a 1 or 0 hidden flag, for example Cities,2,1; an entry
	/// without columns gives only its name.
	/// </summary>
	public static void ExportToText(string dir)
	{
		string fn = Path.Combine(dir, "index.txt");
		TextWriter tw = new StreamWriter(fn);
		try
		{
			for (int i = 0; i < index.Count; i++)
			{
				IndexItem item = index[i];
				if (item.Table.Length == 0)
				{
					continue;
				}
				// Spaces become underscores in the stored index entry as well, so later exports
				// see the changed name.
				string table = item.Table = item.Table.Replace(' ', '_');
				string columns = "";
				int numcols = 0;

				if (item.IsTable)
				{
					uint parID = item.ID;
					List<string> list = new List<string>();
					// Consumes the following entries whose Parent is this table's ID; at the first
					// other entry, i steps back one so the outer loop handles it next.
					while (++i < index.Count)
					{
						IndexItem item2 = index[i];
						if (item2.Parent != parID)
						{
							i--;
							break;
						}
						list.Add(item2.Column);
						if (columns.Length > 0)
						{
							columns += ",";
						}
						columns += item2.Column;
						numcols++;
					}
					VAL_MATRIX res = new VAL_MATRIX();
					// A table that cannot be read stops the export before its file is made.
					if (!LoadLists(table, list, ref res))
						throw new GenException("VLibrary", String.Format(GenTmpl.GenTmpl.CANT_LOAD_LIB, table), 1500);
					TextWriter tw2 = new StreamWriter(Path.Combine(dir, table + ".txt"));

					foreach (List<string> line in res)
					{
						for (int j = 0; j < list.Count; j++)
						{
							// Each row gives one column,value line per column, so a two-column
							// table with three rows writes six lines.
							tw2.WriteLine(list[j] + "," + line[j]);
						}
					}
					tw2.Close();
				}

				tw.Write(table);
				if (numcols > 0)
				{
					tw.WriteLine("," + numcols.ToString() + "," + (item.IsHidden ? "1" : "0"));
				}
				else
				{
					tw.WriteLine("");
				}
			}
		}
		finally
		{
			tw.Close();
		}
	}
	/// <summary>
	/// Writes the index under a Library root, one element per named entry. A top-level entry that
	/// is not a table opens a group element that stays open until the next top-level entry or the
	/// end. A table element carries a Columns attribute and one child element per value.
	/// </summary>
	public static void ExportToXML(string file)
	{
		XmlTextWriter tw = new XmlTextWriter(file, null);
		try
		{
			tw.Formatting = Formatting.Indented;
			tw.WriteStartDocument();
			tw.WriteStartElement("Library");
			bool was_groups = false;
			for (int i = 0; i < index.Count; i++)
			{
				IndexItem item = index[i];
				if (item.Table.Length == 0)
				{
					continue;
				}
				item.Table = item.Table.Replace(' ', '_');
				// A top-level table has already been closed by its own branch below, so only an
				// open group is closed here.
				if (i > 0 && item.Parent == 0)
				{
					if (was_groups)
					{
						tw.WriteEndElement();
					}
				}
				string table = item.Table;
				string columns = "";

				// Index names become element names, so a name that is not a valid XML name makes the
				// writer throw, and the file is closed as it stands.
				tw.WriteStartElement(table);
				if (item.Parent == 0)
				{
					was_groups = !item.IsTable;
				}


				if (item.IsTable)
				{
					uint parID = item.ID;
					List<string> list = new List<string>();
					while (++i < index.Count)
					{
						item = index[i];
						if (item.Parent != parID)
						{
							i--;
							break;
						}
						list.Add(item.Column);
						if (columns.Length > 0)
						{
							columns += ",";
						}
						columns += item.Column;
					}
					VAL_MATRIX res = new VAL_MATRIX();
					if (!LoadLists(table, list, ref res))
						throw new GenException("VLibrary", String.Format(GenTmpl.GenTmpl.CANT_LOAD_LIB, table), 1500);

					tw.WriteAttributeString("Columns", columns);
					foreach (List<string> line in res)
					{
						for (int j = 0; j < list.Count; j++)
						{
							tw.WriteStartElement(list[j]);
							tw.WriteString(line[j]);
							tw.WriteEndElement();
						}
					}
					tw.WriteEndElement();
				}
			}
			if (was_groups)
			{
				tw.WriteEndElement();
			}
			tw.WriteEndElement();
		}
		finally
		{
			tw.Close();
		}
	}
}
