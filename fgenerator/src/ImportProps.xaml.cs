using System.IO;
using System.Windows;
using Microsoft.Win32;

namespace fgenerator
{
	/// <summary>
	/// Asks for the file whose column structure is imported, and whether its first line is an
	/// example row of data rather than a structure (a name, type and size a line).
	/// </summary>
	public partial class ImportProps : Window
	{
		public ImportProps()
		{
			InitializeComponent();
		}

		public string FileName
		{
			get { return FileBox.Text; }
		}

		public bool IsExample
		{
			get { return ExampleBox.IsChecked == true; }
		}

		private void Browse(object sender, RoutedEventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = Properties.Resources.TXT_F;
			dlg.Title = Properties.Resources.ImportFrom;
			if (dlg.ShowDialog(this) == true)
				FileBox.Text = dlg.FileName;
		}

		/// <summary>
		/// The import replaces the project's columns, so a file that is not there is not taken.
		/// </summary>
		private void Ok(object sender, RoutedEventArgs e)
		{
			if (File.Exists(FileName))
				DialogResult = true;
			else
				MessageBox.Show(this, string.Format("File '{0}' does not exist.", FileName), Properties.Resources.Warning);
		}
	}
}
