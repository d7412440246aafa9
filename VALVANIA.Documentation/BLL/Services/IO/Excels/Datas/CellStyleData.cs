namespace VALVANIA.Documentation.BLL.Services.IO.Excels.Datas;

/// <summary>
/// Реализация данных стиля ячейки
/// </summary>
internal class CellStyleData
{
    /// <summary>
    /// Шрифт
    /// </summary>
    private uint FontId { get; set; }

    /// <summary>
    /// Внутренняя заливка
    /// </summary>
    private uint FillId { get; set; }

    /// <summary>
    /// Внешние границы
    /// </summary>
    private uint BorderId { get; set; }

    /// <summary>
    /// Формат значений ячейки
    /// </summary>
    private uint NumberFormatId { get; set; }

    /// <summary>
    /// Выравнивание значения ячейки
    /// </summary>
    private uint AlignmentId { get; set; }

    /// <summary>
    /// Защищенность значения ячейки
    /// </summary>
    private uint ProtectionId { get; set; }

    /// <summary>
    /// Идентификатор стиля XFId
    /// </summary>
    private uint XFId { get; set; }

    /// <summary>
    /// Стиль
    /// </summary>
    private CellStyleData? Style { get; set; }

    /// <summary>
    /// Индексы стилей колонок: номер, код изделия, наименование, количество (целое и с двумя знаками), единицы, масса
    /// </summary>
    public uint Number { get; set; }

    public uint VendorCode { get; set; }

    public uint Nomination { get; set; }

    public uint Amount { get; set; }

    public uint AmountBitDeth { get; set; }

    public uint Unit { get; set; }

    public uint Mass { get; set; }
}
