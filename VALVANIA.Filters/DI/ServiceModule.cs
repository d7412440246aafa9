using System;
using Autodesk.Revit.UI;
using VALVANIA.Filters.BLL.Contracts.Interfaces;
using VALVANIA.Filters.BLL.Services.Configuration;
using VALVANIA.Filters.BLL.Services.Domain;
using VALVANIA.Filters.BLL.Services.Localization;
using VALVANIA.Filters.BLL.Services.Messages;
using VALVANIA.Filters.BLL.Services.Revit;
using VALVANIA.Filters.UI.Contracts.Views;
using VALVANIA.Filters.UI.ViewModels;
using VALVANIA.Filters.UI.Views;

namespace VALVANIA.Filters.DI
{
    /// <summary>
    /// Корень композиции плагина: один экземпляр на процесс
    /// </summary>
    public class ServiceModule
    {
        private static ServiceModule _instance;

        private UIApplication _uiApplication;

        public LocalizationService LocalizationService { get; } = new LocalizationService();

        public IMessageService MessageService { get; } = new MessageService();

        public ConfigurationManager ConfigurationManager { get; } = new ConfigurationManager();

        /// <summary>
        /// Сервис Revit активного приложения; null, пока не активирован вид
        /// </summary>
        public IRevitService RevitService { get; private set; }

        /// <summary>
        /// Доменный сервис; null, пока не активирован вид
        /// </summary>
        public DomainService DomainService { get; private set; }

        private ServiceModule()
        {
        }

        public static ServiceModule GetInstance() => _instance ??= new ServiceModule();

        /// <summary>
        /// Запомнить приложение активного вида. Сервисы создаются заново только для нового приложения,
        /// так как RevitService создаёт внешние события.
        /// </summary>
        public void SetApplication(UIApplication uiApplication)
        {
            if (ReferenceEquals(_uiApplication, uiApplication)) return;

            _uiApplication = uiApplication;
            RevitService = new RevitService(uiApplication, MessageService);
            DomainService = new DomainService(RevitService, ConfigurationManager, MessageService);
        }

        /// <summary>
        /// Создать окно настройки фильтров
        /// </summary>
        public IView FilterConfiguratorWindow()
        {
            return new FilterConfiguratorWindow(new FilterConfiguratorViewModel(RevitService, DomainService.GetConfigurations(), MessageService));
        }
    }
}
