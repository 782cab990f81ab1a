using System.ComponentModel;
using System.Net;
using System.Windows;
using System.Windows.Shell;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace common3
{
	/// <summary>
	/// A program's project: the file it is kept in, whether it has unsaved changes, the result of
	/// its last run and its HTML report.
	/// </summary>
	public abstract class C3Project : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The file filter of the project's open and save dialogs.
		/// </summary>
		public string Filter;
		public string ProjectFile = "";
		public string msgResult = "";
		protected XmlSerializer xmlgen;
		protected HtmlReport html = new HtmlReport();
		private bool unsaved;

		protected C3Project(string filter)
		{
			Filter = filter;
		}

		public bool IsUnsaved
		{
			get { return unsaved; }
			set
			{
				if (unsaved != value)
				{
					unsaved = value;
					OnPropertyChanged(new PropertyChangedEventArgs("IsUnsaved"));
				}
			}
		}

		/// <summary>
		/// Loads a project file; returns "" when it could not be loaded.
		/// </summary>
		public string Load(string file)
		{
			string loaded = DoLoad(file);
			if (loaded.Length > 0)
				ProjectFile = loaded;
			return loaded;
		}

		/// <summary>
		/// Saves the project; isNew when the file is not the one the project came from. Returns ""
		/// when it could not be saved.
		/// </summary>
		public string Save(string file, bool isNew)
		{
			string saved = DoSave(file, isNew);
			if (saved.Length > 0)
				ProjectFile = saved;
			return saved;
		}

		protected abstract string DoSave(string FileName, bool IsNew);
		protected abstract string DoLoad(string FileName);

		/// <summary>
		/// Writes the project's HTML report to a file that the user picks, and shows it.
		/// </summary>
		public abstract void Report(C3Settings sett);

		public virtual void Clear()
		{
			ProjectFile = "";
			msgResult = "";
			IsUnsaved = false;
			NotifyAll();
		}

		/// <summary>
		/// A report section: its title, then the table that the rows after it fill.
		/// </summary>
		protected void HtmlTableHeader(string title)
		{
			html.Write(string.Format("<h4>{0}</h4>", WebUtility.HtmlEncode(title)));
			html.TableBegin("border=1 cellspacing=0 cellpadding=3 width=\"100%\"");
		}

		protected void ReportSummaryItem(string name, string value)
		{
			html.TableRow(name, value);
		}

		/// <summary>
		/// Adds the file to the program's recent files. The window program also registers the
		/// project's file type for itself, so the file opens it.
		/// </summary>
		protected void AddToRecent(string file, string extension, string progId)
		{
			if (Application.Current != null)
			{
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Classes\." + extension))
					key.SetValue("", progId);
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Classes\" + progId + @"\shell\open\command"))
					key.SetValue("", string.Format("\"{0}\" \"%1\"", System.Reflection.Assembly.GetEntryAssembly().Location));
			}
			JumpList.AddToRecentCategory(file);
		}

		/// <summary>
		/// Tells the bindings that every property may have changed.
		/// </summary>
		protected void NotifyAll()
		{
			OnPropertyChanged(new PropertyChangedEventArgs(string.Empty));
		}

		/// <summary>
		/// The projects hook this to each of their items: a changed item is an unsaved change.
		/// </summary>
		protected void ItemChanged(object sender, PropertyChangedEventArgs e)
		{
			IsUnsaved = true;
		}

		protected void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, e);
		}
	}
}
