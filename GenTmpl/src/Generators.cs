using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// A generator that returns a random value of the list it loaded into Vals.
/// </summary>
abstract class ListData : IGenerator
{
	public override String Value()
	{
		return Vals.Count > 0 ? Vals[Mask.rand.Next(Vals.Count)] : "";
	}

	/// <summary>
	/// Runs sql on the connection that the mask was handed; without one, on the value library.
	/// </summary>
	protected static Boolean Query(String sql, IDB_API dbDef, ref VAL_MATRIX rows)
	{
		if (dbDef != null && dbDef.GetQuery(sql, ref rows)) return true;
		IDB_API lib = new IDB_API();
		Boolean ok = lib.OpenAccess(LibData.LibraryPath()) && lib.GetQuery(sql, ref rows);
		lib.Close();
		return ok;
	}

	protected void CheckEmpty(Int32 count, String table, String column)
	{
		if (count == 0)
			throw new GenException(GetType().Name, String.Format(GenTmpl.GenTmpl.EMPTY_LIST, table, column), 1300);
	}
}

/// <summary>
/// A group generator: Value picks a random row of GVals and returns its first column, and
/// $Group(id, n) reads column n (from 1) of that same row through GroupValue.
/// </summary>
abstract class GroupData : ListData
{
	protected String source = "";

	/// <summary>
	/// Reads the group id from the first argument and the source from the second.
	/// </summary>
	protected void Start(ArgList list)
	{
		if (!Int32.TryParse(list[0], out group)) group = 0;
		source = list[1];
		GVals.Clear();
	}

	public override String Value()
	{
		if (GVals.Count == 0) return "";
		LastGet = Mask.rand.Next(GVals.Count);
		return GVals[LastGet][DefColumn];
	}

	public override String GroupValue(Int32 column)
	{
		if (GVals.Count == 0) return "";
		if (column < 1 || column > GVals[LastGet].Count)
			throw new GenException(GenTmpl.GenTmpl.GROUP, String.Format(GenTmpl.GenTmpl.COL_NOT_FOUND_NUM, source, column), 1302);
		return GVals[LastGet][column - 1];
	}
}

/// <summary>
/// $Lib(table[, column]): a random value of a column of the value library; without a column, of
/// the table's first column.
/// </summary>
sealed class LibData : ListData
{
	private static String libPath = "";

	public static void SetLibraryPath(String path)
	{
		libPath = path;
	}

	/// <summary>
	/// The library that Mask.Initialize was given, else library.mdb beside the program.
	/// </summary>
	public static String LibraryPath()
	{
		return libPath.Length > 0 ? libPath : Mask.DefLibraryPath();
	}

	public override void Initialize(ArgList list, IDB_API dbDef)
	{
		if (list.Count < 1) throw new GenException("LibData", GenTmpl.GenTmpl.NEED_1_PARAM, 1310);
		String column = list.Count >= 2 ? list[1] : "";
		VLibrary.Initialize(LibraryPath());
		if (!VLibrary.LoadList(list[0], column, ref Vals))
			throw new GenException("LibData", String.Format(GenTmpl.GenTmpl.CANT_LOAD_LIB, list[0]), 1311);
		CheckEmpty(Vals.Count, list[0], column);
	}
}

/// <summary>
/// $LibGroup(group, table, column, ...): a random row of library columns.
/// </summary>
sealed class LibGroupData : GroupData
{
	public override void Initialize(ArgList list, IDB_API dbDef)
	{
		if (list.Count < 3) throw new GenException("LibGroupData", String.Format(GenTmpl.GenTmpl.NEED_3_OR_MORE, "LibGroup"), 1321);
		Start(list);
		VLibrary.Initialize(LibData.LibraryPath());
		if (!VLibrary.LoadLists(source, list.GetRange(2, list.Count - 2), ref GVals))
			throw new GenException("LibGroupData", String.Format(GenTmpl.GenTmpl.CANT_LOAD_LIB_GR, source), 1320);
		CheckEmpty(GVals.Count, source, list[2]);
	}
}

