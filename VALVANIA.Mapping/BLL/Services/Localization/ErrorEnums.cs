namespace VALVANIA.Mapping.BLL.Services.Localization
{
    /// <summary>
    /// Errors whose texts are kept in Translation under the same names.
    /// </summary>
    public enum ErrorEnums
    {
        InvalidMappingUpdaterServiceCommonErrorEnum
    }
}
