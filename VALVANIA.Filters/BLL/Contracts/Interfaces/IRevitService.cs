using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using VALVANIA.Filters.BLL.Contracts.DomainDTO;

namespace VALVANIA.Filters.BLL.Contracts.Interfaces
{
    /// <summary>
    /// Сервис работы с Revit
    /// </summary>
    public interface IRevitService
    {
        void SetOnExceptionHandler(EventHandler<Exception> eventHandler);

        void CopyFiltersTransaction(ICollection<ConfigurationDTO> pluginConfigurations);

        /// <summary>
        /// Получить идентификатор прохода из элемента; пустая строка, если его нет
        /// </summary>
        string GetUniqueRunIdFromElement(long id);

        void CreateUniqueRunFilterTransaction(long id, string runId, ICollection<int> categoryIds);

        void CreateNotFoundFilterTransaction(ICollection<ConfigurationDTO> pluginConfigurations);

        void DeleteConfiguredFiltersTransaction(ICollection<ConfigurationDTO> pluginConfigurations);

        void DeleteUniqueRunFiltersTransaction(ICollection<ConfigurationDTO> pluginConfigurations);

        void DeleteNotFoundRunFiltersTransaction(ICollection<ConfigurationDTO> pluginConfigurations);

        ICollection<FilterRuleDTO> GetExistingFilters(ICollection<ConfigurationDTO> pluginConfigurations);

        void CreateFiltersEvent(ICollection<FilterRuleDTO> filterRules, Action afterLoad = null);

        void DeleteElementsEvent(ICollection<long> ids);

        long? PromptSelectElement(ICollection<ConfigurationDTO> configurations);

        /// <summary>
        /// Выбрать элемент: из текущего выделения, иначе указанием на виде; null при отмене
        /// </summary>
        ElementId PromptSelectElementId(ICollection<ConfigurationDTO> configurations);

        /// <summary>
        /// Получить параметры, доступные для фильтров по категориям
        /// </summary>
        ICollection<ParameterDataDTO> GetParametersForFilters(IEnumerable<int> categoryIds);
    }
}
