namespace VALVANIA.Filters.BLL.Contracts.Enums
{
    /// <summary>
    /// Языки интерфейса плагина
    /// </summary>
    public enum Language
    {
        ru_RU,
        en_US
    }
}
