namespace VALVANIA.Documentation.BLL.Services.IO.Excels.Datas;

/// <summary>
/// Реализация данных ячейки
/// </summary>
internal class CellData
{
    public CellData(int row, int column)
    {
        CellRow = row;
        CellColumn = column;
    }

    /// <summary>
    /// Колонка
    /// </summary>
    private int CellColumn { get; set; }

    /// <summary>
    /// Строка
    /// </summary>
    private int CellRow { get; set; }

    /// <summary>
    /// Номер строки листа (с 1)
    /// </summary>
    public uint rowIndex => (uint)CellRow;

    /// <summary>
    /// Адрес ячейки вида A1 (колонки с 1: 1 - A, 27 - AA)
    /// </summary>
    public string cellReference
    {
        get
        {
            string columnName = string.Empty;
            for (int position = CellColumn; position > 0; position = (position - 1) / 26)
            {
                columnName = (char)('A' + (position - 1) % 26) + columnName;
            }

            return columnName + CellRow;
        }
    }
}