/// <summary>
/// $FileGroup(group, file[, separator]): a random line of a text file, split into columns at the
/// separator (a comma unless given).
/// </summary>
sealed class FileGroupData : GroupData
{
	public override void Initialize(ArgList list, IDB_API dbDef)
	{
		if (list.Count < 2) throw new GenException("FileGroupData", GenTmpl.GenTmpl.NEED_2_OR_MORE, 1330);
		Start(list);
		Char sep = list.Count >= 3 && list[2].Length > 0 ? list[2][0] : ',';
		try
		{
			foreach (String line in File.ReadAllLines(source))
				if (line.Length > 0) GVals.Add(new List<String>(line.Split(sep)));
		}
		catch (IOException e)
		{
			throw new GenException("FileGroupData", String.Format(GenTmpl.GenTmpl.CANT_READ_FILE, source, e.Message), 1331);
		}
		CheckEmpty(GVals.Count, source, "");
	}
}

/// <summary>
/// $Table(table, column): a random value of a column of the connected database.
/// </summary>
sealed class FromTable : ListData
{
	public override void Initialize(ArgList list, IDB_API dbDef)
	{
		if (list.Count != 2) throw new GenException("FromTable", GenTmpl.GenTmpl.NEED_2_PARAMS, 1340);
		VAL_MATRIX rows = new VAL_MATRIX();
		if (!Query(String.Format("select {0} from {1}", CDB.QuotedName(list[1]), CDB.QuotedName(list[0])), dbDef, ref rows))
			throw new GenException("FromTable", GenTmpl.GenTmpl.CANT_OPEN, 1341);
		foreach (List<String> row in rows) Vals.Add(row[0]);
		CheckEmpty(Vals.Count, list[0], list[1]);
	}
}

/// <summary>
/// $TableGroup(group, table, column, ...): a random row of columns of the connected database.
/// </summary>
sealed class GroupFromTable : GroupData
{
	public override void Initialize(ArgList list, IDB_API dbDef)
	{
		if (list.Count < 3) throw new GenException("GroupFromTable", String.Format(GenTmpl.GenTmpl.NEED_3_OR_MORE, "TableGroup"), 1351);
		Start(list);
		String cols = String.Join(",", list.GetRange(2, list.Count - 2).ConvertAll(CDB.QuotedName));
		if (!Query(String.Format("select {0} from {1}", cols, CDB.QuotedName(source)), dbDef, ref GVals))
			throw new GenException("GroupFromTable", GenTmpl.GenTmpl.CANT_OPEN, 1350);
		CheckEmpty(GVals.Count, source, list[2]);
	}
}

/// <summary>
/// $Query(select ...): a random value of the first column that the query selects. Commas split
/// the arguments, so they are joined back into one statement.
/// </summary>
sealed class ByQuery : ListData
{
	public override void Initialize(ArgList list, IDB_API dbDef)
	{
		if (list.Count < 1) throw new GenException("ByQuery", GenTmpl.GenTmpl.NEED_1_PARAM, 1360);
		String sql = String.Join(",", list);
		if (!sql.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase))
			throw new GenException("ByQuery", GenTmpl.GenTmpl.NO_QUERY, 1361);
		VAL_MATRIX rows = new VAL_MATRIX();
		if (!Query(sql, dbDef, ref rows))
			throw new GenException("ByQuery", GenTmpl.GenTmpl.CANT_OPEN, 1362);
		foreach (List<String> row in rows) Vals.Add(row[0]);
		CheckEmpty(Vals.Count, sql, "");
	}
}

/// <summary>
/// $QueryGroup(group, select ...): a random row of what the query selects.
/// </summary>
sealed class GroupByQuery : GroupData
{
	public override void Initialize(ArgList list, IDB_API dbDef)
	{
		if (list.Count < 2) throw new GenException("GroupByQuery", GenTmpl.GenTmpl.NEED_2_PARAMS, 1370);
		Start(list);
		source = String.Join(",", list.GetRange(1, list.Count - 1));
		if (!source.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase))
			throw new GenException("GroupByQuery", GenTmpl.GenTmpl.NO_QUERY, 1371);
		if (!Query(source, dbDef, ref GVals))
			throw new GenException("GroupByQuery", GenTmpl.GenTmpl.CANT_OPEN, 1372);
		CheckEmpty(GVals.Count, source, "");
	}
}

/// <summary>
/// $MSAccess(file, table, column): a random value of a column of an MS Access database.
/// </summary>
class AccessData : ListData
{
	protected ConnInfo.DBType dbType = ConnInfo.DBType.ACCESS;

	protected virtual String Table(String name)
	{
		return CDB.QuotedName(name);
	}

