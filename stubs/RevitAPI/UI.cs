// Stands in for Revit's API: the add-in's code imports Autodesk.Revit.UI and calls nothing in it.
// This empty class only makes that namespace exist.
namespace Autodesk.Revit.UI
{
    internal class CNamespaceMarker
    {
    }
}
