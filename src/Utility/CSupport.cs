using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace Welvidor.SymbolUtils.Utility
{
    /// <summary>
    /// This class finds the elements of a template that the symbols are placed on.
    /// </summary>
    internal class CSupport
    {
        /// <summary>
        /// Returns the template's first sketch plane, which hosts the symbol's instance and is the
        /// fixed sketch plane of every view; null when there is none.
        /// </summary>
        public Autodesk.Revit.DB.Element getHostedElement(Document doc)
        {
            IList<Autodesk.Revit.DB.Element> elements = null;
            elements = Welvidor.RevitCommonUtils.CElementIter.findElements(doc, typeof(SketchPlane));
            if (elements.Count > 0)
            {
                return elements[0];
            }
            else
            {
                return null;
            }
        }
    }
}
