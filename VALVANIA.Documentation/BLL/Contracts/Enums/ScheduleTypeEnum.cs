using System.ComponentModel;

namespace VALVANIA.Documentation.BLL.Contracts.Enums;

//Виды спецификаций; описание входит в имя листа Excel
public enum ScheduleTypeEnum
{
    /// <summary>
    /// Ведущая спецификация проекта.
    /// </summary>
    [Description("ведущая")]
    Main,
}
