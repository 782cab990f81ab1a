/*
 * Checks the shared output writer, log and HTML report against real files in the test folder. Each
 * test starts from a deleted file, so a file left from an earlier run cannot make an assertion
 * pass. The refused cases point at a nested folder that the tests never create.
 */
using System.IO;
using System.Text;
using common3;
using Xunit;

/// <summary>
/// What the programs share: the output writer, the HTML report and the log.
/// </summary>
public class CommonTests
{
	/// <summary>
	/// Returns a path in the test folder after deleting any file already there. File.Delete does
	/// nothing when the file is absent.
	/// </summary>
	static string File(string name)
	{
		string file = Path.Combine(Engine.Dir, name);
		System.IO.File.Delete(file);
		return file;
	}

	[Fact]
	public void WriterWritesAppendsAndRefuses()
	{
		string file = File("out.txt");
		AWriter w = new AWriter();
		Assert.True(w.Begin(file, false, C3Settings.log));
		w.Write(new StringBuilder("a\r\n"));
		w.Write(new StringBuilder("b\r\n"));
		w.Shutdown();
		// Begin's second argument appends, so the reopened writer adds c after a and b. The writer
		// below, begun with false, empties the file.
		w = new AWriter();
		Assert.True(w.Begin(file, true, C3Settings.log));
		w.Write(new StringBuilder("c\r\n"));
		w.Shutdown();
		Assert.Equal("a\r\nb\r\nc\r\n", System.IO.File.ReadAllText(file));

		w = new AWriter();
		Assert.True(w.Begin(file, false, C3Settings.log));
		w.Shutdown();
		Assert.Equal("", System.IO.File.ReadAllText(file));

		// The refusal goes to a separate log, so the test can read back that the writer's
		// errorText, which names the file, was written there.
		string log = File("refused.log");
		C3Log l = new C3Log();
		l.Begin(log, "Test");
		w = new AWriter();
		Assert.False(w.Begin(Path.Combine(Engine.Dir, "no", "such", "dir.txt"), false, l));
		Assert.Contains("dir.txt", w.errorText);
		Assert.Contains(w.errorText, System.IO.File.ReadAllText(log));
	}

	[Fact]
	public void LogWritesLinesAndTruncates()
	{
		// A Write before Begin leaves no line. The file then holds only the start line, the
		// timestamped message and the end line, and Truncate empties it.
		string file = File("test.log");
		C3Log log = new C3Log();
		log.Write("before the log begins");
		log.Begin(file, "Test Program");
		log.Write("Done. 5 rows.");
		log.End();
		string[] lines = System.IO.File.ReadAllLines(file);
		Assert.Equal(3, lines.Length);
		Assert.EndsWith("Test Program " + log.asmb.Version + " started", lines[0]);
		Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d  Done\. 5 rows\.$", lines[1]);
		Assert.EndsWith("Test Program ended", lines[2]);
		log.Truncate();
		Assert.Equal("", System.IO.File.ReadAllText(file));
	}

	[Fact]
	public void HtmlReportWritesEncodedTables()
	{
		// A header row gives th cells and plain rows give td. An empty attribute string still
		// leaves a space before the closing bracket, and TableElem encodes quotes, angle brackets
		// and ampersands.
		string file = File("report.html");
		HtmlReport html = new HtmlReport();
		Assert.True(html.Begin(file));
		html.Write("<h3>Report</h3>");
		html.TableBegin("border=1");
		html.TableRowBegin(true, "bgcolor=#c6c6c6");
		html.TableElemBegin("width=200");
		html.Write("Property");
		html.TableElemEnd();
		html.TableElem("Value");
		html.TableRowEnd();
		html.TableRow("Source <File>", "'a' -> 'b' & c");
		html.End(true);
		string text = System.IO.File.ReadAllText(file);
		Assert.Contains("<h3>Report</h3>", text);
		Assert.Contains("<tr bgcolor=#c6c6c6><th width=200>Property</th><th >Value</th></tr>", text);
		Assert.Contains("<td >Source &lt;File&gt;</td><td >&#39;a&#39; -&gt; &#39;b&#39; &amp; c</td>", text);
		Assert.Contains("</table>", text);
		Assert.EndsWith("</body></html>" + System.Environment.NewLine, text);
		Assert.False(html.Begin(Path.Combine(Engine.Dir, "no", "such", "report.html")));
	}
}
