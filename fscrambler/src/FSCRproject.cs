/*
 * Holds a file-scrambling project: the source, target and report paths, the file format and one
 * ColumnProperties entry per column, all kept in a Data object that DoSave and DoLoad write to and
 * read from XML. ReloadColumnList reads the first line of the source file, split by ColSplitter,
 * to build the column list, so the format and header flag should be set before it is called. Run
 * then reads the source row by row, copies or scrambles each field through a Mask according to its
 * column's NoScramble flag and Pattern, and writes the rows to the target. When a report path is
 * set, Run also logs each change to an HTML report. Property setters mark the project unsaved and
 * raise change notifications for WPF binding.
 */
namespace fscrambler
{
	using System;
	using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
	using common3;
    using System.Xml.Serialization;
	using System.IO;
	using System.Text;
    using gencommon;
    using System.ComponentModel;

    // =====================================================
    public class ColumnProperties : ColumnDef
    {
        /// <summary>
        /// Backing field of NoScramble. As a public field it is what XmlSerializer writes and
        /// reads, since NoScramble itself is marked XmlIgnore; Description reads it directly.
        /// </summary>
        public bool bNoScramble;

        /// <summary>
        /// Parameterless constructor, which XmlSerializer also uses when a project is loaded. The
        /// column starts unscrambled with an empty name and pattern, and loaded values then
        /// overwrite them.
        /// </summary>
        public ColumnProperties()
        {
            NoScramble = true;
            base.Name = Pattern = "";
        }
        
        /// <summary>
        /// Constructor 
        /// </summary>
        public ColumnProperties(string nm)
        {
            // New columns start unscrambled, but the pattern below is filled in anyway, so it is
            // ready once scrambling is switched on.
            NoScramble = true;
            base.Name = nm;
            string sType = "";
            // "Time" or "Date" anywhere in the name, "DateOfBirth" too, gives the type hint.
            if (base.Name.IndexOf("Time") >= 0)
            {
                sType = "time";
            }
            // Runs after the Time check, so a name holding both words, like "DateTime", ends up
            // typed as "date". The search is case-sensitive, so "UpdateTime" stays "time".
            if (base.Name.IndexOf("Date") >= 0)
            {
                sType = "date";
            }
            // Passes the name and the type hint to GeneratorSet to choose a generator, then stores
            // that generator's pattern as the column's pattern.
            this.Pattern = GeneratorSet.PatternByGenerator(GeneratorSet.GeneratorByColumnName(base.Name, sType));
        }

        [XmlIgnore]
        public bool NoScramble
        {
            get
            {
                return (this.bNoScramble);
            }
            set
            {
                // Only a real change raises the event. The empty property name tells WPF bindings
                // that every property changed, so ViewScrambleOptions, which is derived from this
                // flag, is refreshed too.
                if (this.bNoScramble != value)
                {
                    this.bNoScramble = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(""));
                }
            }
        }

        /// <summary>
        /// Derived from NoScramble for binding. The scramble options are collapsed while the column
        /// is copied unchanged and visible once it is to be scrambled.
        /// </summary>
        [XmlIgnore]
        public Visibility ViewScrambleOptions
        {
            get
            {
                if (NoScramble)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Scramble pattern execution
        /// </summary>
        public string Description()
        {
            // Used as the rule text in the project report; a scrambled column shows its generator
            // and pattern.
            if (bNoScramble) return "Do not scramble this column";
            return string.Format("Scramble data with Generator : {0}, Pattern : {1}", base.Generator, base.Pattern);
        }
        
        /// <summary>
        /// ColumnProperties.ToString()
        /// </summary>
        public override string ToString()
        {
            // Returns just the column name, so lists that show these objects display the name.
            return base.Name;
        }
    }

    // =========================================================
    public class FSCRproject : C3Project
    {
        /// <summary>
        /// Mask that loaded or detected columns are registered with, through SetMask and AddColumn.
        /// It is not saved, and Run uses a separate Mask of its own.
        /// </summary>
        private Mask mask = new Mask();
        // Persistent parameters (saved)
        public Data data = new Data();
        /// <summary>
        /// Display names of the file formats. Their order matches the FileFormats values 0, 1 and
        /// 2, so FormatNames[FileFormat] in WriteSummary gives the name of the current format.
        /// </summary>
        public List<string> FormatNames = new List<string>();

		// -------------
		public FSCRproject() : base(Properties.Resources.ProjFilter)
        {
            // Prepared once here; DoLoad and ReloadColumnList add columns to it afterwards.
            mask.Initialize();
            FormatNames.Add("Tab-delimited File");
            FormatNames.Add("Comma Seperated Values");
            FormatNames.Add("File with custom separators");
		}

        /// <summary>
        /// FSCRproject.SourceFile
        /// </summary>
        public string SourceFile
        {
            get
            {
                return data.sSourceFile;
            }
            set
            {
                // Like the other setters, this marks the project unsaved and notifies only when
                // the value actually changes, so assigning the same path leaves IsUnsaved as it
                // was.
                if (data.sSourceFile != value)
                {
                    IsUnsaved = true;
                    data.sSourceFile = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("SourceFile"));
                }
            }
        }

        /// <summary>
        /// FSCRproject.TargetFile
        /// </summary>
        public string TargetFile
        {
            get
            {
                return (data.sTargetFile);
            }
            set
            {
                if (data.sTargetFile != value)
                {
                    IsUnsaved = true;
                    data.sTargetFile = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("TargetFile"));
                }
            }
        }

