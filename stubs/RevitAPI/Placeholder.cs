// Stand-in for the Autodesk Revit API (placeholder until the stand-in is written).
namespace Autodesk.Revit.DB
{
    public class Element { }
}
