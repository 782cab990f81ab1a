using System;
using System.IO;
using System.Reflection;

namespace common3
{
	/// <summary>
	/// The program's log file: a line with the time for each start, result, error and end.
	/// </summary>
	public class C3Log
	{
		/// <summary>
		/// Name and version of the running program.
		/// </summary>
		public AssemblyName asmb = (Assembly.GetEntryAssembly() ?? typeof(C3Log).Assembly).GetName();
		public string FileName = "";
		public string title = "";
		private readonly object sync = new object();

		/// <summary>
		/// Opens the log. A name without a folder is kept in the user's application data, in a
		/// folder named after the program.
		/// </summary>
		public void Begin(string file, string title)
		{
			this.title = title;
			FileName = Path.IsPathRooted(file) ? file : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), title, file);
			Directory.CreateDirectory(Path.GetDirectoryName(FileName));
			Write(string.Format("{0} {1} started", title, asmb.Version));
		}

		/// <summary>
		/// Adds a line; before Begin there is no log, and nothing is written. The runs write from
		/// their worker thread, so the lines are written one at a time.
		/// </summary>
		public void Write(string text)
		{
			if (FileName.Length == 0) return;
			lock (sync)
				File.AppendAllText(FileName, string.Format("{0:yyyy-MM-dd HH:mm:ss}  {1}{2}", DateTime.Now, text, Environment.NewLine));
		}

		public void End()
		{
			Write(title + " ended");
		}

		/// <summary>
		/// Empties the log.
		/// </summary>
		public void Truncate()
		{
			lock (sync)
				File.WriteAllText(FileName, "");
		}
	}
}
