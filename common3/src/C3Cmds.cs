/*
 * Holds one shared RoutedUICommand per main-window action, each created once in the static
 * initializer, with its text and name both set to the field's name and C3Cmds as owner.
 */
using System.Windows.Input;

namespace common3
{
	/// <summary>
	/// The routed commands that the main windows bind by name in XAML.
	/// </summary>
	public static class C3Cmds
	{
		/// <summary>
		/// A menu item bound to one of these and given no header shows the command's text, so it
		/// shows these names as they stand.
		/// </summary>
		public static RoutedUICommand CmdExec = new RoutedUICommand("CmdExec", "CmdExec", typeof(C3Cmds));
		public static RoutedUICommand CmdBreak = new RoutedUICommand("CmdBreak", "CmdBreak", typeof(C3Cmds));
		public static RoutedUICommand CmdViewLog = new RoutedUICommand("CmdViewLog", "CmdViewLog", typeof(C3Cmds));
		public static RoutedUICommand CmdTruncateLog = new RoutedUICommand("CmdTruncateLog", "CmdTruncateLog", typeof(C3Cmds));
		public static RoutedUICommand CmdAbout = new RoutedUICommand("CmdAbout", "CmdAbout", typeof(C3Cmds));
		public static RoutedUICommand CmdEMail = new RoutedUICommand("CmdEMail", "CmdEMail", typeof(C3Cmds));
		public static RoutedUICommand CmdOrderNow = new RoutedUICommand("CmdOrderNow", "CmdOrderNow", typeof(C3Cmds));
		public static RoutedUICommand CmdWebSite = new RoutedUICommand("CmdWebSite", "CmdWebSite", typeof(C3Cmds));
		public static RoutedUICommand CmdProjectReport = new RoutedUICommand("CmdProjectReport", "CmdProjectReport", typeof(C3Cmds));
	}
}
