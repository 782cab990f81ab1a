/*
 * Declares the window's routed commands as static fields, so markup and code refer to the same
 * instances. A RoutedUICommand holds no logic itself: executing it, or asking whether it can
 * execute, travels up the element tree to a command binding that handles it.
 */
using System.Windows.Input;

namespace fgenerator
{
	public static class MainCmds
	{
		/// <summary>
		/// Each constructor takes the display text, then the name, then the owner type; here the
		/// text and the name both repeat the field name.
		/// </summary>
		public static RoutedUICommand CmdDelCol = new RoutedUICommand("CmdDelCol", "CmdDelCol", typeof(MainCmds));
		public static RoutedUICommand CmdAddCol = new RoutedUICommand("CmdAddCol", "CmdAddCol", typeof(MainCmds));
		public static RoutedUICommand CmdExecBreak = new RoutedUICommand("CmdExecBreak", "CmdExecBreak", typeof(MainCmds));
		public static RoutedUICommand CmdExec = new RoutedUICommand("CmdExec", "CmdExec", typeof(MainCmds));
		public static RoutedUICommand CmdColUp = new RoutedUICommand("CmdColUp", "CmdColUp", typeof(MainCmds));
		public static RoutedUICommand CmdColDown = new RoutedUICommand("CmdColDown", "CmdColDown", typeof(MainCmds));

		public static RoutedUICommand CmdImport = new RoutedUICommand("CmdImport", "CmdImport", typeof(MainCmds));
		public static RoutedUICommand CmdExport = new RoutedUICommand("CmdExport", "CmdExport", typeof(MainCmds));

		public static RoutedUICommand CmdViewLog = new RoutedUICommand("CmdViewLog", "CmdViewLog", typeof(MainCmds));
		public static RoutedUICommand CmdTruncate = new RoutedUICommand("CmdTruncate", "CmdTruncate", typeof(MainCmds));

		public static RoutedUICommand CmdAbout = new RoutedUICommand("CmdAbout", "CmdAbout", typeof(MainCmds));
		public static RoutedUICommand CmdEMail = new RoutedUICommand("CmdEMail", "CmdEMail", typeof(MainCmds));
		public static RoutedUICommand CmdOrderNow = new RoutedUICommand("CmdOrderNow", "CmdOrderNow", typeof(MainCmds));
		public static RoutedUICommand CmdWebSite = new RoutedUICommand("CmdWebSite", "CmdWebSite", typeof(MainCmds));
	}
}
