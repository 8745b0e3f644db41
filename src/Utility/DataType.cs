namespace Welvidor.SymbolUtils.Utility
{
    /// <summary>
    /// How the value of a text tag is shown.
    /// </summary>
    internal enum DataType
    {
        GEO_LABEL,
        PROC_STRING_SIDE,
        PROC_THREE_DECIMAL_DOUBLE
    }
    /// <summary>
    /// Where a text stands against its origin along upVec: the origin on the text's top edge, in
    /// its middle, or on its bottom edge.
    /// </summary>
    internal enum textAlignmentFlag
    {
        TOP,
        MIDDLE,
        BOTTOM
    }
}
