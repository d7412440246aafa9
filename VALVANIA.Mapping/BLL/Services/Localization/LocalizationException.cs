using System;
using VALVANIA.Mapping.BLL.Services.Localization.Resx;

namespace VALVANIA.Mapping.BLL.Services.Localization
{
    /// <summary>
    /// Error whose message is the Translation text named after the error value.
    /// </summary>
    public class LocalizationException : Exception
    {
        public LocalizationException(ErrorEnums error)
            : base(Translation.ResourceManager.GetString(error.ToString(), Translation.Culture) ?? error.ToString())
        {
        }
    }
}
