/*
 * Pairs a FontStyle with an extra-bold flag and the minimum font size at which that flag takes
 * effect.
 */
using System.Drawing;

namespace PRIRONOR.ISFS.Reporting.Graphs
{
    internal struct GwpFontStyle
    {
        public FontStyle FontStyle { get; set; }
        public bool ExtraBold { get; set; }
        public float ExtraBoldSizeThreshold { get; set; }

        public GwpFontStyle(FontStyle fontStyle)
        {
            this.FontStyle = fontStyle;
            this.ExtraBold = false;
            this.ExtraBoldSizeThreshold = 0;
        }

        public GwpFontStyle(FontStyle fontStyle, bool extraBold)
        {
            this.FontStyle = fontStyle;
            // Only exactly FontStyle.Bold keeps the flag, so Bold|Italic turns it off.
            this.ExtraBold = FontStyle == FontStyle.Bold && extraBold;
            this.ExtraBoldSizeThreshold = 20;
        }
    }
}
