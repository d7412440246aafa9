namespace VALVANIA.Mapping.BLL.Services.Localization.Resx {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Translation {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Translation() {
        }
        
        /// <summary>
        ///   Возврат кэшированного, используемого этим классом экземпляра ResourceManager.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VALVANIA.Mapping.BLL.Services.Localization.Resx.Translation", typeof(Translation).Assembly);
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
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось создать панели плагина.
        /// </summary>
        public static string ErroPluginPanelsCanNotCreated {
            get {
                return ResourceManager.GetString("ErroPluginPanelsCanNotCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Схема хранения сопоставлений не найдена.
        /// </summary>
        public static string ErrorSchemaNotFound {
            get {
                return ResourceManager.GetString("ErrorSchemaNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Категория:.
        /// </summary>
        public static string FormDialogMessageCategory {
            get {
                return ResourceManager.GetString("FormDialogMessageCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Некоторые сохранённые сопоставления не найдены в проекте и будут удалены. Продолжить?.
        /// </summary>
        public static string FormDialogMessageNoMapping {
            get {
                return ResourceManager.GetString("FormDialogMessageNoMapping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметр VALVANIA:.
        /// </summary>
        public static string FormDialogMessageParameter {
            get {
                return ResourceManager.GetString("FormDialogMessageParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Общий параметр:.
        /// </summary>
        public static string FormDialogMessageSharedParameter {
            get {
                return ResourceManager.GetString("FormDialogMessageSharedParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Внимание!.
        /// </summary>
        public static string FormDialogMessageTitle {
            get {
                return ResourceManager.GetString("FormDialogMessageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на не определено.
        /// </summary>
        public static string FormDialogMessageUndefined {
            get {
                return ResourceManager.GetString("FormDialogMessageUndefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Строки без общего параметра не будут сохранены. Продолжить?.
        /// </summary>
        public static string FormDialogMessageUnspecifiedSettings {
            get {
                return ResourceManager.GetString("FormDialogMessageUnspecifiedSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка!.
        /// </summary>
        public static string FormExceptionMessageTitle {
            get {
                return ResourceManager.GetString("FormExceptionMessageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Внимание!.
        /// </summary>
        public static string FormMessageTitle {
            get {
                return ResourceManager.GetString("FormMessageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сопоставление.
        /// </summary>
        public static string RevitButtonNameMapping {
            get {
                return ResourceManager.GetString("RevitButtonNameMapping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сопоставление параметров VALVANIA с общими параметрами проекта.
        /// </summary>
        public static string RevitButtonTooltipMapping {
            get {
                return ResourceManager.GetString("RevitButtonTooltipMapping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Документация.
        /// </summary>
        public static string RevitRibbonPanelNameDocumentation {
            get {
                return ResourceManager.GetString("RevitRibbonPanelNameDocumentation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на перевод строки.
        /// </summary>
        public static string Separator {
            get {
                return ResourceManager.GetString("Separator", resourceCulture);
            }
        }
    }
}
