using System;
using System.IO;
using System.Windows;
using common3.Exceptions;

namespace common3
{
	/// <summary>
	/// The window program's application: its name, its licence, its log and its help.
	/// </summary>
	public class C3Application : Application
	{
		public static string ProductName = "";
		public static LicData lic;

		public void Initialize(string prName, string shortName, LicData.SPRODUCT product, LicData.LICTYPE type, LicData.SERVLEVEL level)
		{
			ProductName = prName;
			lic = new LicData(product, type, level);
			C3Settings.HelpFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "help", "index.html");
			C3Settings.log.Begin(shortName + ".log", prName);
			Exit += (sender, e) => C3Settings.log.End();
			DispatcherUnhandledException += ErrorReport.OnUnhandled;
		}
	}
}
