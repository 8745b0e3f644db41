using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// This class finds the elements of a document.
    /// </summary>
    internal class CElementIter
    {
        /// <summary>
        /// Returns the document's elements of the class.
        /// </summary>
        public static IList<Autodesk.Revit.DB.Element> findElements(Document doc, Type type)
        {
            return new FilteredElementCollector(doc).OfClass(type).ToElements();
        }
    }
}
