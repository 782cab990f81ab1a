using System;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Data.OleDb;

public class CDB
{
	public ConnInfo cinfo;
	public Exception lastEx;
	public SqlConnection sqlDb;
	public OleDbConnection oleDb;
	public DbConnection db;
	public OracleConnection oraDb;

	private static Regex isIdentifier = new Regex("^[A-Za-z_]\\w*$", RegexOptions.Compiled);

	// quotes name if it is not a plain identifier
	public static string QuotedName(string name)
	{
		// A name that fails the identifier pattern, e.g. "Order Date", becomes "[Order Date]";
		// "Order_1" passes through unchanged.
		if (isIdentifier.IsMatch(name)) return name;
		else return "[" + name + "]";
	}

	public DbCommand MakeDbCommand(string sql, ConnInfo cinfo)
	{
		switch (cinfo.dbType)
		{
			case ConnInfo.DBType.MS_SQL:
				return new SqlCommand(sql, sqlDb);
			case ConnInfo.DBType.ORACLE:
				return new OracleCommand(sql, oraDb);
			case ConnInfo.DBType.ACCESS:
			case ConnInfo.DBType.EXCEL:
                return new OleDbCommand(sql, oleDb);
			default:
				// Null for an unknown dbType, so callers must check the result.
				return null;
		}
	}

	// connect to data source
	public bool Connect(ConnInfo cinfo)
	{
		if (cinfo == null) return false;
		this.cinfo = cinfo;
		string cs = cinfo.MakeConString();

		switch (cinfo.dbType)
		{
			case ConnInfo.DBType.MS_SQL:
				db = sqlDb = new SqlConnection();
				break;
			case ConnInfo.DBType.ORACLE:
                db = oraDb = new OracleConnection();
				break;
			case ConnInfo.DBType.ACCESS:
			case ConnInfo.DBType.EXCEL:
				db = oleDb = new OleDbConnection();
				break;
			default:
				return false;
		}
		// db aliases the typed field set above, so the connection string and Open apply to
		// whichever provider was chosen.
		db.ConnectionString = cs;
		try
		{
			db.Open();
			return true;
		}
		catch (DbException ex)
		{
			lastEx = ex;
			return false;
		}
		catch (Exception ex)
		{
			lastEx = ex;
			return false;
		}
	}

	// disconnect the database
	public void Disconnect()
	{
		// Every provider's connection is closed here, so a desktop file is not left locked; Connect
		// must have opened one first.
		if (db.State != ConnectionState.Closed) db.Close();
	}
}
