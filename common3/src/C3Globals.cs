using System.Globalization;

namespace common3
{
	public static class C3Globals
	{
		/// <summary>
		/// The local time format in the template engine's notation: "HH:MM:SS", with " AM" where
		/// the culture shows a 12-hour clock.
		/// </summary>
		public static string LocalTimeFormat()
		{
			string pattern = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
			return pattern.Contains("h") || pattern.Contains("t") ? "HH:MM:SS AM" : "HH:MM:SS";
		}
	}
}
