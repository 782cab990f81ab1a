using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;

namespace common3
{
	/// <summary>
	/// Writes an HTML report file: headings and tables, the text of every cell HTML-encoded. Write
	/// puts its text into the page as it is.
	/// </summary>
	public class HtmlReport
	{
		private StreamWriter sw;
		private bool inTable;
		private string cell = "td";

		public bool Begin(string file)
		{
			try
			{
				sw = new StreamWriter(file, false, Encoding.UTF8);
			}
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
			{
				C3Settings.log.Write(string.Format("Could not write report '{0}': {1}", file, ex.Message));
				return false;
			}
			inTable = false;
			sw.WriteLine("<!DOCTYPE html>");
			sw.WriteLine("<html><head><meta charset=\"utf-8\"><title>{0}</title></head><body>", WebUtility.HtmlEncode(Path.GetFileNameWithoutExtension(file)));
			return true;
		}

		public void Write(string html)
		{
			sw.Write(html);
		}

		public void TableBegin(string attributes)
		{
			TableEnd();
			sw.WriteLine("<table {0}>", attributes);
			inTable = true;
		}

		/// <summary>
		/// A header row's cells are header cells.
		/// </summary>
		public void TableRowBegin(bool header, string attributes)
		{
			cell = header ? "th" : "td";
			sw.Write("<tr {0}>", attributes);
		}

		public void TableElemBegin(string attributes)
		{
			sw.Write("<{0} {1}>", cell, attributes);
		}

		public void TableElemEnd()
		{
			sw.Write("</{0}>", cell);
		}

		public void TableElem(string text)
		{
			TableElemBegin("");
			sw.Write(WebUtility.HtmlEncode(text));
			TableElemEnd();
		}

		public void TableRowEnd()
		{
			sw.WriteLine("</tr>");
			cell = "td";
		}

		public void TableEnd()
		{
			if (inTable)
				sw.WriteLine("</table>");
			inTable = false;
		}

		public void TableRow(params string[] cells)
		{
			TableRowBegin(false, "");
			foreach (string text in cells)
				TableElem(text);
			TableRowEnd();
		}

		/// <summary>
		/// Closes a table still open and the page; with footer, the page ends with the name and
		/// version of the program that wrote it. A report that is not open is left as it is.
		/// </summary>
		public void End(bool footer)
		{
			if (sw == null) return;
			TableEnd();
			if (footer)
				sw.WriteLine("<hr><p><small>{0} {1}</small></p>", WebUtility.HtmlEncode(C3Settings.log.title), C3Settings.log.asmb.Version);
			sw.WriteLine("</body></html>");
			sw.Close();
			sw = null;
		}

		/// <summary>
		/// Opens the report in the browser.
		/// </summary>
		public void View(string file)
		{
			Process.Start(file);
		}
	}
}
