namespace VALVANIA.Filters.BLL.Contracts.Enums
{
    /// <summary>
    /// Вид конвертации значения параметра между Revit и отображаемым значением
    /// </summary>
    public enum ConversionParameter
    {
        None = 1,
        MetricToInternal = 2,
        MmToInternal = 3,
        DegreeToInternal = 4,
        FindElement = 5
    }
}
