namespace VALVANIA.Documentation.BLL.Services.Localization.Resx {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически с помощью StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Для добавления или удаления члена измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Translation {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Translation() {
        }
        
        /// <summary>
        ///   Возврат кэшированного, используемого этим классом экземпляра ResourceManager.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VALVANIA.Documentation.BLL.Services.Localization.Resx.Translation", typeof(Translation).Assembly);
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
        ///   Ищет локализованную строку, похожую на Не удалось создать панели плагина.&lt;br&gt;Создание компонентов плагина заверщено с ошибкой {0}.&lt;/br&gt;Дальнейшая работа возможна, но может наблюдаться неккоректное поведение.
        /// </summary>
        public static string ErroPluginPanelsCanNotCreated1 {
            get {
                return ResourceManager.GetString("ErroPluginPanelsCanNotCreated1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось загрузить символ обозначения. Проверьте параметры дерева проекта..
        /// </summary>
        public static string ErrorAnnotationSymbolNotLoad {
            get {
                return ResourceManager.GetString("ErrorAnnotationSymbolNotLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удается получить информацию из сводной спецификации..
        /// </summary>
        public static string ErrorCanNotBeGettedFromScheet {
            get {
                return ResourceManager.GetString("ErrorCanNotBeGettedFromScheet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось получить информацию из ведущей спецификации..
        /// </summary>
        public static string ErrorCanNotGetInforamtionFromMainSchedule {
            get {
                return ResourceManager.GetString("ErrorCanNotGetInforamtionFromMainSchedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось сменить вид документа.
        /// </summary>
        public static string ErrorChangeView {
            get {
                return ResourceManager.GetString("ErrorChangeView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на  Возникла ошибка при выполнении операции экспорта данных из спецификации на лист. ///Объект спецификации: {0}, ///Идентификатор: {1}..
        /// </summary>
        public static string ErrorExportSxhedule {
            get {
                return ResourceManager.GetString("ErrorExportSxhedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удается разместить спецификацию на листе..
        /// </summary>
        public static string ErrorFirstScheetCanNotPlace {
            get {
                return ResourceManager.GetString("ErrorFirstScheetCanNotPlace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удается определить первый лист introSheetAnnotationFirst = false..
        /// </summary>
        public static string ErrorFirstSheetNotFound {
            get {
                return ResourceManager.GetString("ErrorFirstSheetNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось загрузить ведущую спецификацию. Проверьте параметры дерева проекта..
        /// </summary>
        public static string ErrorMainScheduleCanNotLoad {
            get {
                return ResourceManager.GetString("ErrorMainScheduleCanNotLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удается разместить спецификацию на листе..
        /// </summary>
        public static string ErrorNextScheetCanNotPlace {
            get {
                return ResourceManager.GetString("ErrorNextScheetCanNotPlace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удается определить характеристики листа introSheetAnnotationNext = false..
        /// </summary>
        public static string ErrorNextSheetNotFound {
            get {
                return ResourceManager.GetString("ErrorNextSheetNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удается разместить спецификацию на листе..
        /// </summary>
        public static string ErrorScheduleCanNotPlaceOnSheet {
            get {
                return ResourceManager.GetString("ErrorScheduleCanNotPlaceOnSheet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удается разместить спецификацию на листе, не найден шаблон для дополнительного листа.
        /// </summary>
        public static string ErrorSchemaNotFound {
            get {
                return ResourceManager.GetString("ErrorSchemaNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось установить язык интерфейса, установлен Русский.
        /// </summary>
        public static string ErrorSetLanguage {
            get {
                return ResourceManager.GetString("ErrorSetLanguage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Количество.
        /// </summary>
        public static string ExcelColumnNameAmount {
            get {
                return ResourceManager.GetString("ExcelColumnNameAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Наименование.
        /// </summary>
        public static string ExcelColumnNameNomination {
            get {
                return ResourceManager.GetString("ExcelColumnNameNomination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Номер.
        /// </summary>
        public static string ExcelColumnNameNumber {
            get {
                return ResourceManager.GetString("ExcelColumnNameNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Единицы.
        /// </summary>
        public static string ExcelColumnNameUnits {
            get {
                return ResourceManager.GetString("ExcelColumnNameUnits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Код изделия.
        /// </summary>
        public static string ExcelColumnNameVendorCode {
            get {
                return ResourceManager.GetString("ExcelColumnNameVendorCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Масса.
        /// </summary>
        public static string ExcelColumnNameМass {
            get {
                return ResourceManager.GetString("ExcelColumnNameМass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Спецификация ({0}).
        /// </summary>
        public static string ExcelSheetName {
            get {
                return ResourceManager.GetString("ExcelSheetName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет.
        /// </summary>
        public static string FormDialogMessageNo {
            get {
                return ResourceManager.GetString("FormDialogMessageNo", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Да.
        /// </summary>
        public static string FormDialogMessageYes {
            get {
                return ResourceManager.GetString("FormDialogMessageYes", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на OK.
        /// </summary>
        public static string FormMessageOk {
            get {
                return ResourceManager.GetString("FormMessageOk", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Не удалось загрузить настройки размещения спецификации..
        /// </summary>
        public static string FormPresetNotLoad {
            get {
                return ResourceManager.GetString("FormPresetNotLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сбор спецификации.
        /// </summary>
        public static string RevitButtonNameCollectSchedule {
            get {
                return ResourceManager.GetString("RevitButtonNameCollectSchedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Размещение спецификации.
        /// </summary>
        public static string RevitButtonNamePlaceOnSheet {
            get {
                return ResourceManager.GetString("RevitButtonNamePlaceOnSheet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Спецификации.
        /// </summary>
        public static string RevitButtonNameSchedule {
            get {
                return ResourceManager.GetString("RevitButtonNameSchedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сбор данных для спецификация из параметров моделей.
        /// </summary>
        public static string RevitButtonTooltipCollectSchedule {
            get {
                return ResourceManager.GetString("RevitButtonTooltipCollectSchedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Размещение спецификации на листе по предустановленным условиям.
        /// </summary>
        public static string RevitButtonTooltipPlaceOnSheet {
            get {
                return ResourceManager.GetString("RevitButtonTooltipPlaceOnSheet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сбор информации, формирование и размещение на листе конструкторской спецификации.
        /// </summary>
        public static string RevitButtonTooltipSchedule {
            get {
                return ResourceManager.GetString("RevitButtonTooltipSchedule", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Перезагрузка данных ведущей спецификации.
        /// </summary>
        public static string RevitTransactionNameGetDataFromMainSchedule {
            get {
                return ResourceManager.GetString("RevitTransactionNameGetDataFromMainSchedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Размещение спецификации на листе.
        /// </summary>
        public static string RevitTransactionNamePlaceOnSheetSchedule {
            get {
                return ResourceManager.GetString("RevitTransactionNamePlaceOnSheetSchedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройка параметров документации.
        /// </summary>
        public static string RevitTransactionNameProjectSetup {
            get {
                return ResourceManager.GetString("RevitTransactionNameProjectSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сохранение данных ведущей спецификации.
        /// </summary>
        public static string RevitTransactionNameSaveStockForMainSchedule {
            get {
                return ResourceManager.GetString("RevitTransactionNameSaveStockForMainSchedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отменить все.
        /// </summary>
        public static string ViewCollectScheduleButtonNameDeselectAllGroups {
            get {
                return ResourceManager.GetString("ViewCollectScheduleButtonNameDeselectAllGroups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отменить все.
        /// </summary>
        public static string ViewCollectScheduleButtonNameDeselectAllLevels {
            get {
                return ResourceManager.GetString("ViewCollectScheduleButtonNameDeselectAllLevels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Экспорт в Excel.
        /// </summary>
        public static string ViewCollectScheduleButtonNameExportExcel {
            get {
                return ResourceManager.GetString("ViewCollectScheduleButtonNameExportExcel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разместить на листах.
        /// </summary>
        public static string ViewCollectScheduleButtonNamePlaceOnSheet {
            get {
                return ResourceManager.GetString("ViewCollectScheduleButtonNamePlaceOnSheet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выделить все.
        /// </summary>
        public static string ViewCollectScheduleButtonNameSelectAllGroups {
            get {
                return ResourceManager.GetString("ViewCollectScheduleButtonNameSelectAllGroups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выделить все.
        /// </summary>
        public static string ViewCollectScheduleButtonNameSelectAllLevels {
            get {
                return ResourceManager.GetString("ViewCollectScheduleButtonNameSelectAllLevels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Количество.
        /// </summary>
        public static string ViewCollectScheduleColumnNameAmount {
            get {
                return ResourceManager.GetString("ViewCollectScheduleColumnNameAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Наименование.
        /// </summary>
        public static string ViewCollectScheduleColumnNameNomination {
            get {
                return ResourceManager.GetString("ViewCollectScheduleColumnNameNomination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Номер.
        /// </summary>
        public static string ViewCollectScheduleColumnNameNumber {
            get {
                return ResourceManager.GetString("ViewCollectScheduleColumnNameNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Единицы.
        /// </summary>
        public static string ViewCollectScheduleColumnNameUnits {
            get {
                return ResourceManager.GetString("ViewCollectScheduleColumnNameUnits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Код изделия.
        /// </summary>
        public static string ViewCollectScheduleColumnNameVendorCode {
            get {
                return ResourceManager.GetString("ViewCollectScheduleColumnNameVendorCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Масса.
        /// </summary>
        public static string ViewCollectScheduleColumnNameМass {
            get {
                return ResourceManager.GetString("ViewCollectScheduleColumnNameМass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройка группировки данных для спецификации.
        /// </summary>
        public static string ViewCollectScheduleElementNameGrouping {
            get {
                return ResourceManager.GetString("ViewCollectScheduleElementNameGrouping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройка расчета резерва спецификаций.
        /// </summary>
        public static string ViewCollectScheduleElementNameReserve {
            get {
                return ResourceManager.GetString("ViewCollectScheduleElementNameReserve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отмена.
        /// </summary>
        public static string ViewPlaceOnSheetMainScheduleButtonNameCancel {
            get {
                return ResourceManager.GetString("ViewPlaceOnSheetMainScheduleButtonNameCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разместить.
        /// </summary>
        public static string ViewPlaceOnSheetMainScheduleButtonNameCreate {
            get {
                return ResourceManager.GetString("ViewPlaceOnSheetMainScheduleButtonNameCreate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Спецификация для первого листа.
        /// </summary>
        public static string ViewPlaceOnSheetMainScheduleElementNameFieldFirstSheet {
            get {
                return ResourceManager.GetString("ViewPlaceOnSheetMainScheduleElementNameFieldFirstSheet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Спецификация для дополнительных листов.
        /// </summary>
        public static string ViewPlaceOnSheetMainScheduleElementNameFieldNextSheet {
            get {
                return ResourceManager.GetString("ViewPlaceOnSheetMainScheduleElementNameFieldNextSheet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отмена.
        /// </summary>
        public static string ViewPlaceOnSheetScheduleButtonNameCancel {
            get {
                return ResourceManager.GetString("ViewPlaceOnSheetScheduleButtonNameCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разместить.
        /// </summary>
        public static string ViewPlaceOnSheetScheduleButtonNameCreate {
            get {
                return ResourceManager.GetString("ViewPlaceOnSheetScheduleButtonNameCreate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Спецификация для первого листа.
        /// </summary>
        public static string ViewPlaceOnSheetScheduleElementNameFieldFirstSheet {
            get {
                return ResourceManager.GetString("ViewPlaceOnSheetScheduleElementNameFieldFirstSheet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Спецификация для дополнительных листов.
        /// </summary>
        public static string ViewPlaceOnSheetScheduleElementNameFieldNextSheet {
            get {
                return ResourceManager.GetString("ViewPlaceOnSheetScheduleElementNameFieldNextSheet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Спецификация.
        /// </summary>
        public static string ViewPlaceOnSheetScheduleElementNameSchedule {
            get {
                return ResourceManager.GetString("ViewPlaceOnSheetScheduleElementNameSchedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сбор спецификации.
        /// </summary>
        public static string ViewWindowNameCollectSchedule {
            get {
                return ResourceManager.GetString("ViewWindowNameCollectSchedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметры размещения ведущей спецификации на листе.
        /// </summary>
        public static string ViewWindowNamePlaceOnSheetMainSchedule {
            get {
                return ResourceManager.GetString("ViewWindowNamePlaceOnSheetMainSchedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметры размещения спецификации на листе.
        /// </summary>
        public static string ViewWindowNamePlaceOnSheetSchedule {
            get {
                return ResourceManager.GetString("ViewWindowNamePlaceOnSheetSchedule", resourceCulture);
            }
        }
    }
}
