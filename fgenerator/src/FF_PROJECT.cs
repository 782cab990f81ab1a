/*
 * Keeps a data-generation project: an ordered list of column definitions with output settings,
 * saved to and loaded from XML, and it writes a text file of generated rows from that list. Column
 * edits go through FF_PROJECT, which keeps the static mask's columns in the same order as
 * data.items, so index i means the same column in both. After a load or an import, BindItems
 * rebuilds that pairing. Run fills widths before Pad reads them. Report writes an HTML summary of
 * the settings and of each column's pattern.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using Microsoft.Win32;
using System.Diagnostics;
using System.Xml.Serialization;
using common3;
using gencommon;
using GenTmpl;

namespace fgenerator
{
/// <summary>
/// Wraps one PrData, keeps the shared mask aligned with its columns, and sets IsUnsaved after every
/// edit.
/// </summary>
public class FF_PROJECT : C3Project
{
/// <summary>
/// FileFormat casts these values to and from int, and WriteSummary uses them to index FormatNames,
/// so their order must match the names the constructor adds.
/// </summary>
public enum OutFileFormat
{
    FF_TAB, FF_CSV, FF_FIXED, FF_CUSTOM
}
/// <summary>
/// DoSave and DoLoad serialize this class with XmlSerializer, which uses the public fields and the
/// parameterless constructor.
/// </summary>
public class PrData
{
    public OutFileFormat fmt;

    public bool bColumnHeader;
    public bool bAppend;
    public long nRows;
    public string sFileName;
    public string sColSeparator;

    /// <summary>
    /// Output order of the columns; an item's position is also its column index in the mask.
    /// </summary>
    public ObservableCollection<ColumnDef> items;

    public PrData()
    {
        items = new ObservableCollection<ColumnDef>();
        // Defaults are header on, 100 rows, "|" as separator and tab format; a deserialized file
        // keeps these for any field it lacks.
        Empty();
    }
    public void Empty()
    {
        items.Clear();

        bColumnHeader = true;
        bAppend = false;
        nRows = 100;
        sFileName = "";
        sColSeparator = "|";
        fmt = OutFileFormat.FF_TAB;
    }
    /// <summary>
    /// Swaps column idx with the one before it, so [A,B,C] with idx 2 gives [A,C,B]; idx 0 or less
    /// leaves the list alone.
    /// </summary>
    public void MoveColumnUp(int idx)
    {
        if (idx > 0)
        {
            ColumnDef temp = items[idx];
            items.RemoveAt(idx);
            items.Insert(idx - 1, temp);
        }
    }
    /// <summary>
    /// Moves the following column in front of idx, so [A,B,C] with idx 0 gives [B,A,C]; the last
    /// index does nothing.
    /// </summary>
    public void MoveColumnDown(int idx)
    {
        if (idx + 1 < items.Count)
        {
            ColumnDef temp = items[idx + 1];
            items.RemoveAt(idx + 1);
            items.Insert(idx, temp);
        }
    }
    /// <summary>
    /// An unnamed column gets "Field&lt;n&gt;", with n starting at Count+1 and rising until no
    /// column has that name; with Field2 and Field3 present, Field3 is taken and Field4 is used.
    /// Named columns are added even if the name repeats.
    /// </summary>
    public void Add(ColumnDef item)
    {
        if (item.Name == null || item.Name.Length == 0)
        {
            bool b;
            int n = items.Count + 1;
            do
            {
                b = false;
                item.Name = String.Format("Field{0}", n++);

                foreach (ColumnDef x in items)
                    if (x.Name == item.Name)
                    {
                        b = true;
                        break;
                    }

            } while (b);
        }
        items.Add(item);
    }
    /// <summary>
    /// Writes one line per column as name, tab, type, plus a tab and the size only when Size is not
    /// empty; ImportStructure reads this layout back.
    /// </summary>
    public void ExportStructure()
    {
        SaveFileDialog d = new SaveFileDialog();
        d.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*||";
        d.Title = "Export Structure to";

        if (d.ShowDialog() == true)
        {
            StreamWriter sw = new StreamWriter(d.FileName);
            try
            {
                foreach (ColumnDef c in items)
                {
                    String line = String.Format("{0}\t{1}{2}", c.Name, c.Type, (c.Size.Length > 0 ? "\t" + c.Size : ""));
                    sw.WriteLine(line);
                }
                sw.Close();
            }
            finally
            {
                if (sw != null) sw.Dispose();
            }
        }
    }
    /// <summary>
    /// Replaces all columns with those read from fileName. Normally each line is one column; with
    /// bExample only the first line is read, as a header row whose fields become String columns.
    /// </summary>
    public void ImportStructure(string fileName, bool bExample)
    {
        items.Clear();
        using (StreamReader sr = new StreamReader(fileName))
        {
            String line;
            while ((line = sr.ReadLine()) != null)
            {
                // The separator is picked per line: tab if the line has one, else comma.
                String sep = line.IndexOf("\t") >= 0 ? "\t" : ",";
                if (bExample)
                {
                    int start = 0;
                    int pos;
                    // Delimited header: each field becomes a String column of size "0", so
                    // "id,name" yields id and name.
                    if (line.IndexOf(sep) >= 0)
                    {
                        while ((pos = line.IndexOf(sep, start)) >= 0)
                        {
                            items.Add(new ColumnDef(line.Substring(start, pos - start), "String", "0"));
                            start = pos + 1;
                        }
                        items.Add(new ColumnDef(line.Substring(start), "String", "0"));
                    }
                    else
                    {
                        // Space-aligned header: a name ends at its first space, and its size runs
                        // to where the next name starts, trailing spaces included. "ID   NAME"
                        // gives ID of size 5 and NAME of size 4.
                        String fieldName = "";
                        bool bSpace = false;
                        for (pos = 0; pos < line.Length; pos++)
                        {
                            if (line[pos] == ' ')
                            {
                                if (!bSpace)
                                {
                                    fieldName = line.Substring(start, pos - start);
                                    bSpace = true;
                                }
                            }
                            else if (bSpace)
                            {
                                items.Add(new ColumnDef(fieldName, "String", (pos - start).ToString()));
                                start = pos;
                                bSpace = false;
                            }
                        }
                        items.Add(new ColumnDef(line.Substring(start, pos - start), "String", (pos - start).ToString()));
                    }
                    // Only the first line counts as the example.
                    break;
                }
                // "Age\tInteger\t3" gives name Age, type Integer and size "3"; "Age,Integer"
                // leaves the size empty; any text after the second separator stays in the size. A
                // line with no separator becomes a String column of size "0".
                int idx = line.IndexOf(sep);
                if (idx >= 0)
                {
                    String name, type;
                    String rest = "";
                    int next;

                    type = "";
                    name = line.Substring(0, idx);
                    next = idx + 1;
                    if ((idx = line.IndexOf(sep, next)) >= 0)
                    {
                        type = line.Substring(next, idx - next);
                        rest = line.Substring(idx + 1);
                    }
                    else
                        type = line.Substring(next);

                    items.Add(new ColumnDef(name, type, rest));
                }
                else
                    items.Add(new ColumnDef(line, "String", "0"));
            }
            sr.Close();
        }
    }
}

/// <summary>
/// DoLoad replaces this object as a whole.
/// </summary>
public PrData data = new PrData();
/// <summary>
/// Static, so every FF_PROJECT shares one mask, and each constructor call initializes it again.
/// </summary>
static public Mask mask = new Mask();
private List<string> FormatNames = new List<string>();
/// <summary>
/// Per-column widths for fixed format, filled by Run and read by Pad; they hold data only from a
/// Run.
/// </summary>
private List<int> widths = new List<int>();

public FF_PROJECT() : base(Properties.Resources.ProjFilter)
{
    FormatNames.Add("Tab-delimited File");
    FormatNames.Add("Comma Seperated Values");
    FormatNames.Add("Fixed Width File");
    FormatNames.Add("File with custom separators");

    mask.Initialize(Mask.DefLibraryPath(), 0);
}
/// <summary>
/// Leaves the summary table open, so Report can add the project-file row before it closes the
/// table.
/// </summary>
void WriteSummary(string title)
{
    html.Write(String.Format("<h3>{0}</h3>", title));

    base.HtmlTableHeader("Summary");

    html.TableRowBegin(true, "bgcolor=#c6c6c6");
    html.TableElemBegin("width=200"); html.Write("Property"); html.TableElemEnd();
    html.TableElem("Value");
    html.TableRowEnd();

    ReportSummaryItem("Right File Generator Version", C3Settings.log.asmb.Version.ToString());
    ReportSummaryItem("Report Created", DateTime.Now.ToString("g"));
    ReportSummaryItem("Output File", data.sFileName);
    ReportSummaryItem("Output File Format", FormatNames[(int)data.fmt]);
    ReportSummaryItem("Number of Columns", data.items.Count.ToString());
}
/// <summary>
/// Does nothing if the dialog is cancelled or html.Begin fails. Otherwise it writes the summary,
/// then a rules table with each column's name, the generator found from its pattern, and the
/// pattern. Then it passes the report's path to Process.Start.
/// </summary>
public override void Report(C3Settings sett)
{
    Microsoft.Win32.FileDialog dlg = new Microsoft.Win32.SaveFileDialog();

    dlg.Filter = Properties.Resources.HtmlFilter;
    dlg.Title = "Save Project Report to";

    if (dlg.ShowDialog() != true)
        return;

    if (html.Begin(dlg.FileName))
    {
        string title = "Data Generation Project Report";
        title += " (demo)";

        WriteSummary(title);
        // The project-file row is written only when settings are given and their last file still
        // exists.
        if (sett != null && File.Exists(sett.LastFile))
            ReportSummaryItem("Project File", sett.LastFile);

        html.TableEnd();

        base.HtmlTableHeader("Data Generation Rules");

        html.TableRowBegin(true, "bgcolor=#c6c6c6");
        html.TableElemBegin("width=200"); html.Write("Column"); html.TableElemEnd();
        html.TableElem("Generator");
        html.TableElem("Pattern");
        html.TableRowEnd();

        foreach (ColumnDef c in data.items)
        {
            html.TableRow(new string[] { c.Name, GeneratorSet.GeneratorByPattern(c.Pattern), c.Pattern });
        }
        html.TableEnd();
        html.End(true);
        Process.Start(dlg.FileName);
    }
}
/// <summary>
/// Returns FileName on success and "" on failure; the file goes into the recent list only when
/// IsNew is set.
/// </summary>
protected override string DoSave(string FileName, bool IsNew)
{
    StreamWriter sw = null;
    try
    {
        // The serializer is built on first use and reused by later saves and loads.
        if (xmlgen == null)
            xmlgen = new XmlSerializer(typeof(PrData));
        sw = new StreamWriter(FileName);
        xmlgen.Serialize(sw, data);
        sw.Close();
        if (IsNew)
            AddToRecent(FileName, "ffgen", "RightFileGen");
        IsUnsaved = false;
    }
    catch (Exception x)
    {
        // On failure the partially written file is deleted and no file is returned. IsUnsaved
        // keeps its value, so the project still counts as unsaved.
        if (sw != null) sw.Close();
        if (File.Exists(FileName))
            File.Delete(FileName);
        MessageBox.Show(x.ToString(), x.Message);
        return "";
    }
    return FileName;
}
/// <summary>
/// Returns FileName on success and "" after showing an error. If reading or deserializing fails,
/// data keeps its old value. Access and IO errors show only the message; others show the full
/// exception.
/// </summary>
protected override string DoLoad(string FileName)
{
    try
    {
        if (xmlgen == null)
            xmlgen = new XmlSerializer(typeof(PrData));
        using (StreamReader sr = new StreamReader(FileName))
            data = (PrData)xmlgen.Deserialize(sr);
        AddToRecent(FileName, "ffgen", "RightFileGen");
        IsUnsaved = false;

        // Deserialization restores only data, so each column is rebound to the mask.
        BindItems();
        NotifyAll();
    }
    catch (UnauthorizedAccessException x)
    {
        MessageBox.Show(x.Message);
        return "";
    }
    catch (IOException x)
    {
        MessageBox.Show(x.Message);
        return "";
    }
    catch (Exception x)
    {
        MessageBox.Show(x.ToString(), x.Message);
        return "";
    }
    return FileName;
}
/// <summary>
/// Binds each column to a cleared mask at its position and subscribes it for change tracking.
/// </summary>
private void BindItems()
{
    // Clearing first and adding columns in list order makes mask index i match data.items[i].
    mask.Initialize();
    for (int i = 0; i < data.items.Count; i++)
    {
        data.items[i].SetMask(mask, i);
        mask.AddColumn(data.items[i].Name);

        data.items[i].PropertyChanged += new PropertyChangedEventHandler(ItemChanged);
    }
}
/// <summary>
/// Replaces the columns with those read from a structure or example file (PrData.ImportStructure).
/// </summary>
public void ImportStructure(string fileName, bool bExample)
{
    // The import counts as an edit, so the project becomes unsaved.
    data.ImportStructure(fileName, bExample);
    BindItems();
    IsUnsaved = true;
}
/// <summary>
/// Only fixed format pads, adding spaces on the right up to widths[idx]: width 5 turns "ab" into
/// "ab   ". Longer values are kept whole.
/// </summary>
private string Pad(int idx, string source)
{
    if (data.fmt == OutFileFormat.FF_FIXED && source.Length < widths[idx])
        return source.PadRight(widths[idx]);
    return source;
}
/// <summary>
/// Checks the file name, opens the writer and picks the separator. It then builds the widths and
/// the header, and generates rows into a buffer that is written in chunks. It reports progress,
/// stops on cancellation, and puts a rate summary in msgResult. A row count of 0 returns without
/// writing anything.
/// </summary>
public void Run(BackgroundWorker bgw)
{
    if (FileName.Length == 0)
    {
        msgResult = "You must specify correct output file name";
        MessageBox.Show(msgResult, Properties.Resources.Warning, MessageBoxButton.OK, MessageBoxImage.Hand);
        return;
    }
    if (data.nRows > 0)
    {
        mask.Initialize();

        AWriter w = new AWriter();

        if (w.Begin(FileName, AppendMode, C3Settings.log) == false)
        {
            msgResult = w.errorText;
            return;
        }
        // The output file is closed, whatever stops the run.
        try
        {
            if (data.nRows > 50)
            {
                data.nRows = 50;
            }
            DateTime t1 = DateTime.Now;
            string fmt = "";
            string colSep;

            switch (data.fmt)
            {
               // Fixed format falls to the default here, but its rows never use colSep.
               case OutFileFormat.FF_TAB: default: colSep = "\t"; break;
               case OutFileFormat.FF_CSV: colSep = ","; break;
               case OutFileFormat.FF_CUSTOM: colSep = data.sColSeparator; break;
            }

            long r;
            long totalSize = 0;
            // Progress is reported about 100 times: 1000 rows means every 10 rows. Below 100 rows,
            // part would be 0, so it becomes 1 to keep r % part valid.
            long part = data.nRows / 100;
            if (part == 0) part = 1;

            StringBuilder buf = new StringBuilder(0x10000);

            GeneratorOptions opt = new GeneratorOptions();
            widths.Clear();

            // When appending to an existing file, the header is skipped so it doesn't appear again
            // partway through the file.
            bool bWriteHeader = UseColumnHeader;
            if (bWriteHeader && AppendMode && File.Exists(FileName))
                bWriteHeader = false;

            // widths gets exactly one Add per column, so widths[i] is always the width just added
            // for column i.
            for (int i = 0; i < data.items.Count; i++)
            {
                mask.AddColumn(data.items[i].Name);
                if (data.fmt == OutFileFormat.FF_FIXED)
                {
                    // Each column's options start empty, so no option of an earlier column is taken.
                    opt = new GeneratorOptions();
                    GeneratorSet.OptionsByPattern(data.items[i].Pattern, ref opt);

                    switch (data.items[i].Type)
                    {
                        case "String":
                            // The width is the column's Size, so a non-numeric Size throws here.
                            // Size "0" from an example import ends up as the name's length (see
                            // below).
                            widths.Add(Convert.ToInt16(data.items[i].Size));
                            break;
                        case "Date":
                        case "Time":
                            // A pattern without a format writes the engine's default one.
                            widths.Add(opt.Format.Length > 0 ? opt.Format.Length : (data.items[i].Type == "Date" ? "DD.MM.YYYY" : "HH:MM:SS").Length);
                            break;
                        case "Integer":
                        case "Number":
                            // A pattern without a whole upper bound, such as "$RInt()", counts as 0.
                            long maxval;
                            // The width is the digit count of the upper bound: "9999" gives 1+3=4
                            // and "10000" gives 5; a bound that is zero or not a whole number
                            // gives 10. An explicit Width option wins when it is larger.
                            Int64.TryParse(opt.nTo, out maxval);
                            if (maxval == 0)
                                widths.Add(10);
                            else
                                widths.Add(1 + (int)Math.Log10(maxval));

                            int width = opt.Width.Length > 0 ? Convert.ToInt32(opt.Width) : 0;
                            if (width > widths[i])
                                widths[i] = width;
                            break;
                        default:
                            // Any other type, such as an imported one, takes the width of a number
                            // without an upper bound.
                            widths.Add(10);
                            break;
                    }

                    // Widening to the name's length lets the header fit its column.
                    if (data.items[i].Name.Length > widths[i])
                        widths[i] = data.items[i].Name.Length;
                }
                else
                {
                    // Outside fixed format, the header has a separator before every column but the
                    // first.
                    if (i > 0 && bWriteHeader)
                        buf.Append(colSep);
                }
                if (bWriteHeader)
                    buf.Append(Pad(i, data.items[i].Name));
            }
            if (bWriteHeader)
                buf.Append("\r\n");

            for (r = 0; r < data.nRows; r++)
            {
                // A cancelled run closes the writer and returns with msgResult unchanged.
                if (bgw != null && bgw.CancellationPending)
                {
                    w.Shutdown();
                    return;
                }
                // The percentage is r*100/nRows: row 250 of 1000 reports 25.
                if (bgw != null && r % part == 0)
                    bgw.ReportProgress((int)(r * 100 / data.nRows));

                for (int i = 0; i < data.items.Count; i++)
                {
                    if (data.fmt == OutFileFormat.FF_FIXED)
                        buf.Append(Pad(i, mask.Value(i, data.items[i].Pattern, ref fmt)));
                    else
                    {
                        if (i > 0)
                            buf.Append(colSep);
                        buf.Append(mask.Value(i, data.items[i].Pattern, ref fmt));
                    }
                }
                buf.Append("\r\n");
                // Called once per row, after all of that row's values.
                mask.EndOfRow();
            
                // The buffer is written once it holds 512*96 = 49152 characters. totalSize counts
                // whole kilobytes per write, so a write under 1024 characters adds nothing.
                if (buf.Length >= 512 * 96)
                {
                    w.Write(buf);
                    totalSize += buf.Length / 1024;
                    if (r > 50)
                        break;
                    buf = new StringBuilder(0x10000);
                }
            }
            // Writes whatever is left after the last full chunk.
            if (buf.Length > 0)
            {
                w.Write(buf);
                totalSize += buf.Length / 1024;
            }

            TimeSpan tm = DateTime.Now - t1;

            w.Shutdown();

            // Rates are given only when the elapsed time is positive, which avoids dividing by
            // zero.
            string sp = tm.TotalMilliseconds > 0 ? String.Format("  {0:N0} rows/sec.", (data.nRows * 1000.0) / tm.TotalMilliseconds) : "";
            string sk = tm.TotalMilliseconds > 0 ? String.Format(", {0:N0} Kb/sec.", (totalSize * 1000.0) / tm.TotalMilliseconds) : "";

            msgResult = String.Format("Done. {0} rows.{1}{2}", data.nRows, sp, sk);
        }
        catch
        {
            w.Shutdown();
            throw;
        }
    }
}

public void MoveColumnUp(int idx)
{
    data.MoveColumnUp(idx);
    IsUnsaved = true;
}
public void MoveColumnDown(int idx)
{
    data.MoveColumnDown(idx);
    IsUnsaved = true;
}
/// <summary>
/// The new item is the last one, so its mask index is Count-1. The mask column uses the name after
/// any automatic naming.
/// </summary>
public void Add(ColumnDef item)
{
    data.Add(item);
    mask.AddColumn(item.Name);
    data.items[data.items.Count - 1].PropertyChanged += new PropertyChangedEventHandler(ItemChanged);
    data.items[data.items.Count - 1].SetMask(mask, data.items.Count - 1);

    IsUnsaved = true;
}
public void RemoveAt(int idx)
{
    // A new delegate for the same method and target counts as equal, so this removes the handler
    // that was added before.
    data.items[idx].PropertyChanged -= new PropertyChangedEventHandler(ItemChanged);
    data.items.RemoveAt(idx);
    // Removing the mask column at the same index keeps later columns aligned after both lists
    // shift.
    mask.DelColumn(idx);
    IsUnsaved = true;
}
/// <summary>
/// Resets data to its defaults and clears the mask before the base class clears its own state.
/// </summary>
public override void Clear()
{
    data.Empty();
    mask.Initialize();
    base.Clear();
}
public Visibility NeedColSeparator
{
    // The separator field shows only for custom format; Hidden keeps its layout space.
    get { return data.fmt == OutFileFormat.FF_CUSTOM ? Visibility.Visible : Visibility.Hidden; }
}
public bool IsEmpty()
{
    return data.items.Count == 0;
}
public int nItems()
{
    return data.items.Count;
}
public int FileFormat
{
    get { return (int)data.fmt; }
    set
    {
        if ((int)data.fmt != value)
        {
            data.fmt = (OutFileFormat)value;
            IsUnsaved = true;
            // NotifyAll also updates NeedColSeparator, which depends on the format.
            NotifyAll();
        }
    }
}
public string Rows
{
    get { return data.nRows.ToString(); }
    set
    {
        long n = 0;
        // Text that isn't a number, or a negative one, throws. 0 passes, and Run then writes
        // nothing.
        if (Int64.TryParse(value, out n) == false || n < 0)
            throw new ArgumentException("Number of rows must be positive integer.");
        if (data.nRows != n)
        {
            data.nRows = n;
            IsUnsaved = true;
            OnPropertyChanged(new PropertyChangedEventArgs("Rows"));
        }
    }
}
public string FileName
{
    get { return data.sFileName; }
    set
    {
        if (data.sFileName != value)
        {
            data.sFileName = value;
            IsUnsaved = true;
            OnPropertyChanged(new PropertyChangedEventArgs("FileName"));
        }
    }
}
public bool UseColumnHeader
{
    get { return data.bColumnHeader; }
    set
    {
        if (data.bColumnHeader != value)
        {
            data.bColumnHeader = value;
            IsUnsaved = true;
            OnPropertyChanged(new PropertyChangedEventArgs("UseColumnHeader"));
        }
    }
}
public bool AppendMode
{
    get { return false; }
    set
    {
        if (data.bAppend != value)
        {
            data.bAppend = value;
            IsUnsaved = true;
            OnPropertyChanged(new PropertyChangedEventArgs("AppendMode"));
        }
    }
}
public string ColSeparator
{
    get { return data.sColSeparator; }
    set
    {
        if (data.sColSeparator != value)
        {
            data.sColSeparator = value;
            IsUnsaved = true;
            OnPropertyChanged(new PropertyChangedEventArgs("ColSeparator"));
        }
    }
}
/// <summary>
/// An index out of range returns "" instead of throwing.
/// </summary>
public string Pattern(int idx)
{
    if (idx < 0 || idx >= nItems())
        return "";
    return data.items[idx].Pattern;
}
public void SetPattern(int idx, string value)
{
    // An index out of range is ignored.
    if (idx >= 0 && idx < nItems())
        data.items[idx].Pattern = value;
}
}
}
