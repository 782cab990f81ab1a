/*
 * Starts the WPF application by passing fixed startup settings to the common3 base class when it
 * is constructed.
 */
using System.Windows;
using common3;
using fgenerator.Properties;
using common3.GUI_WPF;
using common3.Exceptions;

namespace fgenerator
{
    public partial class App : C3Application
    {
        public App()
        {
            // Settings come from the resources name, the fixed "rfgen" string, and the LicData
            // enum values shown.
            base.Initialize(fgenerator.Properties.Resources.PrName, "rfgen", LicData.SPRODUCT.C3AP_GENERAL, common3.LicData.LICTYPE.EVAL, common3.LicData.SERVLEVEL.STANDARD);
        }
    }
}
