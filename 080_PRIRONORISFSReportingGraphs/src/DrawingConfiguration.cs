using System;
using System.Drawing;

namespace PRIRONOR.ISFS.Reporting.Graphs
{
    /// <summary>
    /// Size, font and colours a drawing uses.
    /// </summary>
    [Serializable]
    public class DrawingConfiguration
    {
        public DrawingConfiguration(int height, int width)
        {
            Height = height;
            Width = width;
        }

        protected DrawingConfiguration(DrawingConfiguration other)
            : this(other.Height, other.Width)
        {
        }

        public int Height { get; }

        public int Width { get; }

        /// <summary>
        /// Legend text height in points, scaled with the smaller side of the drawing.
        /// </summary>
        public virtual float LegendFontHeight => Math.Min(Height, Width) / 25f;

        public string FontName => "Arial";

        public Color Black => Color.Black;

        public Color Gray => Color.Gray;

        public Color LightGray => Color.LightGray;

        /// <summary>
        /// Half-transparent light gray, so layers drawn beneath stay visible.
        /// </summary>
        public Color TransparentLightGray => Color.FromArgb(128, Color.LightGray);

        public Color White => Color.White;

        public Color DarkGreen => Color.DarkGreen;

        public Color MtCyan => Color.DarkCyan;

        public Color MtGreen => Color.Green;

        public Color MtBlue => Color.Blue;
    }
}
