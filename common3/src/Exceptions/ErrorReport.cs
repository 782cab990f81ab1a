using System.Windows;
using System.Windows.Threading;

namespace common3.Exceptions
{
	/// <summary>
	/// Reports an error that nothing else caught: into the log, then to the user, and the program
	/// goes on.
	/// </summary>
	public static class ErrorReport
	{
		public static void OnUnhandled(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			C3Settings.log.Write(e.Exception.ToString());
			MessageBox.Show(e.Exception.Message, C3Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
			e.Handled = true;
		}
	}
}
