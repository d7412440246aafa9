/*
 * Exposes the current Language and a bool-returning way to change it.
 */
using VALVANIA.Documentation.BLL.Contracts.Enums;
namespace VALVANIA.Documentation.BLL.Contracts.Interfaces;

public interface ILocalizationService
{
    Language Language { get;}
    bool SetLanguage(Language language);
}
