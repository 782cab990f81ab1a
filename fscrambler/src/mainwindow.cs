/*
 * A window where the user picks a source text file, a target file and an HTML report file, gives
 * each column of the source a generator pattern, and runs the project on a background worker while
 * a progress bar shows the percentage. The constructor creates the project and settings, binds the
 * column, format and generator lists, and wires the options panel and the worker's events.
 * Selecting a column fills the selected generator's options from the column's pattern, and editing
 * options writes a pattern back. The InSelection and inReload flags stop those two directions from
 * triggering each other. The three view commands open the source, target or report file with its
 * associated program, and each is enabled only while that file exists.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Input;

using Microsoft.Win32;

using common3;
using gencommon;

namespace fscrambler
{
	/// <summary>
	/// Each command is identified by its name and owner type; the CanView and View handler pairs
	/// below decide when it is enabled and what it does.
	/// </summary>
	public static class ScramblerCmds
	{
		public static RoutedUICommand CmdViewSource	= new RoutedUICommand("CmdViewSource",	"CmdViewSource",	typeof(ScramblerCmds));
		public static RoutedUICommand CmdViewTarget	= new RoutedUICommand("CmdViewTarget",	"CmdViewTarget",	typeof(ScramblerCmds));
		public static RoutedUICommand CmdViewReport	= new RoutedUICommand("CmdViewReport",	"CmdViewReport",	typeof(ScramblerCmds));
	}

	public partial class MainWindow : C3MainWindow
	{
		/// <summary>
		/// Description and pattern alternate in the filter, giving two entries: .txt files and all
		/// files.
		/// </summary>
		const string TextFilter	= "Text files (*.txt)|*.txt|All files (*.*)|*.*||";
		
		/// <summary>
		/// Stays true while ColumnSelected loads a column's pattern into generator options, so
		/// OptionChanged ignores the change events this causes instead of writing the pattern
		/// straight back.
		/// </summary>
		bool InSelection = false;
		/// <summary>
		/// Stays true during the column reload in PageChanged; both PageChanged and OptionChanged
		/// skip their work while it is set.
		/// </summary>
		bool inReload = false;
		
		public MainWindow()
		{
			InitializeComponent();
			Initialize( Properties.Resources.PrName,
			            Properties.Resources.ProductURL,
			            Properties.Resources.SupportMail,
			            Properties.Resources.DemoLimit);
			proj	= new FSCRproject();
			sett	= new FSCRsettings();
			RestorePosition();
			CmdLine();

			ReloadRecentFile();
			DataContext = proj;
			
			// initialize the data sources
			GeneratorName.op = op;
			
			ColumnList.ItemsSource		= project.data.columns; // list of class ColumnSetting
			FileFormats.ItemsSource		= project.FormatNames;
			GeneratorName.ItemsSource	= GeneratorSet.list;  // list of the class OneGenerator

			mProgress.DataContext = this;

			op.evOptionChanged	+= OptionChanged;
			
			// The worker's handlers are attached before the optional run on the last line of the
			// constructor, so a run started there still reaches DoRun and DoRunComplete.
			bgw.DoWork					+= DoRun;
			bgw.RunWorkerCompleted		+= DoRunComplete;
			bgw.ProgressChanged			+= DoRunProgress;
			SetTitle();
			if(bRun) Exec(null, null);
		}
		
		/// <summary>
		/// Casts the base-class proj and sett to their specific types; any other stored type would
		/// throw InvalidCastException.
		/// </summary>
		new FSCRproject	project	{ get {return (FSCRproject)proj;}}
		new FSCRsettings settings { get {return (FSCRsettings)sett;}}

		void ColumnSelected(object Sender, RoutedEventArgs e)
		{
			if(InSelection == false && ColumnList.SelectedIndex >= 0 && GeneratorName.SelectedIndex >= 0) {
				InSelection = true;
				string thePattern = project.data.columns[ColumnList.SelectedIndex].Pattern;
				// The selected generator's options are passed by reference and overwritten from
				// the column's pattern.
				GeneratorSet.OptionsByPattern(thePattern, ref GeneratorSet.list[GeneratorName.SelectedIndex].opts);
				// Copies the generator's IsUnique into the shared GeneratorSet.opts, which
				// OptionChanged later copies back because a pattern cannot carry it.
				GeneratorSet.opts.IsUnique = GeneratorSet.list[GeneratorName.SelectedIndex].opts.IsUnique;
				InSelection = false;
			}
		}

		void Exec(object sender, ExecutedRoutedEventArgs e)
		{
			isInRun = true;
			mProgress.Visibility = Visibility.Visible;
			// RunWorkerAsync throws if the worker is still busy.
			bgw.RunWorkerAsync(project);
		}
		
		void DoRun(object sender, DoWorkEventArgs e)
		{
			// The worker is passed in so the run can report progress; a cancellation still pending
			// afterwards marks the result as cancelled.
			project.Run(bgw);
			if(bgw.CancellationPending)
				e.Cancel = true;
		}
		
		void DoRunComplete(object sender, RunWorkerCompletedEventArgs e)
		{
			isInRun = false;
			mProgress.Visibility = Visibility.Collapsed;
			// A run that failed shows and logs its error.
			C3Settings.log.Write(Ready	.Text = e.Error != null ? e.Error.Message : e.Cancelled ? "Cancelled" : proj.msgResult);
			// isInRun has just changed, so the commands' CanExecute checks are forced to run
			// again.
			CommandManager.InvalidateRequerySuggested();
			// The limitation dialog appears after the first finished run only, because bFirstRun
			// is then cleared.
			if(bFirstRun) {
				var limitMessage = new common3.Limitation( Properties.Resources.PrName,
				                                           Properties.Resources.DemoLimit,
				                                           Properties.Resources.ProductURL,
				                                           Icon) { Owner = this };
				limitMessage.ShowDialog();
				bFirstRun = false;
			}
			if(bQuit)
				Close();
		}

		void DoRunProgress(object sender, ProgressChangedEventArgs e)
		{
			// A progress report of 42, for example, shows "42 %" and moves the bar to 42.
			Ready	.Text = string.Format("{0} %", e.ProgressPercentage);
			mProgress	.Value = e.ProgressPercentage;
		}
		
		protected override void PostLoadAction ()
		{
			// Rebinds the list to the columns of the project that was just loaded.
			ColumnList	.ItemsSource =  project.data.columns;
			// The project's columns are those of its own source, so only a source changed
			// afterwards makes PageChanged read them again.
			sett.LastSourceFile = project.SourceFile;
		}

		void SelectSourceFile(object sender, RoutedEventArgs e)
		{
			var fd	= new OpenFileDialog();
			fd.Filter	= TextFilter;
			fd.Title	= "Select Source Data File";
			var ret = fd.ShowDialog();
			// ShowDialog returns null or false when the dialog is cancelled, which leaves the path
			// unchanged.
			if (ret!=null && (bool)ret)
				project.SourceFile = fd.FileName;
		}

		void SelectTargetFile(object sender, RoutedEventArgs e)
		{
			var fd	= new SaveFileDialog();
			fd.Filter	= TextFilter;
			fd.Title	= "Save Cleaning Results to";
			var ret = fd.ShowDialog();
			if (ret!=null && (bool)ret)
				project.TargetFile = fd.FileName;
		}

		void SelectReportFile(object sender, RoutedEventArgs e)
		{
			var sfd	= new SaveFileDialog();
			sfd.Filter	= Properties.Resources.HtmlFilter;
			sfd.Title	= "Save Report to";
			var ret = sfd.ShowDialog();
			if (ret!=null && (bool)ret)
				project.ReportFile = sfd.FileName;
		}
		
		void PageChanged(object sender, SelectionChangedEventArgs e)
		{
			if(!inReload && Tabs.SelectedIndex == 1) {
				// The column list is read again only when the source file differs from the one
				// recorded when the project was taken or last read (ignoring case), or when no
				// columns are loaded yet.
				if(String.Compare(sett.LastSourceFile, project.SourceFile, true) != 0 || project.data.columns.Count == 0) {
					// data source was changed, re-read metadata
					inReload = true;
					// The source is recorded and saved before reloading, so returning to this tab
					// with the same file does not read it again.
					sett.LastSourceFile = project.SourceFile;
					sett.Save();
					project.ReloadColumnList();
					inReload = false;
				}
				// Selects the first column whenever columns exist and none is selected yet.
				if(ColumnList.SelectedIndex < 0 && project.data.columns.Count > 0)
					ColumnList.SelectedIndex = 0;
			}
		}
		
		void OnHelp(object sender, ExecutedRoutedEventArgs e)
		{
			string	HelpFile;
			// Tab 1 opens the scramble.html topic, and every other tab opens index.html.
			switch(Tabs.SelectedIndex) {
				case 1: HelpFile = "scramble.html"; break;
				default: HelpFile = "index.html"; break;
			}
			System.Windows.Forms.Help.ShowHelp(null, C3Settings.HelpFile, HelpFile);
		}

		void GenChanged(object Sender, RoutedEventArgs e)
		{
			var	cb	= (ComboBox)Sender;
			if(cb.SelectedItem != null) {
				var genRow = (OneGenerator)cb.SelectedItem;
				// Shows the options panel of the generator whose name was chosen; a cleared
				// selection does nothing.
				op.ShowOptionsPanel(genRow.Name);
			}
		}
		
		// options panel reports option change
		void OptionChanged(object Sender, EventArgs e)
		{
			if(!inReload && !InSelection && GeneratorName.SelectedIndex >= 0) {
				var thisOpts = GeneratorSet.list[GeneratorName.SelectedIndex].opts;
				// warning: carefull: this global option cannot be specified by the pattern. For this reason it must be retained!
				thisOpts.IsUnique	= GeneratorSet.opts.IsUnique;
				// If the built pattern is empty or matches the displayed one, nothing changes.
				// Otherwise it is stored on the selected column and the project is marked unsaved,
				// or, with no column selected, it only fills the Pattern box.
				string newPattern = GeneratorSet.OptionsToPattern(GeneratorName.Text, thisOpts);
				if(newPattern.Length > 0 && Pattern.Text != newPattern) {
					if(ColumnList.SelectedIndex >= 0) {
						project.SetPattern(ColumnList.SelectedIndex, newPattern);
						proj.IsUnsaved = true;
					} else Pattern.Text = newPattern;
				}
			}
		}

		void CanViewSource(object sender, CanExecuteRoutedEventArgs e)
		{
			// File.Exists returns false for a null or empty path, so an unset file also disables
			// the command.
			e.CanExecute = proj != null && File.Exists(project.SourceFile);
		}

		void ViewSource(object sender, RoutedEventArgs e)
		{
			System.Diagnostics.Process.Start(project.SourceFile);
		}
		
		void CanViewTarget(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = proj != null && File.Exists(project.TargetFile);
		}

		void ViewTarget(object sender, RoutedEventArgs e)
		{
			System.Diagnostics.Process.Start(project.TargetFile);
		}

		void CanViewReport(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = proj != null && File.Exists(project.ReportFile);
		}

		void ViewReport(object sender, RoutedEventArgs e)
		{
			System.Diagnostics.Process.Start(project.ReportFile);
		}
	}
}
