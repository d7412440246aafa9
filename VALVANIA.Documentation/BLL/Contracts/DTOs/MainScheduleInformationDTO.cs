/*
 * Top of the schedule data tree: a named schedule with its groups, each holding rows, plus the
 * schedule type from ScheduleTypeEnum.
 */
using System.Collections.Generic;
using VALVANIA.Documentation.BLL.Contracts.Enums;

namespace VALVANIA.Documentation.BLL.Contracts.DTOs;
public class MainScheduleInformationDTO
{
    public string Name { get; set; }
    public IEnumerable<GroupScheduleInformationDTO> Groups { get; set; }
    public ScheduleTypeEnum ScheduleType { get; set; }

    /// <summary>
    /// Separate from the Name and Groups auto-properties; only the private methods below touch
    /// these fields.
    /// </summary>
    string name;//Имя сети
    IEnumerable<GroupScheduleInformationDTO> groups;//Коллекция таблиц

    private IEnumerable<GroupScheduleInformationDTO> GetGroups()
    {
        return groups;
    }

    private void SetGroups(IEnumerable<GroupScheduleInformationDTO> value)
    {
        groups = value;
    }

    private string GetName()
    {
        return name;
    }

    private void SetName(string value)
    {
        name = value;
    }
}