        /// <summary>
        /// FSCRproject.ReportFile
        /// </summary>
        public string ReportFile
        {
            get
            {
                return (data.sReportFile);
            }
            set
            {
                if (data.sReportFile != value)
                {
                    IsUnsaved = true;
                    data.sReportFile = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ReportFile"));
                }
            }
        }

        public bool FileHasHeader
        {
            get
            {
                return data.bFileHasHeader;
            }
            set
            {
                if (data.bFileHasHeader != value)
                {
                    this.IsUnsaved = true;
                    data.bFileHasHeader = value;
                    base.OnPropertyChanged(new PropertyChangedEventArgs("FileHasHeader"));
                }
            }
        }

        public string FileSeparator
        {
            get
            {
                return data.sSeparator;
            }
            set
            {
                if (data.sSeparator != value)
                {
                    this.IsUnsaved = true;
                    data.sSeparator = value;
                    base.OnPropertyChanged(new PropertyChangedEventArgs("FileSeparator"));
                }
            }
        }

        /// <summary>
        /// Exposed as an int for binding. The int is cast straight to FileFormats, so 2 selects
        /// FF_CUSTOM.
        /// </summary>
        public int FileFormat
        {
            get
            {
                return ((int)data.ffFileFormat);
            }
            set
            {
                if ((int)data.ffFileFormat != value)
                {
                    this.IsUnsaved = true;
                    data.ffFileFormat = (FileFormats)value;
                    // NeedSeparator depends on the format and raises no event of its own, so this
                    // setter calls NotifyAll instead of naming one property.
                    NotifyAll();
                }
            }
        }

