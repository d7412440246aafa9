/*
 * Maps Revit's UI language, or a language name, to the plug-in's Language value, with English as
 * the fallback for anything that is not Russian; each class carries its own copy of the Revit
 * mapping.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;

using VALVANIA.Documentation.BLL.Contracts.Constants;
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.Revit.Commands;

using static VALVANIA.Documentation.BLL.Services.Localization.Resx.Translation;
using Autodesk.Revit.DB;
using VALVANIA.Documentation.BLL.Contracts.Models;

namespace VALVANIA.Documentation.Revit.Application
{
    public partial class Application
    {
        private Language GetRevitLanguage(LanguageType languageType)
        {
            Language language;

            // For example, LanguageType.German and LanguageType.English both fall through to
            // English.
            if (languageType == LanguageType.Russian)
                language = Language.Russian;
            else
                language = Language.English;

            return language;
        }
    }

    public static partial class Initializer
    {
        private static Language GetRevitLanguage(LanguageType languageType)
        {
            Language language;

            if (languageType == LanguageType.Russian)
                language = Language.Russian;
            else
                language = Language.English;

            return language;
        }

        private static Language GetLanguageByName(string languageName)
        {
            Language language;

            // The comparison is exact and case-sensitive against the enum name: "Russian" gives
            // Russian, while "russian", null or "German" all give English.
            if (languageName == Language.Russian.ToString())
                language = Language.Russian;
            else
                language = Language.English;

            return language;
        }
    }
}
