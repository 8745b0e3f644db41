using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Welvidor.RevitAPI.Element
{
    /// <summary>
    /// This class gives the Revit API the forms of its calls that the add-in uses.
    /// </summary>
    internal static class CElementExtensions
    {
        /// <summary>
        /// Returns the types of the family.
        /// </summary>
        public static IList<FamilySymbol> Symbols(this Family family)
        {
            IList<FamilySymbol> symbols = null;
            symbols = new List<FamilySymbol>();
            foreach (ElementId id in family.GetFamilySymbolIds())
            {
                symbols.Add(family.Document.GetElement(id) as FamilySymbol);
            }
            return symbols;
        }
        /// <summary>
        /// Places an instance of the symbol on the host element of the family document.
        /// </summary>
        public static FamilyInstance NewFamilyInstance(this Document doc, XYZ location, FamilySymbol symbol,
                                                       Autodesk.Revit.DB.Element host, StructuralType structuralType)
        {
            return doc.FamilyCreate.NewFamilyInstance(location, symbol, host, structuralType);
        }
    }
}