        /// <summary>
        /// Shows the separator field only for the custom format, which is also the only case in
        /// which ColSplitter uses the separator.
        /// </summary>
        public Visibility NeedSeparator
        {
            get
            {
                if (data.ffFileFormat == FileFormats.FF_CUSTOM)
                    return System.Windows.Visibility.Visible;
                else
                    return System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Whether Run opens the HTML report once it is written; Data.Clear sets it to true.
        /// </summary>
        public bool NeedOpenReport
        {
            get
            {
                return data.bNeedOpenReport;
            }
            set
            {
                if (data.bNeedOpenReport != value)
                {
                    IsUnsaved = true;
                    data.bNeedOpenReport = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("NeedOpenReport"));
                }
            }
        }

        /// <summary>
        /// FSCRproject.DoSave
        /// </summary>
        protected override string DoSave(string FileName, bool IsNew)
		{
			try
            {
                // The serializer is created on first use and kept in the inherited xmlgen field
                // for later saves and loads.
                if (xmlgen == null) xmlgen = new XmlSerializer(typeof(Data));
                StreamWriter stm = new StreamWriter(FileName);
				// Only the Data object is written. The mask, the format names and the event
				// handlers are rebuilt rather than stored.
				xmlgen.Serialize(stm, data);
				stm.Close();
                // Success clears the unsaved flag and returns the file name, while the failure
                // path returns an empty string instead.
                IsUnsaved = false;
                return FileName;
			}
			catch (Exception ex)
            {
                // A failed save removes the partial file, and the empty return tells the caller.
                if (File.Exists(FileName)) File.Delete(FileName);
                MessageBox.Show(ex.ToString(), ex.Message);
                return "";
            }
		}

        protected override string DoLoad(string FileName)
		{
			try
            {
                if (xmlgen == null) xmlgen = new XmlSerializer(typeof(Data));
                // The loaded Data replaces the current one entirely, including its column list.
                using (StreamReader stm = new StreamReader(FileName))
					data = (Data)xmlgen.Deserialize(stm);
                // Deserialized columns have no mask link or change handler. Each one is bound to
                // the project's mask at its index, its name is registered, and ItemChanged is
                // attached so that edits to a column reach the project.
                for (int i = 0; i < data.columns.Count; i++)
                {
                    data.columns[i].SetMask(mask, i);
                    mask.AddColumn(data.columns[i].Name);
                    data.columns[i].PropertyChanged += new PropertyChangedEventHandler(base.ItemChanged);
                }
                // Loading counts as a clean state even though handlers and mask entries were just
                // added.
                IsUnsaved = false;
                NotifyAll();
                return FileName;
			}
			catch (System.UnauthorizedAccessException ex)
			{
				// All three catch blocks behave the same way: they show the exception and return
				// an empty name so the caller sees that the load failed. If deserialization itself
				// threw, data is left as it was.
				MessageBox.Show(ex.ToString(), ex.Message);
				return "";
			}
			catch (System.IO.IOException ex)
            {
                MessageBox.Show(ex.ToString(), ex.Message);
                return "";
            }
			catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), ex.Message);
                return "";
            }
		}

        /// <summary>
        /// FSCRproject.Clear
        /// </summary>
        public override void Clear()
        {
            // The project data is reset to its defaults before the base class clears its own
            // state.
            data.Clear();
            base.Clear();
        }

        /// <summary>
        /// Print html report header
        /// </summary>
        void WriteHtmlHeader()
        {
            // Writes the summary, ends its table and opens the three-column rule table that Run
            // fills with one row per changed value.
            string title = "Data Scramble Report";
			title += " (demo)";
			WriteSummary(title);
			// The summary table has to be closed here before the rules table is started.
			html.TableEnd();
			HtmlTableHeader("Applied Scramble Rules");
			html.TableRowBegin(true, "bgcolor=#c6c6c6"); // Table header
			html.TableElemBegin("width=60");
			html.Write("Row");
			html.TableElemEnd();
			html.TableElemBegin("width=60");
			html.Write("Column");
			html.TableElemEnd();
			html.TableElem("Change Description");
			html.TableRowEnd();
        }

        /// <summary>
        /// Print summary for report file
        /// </summary>
        /// <param name="title"></param>
        void WriteSummary(string title)
        {
            // Starts the summary table. Callers may add more ReportSummaryItem rows and must end
            // the table themselves, as Report and WriteHtmlHeader do.
            html.Write(String.Format("<h3>{0}</h3>", title));
            HtmlTableHeader("Summary");
            html.TableRowBegin(true, "bgcolor=#c6c6c6"); // Table header
            html.TableElemBegin("width=200");
            html.Write("Property");
            html.TableElemEnd();
            html.TableElem("Value");
            html.TableRowEnd();
			// Property values
			ReportSummaryItem("Right File Scrambler Version", C3Settings.log.asmb.Version.ToString());
            ReportSummaryItem("Report Created", DateTime.Now.ToString("g"));
            ReportSummaryItem("Source File", data.sSourceFile);
            // FileFormat indexes FormatNames, which holds one name per FileFormats value.
            ReportSummaryItem("Source File Format", FormatNames[FileFormat]);
            ReportSummaryItem("Save Scramble Report to", data.sReportFile);
            // Counts all columns, whether scrambled or not.
            ReportSummaryItem("Number of rules", data.columns.Count.ToString());
        }
        
        /// <summary>
        /// FSCRproject.Report - class public
        /// </summary>
        public override void Report(C3Settings sett)
        {
            // Asks for the output path. A cancelled dialog ends the report silently, and nothing
            // is written if html.Begin returns false.
            Microsoft.Win32.FileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.Filter = Properties.Resources.HtmlFilter;
            dlg.Title = "Save Project Report to";
            if (dlg.ShowDialog() != true) return;
            if (html.Begin(dlg.FileName))
            {
                string s;
                s = "Data Scramble Project Report";
				s += " (demo)";

				WriteSummary(s);
                // The project file row is added only when settings are passed and their last file
                // exists, and it extends the summary table before that table is closed.
                if (sett != null && File.Exists(sett.LastFile))
                {
                    ReportSummaryItem("Project File", sett.LastFile);
                }
                
				html.TableEnd();
                this.HtmlTableHeader("Scramble Rules");
                html.TableRowBegin(true, "bgcolor=#c6c6c6");
                html.TableElemBegin("width=200");
                html.Write("Column");
                html.TableElemEnd();
                html.TableElem("Scramble Rule");
                html.TableRowEnd();
                // One row per column with its Description, which states the generator and pattern
                // or says that the column is copied unchanged.
                foreach (ColumnProperties k in data.columns)
                {
                    html.TableRow(k.Name, k.Description());
                }
                html.TableEnd();
                html.End(true);
				// After html.End, the saved file is opened with the program the system associates
				// with it.
				System.Diagnostics.Process.Start(dlg.FileName);
			}
        }

        /// <summary>
        /// FSCRproject.ReloadColumnList
        /// </summary>
        public void ReloadColumnList()
        {
            // The column list is cleared first, so a missing source file leaves the project with
            // no columns.
            data.columns.Clear();
            if (File.Exists(SourceFile))
            {

                // Only the first line is read. It gives the column count and, when the file has a
                // header, the column names.
                using (StreamReader stm = new StreamReader(SourceFile))
                {
                    String row;
                    // An empty file returns with the list cleared, but without marking the project
                    // unsaved or notifying.
                    if (stm.EndOfStream == true) return;     // Empty file
                    // Get list of columns
                    row = stm.ReadLine().TrimEnd(new char[] { '\r', '\n' });
                    // The split uses the current format's separator, so a header "a,b,c" read with
                    // the tab format gives one column named "a,b,c".
                    string[] tok = row.Split(ColSplitter());
                    for (int i = 0; i < tok.Length; i++)
                    {
                        string tk;
                        // With no header, or an empty header field, columns are named F1, F2 and
                        // so on, starting at 1, so each field of a row has its column.
                        tk = FileHasHeader && tok[i].Length > 0 ? tok[i] : string.Format("F{0}", i + 1);
                        if (tk != null && tk.Length > 0)
                        {
                            // A new column gets its scramble pattern chosen from its name, as in
                            // the ColumnProperties constructor.
                            ColumnProperties cp = new ColumnProperties(tk);
                            data.columns.Add(cp);
                            int k = data.columns.Count - 1;
                            // The mask index is the field position i. It equals the list index
                            // here because every field adds one column.
                            data.columns[k].SetMask(mask, i);
                            mask.AddColumn(data.columns[k].Name);
                            // ItemChanged is attached so later edits to the column reach the
                            // project, as in DoLoad.
                            data.columns[k].PropertyChanged += new PropertyChangedEventHandler(base.ItemChanged);
                        }
                    }
                    this.IsUnsaved = true;
                    NotifyAll();
                }
            }
        }

        /// <summary>
        /// FSCRproject.SetPattern
        /// </summary>
        public void SetPattern(int idx, string value)
        {
            // Indexes outside the column list are ignored.
            if (idx >= 0 && idx < data.columns.Count)
            {
                data.columns[idx].Pattern = value;
            }
        }

        /// <summary>
        /// FSCRproject.ColSplitter - char to split fields (column)
        /// </summary>
        char ColSplitter()
        {
            // Maps the format to the field separator. FF_SCV gives a comma and FF_CUSTOM gives the
            // first character of sSeparator, so "; " gives ';'. An empty custom separator or
            // FF_TAB gives a tab.
            switch (data.ffFileFormat)
            {
                case FileFormats.FF_SCV:
                    return ',';
                case FileFormats.FF_CUSTOM:
                    if (data.sSeparator.Length > 0)
                        return data.sSeparator[0];
                    break;
            }
            // FF_TAB, default
            return '\t';
        }

        //======================================================================
        /// <summary>
        /// FSCRproject.Run - Run scramble transformation
        /// </summary>
        public void Run(System.ComponentModel.BackgroundWorker bgw)
        {
            // A fresh Mask for this run only, separate from the project's mask used for column
            // setup.
            Mask m = new Mask();
            m.Initialize();
            string row;
            if (File.Exists(SourceFile) == false)
            {
                msgResult = "Could not find source file";
                MessageBox.Show(msgResult, Properties.Resources.Warning, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            // Each of these checks stops the run with a message in msgResult and a warning box.
            if (TargetFile.Length == 0)
            {
                msgResult = "Target files name must be specified";
                MessageBox.Show(msgResult, Properties.Resources.Warning, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            // Source and target are compared ignoring case, so "Data.txt" and "data.TXT" are
            // rejected as the same file.
            if (string.Compare(SourceFile, TargetFile, true) == 0)
            {
                msgResult = "Source and Target files must be different";
                MessageBox.Show(msgResult, Properties.Resources.Warning, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            AWriter aw = new AWriter();
            try
            {
                FileInfo fsrc = new FileInfo(SourceFile);
                long nLines = 0;
                long nWritten = 0;
                // Output is built in this buffer and written out in blocks once it reaches 49152
                // characters, which is below its initial capacity of 65536.
                StringBuilder sb = new StringBuilder(65536);

                // If the target can't be opened, the run ends with only msgResult set; no report
                // has been started yet.
                if (aw.Begin(TargetFile, false, C3Settings.log) == false)
                {
                    msgResult = "Could not open or create target file";
                    return;
                }
                if (ReportFile.Length > 0)
                {
                    // The report header is written only when the report file opens, while the row
                    // entries later check only ReportFile.
                    if (html.Begin(ReportFile) == true)
                    {
                        WriteHtmlHeader();
                    }
                }
                char csplit = ColSplitter();
                ColumnProperties column;
                long nReadBytes = 0;
                long nApproxLines = 0;
                int progressStep = 0;
                string fmt = "";

                using (StreamReader stm = new StreamReader(SourceFile))
                {
                    string lastline = "";
                    // With a header, the first line is copied unchanged to the target and is not
                    // counted in nLines.
                    if (FileHasHeader == true)
                    {
                        lastline = stm.ReadLine();
                    }
                    if (!string.IsNullOrEmpty(lastline))
                    {
                        sb.Append(lastline + "\r\n"); // Use windows end of lines
                    }
                    DateTime dtt = DateTime.Now; // Get started
                    while ((row = stm.ReadLine()) != null)
                    {
                        nLines++;
                        // Rows are split by the same separator as the header. A row whose field
                        // count differs from the column list is logged and skipped, but it is
                        // still counted in nLines.
                        string[] tok = row.Split(csplit);
                        if (tok.Length != data.columns.Count)
                        {
                            C3Settings.log.Write(String.Format("Line {0} has {1} columns instead of expected {2}",
                                nLines, tok.Length, data.columns.Count));
                            continue;   // Don't scramble but continue with next row
                        }

                        // Counts the characters of accepted rows, line ends excluded, for the size
                        // estimate below.
                        nReadBytes += row.Length;
                        if (nLines == 25 && nReadBytes > 0)
                        {
							// After 25 counted rows, the file length is divided by the characters
							// read and scaled by 25, using integer arithmetic. A 100000-byte file
							// with 2000 characters in those rows gives 50 * 25 = 1250 rows and
							// progressStep 12. The nReadBytes check keeps the divisor above zero.
							nApproxLines = fsrc.Length / nReadBytes * 25;
							// Under 100 estimated rows gives progressStep = 0, so no progress is
							// reported and cancellation is never checked.
							progressStep = (int)(nApproxLines/100);
                        }
                        // Every progressStep rows, the worker is checked for cancellation and
                        // given a percentage; for example, row 600 of an estimated 1250 reports
                        // 48.
                        if (bgw != null && progressStep > 0 && (nLines % progressStep) == 0)
                        {
							if (bgw.CancellationPending == true)
							{
                                // Cancelling closes the writer and any report and returns without
                                // writing what is still in sb and without setting msgResult.
                                aw.Shutdown();
                                if (ReportFile.Length > 0) html.End(true);
								return;
							}
							int progress = (int)(nLines * 100 / nApproxLines);
							// The estimate can fall short of the real row count, so the percentage
							// is capped at 100.
							if (progress > 100) progress = 100;
                            bgw.ReportProgress(progress);
                        }
						// Row 51 stops the loop before it is written, so at most 50 rows after the
						// header reach the target.
						if (nLines > 50)
						{
							break; // Demo row limit
						}
						// Fields are written back in column order with the same separator, and
						// unscrambled fields are copied as read.
						for (int i = 0; i < data.columns.Count; i++)
                        {
                            if (i > 0) sb.Append(csplit);
                            column = data.columns[i];
                            if (column.NoScramble == true)
                            {
                                sb.Append(tok[i]);
                            }
                            else
                            {
                                // m keeps the generators of the first row for the rows after
                                // it (EndOfRow below). fmt takes the value's format, which the
                                // target file does not use.
                                string ss = m.Value(i, column.Pattern, ref fmt);
                                sb.Append(ss);
                                if (ReportFile.Length > 0)
                                {
                                    // Each replaced value adds a report row with the row number,
                                    // the column name, and the old and new values.
                                    html.TableRow(nLines.ToString(), column.Name, String.Format("'{0}' -> '{1}'",
                                        tok[i], ss));
                                }
                            }
                        }
                        sb.Append("\r\n");
                        nWritten++;
                        m.EndOfRow();
                        // Once the buffer passes 49152 characters, it is written and a new one is
                        // started, which keeps memory bounded on large files.
                        if (sb.Length >= 49152)
                        {
                            aw.Write(sb);
                            sb = new StringBuilder(65536);
                        }
						if (nLines > 50)
						{
							break; // Demo row limit
						}
					}
                    // Rows left in the buffer after the loop are written before the writer is shut
                    // down.
                    if (sb.Length > 0)
                    {
                        aw.Write(sb);
                    }
                    TimeSpan tss = DateTime.Now - dtt;
                    aw.Shutdown();
                    stm.Close();
                    // The count and the rate are of the rows written, not of those skipped or
                    // cut off at the demo limit.
                    string passed = tss.TotalMilliseconds > 0 ? (string.Format("  {0:N0} rows/sec.", nWritten * 1000 / tss.TotalMilliseconds)) : ("");
                    msgResult = string.Format("Done. {0} rows, {1}", nWritten, passed);
                }
                // Html report
                if (ReportFile.Length > 0)
                {
                    // The report is closed and, when NeedOpenReport is set, shown.
                    html.End(true);
					if (data.bNeedOpenReport)
					{
                        html.View(ReportFile);
                    }
                }
            }
            catch (Exception ex)
            {
                // The writer and a report that was already started are closed on any failure,
                // and the result tells of the failure.
                aw.Shutdown();
                if (ReportFile.Length > 0) html.End(true);
                // msgResult carries the exception message, which is also logged and shown.
                msgResult = ex.Message;
                C3Settings.log.Write(ex.Message);
                MessageBox.Show(ex.Message, Properties.Resources.Warning, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        /// <summary>
        /// FSCRproject.Data
        /// </summary>
        public class Data
        {
            /// <summary>
            /// Project state that DoSave and DoLoad serialize; every public field here, including
            /// the column list, is written to the project file.
            /// </summary>
            public string sSourceFile;
            public string sTargetFile;
            public string sReportFile;
            public bool bFileHasHeader;
            public string sSeparator;
            public bool bNeedOpenReport;
            public FileFormats ffFileFormat;
            public ObservableCollection<ColumnProperties> columns = new ObservableCollection<ColumnProperties>();

            public Data()
            {
                // Defaults are set here too, so a new Data and a cleared one agree; when loading,
                // values in the file replace them.
                Clear();
            }

            public void Clear()
            {
                // Defaults: a header is expected, fields are tab-separated, the report is opened
                // after a run, all paths and the separator are empty, and there are no columns.
                bFileHasHeader = true;
                ffFileFormat = FileFormats.FF_TAB;
                bNeedOpenReport = true;
                sSourceFile = sTargetFile = sReportFile = sSeparator = "";
                columns.Clear();
            }
        }

        /// <summary>
        /// Values 0 to 2 match the order of FormatNames and the int used by the FileFormat
        /// property.
        /// </summary>
        public enum FileFormats
        {
            FF_TAB = 0,
            FF_SCV = 1,
            FF_CUSTOM = 2
        }
    }
}
