/*
 * Represents a schedule as a name, a numeric Id and its cell text as a sequence of rows, each row
 * a sequence of strings.
 */
using System.Collections.Generic;

namespace VALVANIA.Documentation.BLL.Contracts.DTOs;
public class ScheduleDTO
{
    public string Name { get; set; }
    public long Id { get; set; }
    /// <summary>
    /// Each inner sequence is one row of cell strings; nothing here requires every row to have the
    /// same number of cells.
    /// </summary>
    public IEnumerable<IEnumerable<string>> Data { get; set; }

    string name;//Название спецификации
    int columnCount;//Количество столбцов
    IEnumerable<IEnumerable<string>> rows;//Коллекция строк

    private void SetColumnCount(int value)
    {
        columnCount = value;
    }

    private void SetRows(IEnumerable<IEnumerable<string>> value)
    {
        rows = value;
    }

    private int GetColumnCount()
    {
        return columnCount;
    }

    private IEnumerable<IEnumerable<string>> GetRows()
    {
        return rows;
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
