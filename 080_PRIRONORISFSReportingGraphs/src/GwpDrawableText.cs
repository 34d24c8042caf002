/*
 * Splits text into drawable lines, then splits a line into word groups that each get their own
 * font style while keeping the line's colour and size factor.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PRIRONOR.ISFS.Reporting.Graphs
{
    internal sealed class GwpDrawableText
    {
        public string Text { get; set; }
        public Color Color { get; set; }
        public GwpFontStyle FontStyle { get; set; }
        public float SizeFactor { get; set; }

        /// <summary>
        /// Both Environment.NewLine and bare "\n" count as breaks, empty lines are kept, and
        /// ToArray evaluates the result at once.
        /// </summary>
        public static IEnumerable<GwpDrawableText> ToTextLines(string text, Color textColor, GwpFontStyle fontStyle, float sizeFactor) =>
            text.Split(new string[] { System.Environment.NewLine, "\n" }, System.StringSplitOptions.None).Select(x => new GwpDrawableText()
            {
                Text = x,
                Color = textColor,
                FontStyle = fontStyle,
                SizeFactor = sizeFactor
            }).ToArray();

        public static IEnumerable<GwpDrawableText> ToStyledParts(GwpDrawableText text, params StyledSpaceRangePart[] styledParts)
        {
            if (string.IsNullOrWhiteSpace(text?.Text)) yield break;
            var split = text.Text.Split(' ').ToList();
            foreach (var part in styledParts)
            {
                // RangeEnd counts words from what remains, not an absolute index. For "a b c d"
                // with parts (1, X) and (int.MaxValue, Y), the parts come out as "a" then "b c d".
                var str = string.Join(" ", split.Take(part.RangeEnd));
                split = split.Skip(part.RangeEnd).ToList();
                var textPart = new GwpDrawableText()
                {
                    Text = str,
                    Color = text.Color,
                    FontStyle = part.FontStyle,
                    SizeFactor = text.SizeFactor
                };
                yield return textPart;
                // int.MaxValue means "all remaining words", so iteration stops here even if more
                // parts follow.
                if (part.RangeEnd == int.MaxValue) yield break;
            }
        }
    }

    internal struct StyledSpaceRangePart
    {
        public int RangeEnd { get; set; }
        public GwpFontStyle FontStyle { get; set; }

        public StyledSpaceRangePart(int rangeEnd, GwpFontStyle fontStyle)
        {
            this.RangeEnd = rangeEnd;
            FontStyle = fontStyle;
        }
    }
}
