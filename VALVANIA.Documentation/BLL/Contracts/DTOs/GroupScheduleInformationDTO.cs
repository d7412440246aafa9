/*
 * Describes one schedule group: a name, a numeric Stock and the rows that belong to it.
 * MainScheduleInformationDTO holds a sequence of these groups.
 */
using System.Collections.Generic;

namespace VALVANIA.Documentation.BLL.Contracts.DTOs;
public class GroupScheduleInformationDTO
{
    public string Name { get; set; }
    public double Stock { get; set; }
    /// <summary>
    /// Null until assigned; as an IEnumerable it may be a lazy query that runs again on every
    /// enumeration.
    /// </summary>
    public IEnumerable<RowScheduleInformationDTO> Rows { get; set; }

    string name;//Имя группы
    double weight;//Вес группы
    IEnumerable<RowScheduleInformationDTO> rows;//Коллекция строк

    private void SetWeight(double value)
    {
        weight = value;
    }

    private double GetWeight()
    {
        return weight;
    }

    private void SetName(string value)
    {
        name = value;
    }

    private string GetName()
    {
        return name;
    }

    private IEnumerable<RowScheduleInformationDTO> GetRows()
    {
        return rows;
    }

    private void SetRows(IEnumerable<RowScheduleInformationDTO> value)
    {
        rows = value;
    }
}
