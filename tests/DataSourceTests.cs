/*
 * Checks ConnInfo's descriptions, connection strings and equality, CDB's refusals and name
 * quoting, and the table and query patterns of a Mask. One test builds a small SQLite file with
 * Mono.Data.Sqlite and reads it through IDB_API. Another runs the same kinds of pattern without a
 * connection, against the library file that Engine gives every mask.
 */
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using Xunit;

/// <summary>
/// Data sources: ConnInfo, CDB and the database generators.
/// </summary>
public class DataSourceTests
{
	/// <summary>
	/// Builds a direct connection to server srv and database db with password pw. An empty user
	/// gives the trusted or integrated form in the strings checked below.
	/// </summary>
	static ConnInfo Direct(ConnInfo.DBType type, string user)
	{
		ConnInfo ci = new ConnInfo();
		ci.dbType = type;
		ci.sServer = "srv";
		ci.sDatabase = "db";
		ci.sUser = user;
		ci.sPassword = "pw";
		return ci;
	}

	[Fact]
	public void ConnInfoDescribesComparesAndConnects()
	{
		Assert.Equal("<Empty connection>", new ConnInfo().ToString());
		ConnInfo trusted = Direct(ConnInfo.DBType.MS_SQL, "");
		trusted.sComment = "test";
		Assert.Equal("MS_SQL, Server: 'srv', Database: 'db', Trusted connection, test", trusted.ToString());
		Assert.Equal("server=srv;Initial Catalog=db;Integrated Security=true;", trusted.MakeConString());
		ConnInfo user = Direct(ConnInfo.DBType.MS_SQL, "sa");
		Assert.Equal("MS_SQL, Server: 'srv', Database: 'db', User: 'sa'", user.ToString());
		Assert.Equal("server=srv;Initial Catalog=db;user id=sa;password=pw;", user.MakeConString());
		Assert.Equal("Data Source=srv;User Id=sa;Password=pw;", Direct(ConnInfo.DBType.ORACLE, "sa").MakeConString());
		Assert.Equal("Data Source=srv;Integrated Security=yes;", Direct(ConnInfo.DBType.ORACLE, "").MakeConString());
		ConnInfo xls = new ConnInfo { dbType = ConnInfo.DBType.EXCEL, sFileName = "a.xls" };
		Assert.Contains("Data Source=a.xls;Extended Properties=\"Excel 8.0;HDR=Yes;IMEX=1\"", xls.MakeConString());
		Assert.Equal("", new ConnInfo().MakeConString());

		// Equal compares type and user as well as server and database, yet a Desktop connection of
		// type ACCESS is not equal even to itself.
		Assert.True(ConnInfo.Equal(Direct(ConnInfo.DBType.MS_SQL, "sa"), Direct(ConnInfo.DBType.MS_SQL, "sa")));
		Assert.False(ConnInfo.Equal(Direct(ConnInfo.DBType.MS_SQL, "sa"), Direct(ConnInfo.DBType.MS_SQL, "")));
		Assert.False(ConnInfo.Equal(Direct(ConnInfo.DBType.MS_SQL, "sa"), Direct(ConnInfo.DBType.ORACLE, "sa")));
		ConnInfo desktop = new ConnInfo { conType = ConnInfo.ConType.Desktop, dbType = ConnInfo.DBType.ACCESS };
		Assert.False(ConnInfo.Equal(desktop, desktop));

		// CDB refuses a null or empty ConnInfo without throwing and gives no command for an empty
		// one. QuotedName brackets a name that has a space or starts with a digit.
		CDB cdb = new CDB();
		Assert.False(cdb.Connect(null));
		Assert.False(cdb.Connect(new ConnInfo()));
		Assert.Null(cdb.MakeDbCommand("select 1", new ConnInfo()));
		Assert.Equal("Order_1", CDB.QuotedName("Order_1"));
		Assert.Equal("[Order Date]", CDB.QuotedName("Order Date"));
		Assert.Equal("[1st]", CDB.QuotedName("1st"));
	}

	[Fact]
	public void TablesAndQueriesReadTheHandedConnection()
	{
		string file = Path.Combine(Engine.Dir, "people.db");
		File.Delete(file);
		// The using block closes and disposes the writing connection before IDB_API opens the same
		// file.
		using (SqliteConnection con = new SqliteConnection("Data Source=" + file))
		{
			con.Open();
			SqliteCommand cmd = con.CreateCommand();
			cmd.CommandText = "create table People (Name text, [Home Town] text, Age integer);" +
				"insert into People values ('Ann', 'Oslo', 31), ('Bob', 'Rome', 45), ('Cid', 'Lima', 22);";
			cmd.ExecuteNonQuery();
		}
		IDB_API db = new IDB_API();
		Assert.True(db.OpenAccess(file));
		Mask mask = Engine.NewMask("a", "b", "c", "d", "e");
		mask.SetConnection(db);
		string fmt = "";
		// Twenty rows give the random picks many chances. $TableGroup fixes one row for group 1,
		// and $Group(1,2) must give that row's second column, so a name and its age always match,
		// for example Bob with 45.
		for (int r = 0; r < 20; r++)
		{
			Assert.Contains(mask.Value(0, "$Table(People,Home Town)", ref fmt), new[] { "Oslo", "Rome", "Lima" });
			string name = mask.Value(1, "$TableGroup(1,People,Name,Age)", ref fmt);
			Assert.Equal(name == "Ann" ? "31" : name == "Bob" ? "45" : "22", mask.Value(2, "$Group(1,2)", ref fmt));
			Assert.Contains(mask.Value(3, "$Query(select Name from People where Age > 30)", ref fmt), new[] { "Ann", "Bob" });
			string older = mask.Value(4, "$QueryGroup(2,select Name, Age from People where Age > 30) $Group(2,2)", ref fmt);
			Assert.Contains(older, new[] { "Ann 31", "Bob 45" });
			mask.EndOfRow();
		}
		mask.Terminate();
		// Opening a file that is absent must fail and must not create the file.
		Assert.False(new IDB_API().OpenAccess(Path.Combine(Engine.Dir, "missing.db")));
		Assert.False(File.Exists(Path.Combine(Engine.Dir, "missing.db")));
	}

	[Fact]
	public void WithoutConnectionTheLibraryServes()
	{
		// No connection is handed to this mask, so table and query patterns read the library that
		// Engine set up.
		string[] colors = Engine.Column(20, "$Table(Colors,Name)");
		Assert.Contains("Red", Engine.Column(200, "$Query(select Name from Colors where Name like 'R%')"));
		Assert.True(colors.Distinct().Count() > 5);
		Assert.All(Engine.Rows(10, "$TableGroup(4,Companies,Domain,Name)", "$Group(4,1)")[0], v => Assert.Contains(".", v));
	}
}
