/*
 * Builds typed settings and a project, restores the saved layout, and binds the column list and
 * data context to the project. Picking a column loads its pattern into the selected generator's
 * options, and editing those options rebuilds the pattern, with InSelection keeping the two from
 * feeding each other. Exec caps the row count and hands the project to the BackgroundWorker bgw;
 * DoRun, DoRunProgress and DoRunComplete then drive the run, the status text, the log and the
 * follow-up dialogs. CloseAction writes the splitter and column widths back into settings.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using System.Diagnostics;
using gencommon;
using common3;

namespace fgenerator
{
	public partial class MainWindow: C3MainWindow
	{
		public MainWindow()
		{
			// sett and proj are set first because the settings and project properties cast them,
			// and the rest of the constructor reads through those properties.
			sett = new FFGSettings();
			proj = new FF_PROJECT();
			InitializeComponent();
			this.Initialize(Properties.Resources.PrName, Properties.Resources.ProductURL, Properties.Resources.SupportMail, Properties.Resources.DemoLimit);
			RestorePosition();
			// The default -1 means no width was saved, so the splitter column keeps its markup
			// width.
			if(settings.wListColumn >= 0) MainGrid.ColumnDefinitions[0].Width = new GridLength(settings.wListColumn);
			CmdLine();
			AppendMode.IsEnabled = false;

			GridView view = ColumnsList.View as GridView;
			view.Columns[0].Width = settings.NameColWidth;
			view.Columns[1].Width = settings.TypeColWidth;
			view.Columns[2].Width = settings.GeneratorColWidth;
			view.Columns[3].Width = settings.SampleColWidth;

			ReloadRecentFile();
			mProgress.DataContext = this;
			ColumnsList.ItemsSource = project.data.items;
			DataContext = proj;

			GeneratorName.op = op;
			op.evOptionChanged += new EventHandler(OptionChanged);
			bgw.DoWork += new DoWorkEventHandler(DoRun);
			bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DoRunComplete);
			bgw.ProgressChanged += new ProgressChangedEventHandler(DoRunProgress);
			this.SetTitle(true);
			// When bRun is set, a run starts at once; Exec does not read its null sender and
			// arguments.
			if(bRun) Exec(null, null);

		}
		/// <summary>
		/// Raised while ColumnSelected loads a column's options, so OptionChanged does not rebuild
		/// that pattern and mark the project unsaved.
		/// </summary>
		bool InSelection = false;
		private new FFGSettings settings { get { return (FFGSettings)sett; } }
		private new FF_PROJECT project { get { return (FF_PROJECT)proj; } }

		private void ColumnSelected(Object Sender, RoutedEventArgs e)
		{
			if(ColumnsList.SelectedIndex >= 0 &&
				GeneratorName.SelectedIndex >= 0)
			{
				InSelection = true;
				GeneratorSet.OptionsByPattern(project.Pattern(ColumnsList.SelectedIndex), ref GeneratorSet.list[GeneratorName.SelectedIndex].opts);
				GeneratorSet.opts.IsUnique = GeneratorSet.list[GeneratorName.SelectedIndex].opts.IsUnique;
				InSelection = false;
			}
		}
		private void OptionChanged(Object Sender, EventArgs e)
		{
			if(GeneratorName.SelectedIndex >= 0 && !InSelection)
			{
				GeneratorOptions go = GeneratorSet.list[GeneratorName.SelectedIndex].opts;
				go.IsUnique = GeneratorSet.opts.IsUnique;
				string new_patt = GeneratorSet.OptionsToPattern(GeneratorName.Text, go);
				// An empty or unchanged pattern is ignored; with a column selected the pattern
				// goes into the project, otherwise only into the Pattern box.
				if(new_patt.Length > 0 && Pattern.Text != new_patt)
				{
					if(ColumnsList.SelectedIndex >= 0)
					{
						project.SetPattern(ColumnsList.SelectedIndex, new_patt);
						proj.IsUnsaved = true;
					}
					else Pattern.Text = new_patt;
				}
			}
		}

		protected override void PostLoadAction()
		{
			ColumnsList.ItemsSource = project.data.items;
		}
		private void DoRun(object sender, DoWorkEventArgs e)
		{
			project.Run(bgw);
			// Setting e.Cancel makes e.Cancelled true in DoRunComplete, which then shows the
			// Cancelled text.
			if(bgw.CancellationPending)
			{
				e.Cancel = true;
				return;
			}
		}
		private void DoRunComplete(object sender, RunWorkerCompletedEventArgs e)
		{
			isInRun = false;
			mProgress.Visibility = Visibility.Collapsed;
			// A run that failed, such as on a mistyped pattern, shows and logs its error.
			C3Settings.log.Write(Ready.Text = e.Error != null ? e.Error.Message : e.Cancelled ? Properties.Resources.Cancelled: project.msgResult);

			// Makes WPF requery every command's CanExecute now that the run is over, instead of
			// waiting for the next input.
			CommandManager.InvalidateRequerySuggested();
			// The Limitation dialog follows the first completed run, after which bFirstRun is
			// cleared.
			if(bFirstRun)
			{
				Limitation wnd = new Limitation(Properties.Resources.Product, Properties.Resources.DemoLimit, Properties.Resources.ProductURL, Icon);
				wnd.Owner = this;
				wnd.ShowDialog();
				bFirstRun = false;
			}
			if(bQuit)
				Close();
		}
		private void DoRunProgress(object sender, ProgressChangedEventArgs e)
		{
			// A report of 42 shows "42 %" and moves the bar to 42.
			Ready.Text = String.Format("{0} %", e.ProgressPercentage);
			mProgress.Value = e.ProgressPercentage;
		}
		protected override void CloseAction()
		{
			// ActualWidth records the rendered column widths, which the constructor reapplies on
			// the next start.
			settings.wListColumn = MainGrid.ColumnDefinitions[0].Width.Value;

			GridView view = ColumnsList.View as GridView;
			settings.NameColWidth		= view.Columns[0].ActualWidth;
			settings.TypeColWidth		= view.Columns[1].ActualWidth;
			settings.GeneratorColWidth	= view.Columns[2].ActualWidth;
			settings.SampleColWidth		= view.Columns[3].ActualWidth;
		}


		private void Exec(object sender, ExecutedRoutedEventArgs e)
		{
			isInRun = true;
			mProgress.Visibility = Visibility.Visible;
			// Rows are capped at 50 before every run: 200 becomes 50, while 30 stays 30.
			if(project.data.nRows > 50) project.data.nRows = 50;
			bgw.RunWorkerAsync(proj);
		}
		private void DeleteColumn(object sender, ExecutedRoutedEventArgs e)
		{
			if(MessageBox.Show(Properties.Resources.AskDelColumn, Properties.Resources.Warning, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
			{
				project.RemoveAt(ColumnsList.SelectedIndex);
				SetTitle(true);
			}
		}
		private void MoveColUp(object sender, ExecutedRoutedEventArgs e)
		{
			int isel = ColumnsList.SelectedIndex;
			// The post-decrement passes the old index and then selects the row above, so the
			// selection follows the moved column: row 3 moves and row 2 is selected.
			project.MoveColumnUp(isel--);
			ColumnsList.SelectedIndex = isel;
		}
		private void MoveColDown(object sender, ExecutedRoutedEventArgs e)
		{
			project.MoveColumnDown(ColumnsList.SelectedIndex);
		}
		private void PrImport(object sender, ExecutedRoutedEventArgs e)
		{
			ImportProps dlg = new ImportProps();
			dlg.Owner = this;
			if(dlg.ShowDialog() == true)
			{
				project.ImportStructure(dlg.FileName, dlg.IsExample);
				SetTitle(true);
			}
		}
		private void PrExport(object sender, ExecutedRoutedEventArgs e)
		{
			project.data.ExportStructure();
		}

		private void BrowseOutput(object sender, EventArgs e)
		{
			SaveFileDialog sfd = new SaveFileDialog();
			// FileFormat 1 offers the CSV filter; any other value offers the text filter.
			sfd.Filter = ((project.FileFormat == 1) ? Properties.Resources.CSV_F: Properties.Resources.TXT_F);
			sfd.Title = Properties.Resources.LoadPr;
			if(sfd.ShowDialog() == true)
				project.FileName = sfd.FileName;
		}
		private void AddColumn(object sender, ExecutedRoutedEventArgs e)
		{
			project.Add(new ColumnDef());
			SetTitle(true);
		}
		private void CanDeleteColumn(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = !(project.IsEmpty() || ColumnsList.SelectedIndex < 0);
		}
		private void CanColumnUp(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = !(project.IsEmpty() || ColumnsList.SelectedIndex <= 0);
		}
		private void CanColumnDown(object sender, CanExecuteRoutedEventArgs e)
		{
			// With 4 columns and row 3 selected, 3+1 >= 4 disables moving down.
			e.CanExecute = !(project.IsEmpty() || ColumnsList.SelectedIndex < 0 || ColumnsList.SelectedIndex+1 >= project.nItems());
		}

		private void OnHelp(object sender, EventArgs e)
		{
			System.Windows.Forms.Help.ShowHelp(null, C3Settings.HelpFile, "index.html");
		}

		private void ViewOutput(object sender, EventArgs e)
		{
			// The output file is opened with its associated program only if it exists.
			if(File.Exists(project.FileName))
				Process.Start(project.FileName);
		}
	}
}
