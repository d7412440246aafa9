namespace VALVANIA.Filters.BLL.Contracts.Enums
{
    /// <summary>
    /// Тип хранения значения параметра. Синонимы имеют одно значение, так как одно и то же
    /// значение проходит через коллектор параметров, окно настройки и сервис фильтров.
    /// </summary>
    public enum ParameterStorageType
    {
        Unknown = 0,
        Double = 1,
        DOUBLE = Double,
        Int = 2,
        Integer = Int,
        INT = Int,
        YesNo = 3,
        Boolean = YesNo,
        BOOL = YesNo,
        String = 4,
        STRING = String
    }
}
