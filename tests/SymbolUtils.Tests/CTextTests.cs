/*
 * Checks the outlines that text notes, model text and text attributes report for a fixed origin,
 * height and string, and the tag to data type lookup used by attributes. Each case builds one
 * object and compares its bounding box corners, or the mapped type name, with fixed numbers.
 */
using System;

using Autodesk.Revit.DB;
using Xunit;

using Welvidor.SymbolUtils.Creation;
using Welvidor.SymbolUtils.Utility;

namespace Welvidor.SymbolUtils.Tests
{
    /// <summary>
    /// Tests of the text outlines and of the tag to value type map.
    /// </summary>
    public class CTextTests
    {
        /// <summary>
        /// The origin is (5,5,0), with the base along X and up along Y, so expected corners read as
        /// offsets from 5.
        /// </summary>
        private static readonly XYZ m_origin = new XYZ(5, 5, 0);
        private static readonly XYZ m_baseVec = new XYZ(1, 0, 0);
        private static readonly XYZ m_upVec = new XYZ(0, 1, 0);

        [Fact]
        public void textNoteAndModelTextOutlinesSpanHalfTheSizeAroundTheOrigin()
        {
            // Each case uses height 0.5 and four characters, so the expected 2.0 width is four
            // times the height and the 0.5 tall box is centred on the origin.
            Outline[] outlines =
            {
                new TextNoteCreationData(m_origin, m_baseVec, m_upVec, 0.5, textAlignmentFlag.TOP, "ABCD").getBoundingBox(),
                new TextNoteCreationData(m_origin, m_baseVec, m_upVec, 0.5, default(HorizontalTextAlignment), "ABCD").getBoundingBox(),
                new ModelTextCreationData(m_origin, m_baseVec, m_upVec, 0.5, textAlignmentFlag.TOP, "ABCD", "SC", DataType.PROC_STRING_SIDE).getBoundingBox()
            };
            // TOP and default alignment give the same box here, so these outlines do not shift
            // with alignment.
            foreach (Outline outline in outlines)
            {
                Assert.Equal((4.0, 4.75, 0.0), (outline.MinimumPoint.X, outline.MinimumPoint.Y, outline.MinimumPoint.Z));
                Assert.Equal((6.0, 5.25, 0.0), (outline.MaximumPoint.X, outline.MaximumPoint.Y, outline.MaximumPoint.Z));
            }
        }

        /// <summary>
        /// The lowercase "sc" case shows that tag matching is case-sensitive and that unmatched
        /// tags fall back to GEO_LABEL.
        /// </summary>
        [Theory]
        [InlineData("SC", "PROC_STRING_SIDE")]
        [InlineData("DL", "PROC_THREE_DECIMAL_DOUBLE")]
        [InlineData("DW", "PROC_THREE_DECIMAL_DOUBLE")]
        [InlineData("DH", "PROC_THREE_DECIMAL_DOUBLE")]
        [InlineData("XX", "GEO_LABEL")]
        [InlineData("sc", "GEO_LABEL")]
        public void attributeTypeFollowsTheTag(string tag, string expected)
        {
            Assert.Equal(expected, CTextAttribute.getAttributeType(tag).ToString());
        }

        [Theory]
        [InlineData("TOP", 4.5, 5.0)]
        [InlineData("MIDDLE", 4.75, 5.25)]
        [InlineData("BOTTOM", 5.0, 5.5)]
        public void attributeOutlineMovesWithItsAlignment(string flag, double bottom, double top)
        {
            // An attribute box moves with alignment: TOP puts it below the origin (4.5 to 5.0),
            // MIDDLE centres it and BOTTOM puts it above.
            CTextAttribute attribute = new CTextAttribute(m_origin, m_baseVec, m_upVec, 0.5, Enum.Parse<textAlignmentFlag>(flag),
                                                          "ABCD", "SC", DataType.PROC_STRING_SIDE);
            Outline outline = attribute.getBoundingBox();
            Assert.Equal(bottom, outline.MinimumPoint.Y);
            Assert.Equal(top, outline.MaximumPoint.Y);
            // The left edge stays at 4.0 for every flag, so alignment changes only the vertical
            // placement.
            Assert.Equal(4.0, outline.MinimumPoint.X);
        }
    }
}