	public override void Initialize(ArgList list, IDB_API dbDef)
	{
		String func = GetType().Name;
		if (list.Count != 3) throw new GenException(func, String.Format(GenTmpl.GenTmpl.NEED_3_PARAMS, func), 1380);
		ConnInfo ci = new ConnInfo();
		ci.dbType = dbType;
		ci.conType = ConnInfo.ConType.Desktop;
		ci.sFileName = list[0];
		CDB cdb = new CDB();
		if (!cdb.Connect(ci)) throw new GenException(func, GenTmpl.GenTmpl.CANT_OPEN, 1381);
		VAL_MATRIX rows = new VAL_MATRIX();
		Boolean ok = IDB_API.Read(cdb.MakeDbCommand(String.Format("select {0} from {1}", CDB.QuotedName(list[2]), Table(list[1])), ci), rows);
		cdb.Disconnect();
		if (!ok) throw new GenException(func, String.Format(GenTmpl.GenTmpl.COL_NOT_FOUND_NAME, list[1], list[2]), 1382);
		foreach (List<String> row in rows) Vals.Add(row[0]);
		CheckEmpty(Vals.Count, list[1], list[2]);
	}
}

/// <summary>
/// $MSExcel(file, sheet, column): a random value of a column of an Excel sheet whose first row
/// holds the column names.
/// </summary>
sealed class ExcelData : AccessData
{
	public ExcelData()
	{
		dbType = ConnInfo.DBType.EXCEL;
	}

	protected override String Table(String name)
	{
		return "[" + name + "$]";
	}
}

/// <summary>
/// $Blob(dir): the full name of a random file in the directory.
/// </summary>
sealed class BlobData : ListData
{
	public override void Initialize(ArgList list, IDB_API dbDef)
	{
		if (list.Count < 1 || !Directory.Exists(list[0]))
			throw new GenException("BlobData", GenTmpl.GenTmpl.NO_SRC_DIR, 1390);
		Vals.AddRange(Directory.GetFiles(list[0]));
		CheckEmpty(Vals.Count, list[0], "");
	}
}

/// <summary>
/// $Ifr(percent, template[, else]): the template in that percent of the rows, else the second
/// template or nothing.
/// </summary>
sealed class IfData : IGenerator
{
	private Int32 percent;
	private String yes, no;
	private Mask mask;

	public override void Initialize(ArgList list, IDB_API dbDef)
	{
		if (list.Count < 2) throw new GenException("IfData", GenTmpl.GenTmpl.NEED_2_OR_MORE, 1400);
		if (!Int32.TryParse(list[0], out percent) || percent < 0 || percent > 100)
			throw new GenException("IfData", GenTmpl.GenTmpl.BETWEEN_0_100, 1401);
		yes = list[1];
		no = list.Count >= 3 ? list[2] : "";
		mask = new Mask();
		mask.Initialize("", 0);
		mask.SetConnection(dbDef);
	}

	public override String Value()
	{
		String sep = "";
		// Both templates are evaluated every row, so the inner generators stay in step.
		String a = mask.Value(-1, yes, ref sep);
		String b = mask.Value(-1, no, ref sep);
		mask.EndOfRow();
		return Mask.rand.Next(100) < percent ? a : b;
	}
}

/// <summary>
/// $Unique(template): values of the template that were not given before; each given value is
/// remembered by its CRC-32.
/// </summary>
sealed class UniqueData : IGenerator
{
	// Tries before a repeated value is given anyway, when the template has run out of new ones.
	private const Int32 MaxTries = 1000;
	private String templ;
	private Mask mask;
	private HashSet<UInt32> used = new HashSet<UInt32>();

	public override void Initialize(ArgList list, IDB_API dbDef)
	{
		if (list.Count < 1) throw new GenException("UniqueData", GenTmpl.GenTmpl.NEED_1_PARAM, 1410);
		templ = String.Join(",", list);
		mask = new Mask();
		mask.Initialize("", 0);
		mask.SetConnection(dbDef);
	}

	public override String Value()
	{
		String sep = "", sv = "";
		for (Int32 i = 0; i < MaxTries; i++)
		{
			sv = mask.Value(-1, templ, ref sep);
			mask.EndOfRow();
			if (used.Add(Mask.TextCRC32(sv))) break;
		}
		return sv;
	}
}
