using System.Configuration;

namespace common3
{
	/// <summary>
	/// The user settings that every program keeps, and the log and help file that all parts of a
	/// program share.
	/// </summary>
	public class C3Settings : ApplicationSettingsBase
	{
		public static C3Log log = new C3Log();

		/// <summary>
		/// The first page of the program's help; C3Application.Initialize sets it.
		/// </summary>
		public static string HelpFile = "";

		/// <summary>
		/// The project file opened or saved last, reopened at the next start.
		/// </summary>
		[UserScopedSetting()]
		[DefaultSettingValue("")]
		public string LastFile
		{
			get { return (string)this["LastFile"]; }
			set { this["LastFile"] = value; }
		}

		/// <summary>
		/// The source file whose columns were read last.
		/// </summary>
		[UserScopedSetting()]
		[DefaultSettingValue("")]
		public string LastSourceFile
		{
			get { return (string)this["LastSourceFile"]; }
			set { this["LastSourceFile"] = value; }
		}

		/// <summary>
		/// The main window's "left,top,width,height" when it was last closed; empty before that.
		/// </summary>
		[UserScopedSetting()]
		[DefaultSettingValue("")]
		public string WindowBounds
		{
			get { return (string)this["WindowBounds"]; }
			set { this["WindowBounds"] = value; }
		}
	}
}
