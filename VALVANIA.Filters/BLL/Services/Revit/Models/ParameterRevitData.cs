using Autodesk.Revit.DB;
using VALVANIA.Filters.BLL.Contracts.Enums;
using ParameterStorageType = VALVANIA.Filters.BLL.Contracts.Enums.ParameterStorageType;

namespace VALVANIA.Filters.BLL.Services.Revit.Models;

/// <summary>
/// Модель - дескриптор настроек параметра Revit.
/// </summary>
internal class ParameterRevitData
{
    /// <summary>
    /// Id Параметра.
    /// </summary>
    internal ElementId Id { get; set; }

    /// <summary>
    /// Наименование параметра.
    /// </summary>
    internal string Name { get; set; }

    /// <summary>
    /// Global unique identificator.
    /// </summary>
    internal Guid Guid { get; set; }

    /// <summary>
    /// Id связанных категорий.
    /// </summary>
    internal ICollection<ElementId> CategoryIds { get; set; }

    /// <summary>
    /// True - общий, иначе - параметр проекта.
    /// </summary>
    internal bool IsShared { get; set; }

    /// <summary>
    /// Тип хранения параметра.
    /// </summary>
    public ParameterStorageType StorageType { get; set; }
}
