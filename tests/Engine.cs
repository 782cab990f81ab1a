using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs patterns through a Mask the way the programs do: one column a pattern, row after row.
/// </summary>
static class Engine
{
	// The test assembly runs from a shadow copy, so its folder comes from CodeBase.
	public static readonly string Dir = Path.GetDirectoryName(new Uri(typeof(Engine).Assembly.CodeBase).LocalPath);
	public static readonly string Library = Path.Combine(Dir, "library.mdb");

	// Every mask reads the library that a mask was last given, the programs' own masks included,
	// which look beside the test host.
	static Engine()
	{
		NewMask();
	}

	public static Mask NewMask(params string[] columns)
	{
		Mask mask = new Mask();
		mask.Initialize(Library, 7);
		foreach (string c in columns) mask.AddColumn(c);
		return mask;
	}

	/// <summary>Values of rows rows of the patterns, each row an array of its columns.</summary>
	public static string[][] Rows(int rows, params string[] patterns)
	{
		Mask mask = NewMask();
		for (int c = 0; c < patterns.Length; c++) mask.AddColumn("Column" + (c + 1));
		string fmt = "";
		string[][] res = new string[rows][];
		for (int r = 0; r < rows; r++)
		{
			res[r] = new string[patterns.Length];
			for (int c = 0; c < patterns.Length; c++) res[r][c] = mask.Value(c, patterns[c], ref fmt);
			mask.EndOfRow();
		}
		return res;
	}

	/// <summary>Values of one pattern in rows rows.</summary>
	public static string[] Column(int rows, string pattern)
	{
		return Array.ConvertAll(Rows(rows, pattern), r => r[0]);
	}

	public static string One(string pattern)
	{
		return Rows(1, pattern)[0][0];
	}

	/// <summary>The text of the GenException that the pattern throws.</summary>
	public static string Error(string pattern)
	{
		return Assert.Throws<GenException>(() => Rows(2, pattern)).text;
	}
}
