/*
 * Serializable drawing configuration sized by height and width, with a fixed legend font height of
 * 22.
 */
using System;

namespace PRIRONOR.ISFS.Reporting.Graphs
{ 
    [Serializable]
    public class GwpDrawingConfiguration : DrawingConfiguration
    {
        public GwpDrawingConfiguration(int height, int width) : base(height, width)
        {
        }

        public override float LegendFontHeight => 22.0f;

        /// <summary>
        /// The copy is built from height and width alone, passed through the constructor.
        /// </summary>
        public object Clone() => new GwpDrawingConfiguration(Height, Width);
    }
}
