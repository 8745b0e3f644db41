using Welvidor.SymbolUtils.Utility;

namespace Welvidor.SymbolUtils.Geometry
{
    /// <summary>
    /// This class holds the placement rules of 2D text attributes.
    /// </summary>
    internal class CTextAttribute2D
    {
        /// <summary>
        /// Returns how far the text's centre lies from its origin against upVec: half the text
        /// size for top-aligned text, none for middle and minus half for bottom-aligned text.
        /// </summary>
        public static double getYMoveFactor(double textSize, textAlignmentFlag flag)
        {
            double value = 0;
            if (flag == textAlignmentFlag.TOP)
            {
                value = 0.5 * textSize;
            }
            else if (flag == textAlignmentFlag.BOTTOM)
            {
                value = -0.5 * textSize;
            }
            return value;
        }
    }
}
