using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace common3
{
	/// <summary>
	/// Writes a program's output file while the program makes the next rows: each Write hands a
	/// buffer over to a background write, in order, and Shutdown waits for the last one and closes
	/// the file. A caller starts a new buffer after each Write.
	/// </summary>
	public class AWriter
	{
		public string errorText = "";
		private StreamWriter sw;
		private Task pending = Task.FromResult(0);

		public bool Begin(string file, bool append, C3Log log)
		{
			try
			{
				sw = new StreamWriter(file, append);
				return true;
			}
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
			{
				errorText = string.Format("Could not open '{0}': {1}", file, ex.Message);
				log.Write(errorText);
				return false;
			}
		}

		public void Write(StringBuilder buf)
		{
			string text = buf.ToString();
			// A write that failed stops the writes after it, and its error reaches Shutdown.
			pending = pending.ContinueWith(t =>
			{
				t.GetAwaiter().GetResult();
				sw.Write(text);
			});
		}

		/// <summary>
		/// Waits for the writes handed over and closes the file; a write that failed throws here.
		/// </summary>
		public void Shutdown()
		{
			try
			{
				pending.Wait();
			}
			finally
			{
				sw.Close();
			}
		}
	}
}
