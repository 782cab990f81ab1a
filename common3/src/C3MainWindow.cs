using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using common3.GUI_WPF;

namespace common3
{
	/// <summary>
	/// The main window that both programs derive from: the project file commands, the run worker,
	/// the log, about, help links, the command line and the window's place between starts. The
	/// derived window creates sett and proj, and the handlers here are bound in its XAML.
	/// </summary>
	public class C3MainWindow : Window
	{
		protected C3Settings sett;
		protected C3Project proj;
		protected BackgroundWorker bgw = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };

		/// <summary>
		/// Set by the command line: run the project at once, and close when the run ends.
		/// </summary>
		protected bool bRun, bQuit;

		/// <summary>
		/// The evaluation notice follows the first run only.
		/// </summary>
		protected bool bFirstRun = true;
		protected bool isInRun;

		private string prName = "", webAddress = "", eMail = "", demoLimit = "";

		protected C3Project project { get { return proj; } }
		protected C3Settings settings { get { return sett; } }

		public C3MainWindow()
		{
			Closing += OnClosing;
		}

		/// <summary>
		/// The program's name, web address, e-mail and demo limit text, for the title, the help
		/// links and about. The window's OrderLink label opens the order page.
		/// </summary>
		protected void Initialize(string name, string web, string mail, string demo)
		{
			prName = name;
			webAddress = web ?? "";
			eMail = mail ?? "";
			demoLimit = demo;
			Label link = FindName("OrderLink") as Label;
			if (link != null)
			{
				link.Cursor = Cursors.Hand;
				link.MouseLeftButtonUp += (sender, e) => OrderNow(sender, null);
			}
		}

		protected void RestorePosition()
		{
			if (sett.WindowBounds.Length == 0) return;
			Rect r = Rect.Parse(sett.WindowBounds);
			WindowStartupLocation = WindowStartupLocation.Manual;
			Left = r.Left;
			Top = r.Top;
			Width = r.Width;
			Height = r.Height;
		}

		/// <summary>
		/// The command line: a project file to open, /run to run it at once and /quit to close
		/// after that run.
		/// </summary>
		protected void CmdLine()
		{
			string[] args = Environment.GetCommandLineArgs();
			for (int i = 1; i < args.Length; i++)
			{
				string arg = args[i];
				if (arg.StartsWith("/") || arg.StartsWith("-"))
				{
					string sw = arg.Substring(1).ToLowerInvariant();
					if (sw == "run") bRun = true;
					else if (sw == "quit") bQuit = true;
				}
				else if (File.Exists(arg))
					sett.LastFile = Path.GetFullPath(arg);
			}
		}

		/// <summary>
		/// Reopens the last project, or the one the command line named.
		/// </summary>
		protected void ReloadRecentFile()
		{
			if (File.Exists(sett.LastFile))
				LoadProject(sett.LastFile);
		}

		private void LoadProject(string file)
		{
			if (proj.Load(file).Length > 0)
			{
				sett.LastFile = file;
				PostLoadAction();
			}
			SetTitle();
		}

		protected void SetTitle()
		{
			SetTitle(true);
		}

		/// <summary>
		/// The title: the program's name, with showFile the project file's, and a star while
		/// there are unsaved changes.
		/// </summary>
		protected void SetTitle(bool showFile)
		{
			string file = showFile && proj.ProjectFile.Length > 0 ? " - " + Path.GetFileName(proj.ProjectFile) : "";
			Title = prName + file + (proj.IsUnsaved ? " *" : "");
		}

		/// <summary>
		/// After a project was loaded or cleared, the window binds the project's new data.
		/// </summary>
		protected virtual void PostLoadAction()
		{
		}

		/// <summary>
		/// While the window closes, it keeps its own settings.
		/// </summary>
		protected virtual void CloseAction()
		{
		}

