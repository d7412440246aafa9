namespace VALVANIA.Documentation.BLL.Services.IO.Excels.Datas;

/// <summary>
/// Реализация данных ячейки
/// </summary>
internal class CellData
{
    /// <summary>
    /// Колонка
    /// </summary>
    private int CellColumn { get; set; }

    /// <summary>
    /// Строка
    /// </summary>
    private int CellRow { get; set; }
}
