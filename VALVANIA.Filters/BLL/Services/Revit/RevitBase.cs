/*
 * Base for the Revit services: it keeps the UIApplication and reads the active UI document, its
 * document and its selection on each access, so they follow whichever document is active at that
 * moment.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace VALVANIA.Filters.BLL.Services.Revit;

public class RevitBase
{
    protected UIApplication _uIApplication;

    public RevitBase(UIApplication uIApplication)
    {
        _uIApplication = uIApplication ?? throw new ArgumentNullException("_uIApplication");
    }

    protected UIDocument UIDocument => _uIApplication.ActiveUIDocument;

    protected Document Document => _uIApplication.ActiveUIDocument.Document;

    protected Autodesk.Revit.UI.Selection.Selection Selection => _uIApplication.ActiveUIDocument.Selection;

    /// <summary>
    /// Walks the open documents in iterator order and returns the first one whose Title exactly
    /// equals the given title, or null when none match.
    /// </summary>
    protected Document GetDocument(string documentTitle)
    {
        DocumentSetIterator documents = _uIApplication.Application.Documents.ForwardIterator();
        while (documents.MoveNext())
        {
            if (documents.Current is Document { } document)
            {
                if (document.Title == documentTitle) return document;
            }
        }

        return null;
    }
}
