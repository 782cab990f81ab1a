using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace gencommon
{
	/// <summary>
	/// The options of one generator, bound to its GeneratorSet.list entry's opts, and the global
	/// unique flag. A change of either raises evOptionChanged; an entry that an option's setter
	/// refuses shows the setter's message.
	/// </summary>
	public partial class GenOptionsPanel : UserControl
	{
		public event EventHandler evOptionChanged;
		private GeneratorOptions shown;

		public GenOptionsPanel()
		{
			InitializeComponent();
			GeneratorSet.opts.PropertyChanged += OptionChanged;
			ShowOptionsPanel("");
		}

		/// <summary>
		/// Shows the inputs of the named generator's options; a generator without options, or a
		/// name not in the list, shows only the unique flag.
		/// </summary>
		public void ShowOptionsPanel(string name)
		{
			if (shown != null)
				shown.PropertyChanged -= OptionChanged;
			shown = null;
			foreach (OneGenerator gen in GeneratorSet.list)
				if (gen.Name == name && gen.HasOptions)
					shown = gen.opts;
			Show(NumberOptions, shown != null && name == "Random Number");
			Show(StringOptions, shown != null && name == "Random String");
			Show(DateOptions, shown != null && name == "Random Date");
			Show(TimeOptions, shown != null && name == "Random Time");
			Show(PhoneOptions, shown != null && name == "Phone");
			ErrorText.Text = "";
			Options.DataContext = shown;
			if (shown != null)
				shown.PropertyChanged += OptionChanged;
		}

		private static void Show(UIElement panel, bool visible)
		{
			panel.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
		}

		private void OptionChanged(object sender, PropertyChangedEventArgs e)
		{
			if (evOptionChanged != null)
				evOptionChanged(this, EventArgs.Empty);
		}

		private void OnValidationError(object sender, ValidationErrorEventArgs e)
		{
			ErrorText.Text = e.Action == ValidationErrorEventAction.Added ? Convert.ToString(e.Error.ErrorContent) : "";
			e.Handled = true;
		}
	}
}
