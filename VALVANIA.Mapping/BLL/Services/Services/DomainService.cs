/*
 * Reads settings rows from a standard repository and turns them into category and parameter DTOs
 * named in the UI language. It also fetches mapping settings from a project settings repository by
 * localization code. Each query reads the repository again, so nothing is cached between calls.
 * The language is chosen inside lazy Select lambdas, so it follows the UI culture at the time the
 * result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.BLL.Services.Localization.Resources;
using VALVANIA.Mapping.BLL.Services.Services.Repositories;

namespace VALVANIA.Mapping.BLL.Services.Services
{
    public class DomainService<DomainServiceSettings> : IDomainService
        where DomainServiceSettings: DomainServiceSettingsDTO
    {
        private readonly IStandardRepository<DomainServiceSettings> _domainServiceSettings;
        private readonly ILocalizationService _localizationService;
        private readonly IProjectSettingsRepository<DomainServiceSettings> _projectSettings;

        /// <summary>
        /// Each null dependency throws ArgumentNullException whose message joins the type name,
        /// parameter name and a localized null text.
        /// </summary>
        public DomainService(IStandardRepository<DomainServiceSettings>? domainServiceSettings,
            IProjectSettingsRepository<DomainServiceSettings>? projectSettings, ILocalizationService? localizationService)
        {
            _domainServiceSettings = domainServiceSettings ?? throw new ArgumentNullException($"{nameof(IStandardRepository<DomainServiceSettings>)} <{nameof(domainServiceSettings)}> {Resources.null_value}");

            _projectSettings = projectSettings ?? throw new ArgumentNullException($"{nameof(IProjectSettingsRepository<DomainServiceSettings>)} <{nameof(projectSettings)}> {Resources.null_value}");

            _localizationService = localizationService ?? throw new ArgumentNullException($"{nameof(ILocalizationService)} <{nameof(localizationService)}> {Resources.null_value}");
        }

        public IEnumerable<CategoryDTO> GetCategories()
        {
            IEnumerable<DomainServiceSettings> domainServiceSettings = _domainServiceSettings.Read();

            // Yields one CategoryDTO per settings row, and rows sharing a CategoryId are not
            // merged. Only a UI culture equal to ru-RU picks CategoryRu; en-US, for example, picks
            // CategoryEn.
            return domainServiceSettings.Select(item =>
            {
                return new CategoryDTO(item.CategoryId, item.CategoryCodeId, System.Globalization.CultureInfo.GetCultureInfo("ru-RU").Equals(_localizationService.CultureUI) ? item.CategoryRu : item.CategoryEn);
            });
        }

        public IEnumerable<ParameterDTO> GetParameters(CategoryDTO category)
        {
            IEnumerable<DomainServiceSettings> domainServiceSettings = _domainServiceSettings.Read();

            // Keeps rows whose CategoryId equals category.Id; category is dereferenced only when
            // the result is enumerated.
            return domainServiceSettings.Where(item => item.CategoryId == category.Id)
                .Select(item =>
                {
                    return new ParameterDTO(item.ParameterId, item.ParameterCodeId, System.Globalization.CultureInfo.GetCultureInfo("ru-RU").Equals(_localizationService.CultureUI) ? item.ParameterRu : item.ParameterEn);
                });
        }

        public MappingSettingDTO GetInformation()
        {
            // The UI localization code keys the lookup.
            return _projectSettings.GetProjectSetting(_localizationService.LocalizationCode);
        }
    }
}
