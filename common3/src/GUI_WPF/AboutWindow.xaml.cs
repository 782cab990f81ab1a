using System.Windows;

namespace common3.GUI_WPF
{
	/// <summary>
	/// The program's name, version and licence, with its web site and e-mail where it has them.
	/// </summary>
	public partial class AboutWindow : Window
	{
		public AboutWindow(string product, string demoLimit, string web, string mail)
		{
			InitializeComponent();
			ProductText.Text = product;
			VersionText.Text = "Version " + C3Settings.log.asmb.Version;
			LicenceText.Text = string.Format("{0}. {1}", C3Application.lic, demoLimit);
			WebText.Text = web;
			MailText.Text = mail;
		}
	}
}
