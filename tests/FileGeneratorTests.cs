/*
 * Checks the File Generator's project model: adding, removing and moving columns, reading a column
 * structure from a text file, and the row count setter. Each test clears a new FF_PROJECT first,
 * and FF_PROJECT.mask is static, so all projects share it.
 */
using System;
using System.IO;
using System.Linq;
using fgenerator;
using gencommon;
using Xunit;

/// <summary>
/// The File Generator's project: column editing, structure import and the row count.
/// </summary>
public class FileGeneratorTests
{
	static string[] Names(FF_PROJECT p)
	{
		return p.data.items.Select(c => c.Name).ToArray();
	}

	[Fact]
	public void ColumnsAreAddedRemovedAndMoved()
	{
		FF_PROJECT p = new FF_PROJECT();
		p.Clear();
		p.Add(new ColumnDef());
		p.Add(new ColumnDef());
		p.Add(new ColumnDef("Born", "Date", ""));
		Assert.Equal(new[] { "Field1", "Field2", "Born" }, Names(p));
		Assert.True(p.IsUnsaved);

		// Default names keep counting after a removal, so the new column is Field3 and not Field1
		// again.
		p.RemoveAt(0);
		p.Add(new ColumnDef());
		Assert.Equal(new[] { "Field2", "Born", "Field3" }, Names(p));
		string fmt = "";
		// After the removal, Born is column 1, so the value generated for it can be read back by
		// name with @'Born'.
		FF_PROJECT.mask.Value(1, "$date(01.02.2003)", ref fmt);
		Assert.Equal("01.02.2003", FF_PROJECT.mask.Value(-1, "@'Born'", ref fmt));

		p.MoveColumnUp(2);
		Assert.Equal(new[] { "Field2", "Field3", "Born" }, Names(p));
		// Moving the first column up, or the last one down, changes nothing.
		p.MoveColumnUp(0);
		p.MoveColumnDown(2);
		Assert.Equal(new[] { "Field2", "Field3", "Born" }, Names(p));
		p.MoveColumnDown(0);
		Assert.Equal(new[] { "Field3", "Field2", "Born" }, Names(p));

		p.IsUnsaved = false;
		p.data.items[0].Pattern = "NN";
		Assert.True(p.IsUnsaved);
		Assert.Equal("NN", p.Pattern(0));
		// SetPattern ignores an index past the end, and Pattern reads such an index as empty.
		p.SetPattern(9, "x");
		Assert.Equal("", p.Pattern(9));
	}

	static FF_PROJECT Import(bool example, params string[] lines)
	{
		string file = Path.Combine(Engine.Dir, "structure.txt");
		File.WriteAllLines(file, lines);
		FF_PROJECT p = new FF_PROJECT();
		p.Clear();
		p.Add(new ColumnDef());
		p.ImportStructure(file, example);
		return p;
	}

	static string Columns(FF_PROJECT p)
	{
		return string.Join(";", p.data.items.Select(c => c.Name + "," + c.Type + "," + c.Size));
	}

	[Fact]
	public void StructureIsImportedFromLinesOrAnExample()
	{
		// Lines may use tab or comma separators. Integer and Date keep no size even when one is
		// given, and a lone name becomes a String of size 10. The generator follows each column's
		// name and type.
		FF_PROJECT p = Import(false, "Name\tString\t30", "Age\tinteger", "Born\tDate\t8", "City,String,15", "Code");
		Assert.Equal("Name,String,30;Age,Integer,;Born,Date,;City,String,15;Code,String,10", Columns(p));
		Assert.Equal(new[] { "Full Name", "Random Number", "Random Date", "City", "Random String" }, p.data.items.Select(c => c.Generator));
		Assert.True(p.IsUnsaved);
		Assert.Equal(5, p.data.items[3].Samples.Count);

		// With example set, the first line's values become the column names, each a String of 10.
		// On a space-separated line each size is the field's width with its trailing spaces, so
		// Name plus two spaces gives 6.
		Assert.Equal("John,String,10;42,String,10;Oslo,String,10", Columns(Import(true, "John\t42\tOslo", "Ann\t31\tRome")));
		Assert.Equal("John,String,10;42,String,10", Columns(Import(true, "John,42")));
		Assert.Equal("Name,String,6;Age,String,4;Town,String,4", Columns(Import(true, "Name  Age Town")));
	}

	[Fact]
	public void RowCountMustBeAWholeNumber()
	{
		FF_PROJECT p = new FF_PROJECT();
		p.Clear();
		// Rows starts at 100. A refused entry leaves the project saved, while zero is taken and
		// marks it unsaved.
		Assert.Equal("100", p.Rows);
		foreach (string bad in new[] { "ten", "-1", "1.5" })
			Assert.Equal("Number of rows must be positive integer.", Assert.Throws<ArgumentException>(() => p.Rows = bad).Message);
		Assert.False(p.IsUnsaved);
		p.Rows = "0";
		Assert.Equal(0, p.data.nRows);
		Assert.True(p.IsUnsaved);
	}
}
