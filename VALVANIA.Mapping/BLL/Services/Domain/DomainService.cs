/*
 * Builds the mapping settings model for a Revit project. GetInformation loads the VALVANIA
 * parameter catalogue and the default mappings from the data service. It asks the Revit service
 * which of those parameters exist in the project and which categories they are bound to, then
 * hands everything, with the saved mappings, to CheckExistedMappingData. That method sorts each
 * saved mapping into mapped or not mapped, lists the not mapped ones in a localized dialog, and
 * returns null if the dialog is declined. RefreshMappings writes mappings back, and every public
 * method reports failures through the event aggregator instead of throwing.
 */
using VALVANIA.Mapping.BLL.Services.Localization.Resx;
using Translation = VALVANIA.Mapping.BLL.Services.Localization.Resx.Translation;
using VALVANIA.Mapping.BLL.Contracts;
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace VALVANIA.Mapping.BLL.Services.Domain
{
    /// <summary>
    /// Primary constructor; each injected service is kept in a get-only property and never replaced
    /// after construction.
    /// </summary>
    public class DomainService(IDataService dataService, IEventAggregator eventAggregator, IIOService ioService, ILocalizationService localizationService, IRevitService revitService, IMessageServise messageServise) : IDomainService
    {
        public IDataService DataService { get; } = dataService;
        public IEventAggregator EventAggregator { get; } = eventAggregator;
        public IIOService IOService { get; } = ioService;
        public ILocalizationService LocalizationService { get; } = localizationService;
        public IRevitService RevitService { get; } = revitService;
        public IMessageServise MessageServise { get; } = messageServise;

        /// <summary>
        /// Reads the catalogue, the default mappings and the project, then checks the saved
        /// mappings against them. The valid categories are those the VALVANIA parameters of the
        /// project are bound to.
        /// </summary>
        public MappingSettingDTO GetInformation()
        {
            try
            {
                // GetAwaiter().GetResult() blocks until the data task finishes and rethrows its
                // original exception rather than an AggregateException, so the catch below sees it
                // unwrapped; ToList enumerates each source once.
                var valvaniaParameters = DataService.GetAllVALVANIAParameters().GetAwaiter().GetResult().ToList();
                var mappingDefaults = DataService.GetDefaultMappings().GetAwaiter().GetResult().ToList();
                var valvaniaSharedParameters = RevitService.GetVALVANIAParameters(valvaniaParameters).ToList();
                // Example: if one parameter is bound to categories 1 and 2 and another to 2 and 3,
                // validCategoryIds is [1, 2, 3].
                var validCategoryIds = valvaniaSharedParameters.SelectMany(item => item.Categories).Select(item => item.Id).Distinct().ToList();
                var sharedParameters = RevitService.GetShareParameters(valvaniaParameters.Select(item => item.Guid), validCategoryIds).ToList();

                // The saved mappings are read from the project at this point, after all catalogue
                // and binding data has been gathered.
                return CheckExistedMappingData(valvaniaParameters, mappingDefaults, valvaniaSharedParameters, validCategoryIds, sharedParameters, RevitService.GetSavedMappings());
            }
            catch (Exception exception)
            {
                EventAggregator.ThrowException(this, exception);
                // Null is the failure signal, so callers must check for it.
                return null;
            }
        }

        /// <summary>
        /// Returns null both when an exception is caught and when the user declines the dialog, so
        /// a null result does not tell the two apart.
        /// </summary>
        public MappingSettingDTO CheckExistedMappingData(IEnumerable<VALVANIAParameterDTO> valvaniaParameters, IEnumerable<MappingDefaultDTO> mappingDefaults, IEnumerable<ParameterDTO> valvaniaSharedParameters, IEnumerable<long> validCategoryIds, IEnumerable<ParameterDTO> sharedParameters, IEnumerable<MappingSavedDTO> savedMappings)
        {
            try
            {
                // This query is lazy: GetCategoryByCategoryId runs again each time ValidCategories
                // is enumerated, and ids the Revit service resolves to null are dropped.
                var validCategories = validCategoryIds.Select(item => RevitService.GetCategoryByCategoryId(item)).Where(item => item != null);

                ICollection<MappingDTO> mappedMappings = [];
                ICollection<MappingDTO> notMappedMappings = [];

                foreach (var savedMapping in savedMappings)
                {
                    // Local function captures the current savedMapping, so it checks against this
                    // iteration's category id.
                    bool HasCategory(ParameterDTO parameter) => parameter.Categories.Select(item => item.Id).Contains(savedMapping.CategoryId);

                    // The catalogue entry is used only to give a not-mapped entry a name when the
                    // parameter is missing from the project.
                    var valvaniaParameter = valvaniaParameters.FirstOrDefault(item => item.Guid == savedMapping.VALVANIA);
                    var valvaniaSharedParameter = valvaniaSharedParameters.FirstOrDefault(item => item.Guid == savedMapping.VALVANIA);
                    ParameterDTO validValvaniaParameter = null;

                    // A parameter that exists but is not bound to the saved category stays null
                    // here, which sends the mapping to the not mapped list.
                    if (valvaniaSharedParameter != null && HasCategory(valvaniaSharedParameter))
                    {
                        validValvaniaParameter = valvaniaSharedParameter;
                    }

                    var sharedParameter = sharedParameters.FirstOrDefault(item => item.Guid == savedMapping.Shared);
                    ParameterDTO validSharedParameter = null;

                    if (sharedParameter != null && HasCategory(sharedParameter))
                    {
                        validSharedParameter = sharedParameter;
                    }

                    // The category comes from the VALVANIA shared parameter's own bindings, so it
                    // is non-null only when that parameter is bound to the saved category id.
                    var category = valvaniaSharedParameter == null ? null : valvaniaSharedParameter.Categories.FirstOrDefault(item => item.Id == savedMapping.CategoryId);

                    // Example: a saved mapping for category 5 whose shared parameter is bound only
                    // to category 7 fails validSharedParameter and is reported instead of being
                    // kept.
                    if (validValvaniaParameter != null && validSharedParameter != null && category != null)
                    {
                        mappedMappings.Add(new MappingDTO { IsOn = savedMapping.IsOn, VALVANIAParameter = validValvaniaParameter, SharedParameter = validSharedParameter, Category = category });
                        continue;
                    }

                    // Each field falls back from the validated parameter, to the unbound one found
                    // in the project, to a catalogue name and GUID, to the saved GUID alone, so
                    // the dialog always has something to show.
                    notMappedMappings.Add(new MappingDTO
                    {
                        IsOn = savedMapping.IsOn,
                        VALVANIAParameter = validValvaniaParameter ?? valvaniaSharedParameter ?? (valvaniaParameter != null ? new ParameterDTO { Name = valvaniaParameter.Name, Guid = valvaniaParameter.Guid } : new ParameterDTO { Guid = savedMapping.VALVANIA }),
                        SharedParameter = validSharedParameter ?? sharedParameter ?? new ParameterDTO { Guid = savedMapping.Shared },
                        Category = RevitService.GetCategoryByCategoryId(savedMapping.CategoryId) ?? new CategoryDTO { Id = savedMapping.CategoryId },
                    });
                }

                // The dialog appears only when at least one saved mapping could not be matched.
                if (notMappedMappings.Any())
                {
                    var localizationMessage = Translation.FormDialogMessageNoMapping;
                    localizationMessage += "\n----------------------\n";

                    foreach (var mapping in notMappedMappings)
                    {
                        localizationMessage += Translation.FormDialogMessageParameter + " ";

                        // Name is preferred, then the GUID; Guid.Empty counts as missing and
                        // prints the undefined text.
                        if (!string.IsNullOrEmpty(mapping.VALVANIAParameter.Name))
                        {
                            localizationMessage += mapping.VALVANIAParameter.Name;
                        }
                        else if (mapping.VALVANIAParameter.Guid != Guid.Empty)
                        {
                            localizationMessage += $"{mapping.VALVANIAParameter.Guid}";
                        }
                        else
                        {
                            localizationMessage += Translation.FormDialogMessageUndefined;
                        }

                        localizationMessage += "\n";
                        localizationMessage += Translation.FormDialogMessageSharedParameter + " ";

                        if (!string.IsNullOrEmpty(mapping.SharedParameter.Name))
                        {
                            localizationMessage += mapping.SharedParameter.Name;
                        }
                        else if (mapping.SharedParameter.Guid != Guid.Empty)
                        {
                            localizationMessage += $"{mapping.SharedParameter.Guid}";
                        }
                        else
                        {
                            localizationMessage += Translation.FormDialogMessageUndefined;
                        }

                        localizationMessage += "\n";
                        localizationMessage += Translation.FormDialogMessageCategory + " ";

                        // Category id 0 is treated as missing, the same way an empty GUID is for
                        // parameters.
                        if (!string.IsNullOrEmpty(mapping.Category.Name))
                        {
                            localizationMessage += mapping.Category.Name;
                        }
                        else if (mapping.Category.Id != 0L)
                        {
                            localizationMessage += $"categoryId - {mapping.Category.Id}";
                        }
                        else
                        {
                            localizationMessage += Translation.FormDialogMessageUndefined;
                        }

                        localizationMessage += "\n----------------------\n";
                    }

                    // Declining discards the whole result, including mappings that did match.
                    if (!MessageServise.ShowDialog(localizationMessage))
                    {
                        return null;
                    }
                }

                // Not matched mappings are returned alongside the matched ones, so the caller can
                // still see them.
                return new()
                {
                    DefaultMappings = mappingDefaults,
                    VALVANIAParameters = valvaniaSharedParameters,
                    SharedParameters = sharedParameters,
                    ValidCategories = validCategories,
                    SavedMappings = mappedMappings,
                    NotUsedMappings = notMappedMappings,
                };
            }
            catch (Exception exception)
            {
                EventAggregator.ThrowException(this, exception);
                return null;
            }
        }

        public void RefreshMappings(IEnumerable<MappingSavedDTO> savedMappings)
        {
            try
            {
                // OnException routes errors raised inside the Revit transaction to the event
                // aggregator; the catch below covers errors from the call itself.
                RevitService.SaveMappings(savedMappings, new TransactionEventDTO() { OnException = ThrowException });
            }
            catch (Exception exception)
            {
                EventAggregator.ThrowException(this, exception);
            }
        }

        /// <summary>
        /// Passes the sender through unchanged, unlike the catch blocks, which report this service
        /// as the sender.
        /// </summary>
        private void ThrowException(object sender, Exception exception)
        {
            EventAggregator.ThrowException(sender, exception);
        }
    }
}
