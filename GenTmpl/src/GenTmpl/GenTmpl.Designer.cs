namespace GenTmpl {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX, а затем перезапустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class GenTmpl {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal GenTmpl() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GenTmpl.GenTmpl", typeof(GenTmpl).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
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
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Unknown or misspelled column &apos;{0}&apos;..
        /// </summary>
        internal static string BAD_COLUMN {
            get {
                return ResourceManager.GetString("BAD_COLUMN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Unknown or wrong function &apos;{0}&apos;..
        /// </summary>
        internal static string BAD_FUNCTION {
            get {
                return ResourceManager.GetString("BAD_FUNCTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Value must between 0 and 100..
        /// </summary>
        internal static string BETWEEN_0_100 {
            get {
                return ResourceManager.GetString("BETWEEN_0_100", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Can&apos;t parse &apos;.length&apos;..
        /// </summary>
        internal static string CANT_LENGTH {
            get {
                return ResourceManager.GetString("CANT_LENGTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Can&apos;t load Library &apos;{0}&apos;..
        /// </summary>
        internal static string CANT_LOAD_LIB {
            get {
                return ResourceManager.GetString("CANT_LOAD_LIB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Can&apos;t load Library to Group &apos;{0}&apos;..
        /// </summary>
        internal static string CANT_LOAD_LIB_GR {
            get {
                return ResourceManager.GetString("CANT_LOAD_LIB_GR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Can&apos;t open Connection..
        /// </summary>
        internal static string CANT_OPEN {
            get {
                return ResourceManager.GetString("CANT_OPEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Can&apos;t read file &apos;{0}&apos;..
        /// </summary>
        internal static string CANT_READ_FILE {
            get {
                return ResourceManager.GetString("CANT_READ_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Library &apos;{0}&apos; hasn&apos;t column &apos;{1}&apos;..
        /// </summary>
        internal static string COL_NOT_FOUND_NAME {
            get {
                return ResourceManager.GetString("COL_NOT_FOUND_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Library &apos;{0}&apos; hasn&apos;t column number {1}..
        /// </summary>
        internal static string COL_NOT_FOUND_NUM {
            get {
                return ResourceManager.GetString("COL_NOT_FOUND_NUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Column &apos;{0}&apos; has no name..
        /// </summary>
        internal static string COLUMN {
            get {
                return ResourceManager.GetString("COLUMN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Empty list in Library &apos;{0}&apos; for column &apos;{1}&apos;..
        /// </summary>
        internal static string EMPTY_LIST {
            get {
                return ResourceManager.GetString("EMPTY_LIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Function &apos;{0}&apos;..
        /// </summary>
        internal static string FUNCTION {
            get {
                return ResourceManager.GetString("FUNCTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Group &apos;{0}&apos; has no name..
        /// </summary>
        internal static string GROUP {
            get {
                return ResourceManager.GetString("GROUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Group &apos;{0}&apos; not found in template. Probably wrong delimeters..
        /// </summary>
        internal static string GROUP_NOT_FOUND {
            get {
                return ResourceManager.GetString("GROUP_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Group &apos;{0}&apos; must have no params and at least 2 columns..
        /// </summary>
        internal static string GROUP_PARAMS {
            get {
                return ResourceManager.GetString("GROUP_PARAMS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Need 1 parameter..
        /// </summary>
        internal static string NEED_1_PARAM {
            get {
                return ResourceManager.GetString("NEED_1_PARAM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Need 2 or more parameters..
        /// </summary>
        internal static string NEED_2_OR_MORE {
            get {
                return ResourceManager.GetString("NEED_2_OR_MORE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Need 2 parameters..
        /// </summary>
        internal static string NEED_2_PARAMS {
            get {
                return ResourceManager.GetString("NEED_2_PARAMS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Need 3 or more parameters for function &apos;{0}&apos;..
        /// </summary>
        internal static string NEED_3_OR_MORE {
            get {
                return ResourceManager.GetString("NEED_3_OR_MORE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Need 3 parameters for function &apos;{0}&apos;..
        /// </summary>
        internal static string NEED_3_PARAMS {
            get {
                return ResourceManager.GetString("NEED_3_PARAMS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Cant find closing quote for column name..
        /// </summary>
        internal static string NO_COL_QUOTE {
            get {
                return ResourceManager.GetString("NO_COL_QUOTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на No columns selected..
        /// </summary>
        internal static string NO_COLUMNS {
            get {
                return ResourceManager.GetString("NO_COLUMNS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на No parameters for function &apos;{0}&apos;.
        /// </summary>
        internal static string NO_PARAMS {
            get {
                return ResourceManager.GetString("NO_PARAMS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на No query or select statement in library.
        /// </summary>
        internal static string NO_QUERY {
            get {
                return ResourceManager.GetString("NO_QUERY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на No source dir in ini file.
        /// </summary>
        internal static string NO_SRC_DIR {
            get {
                return ResourceManager.GetString("NO_SRC_DIR", resourceCulture);
            }
        }
    }
}
