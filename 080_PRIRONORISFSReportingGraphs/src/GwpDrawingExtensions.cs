/*
 * Adds DrawString overloads that take a GwpFontStyle and fake a heavier weight by drawing the same
 * text several times at slightly shifted positions.
 */
using System.Drawing;

namespace PRIRONOR.ISFS.Reporting.Graphs
{
    internal static class GwpDrawingExtensions
    {
        public static void DrawString(this Graphics g, string text, System.Drawing.Font font, GwpFontStyle style, Brush brush, PointF point)
        {
            // The heavy effect applies only when the font size reaches the style's threshold.
            // Smaller text gets one ordinary draw.
            if (style.ExtraBold && font.Size >= style.ExtraBoldSizeThreshold)
            {
                // Offsets of -1 to 1 on both axes give nine draws, including the unshifted one,
                // which thickens strokes by about one unit on each side.
                for (int dx = -1; dx <= 1; dx++)
                {
                    for (int dy = -1; dy <= 1; dy++)
                    {
                        g.DrawString(text, font, brush, new PointF(point.X + dx, point.Y + dy));
                    }
                }
                return;
            }
            g.DrawString(text, font, brush, point);
        }

        public static void DrawString(this Graphics g, string text, System.Drawing.Font font, GwpFontStyle style, Brush brush, RectangleF rect)
        {
            // The layout box moves by the same offsets but keeps its width and height, so wrapping
            // does not change between draws.
            if (style.ExtraBold && font.Size >= style.ExtraBoldSizeThreshold)
            {
                for (int dx = -1; dx <= 1; dx++)
                {
                    for (int dy = -1; dy <= 1; dy++)
                    {
                        g.DrawString(text, font, brush, new RectangleF(rect.X + dx, rect.Y + dy, rect.Width, rect.Height));
                    }
                }
                return;
            }
            g.DrawString(text, font, brush, rect);
        }
    }
}
