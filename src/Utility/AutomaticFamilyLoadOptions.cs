using Autodesk.Revit.DB;

namespace Welvidor.SymbolUtils.Utility
{
    /// <summary>
    /// These load options load a family that is found in the document already anyway, and
    /// overwrite its parameter values.
    /// </summary>
    internal class AutomaticFamilyLoadOptions : IFamilyLoadOptions
    {
        public bool OnFamilyFound(bool familyInUse, out bool overwriteParameterValues)
        {
            overwriteParameterValues = true;
            return true;
        }
    }
}
