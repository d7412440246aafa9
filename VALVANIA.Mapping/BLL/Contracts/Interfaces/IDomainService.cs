/*
 * Groups every service contract as a property, so callers reach data, events, file clean-up,
 * localization, Revit and messages through one object.
 */
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using System.Collections.Generic;

namespace VALVANIA.Mapping.BLL.Contracts.Interfaces
{
    public partial interface IDomainService
    {
        IDataService DataService { get; }
        IEventAggregator EventAggregator { get; }
        IIOService IOService { get; }
        ILocalizationService LocalizationService { get; }
        IRevitService RevitService { get; }
        IMessageServise MessageServise { get; }

        /// <summary>
        /// Takes the saved-mapping record type that IRevitService.GetSavedMappings returns and
        /// SaveMappings accepts.
        /// </summary>
        void RefreshMappings(IEnumerable<MappingSavedDTO> mappings);
    }
}
