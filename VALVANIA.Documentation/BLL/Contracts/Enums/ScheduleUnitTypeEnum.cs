namespace VALVANIA.Documentation.BLL.Contracts.Enums;

//Допустимые единицы измерения для спецификаций
public enum ScheduleUnitTypeEnum
{
    /// <summary>
    /// Default value, used when a row has no unit.
    /// </summary>
    None,
    Pieces,
    Packaging,
    Length,
    Mass,
}