		/// <summary>
		/// Asks whether unsaved changes are saved first; false when the user cancels.
		/// </summary>
		private bool AskSave()
		{
			if (!proj.IsUnsaved) return true;
			switch (MessageBox.Show("Save the changes to the project?", prName, MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
			{
				case MessageBoxResult.Yes:
					return SaveProject(false);
				case MessageBoxResult.No:
					return true;
				default:
					return false;
			}
		}

		private bool SaveProject(bool saveAs)
		{
			string file = proj.ProjectFile;
			if (saveAs || file.Length == 0)
			{
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.Filter = proj.Filter;
				dlg.FileName = file;
				if (dlg.ShowDialog(this) != true) return false;
				file = dlg.FileName;
			}
			proj.Save(file, file != proj.ProjectFile);
			sett.LastFile = file;
			SetTitle();
			return !proj.IsUnsaved;
		}

		private void OnClosing(object sender, CancelEventArgs e)
		{
			// A run in progress is broken first; the window closes when it has stopped.
			if (isInRun)
			{
				bQuit = true;
				bgw.CancelAsync();
				e.Cancel = true;
				return;
			}
			if (!AskSave())
			{
				e.Cancel = true;
				return;
			}
			sett.WindowBounds = (WindowState == WindowState.Normal ? new Rect(Left, Top, Width, Height) : RestoreBounds).ToString(CultureInfo.InvariantCulture);
			CloseAction();
			sett.Save();
		}

		protected void Open(object sender, ExecutedRoutedEventArgs e)
		{
			if (!AskSave()) return;
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = proj.Filter;
			if (dlg.ShowDialog(this) == true)
				LoadProject(dlg.FileName);
		}

		protected void Save(object sender, ExecutedRoutedEventArgs e)
		{
			SaveProject(false);
		}

		protected void SaveAs(object sender, ExecutedRoutedEventArgs e)
		{
			SaveProject(true);
		}

		protected void NewProject(object sender, ExecutedRoutedEventArgs e)
		{
			if (!AskSave()) return;
			proj.Clear();
			PostLoadAction();
			SetTitle();
		}

		protected void CanExec(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = !isInRun;
		}

		protected void CanExecBreak(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = isInRun;
		}

		protected void ExecBreak(object sender, ExecutedRoutedEventArgs e)
		{
			bgw.CancelAsync();
		}

		protected void ViewLog(object sender, ExecutedRoutedEventArgs e)
		{
			if (File.Exists(C3Settings.log.FileName))
				Process.Start(C3Settings.log.FileName);
		}

		protected void TruncateLog(object sender, ExecutedRoutedEventArgs e)
		{
			if (MessageBox.Show("Empty the log?", prName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
				C3Settings.log.Truncate();
		}

		protected void About(object sender, ExecutedRoutedEventArgs e)
		{
			AboutWindow wnd = new AboutWindow(prName, demoLimit, webAddress, eMail);
			wnd.Owner = this;
			wnd.ShowDialog();
		}

		protected void EMail(object sender, ExecutedRoutedEventArgs e)
		{
			if (eMail.Length > 0)
				Process.Start("mailto:" + eMail);
		}

		protected void OrderNow(object sender, ExecutedRoutedEventArgs e)
		{
			WebSite(sender, e);
		}

		protected void WebSite(object sender, ExecutedRoutedEventArgs e)
		{
			if (webAddress.Length > 0)
				Process.Start(webAddress);
		}

		protected void CloseApp(object sender, ExecutedRoutedEventArgs e)
		{
			Close();
		}

		protected void ProjectReport(object sender, ExecutedRoutedEventArgs e)
		{
			proj.Report(sett);
		}

		/// <summary>
		/// An entry that a project's setter refused: its message is shown.
		/// </summary>
		protected void OnValidationError(object sender, ValidationErrorEventArgs e)
		{
			if (e.Action == ValidationErrorEventAction.Added)
				MessageBox.Show(Convert.ToString(e.Error.ErrorContent), prName, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
	}
}
