/*
 * Exposes the current Language; SetLanguage changes it and returns a bool.
 */
using VALVANIA.Mapping.BLL.Contracts.Enums;

namespace VALVANIA.Mapping.BLL.Contracts.Interfaces
{
    public interface ILocalizationService
    {
        Language Language { get; }

        bool SetLanguage(Language language);
    }
}
