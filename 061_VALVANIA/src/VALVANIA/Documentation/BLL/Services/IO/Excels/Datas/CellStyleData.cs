using BEExcel.BLL.Utils.Excels;
using VALVANIA.Documentation.Domain.Entities.Shared.Styles;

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
}
