namespace VALVANIA.Filters.BLL.Services.Localization.Resx {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VALVANIA.Filters.BLL.Services.Localization.Resx.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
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
        ///   Ищет локализованную строку, похожую на Не удалось создать панели плагина..
        /// </summary>
        public static string ErroPluginPanelsCanNotCreated {
            get {
                return ResourceManager.GetString("ErroPluginPanelsCanNotCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось создать фильтр..
        /// </summary>
        public static string ExceptionCreateFilterOperationFailed {
            get {
                return ResourceManager.GetString("ExceptionCreateFilterOperationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось прочитать параметр.
        /// </summary>
        public static string ExceptionParameterFailedToRead {
            get {
                return ResourceManager.GetString("ExceptionParameterFailedToRead", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найдено.
        /// </summary>
        public static string FilterNameNotFound {
            get {
                return ResourceManager.GetString("FilterNameNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет.
        /// </summary>
        public static string FormButtonNo {
            get {
                return ResourceManager.GetString("FormButtonNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Да.
        /// </summary>
        public static string FormButtonYes {
            get {
                return ResourceManager.GetString("FormButtonYes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка.
        /// </summary>
        public static string MessageTitle {
            get {
                return ResourceManager.GetString("MessageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Открыть окно настройки фильтров.
        /// </summary>
        public static string RevitButtonTooltipAddConfiguredFilter {
            get {
                return ResourceManager.GetString("RevitButtonTooltipAddConfiguredFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить фильтр элементов, не сопоставленных с семействами.
        /// </summary>
        public static string RevitButtonTooltipAddNotFoundFilter {
            get {
                return ResourceManager.GetString("RevitButtonTooltipAddNotFoundFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить фильтр прохода выбранного элемента.
        /// </summary>
        public static string RevitButtonTooltipAddUniqueRunFilter {
            get {
                return ResourceManager.GetString("RevitButtonTooltipAddUniqueRunFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить фильтры плагинов на текущий вид.
        /// </summary>
        public static string RevitButtonTooltipCopyFilter {
            get {
                return ResourceManager.GetString("RevitButtonTooltipCopyFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить настроенные фильтры из проекта.
        /// </summary>
        public static string RevitButtonTooltipRemoveConfiguredFilter {
            get {
                return ResourceManager.GetString("RevitButtonTooltipRemoveConfiguredFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить фильтры ненайденных элементов из проекта.
        /// </summary>
        public static string RevitButtonTooltipRemoveNotFoundFilter {
            get {
                return ResourceManager.GetString("RevitButtonTooltipRemoveNotFoundFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить фильтры проходов из проекта.
        /// </summary>
        public static string RevitButtonTooltipRemoveUniqueRunFilter {
            get {
                return ResourceManager.GetString("RevitButtonTooltipRemoveUniqueRunFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настроить фильтры.
        /// </summary>
        public static string RibbonButtonAddConfiguredFilter {
            get {
                return ResourceManager.GetString("RibbonButtonAddConfiguredFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фильтр ненайденных.
        /// </summary>
        public static string RibbonButtonAddNotFoundFilter {
            get {
                return ResourceManager.GetString("RibbonButtonAddNotFoundFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фильтр прохода.
        /// </summary>
        public static string RibbonButtonAddUniqueRunFilter {
            get {
                return ResourceManager.GetString("RibbonButtonAddUniqueRunFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Копировать фильтры.
        /// </summary>
        public static string RibbonButtonCopyFilter {
            get {
                return ResourceManager.GetString("RibbonButtonCopyFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить настроенные.
        /// </summary>
        public static string RibbonButtonRemoveConfiguredFilter {
            get {
                return ResourceManager.GetString("RibbonButtonRemoveConfiguredFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить фильтры ненайденных.
        /// </summary>
        public static string RibbonButtonRemoveNotFoundFilter {
            get {
                return ResourceManager.GetString("RibbonButtonRemoveNotFoundFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить фильтры проходов.
        /// </summary>
        public static string RibbonButtonRemoveUniqueRunFilter {
            get {
                return ResourceManager.GetString("RibbonButtonRemoveUniqueRunFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фильтры.
        /// </summary>
        public static string RibbonPanelFilters {
            get {
                return ResourceManager.GetString("RibbonPanelFilters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Создать фильтры.
        /// </summary>
        public static string RibbonPulldownButtonCreateFilters {
            get {
                return ResourceManager.GetString("RibbonPulldownButtonCreateFilters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить фильтры.
        /// </summary>
        public static string RibbonPulldownButtonRemoveFilters {
            get {
                return ResourceManager.GetString("RibbonPulldownButtonRemoveFilters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить фильтры на текущий вид.
        /// </summary>
        public static string RibbonPulldownButtonTooltipCreateFilters {
            get {
                return ResourceManager.GetString("RibbonPulldownButtonTooltipCreateFilters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить фильтры из проекта.
        /// </summary>
        public static string RibbonPulldownButtonTooltipRemoveFilters {
            get {
                return ResourceManager.GetString("RibbonPulldownButtonTooltipRemoveFilters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите элемент прохода.
        /// </summary>
        public static string SelectTip {
            get {
                return ResourceManager.GetString("SelectTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Копирование фильтров.
        /// </summary>
        public static string TransactionCopyFilter {
            get {
                return ResourceManager.GetString("TransactionCopyFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Создание фильтра.
        /// </summary>
        public static string TransactionCreateFilter {
            get {
                return ResourceManager.GetString("TransactionCreateFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удаление элементов.
        /// </summary>
        public static string TransactionDeleteElements {
            get {
                return ResourceManager.GetString("TransactionDeleteElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удаление фильтров.
        /// </summary>
        public static string TransactionDeleteFilter {
            get {
                return ResourceManager.GetString("TransactionDeleteFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройка фильтров.
        /// </summary>
        public static string TransactionSetFilterSettings {
            get {
                return ResourceManager.GetString("TransactionSetFilterSettings", resourceCulture);
            }
        }
    }
}
