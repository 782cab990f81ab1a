using System.Diagnostics;
using System.Windows;
using System.Windows.Media;

namespace common3
{
	/// <summary>
	/// The evaluation notice: what the demo version leaves out, and where to order the full one.
	/// Without an order address the order link is hidden.
	/// </summary>
	public partial class Limitation : Window
	{
		private string url;

		public Limitation(string product, string limit, string url, ImageSource icon)
		{
			InitializeComponent();
			this.url = url ?? "";
			ProductText.Text = product;
			LimitText.Text = limit;
			Icon = icon;
			if (this.url.Length == 0)
				OrderText.Visibility = Visibility.Collapsed;
		}

		private void Order(object sender, RoutedEventArgs e)
		{
			Process.Start(url);
		}
	}
}
