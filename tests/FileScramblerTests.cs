/*
 * Checks how the File Scrambler project reads column names from the first line of a source file
 * and picks a rule for each column from its name. Reload writes the content to one fixed file in
 * the test folder, then sets the format, separator and header flag before ReloadColumnList.
 */
using System.IO;
using System.Linq;
using fscrambler;
using Xunit;

/// <summary>
/// The File Scrambler's project: the columns read from the source file and their rules.
/// </summary>
public class FileScramblerTests
{
	static FSCRproject Reload(string content, FSCRproject.FileFormats format, string separator, bool header)
	{
		string file = Path.Combine(Engine.Dir, "source.txt");
		File.WriteAllText(file, content);
		FSCRproject p = new FSCRproject();
		p.SourceFile = file;
		p.FileFormat = (int)format;
		p.FileSeparator = separator;
		p.FileHasHeader = header;
		p.ReloadColumnList();
		return p;
	}

	static string Names(FSCRproject p)
	{
		return string.Join(",", p.data.columns.Select(c => c.Name));
	}

	[Fact]
	public void ColumnsAreReadFromTheSourceFile()
	{
		// Columns that are read start with NoScramble set and with a generator chosen from each
		// name.
		FSCRproject p = Reload("Name\tCity\tBirthDate\tStartTime\tNotes\r\nAnn\tOslo\t01.02.1990\t08:00\tx\r\n", FSCRproject.FileFormats.FF_TAB, "", true);
		Assert.Equal("Name,City,BirthDate,StartTime,Notes", Names(p));
		Assert.Equal(new[] { "Full Name", "City", "Random Date", "Random Time", "Random String" }, p.data.columns.Select(c => c.Generator));
		Assert.All(p.data.columns, c => Assert.True(c.NoScramble));
		Assert.True(p.IsUnsaved);

		// Without a header, or where a header field is empty, a column is named F followed by its
		// one-based position, so the empty second field gives F2.
		Assert.Equal("F1,F2,F3", Names(Reload("a,b,c\r\nd,e,f\r\n", FSCRproject.FileFormats.FF_SCV, "", false)));
		Assert.Equal("Id,Amount", Names(Reload("Id;Amount\n1;2\n", FSCRproject.FileFormats.FF_CUSTOM, ";", true)));
		Assert.Equal("A,F2,C", Names(Reload("A\t\tC\n", FSCRproject.FileFormats.FF_CUSTOM, "", true)));
		Assert.Equal("A,B,F3", Names(Reload("A|B|\n", FSCRproject.FileFormats.FF_CUSTOM, "|", true)));

		// An empty source file gives no columns at all.
		p.SourceFile = Path.Combine(Engine.Dir, "empty.txt");
		File.WriteAllText(p.SourceFile, "");
		p.ReloadColumnList();
		Assert.Empty(p.data.columns);
	}

	[Fact]
	public void ColumnRuleComesFromItsNameAndTypeHint()
	{
		ColumnProperties birth = new ColumnProperties("DateOfBirth");
		Assert.Equal("Random Date", birth.Generator);
		// Time in a name picks Random Time unless Date is there too. "update", without Time, falls
		// back to Random String.
		Assert.Equal("Random Time", new ColumnProperties("Time").Generator);
		Assert.Equal("Random Time", new ColumnProperties("UpdateTime").Generator);
		Assert.Equal("Random Date", new ColumnProperties("DateTime").Generator);
		Assert.Equal("Random String", new ColumnProperties("update").Generator);
		Assert.Equal("e-mail", new ColumnProperties("Email").Generator);
		// Description names the generator and pattern only once NoScramble is off.
		Assert.Equal("Do not scramble this column", birth.Description());
		birth.NoScramble = false;
		Assert.Equal("Scramble data with Generator : Random Date, Pattern : $RDate()", birth.Description());
		Assert.Equal("DateOfBirth", birth.ToString());
	}
}
