/*
 * Holds the sizes an eccentricity drawing needs: the full canvas from the base class, an inner
 * drawing area reduced by the load-receptor marker, and pen and font sizes. Clone copies every
 * property through the private copy constructor.
 */
namespace PRIRONOR.ISFS.Reporting.Graphs
{
    using System;
    using System.Drawing;

    [Serializable()]
    public class EccentricityDrawingConfiguration : DrawingConfiguration
    {
        public EccentricityDrawingConfiguration(int height, int width, bool showLoadReceptorLocation) : base(height, width)
        {
            this.ShowLoadReceptorLocation = showLoadReceptorLocation;
            this.PenWidth = 3;
            this.ReadingFontHeight = 200;
            // Example: LegendFontHeight 12.4 rounds to 12, so a 400 × 400 canvas with the marker
            // shown gets a 388 × 388 drawing area. With the marker hidden the size is empty and
            // the area is the whole canvas.
            var unit = (int)Math.Round(this.LegendFontHeight, 0);
            this.LoadReceptorSize = this.ShowLoadReceptorLocation ? new Size(unit, unit) : new Size();
            this.DrawingHeight = this.Height - this.LoadReceptorSize.Height;
            this.DrawingWidth = this.Width - this.LoadReceptorSize.Width;
        }

        private EccentricityDrawingConfiguration(EccentricityDrawingConfiguration other) : base(other)
        {
            this.ShowLoadReceptorLocation = other.ShowLoadReceptorLocation;

            this.DrawingWidth = other.DrawingWidth;
            this.DrawingHeight = other.DrawingHeight;
            this.LoadReceptorSize = other.LoadReceptorSize;
            this.PenWidth = other.PenWidth;
            this.ReadingFontHeight = other.ReadingFontHeight;
        }

        public bool ShowLoadReceptorLocation
        {
            get;
            private set;
        }

        public int DrawingWidth
        {
            get;
            private set;
        }

        public int DrawingHeight
        {
            get;
            private set;
        }

        public Size LoadReceptorSize
        {
            get;
            private set;
        }

        public float PenWidth
        {
            get;
            private set;
        }

        /// <summary>
        /// With the default PenWidth of 3 this is 5.
        /// </summary>
        public float CtrPenWidth => this.PenWidth * 5 / 3f;

        public float ReadingFontHeight
        {
            get;
            private set;
        }

        /// <summary>
        /// Half the marker width, using integer division (a 13-pixel marker gives 6); zero when the
        /// marker is hidden or has zero height.
        /// </summary>
        public float LoadReceptorOffset => this.DrawingHeight == this.Height || !this.ShowLoadReceptorLocation ? 0 : this.LoadReceptorSize.Width / 2;

        public object Clone()
        {
            return new EccentricityDrawingConfiguration(this);
        }

    }
}
