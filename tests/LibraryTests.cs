/*
 * Checks the value library by comparing generated values with rows read straight from the library
 * database, and checks the index and the text and XML exports that VLibrary writes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Mono.Data.Sqlite;
using Xunit;

/// <summary>
/// The value library: $Lib, $LibGroup and $Group, and VLibrary's index and exports.
/// </summary>
public class LibraryTests
{
	/// <summary>
	/// Runs a query on a fresh connection to Engine.Library and returns each row as a string array
	/// in column order, reading every field with GetString.
	/// </summary>
	static List<string[]> Table(string sql)
	{
		List<string[]> rows = new List<string[]>();
		using (SqliteConnection con = new SqliteConnection("Data Source=" + Engine.Library))
		{
			con.Open();
			SqliteCommand cmd = con.CreateCommand();
			cmd.CommandText = sql;
			using (SqliteDataReader rd = cmd.ExecuteReader())
				while (rd.Read()) rows.Add(Enumerable.Range(0, rd.FieldCount).Select(i => rd.GetString(i)).ToArray());
		}
		return rows;
	}

	[Fact]
	public void LibValuesAreRowsOfTheLibrary()
	{
		string[] names = Table("select Name from FullNames").Select(r => r[0]).ToArray();
		string[] got = Engine.Column(100, "$Lib(FullNames)");
		Assert.All(got, v => Assert.Contains(v, names));
		// Over 100 draws, more than ten distinct names shows the values vary rather than repeat
		// one row.
		Assert.True(got.Distinct().Count() > 10);
		string[] domains = Table("select Domain from Companies").Select(r => r[0]).ToArray();
		Assert.All(Engine.Column(20, "www.$Lib(Companies,Domain)"), v => Assert.Contains(v.Substring(4), domains));
	}

	[Fact]
	public void LibGroupAndGroupGiveTheSameRow()
	{
		List<string[]> companies = Table("select Name, Domain from Companies");
		// $Group(1,2) and $Group(1,1) reuse the row that group 1 picked, so column 1 holds a Name,
		// column 2 that row's Domain, and column 3 repeats the Name.
		foreach (string[] row in Engine.Rows(30, "$LibGroup(1,Companies,Name,Domain)", "$Group(1,2)", "$Group(1,1)"))
		{
			Assert.Contains(companies, c => c[0] == row[0] && c[1] == row[1]);
			Assert.Equal(row[0], row[2]);
		}
	}

	[Fact]
	public void IndexExportsToTextAndXml()
	{
		VLibrary.Initialize(Engine.Library);
		VLibrary.LoadIndex();
		Assert.Contains(VLibrary.index, i => i.Table == "Companies" && i.IsTable && !i.IsHidden);
		string dir = Path.Combine(Engine.Dir, "export");
		Directory.CreateDirectory(dir);
		VLibrary.ExportToText(dir);
		string[] index = File.ReadAllLines(Path.Combine(dir, "index.txt"));
		Assert.Equal("Names", index[0]);
		Assert.Equal("FullNames,1,0", index[1]);
		Assert.Contains("Companies,2,0", index);
		string[] companies = File.ReadAllLines(Path.Combine(dir, "Companies.txt"));
		// Each company writes two lines, one per column, as column name then value, so the line
		// count is twice the row count.
		Assert.Equal(2 * Table("select Name from Companies").Count, companies.Length);
		Assert.Equal("Name,Acme Widgets", companies[0]);
		Assert.Equal("Domain,acmewidgets.com", companies[1]);

		string xml = Path.Combine(dir, "library.xml");
		VLibrary.ExportToXML(xml);
		XElement lib = XDocument.Load(xml).Root;
		Assert.Equal(new[] { "Names", "Addresses", "Business", "Other" }, lib.Elements().Select(e => e.Name.LocalName));
		XElement comp = lib.Element("Business").Element("Companies");
		Assert.Equal("Name,Domain", (string)comp.Attribute("Columns"));
		Assert.Equal("acmewidgets.com", comp.Elements("Domain").First().Value);
		Assert.Equal(12, lib.Element("Other").Element("Months").Elements("Name").Count());
	}
}
