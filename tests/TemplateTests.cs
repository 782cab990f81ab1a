/*
 * Generates values from template masks through Engine and checks them with anchored regular
 * expressions, exact lists and expected error messages, one test per family of constructs. Random
 * generators are sampled often enough that both range ends and rare cases should appear.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Mask.Value for each construct family.
/// </summary>
public class TemplateTests
{
	/// <summary>
	/// Anchors the pattern with ^ and $, so the whole value must match, not just a part; an empty
	/// pattern therefore matches only empty values.
	/// </summary>
	static void AllMatch(string regex, string[] values)
	{
		foreach (string v in values) Assert.Matches("^" + regex + "$", v);
	}

	[Fact]
	public void CharactersRepeatsListsBlocksAndColumns()
	{
		// Per these patterns, {=n} fixes the count, {a;b} gives a range, and an upper bound alone,
		// as A{3} in the next line, allows one to that many.
		AllMatch(@"\d{3}-[a-z]{5}-[A-Z]{2,4}-[0-9A-F]{4}", Engine.Column(30, "N{=3}-a{=5}-A{2;4}-X{=4}"));
		AllMatch(@"\(\d-[A-Z]{1,3}\)", Engine.Column(30, @"\(N-A{3}\)"));
		// Both the bracketed part and the angle list, with its empty last choice, may yield
		// nothing, so plain q is a legal value.
		string[] opt = Engine.Column(60, "q[-b]<x|yy|>");
		AllMatch("q(-b)?(x|yy)?", opt);
		Assert.Contains("q-bx", opt);
		Assert.Contains("q", opt);
		// # repeats the parenthesised block's text, e.g. 123-123.
		foreach (string v in Engine.Column(20, "(NNN)-#"))
			Assert.Equal(v.Substring(0, 3), v.Substring(4));
		// @1 and @'Column1' both refer to the same row's first column; @@1 is checked in the next
		// case.
		foreach (string[] row in Engine.Rows(10, "NN", "@1/@'Column1'", "@@1", "@1x"))
		{
			Assert.Equal(row[0] + "/" + row[0], row[1]);
			Assert.Equal(row[0] + "x", row[3]);
		}
		string[][] rows = Engine.Rows(5, "NNNN", "@@1");
		// @@1 yields the previous row's first column, so row r column 2 equals row r-1 column 1;
		// the first row is skipped.
		for (int r = 1; r < rows.Length; r++) Assert.Equal(rows[r - 1][0], rows[r][1]);
	}

	[Fact]
	public void RandomNumbersReachBothBounds()
	{
		string[] ints = Engine.Column(300, "$RInt(1,3)");
		// Both bounds are inclusive: 300 draws from 1 to 3 must hit all three.
		Assert.Equal(new[] { "1", "2", "3" }, ints.Distinct().OrderBy(x => x));
		AllMatch(@"\d{3}", Engine.Column(20, "$RInt(5,99,{0:D3})"));
		AllMatch(@"[1-4]\.\d{3}", Engine.Column(30, "$RFloat(1,5,3)"));
		AllMatch(@"1\d", Engine.Column(30, "$RFloat(10,20,0)"));
		// Start 5, step 2, upper limit 9: after 9 the counter returns to 5.
		Assert.Equal(new[] { "5", "7", "9", "5" }, Engine.Column(4, "$Inc(5,2,,9)"));
	}

	[Fact]
	public void RandomDatesCoverTheRange()
	{
		string[] dates = Engine.Column(2000, "$RDate(DD.MM.YYYY,15.11.2020,20.01.2021)");
		// The range crosses a month end and a year end; the Contains checks require month ends and
		// the inclusive upper bound to appear.
		AllMatch(@"(1[5-9]|2\d|30)\.11\.2020|\d\d\.12\.2020|(0\d|1\d|20)\.01\.2021", dates);
		Assert.Contains("30.11.2020", dates);
		Assert.Contains("31.12.2020", dates);
		Assert.Contains("20.01.2021", dates);
		string[] pinned = Engine.Column(500, "$RDate(YYYY/MM/DD,2020/01/01,2020/03/31)");
		Assert.Contains(pinned, d => d.StartsWith("2020/03/"));
		AllMatch(@"\d\d-\d\d-\d\d", Engine.Column(10, "$RDate(DD-MM-YY)"));
		string[] month = Engine.Column(300, "$RDate(DD.MM.YYYY,01.01.2020,05.01.2020)");
		AllMatch(@"0[1-5]\.01\.2020", month);
		Assert.Contains("05.01.2020", month);
		// Lowercase mon prints lowercase month names, while the bounds are read whatever their
		// case; 2000 is a leap year, so 29-feb is allowed.
		string[] names = Engine.Column(300, "$RDate(DD-mon-YYYY,28-Feb-2000,02-MAR-2000)");
		AllMatch(@"(2[89]-feb|0[12]-mar)-2000", names);
		Assert.Contains("02-mar-2000", names);
		AllMatch(@"\d\d-(JAN|FEB|MAR|APR|MAY|JUN|JUL|AUG|SEP|OCT|NOV|DEC)-\d{4}", Engine.Column(50, "$RDate(DD-MON-YYYY)"));
		AllMatch(@"\d\d\.\d\d\.200\d", Engine.Column(20, "$RDate(,01.01.2000,31.12.2009)"));
	}

	[Fact]
	public void RandomTimesCoverTheRange()
	{
		string[] times = Engine.Column(3000, "$RTime(HH:MM:SS,10:58:00,11:01:30)");
		AllMatch(@"10:5[89]:\d\d|11:00:\d\d|11:01:([0-2]\d|30)", times);
		Assert.Contains(times, t => t.StartsWith("11:01:"));
		Assert.Contains("11:01:30", times);
		string[] zones = Engine.Column(200, "$RTime(HH:MM:SS.sss zz)");
		AllMatch(@"\d\d:\d\d:\d\d\.\d{3} [-+]\d{1,2}:00", zones);
		Assert.Contains(zones, t => t.Contains("+"));
		Assert.Contains(zones, t => t.Contains("-"));
		// In the AM/PM form hour 0 prints as 12 AM, hour 12 as 12 PM and hour 13 as 01 PM.
		AllMatch("12:[0-5]\\d AM", Engine.Column(30, "$RTime(HH:MM AM,00:00,00:59)"));
		AllMatch("12:[0-5]\\d PM", Engine.Column(30, "$RTime(HH:MM AM,12:00,12:59)"));
		AllMatch("01:[0-5]\\d PM", Engine.Column(30, "$RTime(HH:MM AM,13:00,13:59)"));
		AllMatch(@"(0[89]|1[0-6]):\d\d:\d\d|17:00:00", Engine.Column(30, "$RTime(,08:00:00,17:00:00)"));
	}

	[Fact]
	public void FixedAndCurrentValues()
	{
		Assert.Equal("31.12.1999", Engine.One("$date(31.12.1999)"));
		Assert.Equal("08:30", Engine.One("$time(08:30,HH:MM)"));
		Assert.Matches(@"^\d\d\.\d\d\.\d{4}$", Engine.One("$Today()"));
		Assert.Matches(@"^(0\d|1[0-2]):\d\d (AM|PM)$", Engine.One("$Now(HH:MM AM)"));
		Assert.Matches("^[0-9a-f-]{36}$", Engine.One("$Guid()"));
		Assert.StartsWith("<?xml", Engine.One("$Xml()"));
		string text = Engine.One("$Text(40)");
		Assert.Equal(40, text.Length);
		Assert.Matches("^[A-Z][A-Za-z. ]+$", text);
	}

	[Fact]
	public void ExpressionsOnNumbersDatesAndTimes()
	{
		// Row 0 holds one result per mask: the unary plus in 1-+2 gives -1, and 1.5e1 reads as 15.
		Assert.Equal(new[] { "14", "-1", "3", "-6", "15.25" },
			Engine.Rows(1, "$$(2*(3+4))", "$$(1-+2)", "$$(8/2-1)", "$$(-3*2)", "$$(1.5e1+0.25)")[0]);
		Assert.Equal("01.03.2020", Engine.One("$$($date(28.02.2020)+1)"));
		Assert.Equal("10", Engine.One("$$($date(10.03.2020)-$date(28.02.2020))"));
		Assert.Equal("2019/12/31", Engine.One("$$($date(2020/01/01,YYYY/MM/DD)-1)"));
		// Adding 45 seconds to 23:59:30 wraps past midnight to 00:00:15.
		Assert.Equal("00:00:15", Engine.One("$$($time(23:59:30)+45)"));
		string[] row = Engine.Rows(1, "NN", "$$(@1*2)")[0];
		Assert.Equal((int.Parse(row[0]) * 2).ToString(), row[1]);
	}

	[Fact]
	public void FileUniqueAndChanceGenerators()
	{
		string file = Path.Combine(Engine.Dir, "lines.txt");
		File.WriteAllLines(file, new[] { "one,1", "two,2", "N{=2}" });
		// With second argument 1 the lines come out in order and wrap to the first, and N{=2} is
		// returned as text, not expanded.
		Assert.Equal(new[] { "one,1", "two,2", "N{=2}", "one,1" }, Engine.Column(4, "$file(" + file + ",1)"));
		// A third argument of 1 treats each line as a mask, so N{=2} becomes two digits.
		AllMatch(@"one,1|two,2|\d\d", Engine.Column(20, "$file(" + file + ",0,1)"));
		File.WriteAllLines(file, new[] { "$Inc(5)", "$Lib(Colors)" });
		string[] masks = Engine.Column(4, "$file(" + file + ",1,1)");
		// Values 0 and 2 both come from $Inc(5), whose counter continues from 5 to 6 between uses.
		Assert.Equal(new[] { "5", "6" }, new[] { masks[0], masks[2] });
		AllMatch(@"\D+", new[] { masks[1], masks[3] });
		File.WriteAllLines(file, new[] { "one;1", "two;2" });
		foreach (string[] r in Engine.Rows(10, "$FileGroup(3," + file + ",;)", "$Group(3,2)"))
			Assert.Equal(r[0] == "one" ? "1" : "2", r[1]);
		string[] unique = Engine.Column(20, "$Unique($RInt(1,20))");
		Assert.Equal(20, unique.Distinct().Count());
		string[] ifr = Engine.Column(200, "$Ifr(30,A{=2},NN)");
		AllMatch(@"[A-Z]{2}|\d\d", ifr);
		// At 30 percent, about 60 of 200 values start with a letter; the check allows 30 to 90.
		Assert.InRange(ifr.Count(v => char.IsLetter(v[0])), 30, 90);
		AllMatch("", Engine.Column(10, "$Ifr(0,x)"));
		AllMatch("[1-3]", Engine.Column(10, "$Ifr(100,$RInt(1,3),x)"));
		string blobs = Path.Combine(Engine.Dir, "blobs");
		Directory.CreateDirectory(blobs);
		File.WriteAllText(Path.Combine(blobs, "a.bin"), "a");
		Assert.Equal(new[] { Path.Combine(blobs, "a.bin") }, Engine.Column(5, "$Blob(" + blobs + ")").Distinct());
	}

	[Fact]
	public void MistakesGiveTheirMessage()
	{
		Assert.Equal("Unknown or wrong function 'Nope'.", Engine.Error("$Nope(1)"));
		Assert.Equal("Group '5' not found in template. Probably wrong delimeters.", Engine.Error("$Group(5,1)"));
		Assert.Equal("Need 1 parameter.", Engine.Error("$Lib()"));
		Assert.Equal("Can't load Library 'NoSuchTable'.", Engine.Error("$Lib(NoSuchTable)"));
		Assert.Equal("Need 3 or more parameters for function 'LibGroup'.", Engine.Error("$LibGroup(1,Colors)"));
		Assert.Equal("Library 'Colors' hasn't column number 3.", Engine.Error("$LibGroup(1,Colors,Name) $Group(1,3)"));
		Assert.Equal("Value must between 0 and 100.", Engine.Error("$Ifr(101,a,b)"));
		Assert.Equal("No source dir in ini file", Engine.Error("$Blob(/no/such/dir)"));
		Assert.Equal("No query or select statement in library", Engine.Error("$Query(delete from Colors)"));
		Assert.Equal("Can't open Connection.", Engine.Error("$Table(NoSuchTable,Name)"));
		Assert.Equal("Need 3 parameters for function 'AccessData'.", Engine.Error("$MSAccess(x.mdb,t)"));
		Assert.Equal("Cant find closing quote for column name.", Engine.Error("@x"));
		Assert.Equal("Unknown or misspelled column '0'.", Engine.Error("@0"));
		// Numbered references start at 1 and must name an existing column, so with one mask both 0
		// and 2 fail.
		Assert.Equal("Unknown or misspelled column '2'.", Engine.Error("@2"));
		Assert.Equal("Unknown or misspelled column 'x'.", Engine.Error("@'x'"));
		Assert.Equal("Parser expects ')' after expression.", Assert.Throws<GenException>(() => Engine.One("$$((1+2 3))")).text);
	}
}
