namespace fgenerator.Properties {
    using System.Diagnostics;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("fgenerator.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AskDelColumn {
            get {
                return ResourceManager.GetString("AskDelColumn", resourceCulture);
            }
        }

        internal static string Cancelled {
            get {
                return ResourceManager.GetString("Cancelled", resourceCulture);
            }
        }

        internal static string CSV_F {
            get {
                return ResourceManager.GetString("CSV_F", resourceCulture);
            }
        }
        
        internal static string DemoLimit {
            get {
                return ResourceManager.GetString("DemoLimit", resourceCulture);
            }
        }
        
        internal static string HtmlFilter {
            get {
                return ResourceManager.GetString("HtmlFilter", resourceCulture);
            }
        }
        
        internal static string ImportFrom {
            get {
                return ResourceManager.GetString("ImportFrom", resourceCulture);
            }
        }
        
        internal static string Limitation {
            get {
                return ResourceManager.GetString("Limitation", resourceCulture);
            }
        }
        
        internal static string LoadPr {
            get {
                return ResourceManager.GetString("LoadPr", resourceCulture);
            }
        }
        
        internal static string PrName {
            get {
                return ResourceManager.GetString("PrName", resourceCulture);
            }
        }
        
        internal static string Product {
            get {
                return ResourceManager.GetString("Product", resourceCulture);
            }
        }
        
        internal static string ProductURL {
            get {
                return ResourceManager.GetString("ProductURL", resourceCulture);
            }
        }
        
        internal static string ProjFilter {
            get {
                return ResourceManager.GetString("ProjFilter", resourceCulture);
            }
        }

        internal static string StdCmdLine {
            get {
                return ResourceManager.GetString("StdCmdLine", resourceCulture);
            }
        }
        
        internal static string SupportMail {
            get {
                return ResourceManager.GetString("SupportMail", resourceCulture);
            }
        }
        
        internal static string TXT_F {
            get {
                return ResourceManager.GetString("TXT_F", resourceCulture);
            }
        }
        
        internal static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
    }
}
