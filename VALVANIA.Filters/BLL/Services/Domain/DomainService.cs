using System;
using System.Collections.Generic;
using System.Linq;
using VALVANIA.Filters.BLL.Contracts.DomainDTO;
using VALVANIA.Filters.BLL.Contracts.Interfaces;
using VALVANIA.Filters.BLL.Services.Configuration;

namespace VALVANIA.Filters.BLL.Services.Domain
{
    /// <summary>
    /// Доменный сервис: операции команд над фильтрами с зарегистрированными конфигурациями
    /// </summary>
    public class DomainService
    {
        private readonly IRevitService _revitService;
        private readonly ConfigurationManager _configurationManager;
        private readonly IMessageService _messageService;

        public DomainService(IRevitService revitService, ConfigurationManager configurationManager, IMessageService messageService)
        {
            _revitService = revitService;
            _configurationManager = configurationManager;
            _messageService = messageService;
        }

        /// <summary>
        /// Получить конфигурации доступных плагинов
        /// </summary>
        public ICollection<ConfigurationDTO> GetConfigurations() => _configurationManager.GetConfigurations();

        /// <summary>
        /// Добавить фильтр ненайденных элементов
        /// </summary>
        public void CreateNotFoundFilter() => Run(() => _revitService.CreateNotFoundFilterTransaction(GetConfigurations()));

        /// <summary>
        /// Добавить фильтр прохода выбранного элемента
        /// </summary>
        public void CreateUniqueRunFilter() => Run(() =>
        {
            var configurations = GetConfigurations();
            long? id = _revitService.PromptSelectElement(configurations);
            // Выбор отменён или не найден подходящий элемент
            if (id is null) return;

            string runId = _revitService.GetUniqueRunIdFromElement(id.Value);
            _revitService.CreateUniqueRunFilterTransaction(id.Value, runId, configurations.SelectMany(x => x.Categories.Union(x.AdditionalCategories)).Distinct().ToList());
        });

        /// <summary>
        /// Скопировать фильтры плагинов на текущий вид
        /// </summary>
        public void CopyFilters() => Run(() => _revitService.CopyFiltersTransaction(GetConfigurations()));

        /// <summary>
        /// Удалить настроенные фильтры
        /// </summary>
        public void DeleteConfiguredFilters() => Run(() => _revitService.DeleteConfiguredFiltersTransaction(GetConfigurations()));

        /// <summary>
        /// Удалить фильтры проходов
        /// </summary>
        public void DeleteUniqueRunFilters() => Run(() => _revitService.DeleteUniqueRunFiltersTransaction(GetConfigurations()));

        /// <summary>
        /// Удалить фильтры ненайденных элементов
        /// </summary>
        public void DeleteNotFoundRunFilters() => Run(() => _revitService.DeleteNotFoundRunFiltersTransaction(GetConfigurations()));

        /// <summary>
        /// Исключения вне транзакций передаются сервису сообщений
        /// </summary>
        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                _messageService.ThrowException(this, ex);
            }
        }
    }
}
