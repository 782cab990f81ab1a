/*
 * Holds the settings for one database connection and turns them into a display string or a
 * provider connection string. A new instance is Direct with no database type, which IsEmpty
 * reports as empty. ToString and MakeConString both branch on dbType: MS_SQL and ORACLE use the
 * server, user and password, while ACCESS and EXCEL use only sFileName.
 */
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.OracleClient;

public sealed class ConnInfo
{
	public enum ConType
	{
		Direct,
		Desktop,
		Custom
	};
	public enum DBType
	{
		NONE,
		MS_SQL,
		ORACLE,
		ACCESS,
		EXCEL
	};
	public ConType conType;
	public DBType dbType;
	public string sUser, sPassword, sComment, sServer, sDatabase, sOwner, sFileName;
	public ConnInfo()
	{
		conType = ConType.Direct;
		dbType = DBType.NONE;
		sUser = sPassword = sComment = sServer = sDatabase = sOwner = "";
	}
	public bool IsEmpty()
	{
		return dbType == DBType.NONE;
	}
	/// <summary>
	/// The connection and database types are compared first. Beyond that only Direct connections
	/// can match, so two Desktop or Custom connections with the same types still return false.
	/// Comment, owner and file name are not compared.
	/// </summary>
	public static bool Equal(ConnInfo con1, ConnInfo con2)
	{
		if (con1.conType != con2.conType)
			return false;
		if (con1.dbType != con2.dbType)
			return false;

		return con1.conType == ConType.Direct &&
			con1.sServer == con2.sServer &&
			con1.sUser == con2.sUser &&
			con1.sDatabase == con2.sDatabase &&
			con1.sPassword == con2.sPassword;
	}
	public override string ToString()
	{
		if (dbType == DBType.NONE)
			return "<Empty connection>";
		string s = dbType.ToString();
		if (conType == ConType.Direct)
		{
			string user;
			// An empty user name is shown as a trusted connection, and the password never appears
			// in the text.
			if (sUser.Length == 0)
				user = "Trusted connection";
			else
				user = string.Format("User: '{0}'", sUser);
			s += string.Format(", Server: '{0}', Database: '{1}', {2}", sServer, sDatabase, user);
		}
		if (sComment.Length > 0)
		{
			s += ", " + sComment;
		}
		return s;
	}
	/// <summary>
	/// Returns an empty string for NONE, so callers must check for it.
	/// </summary>
	public string MakeConString()
	{
		switch (dbType)
		{
			case DBType.MS_SQL:
				string idPwd;
				if (sUser.Length == 0)
					idPwd = "Integrated Security=true;";
				else
					idPwd = $"user id={sUser};password={sPassword};";
				return string.Format("server={0};Initial Catalog={1};{2}", sServer, sDatabase, idPwd);
			case DBType.ORACLE:
				// sServer is the Oracle service (TNS) name.
				if (sUser.Length == 0)
					return string.Format("Data Source={0};Integrated Security=yes;", sServer);
				return string.Format("Data Source={0};User Id={1};Password={2};", sServer, sUser, sPassword);
			case DBType.ACCESS:
				return string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};", sFileName);
			case DBType.EXCEL:
				return string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties=\"Excel 8.0;HDR=Yes;IMEX=1\";", sFileName);
			default:
				return "";
		}
	}
}
