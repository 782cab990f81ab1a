/*
 * Supplies the WPF pieces for picking a generator: a converter from generator name to icon, a
 * pass-through converter that does not write an empty choice back, and a combo box that lists
 * GeneratorSet.list. When the box's selection changes, it asks its options panel to show the
 * options of the chosen generator. The panel (op) has to be assigned before any selection change,
 * and its setter shows the options for the box's current text at once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Data;

namespace gencommon
{
    [ValueConversion(typeof(string), typeof(ImageSource))]
    public class StateConverter : IValueConverter
    {
        /// <summary>
        /// Compares the lower-cased name with the catalogue names; the value must be a non-null
        /// string, since it is cast and lowered directly.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            string FileName;
            switch (((string)value).ToLower())
            {
                case "random string":
                    FileName = "res/rstring.png";
                    break;
                case "random number":
                    FileName = "res/rnumber.png";
                    break;
                case "random date":
                    FileName = "res/rdate.png";
                    break;
                case "random time":
                    FileName = "res/rtime.png";
                    break;
                case "phone":
                    FileName = "res/phone.png";
                    break;
                case "color":
                    FileName = "res/color.png";
                    break;
                case "first name":
                case "last name":
                case "full name":
                    FileName = "res/human.png";
                    break;
                case "country":
                    FileName = "res/country.png";
                    break;
                case "region":
                case "web site":
                case "ip address":
                    FileName = "res/region.png";
                    break;
                case "street":
                    FileName = "res/street.png";
                    break;
                case "state":
                    FileName = "res/state.png";
                    break;
                case "position":
                    FileName = "res/position.png";
                    break;
                case "city":
                    FileName = "res/city.png";
                    break;
                case "zip code":
                    FileName = "res/zip.png";
                    break;
                case "company":
                    FileName = "res/company.png";
                    break;
                case "industry":
                    FileName = "res/industry.png";
                    break;
                case "department":
                    FileName = "res/department.png";
                    break;
                case "month":
                    FileName = "res/month.png";
                    break;
                case "custom generator":
                    FileName = "res/custom.png";
                    break;
                // Anything not listed above, such as "e-mail", "Address" or an unknown name, gets
                // the mail icon.
                default:
                    FileName = "res/mail.png";
                    break;
            }

            // A new BitmapImage is created on each call.
            return new BitmapImage(new Uri(FileName, UriKind.Relative));

        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // One-way only: a binding that writes back through this converter gets
            // NotSupportedException.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Binds a value, such as a column's Generator or Type, to a list's choice. A value that the
    /// list does not hold leaves it without a choice; that empty choice is not written back, so
    /// the column keeps its value (and its pattern).
    /// </summary>
    public class ChoiceConverter : IValueConverter
    {
        /// <summary>
        /// Holds no state, so one shared instance can serve every binding.
        /// </summary>
        public static readonly ChoiceConverter Instance = new ChoiceConverter();

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return value ?? Binding.DoNothing;
        }
    }

    public partial class GeneratorsCBox : ComboBox
    {
        private GenOptionsPanel panel; 
        public GeneratorsCBox():base()
        {
            InitializeComponent();
            // The items are the OneGenerator objects themselves, displayed through ToString as
            // their Name, and changes to the observable list reach the box.
            ItemsSource = GeneratorSet.list;
            this.SelectionChanged+=new SelectionChangedEventHandler(GenChanged);
        }

        /// <summary>
        /// Generators options Panel
        /// </summary>
        public GenOptionsPanel op
        {
            get { return panel; }
            // Assigning the panel shows options right away for the box's current Text, whatever
            // that text is.
            set { panel = value; panel.ShowOptionsPanel(this.Text); }
        }

        private void GenChanged(object Sender, RoutedEventArgs e)
        {
            // SelectedItem is null when the selection is cleared; the panel is then left as it is.
            if (SelectedItem != null)
            {
                OneGenerator gen=(OneGenerator)SelectedItem;
                op.ShowOptionsPanel(gen.Name);
            }
        }
    }
}    
