/*
 * Restricts interactive picking in Revit to elements that a caller-supplied predicate accepts,
 * while refusing every sub-element reference.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace VALVANIA.Filters.BLL.Services.Revit.Selection;

/// <summary>
/// Класс, описывающий фильтр выбора элементов.
/// </summary>
internal class GeneralSelectionFilter : ISelectionFilter
{
    #region Private Fields

    private Func<Element, bool> _validateSelection;

    #endregion

    #region Public constructors

    public GeneralSelectionFilter(Func<Element, bool> validateSelection)
    {
        _validateSelection = validateSelection;
    }

    #endregion

    #region Public Methods

    public bool AllowElement(Element elem)
    {
        return _validateSelection(elem);
    }

    public bool AllowReference(Reference reference, XYZ position)
    {
        // Returning false for every reference means only whole elements can be picked, never
        // faces, edges or points on them.
        return false;
    }

    #endregion
}
