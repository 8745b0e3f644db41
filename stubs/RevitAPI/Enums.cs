// Stands in for Revit's API: its enumerations, with only the members that the add-in's code,
// its example and its tests name. The text alignment enums are taken as arguments, but no caller
// names a member of them.
namespace Autodesk.Revit.DB
{
    public enum HorizontalTextAlignment
    {
    }
    public enum TextAlignFlags
    {
    }
    public enum HorizontalAlign
    {
    }
    public enum BuiltInParameterGroup
    {
        PG_TEXT,
        PG_GENERAL
    }
    public enum ParameterType
    {
        Invalid,
        Text,
        YesNo
    }
    public enum BuiltInParameter
    {
        FAMILY_HOSTING_BEHAVIOR,
        SYMBOL_HOST_PARAM,
        VIEW_FIXED_SKETCH_PLANE
    }
}

namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType
    {
        NonStructural
    }
}
