/*
 * Renders eccentricity test results as bitmaps for a report. DrawGraphs groups the entries by test
 * and splits them into an as-found set and an as-left set. For each set it asks DrawBitmapGraph
 * for a plain picture and, where tolerances exist, a second coloured picture. DrawBitmapGraph
 * paints a white canvas and then draws, in this order, either four data quadrants (Acc
 * certificates) or a bare labelled outline (other types), the centre marker and the
 * front-of-receptor marker, so later shapes sit on top. All geometry comes from the cloned
 * EccentricityDrawingConfiguration held by the instance.
 */
namespace PRIRONOR.ISFS.Reporting.Graphs
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using ISFS.Drawings.Contracts.Input;
    using ISFS.Drawings.Contracts.Output;
    using Certificates.Common.Utils;

    internal class EccentricityDrawing : BaseDrawing
    {
        /// <summary>
        /// Builds the configuration from the same size arguments and stores a private clone. Every
        /// drawing call reads DrawingWidth, DrawingHeight and LoadReceptorOffset from that clone.
        /// </summary>
        public EccentricityDrawing(int height, int width, bool showLoadReceptorLocation) : base(height, width)
        {
            this.OverwriteConfiguration(new EccentricityDrawingConfiguration(height, width, showLoadReceptorLocation));
        }

        /// <summary>
        /// Narrows the base configuration to the eccentricity type; the getter yields null if the
        /// base holds any other configuration type.
        /// </summary>
        public EccentricityDrawingConfiguration DrawingConfiguration
        {
            get => base.DrawingConfiguration as EccentricityDrawingConfiguration;

            protected set => base.DrawingConfiguration = value;
        }

        /// <summary>
        /// Returns an empty EccentricityGraph when there is no eccentricity data or no entries.
        /// Otherwise it returns one graph for the single test present, and its bitmaps may be null
        /// when the as-found or as-left set is empty.
        /// </summary>
        public GraphBase DrawGraphs(GraphData data, ITranslate translation = null)
        {
            if (data.EccentricityGraphData == null)
                return new EccentricityGraph();

            // Groups by TestId so that readings from more than one test can be detected. Each
            // group keeps its entries in their original order, which DrawEccentricityForAcc relies
            // on to assign positions.
            var grouppedData = data.EccentricityGraphData.EccentricityData.GroupBy(
                item => item.TestId,
                g => g,
                (key, g) => new
                {
                    TestId = key,
                    GrouppedData = g.Select(x => x)
                });

            // Only one test per graph is supported: two distinct TestIds throw rather than mixing
            // their quadrants.
            if (grouppedData.Count() > 1)
            {
                throw new ArgumentException("Unable to handle multiple eccentricity tests");
            }

            var result = new EccentricityGraph();
            // Runs at most once because of the check above; the loop only unpacks the single
            // group.
            foreach (var item in grouppedData)
            {
                var content = new EccentricityGraph(item.TestId);

                // Option is matched case-insensitively against the base class's as-found and
                // as-left names; entries with any other option are left out of both sets.
                var asFoundData = item.GrouppedData.Where(x => x.Option.Equals(this.AsFoundOption, StringComparison.InvariantCultureIgnoreCase)).ToList();
                var asLeftData = item.GrouppedData.Where(x => x.Option.Equals(this.AsLeftOption, StringComparison.InvariantCultureIgnoreCase)).ToList();

                // Plain graphs pass ignoreTolerance true, so every quadrant is cyan and the centre
                // circle is never hidden.
                var asFoundGraph = this.DrawBitmapGraph(asFoundData, true, false, data.EccentricityGraphData.FrontOfLoadReceptor, data.EccentricityGraphData.CertificateType, data.EccentricityGraphData.PlatterShape);
                var asLeftGraph = this.DrawBitmapGraph(asLeftData, true, false, data.EccentricityGraphData.FrontOfLoadReceptor, data.EccentricityGraphData.CertificateType, data.EccentricityGraphData.PlatterShape);

                // A tolerance graph is drawn only if at least one entry carries a rounded
                // tolerance. It colours out-of-tolerance quadrants red and hides the centre when
                // any entry asks for it.
                if (asFoundData.Count(x => x.RoundedToleranceInReadability.HasValue) > 0)
                {
                    content.AsFoundGraphWithTolerance = this.DrawBitmapGraph(asFoundData, false, asFoundData.Count(x => x.HideCenterReading.GetValueOrDefault()) > 0, data.EccentricityGraphData.FrontOfLoadReceptor, data.EccentricityGraphData.CertificateType, data.EccentricityGraphData.PlatterShape);
                }
                if (asLeftData.Count(x => x.RoundedToleranceInReadability.HasValue) > 0)
                {
                    content.AsLeftGraphWithTolerance = this.DrawBitmapGraph(asLeftData, false, asLeftData.Count(x => x.HideCenterReading.GetValueOrDefault()) > 0, data.EccentricityGraphData.FrontOfLoadReceptor, data.EccentricityGraphData.CertificateType, data.EccentricityGraphData.PlatterShape);
                }

                content.AsFoundGraph = asFoundGraph;
                content.AsLeftGraph = asLeftGraph;
                result = content;
            }
            return result;
        }

        /// <summary>
        /// Returns null for an empty list, so an option with no entries yields no bitmap. The
        /// caller owns the returned bitmap.
        /// </summary>
        private Bitmap DrawBitmapGraph(List<EccentricityTestData> data, bool ignoreTolerance, bool hideCenterReading, FrontOfLoadReceptor? frontOfLoadReceptor, CertificateType certificateType, PlatterShape? platterShape)
        {
            if (!data.Any())
                return null;

            var bm = new Bitmap(this.DrawingConfiguration.Width, this.DrawingConfiguration.Height);
            using (var g = Graphics.FromImage(bm))
            {
                // Acc graphs use PenWidth (3 by default) and other certificate types use
                // CtrPenWidth (5).
                var lightGrayPen = new Pen(this.DrawingConfiguration.Gray, certificateType == CertificateType.Acc ? this.DrawingConfiguration.PenWidth : this.DrawingConfiguration.CtrPenWidth);
                // Uses integer arithmetic: with DrawingWidth 395 the radius is 395 / 10 = 39. A
                // hidden centre gives 0, which also shrinks the minimum quadrant radius in
                // DrawImage.
                var centerCircleRadius = (hideCenterReading ? 0 : 1) * this.DrawingConfiguration.DrawingWidth / 10;
                var whiteBrush = new SolidBrush(Color.White);

                // The background must be filled first because every later step only draws over it.
                g.FillRectangle(whiteBrush, 0, 0, this.DrawingConfiguration.Width, this.DrawingConfiguration.Height);

                // Only Acc graphs plot the readings; other types get an outline with position
                // numbers, and the data is not used.
                if (certificateType == CertificateType.Acc)
                {
                    this.DrawEccentricityForAcc(g, lightGrayPen, data, ignoreTolerance, centerCircleRadius);
                }
                else
                {
                    this.DrawEccentricityForCtr(g, lightGrayPen, centerCircleRadius, platterShape);
                }

                // Drawn after the quadrants so the white-filled centre circle covers the point
                // where the four quarter discs meet; the front marker then goes over everything.
                this.DrawCenterReading(g, whiteBrush, hideCenterReading, centerCircleRadius, lightGrayPen);
                this.DrawFrontOfLoadReceptor(g, whiteBrush, frontOfLoadReceptor, lightGrayPen);

                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = SmoothingMode.HighQuality;
            }

            return bm;
        }

        private byte[] DrawGraph(List<EccentricityTestData> data, bool ignoreTolerance, bool hideCenterReading, FrontOfLoadReceptor? frontOfLoadReceptor, CertificateType certificateType, PlatterShape? platterShape)
        {
            return this.ToByteArray(this.DrawBitmapGraph(data, ignoreTolerance, hideCenterReading, frontOfLoadReceptor, certificateType, platterShape));
        }

        /// <summary>
        /// Draws a round outline, or a rectangular one for any other or missing shape, with a cross
        /// through it. It then writes labels 2 to 5 in the quadrant centres: 2 lower left, 3 upper
        /// left, 4 upper right, 5 lower right, matching the tile layout used for Acc graphs.
        /// </summary>
        private void DrawEccentricityForCtr(Graphics graphics, Pen lightGrayPen, int centerCircleRadius, PlatterShape? platterShape)
        {
            if (platterShape == PlatterShape.Round)
            {
                graphics.DrawEllipse(lightGrayPen, this.DrawingConfiguration.LoadReceptorOffset, this.DrawingConfiguration.LoadReceptorOffset, this.DrawingConfiguration.DrawingWidth - 1, this.DrawingConfiguration.DrawingHeight - 1); 
            }
            else
            {
                graphics.DrawRectangle(lightGrayPen, this.DrawingConfiguration.LoadReceptorOffset, this.DrawingConfiguration.LoadReceptorOffset, this.DrawingConfiguration.DrawingWidth - 1, this.DrawingConfiguration.DrawingHeight - 1);
            }

            graphics.DrawLine(lightGrayPen, this.DrawingConfiguration.LoadReceptorOffset + this.DrawingConfiguration.DrawingWidth / 2.0f, this.DrawingConfiguration.LoadReceptorOffset, this.DrawingConfiguration.LoadReceptorOffset + this.DrawingConfiguration.DrawingHeight / 2.0f, this.DrawingConfiguration.DrawingHeight + this.DrawingConfiguration.LoadReceptorOffset);
            graphics.DrawLine(lightGrayPen, this.DrawingConfiguration.LoadReceptorOffset, this.DrawingConfiguration.LoadReceptorOffset + this.DrawingConfiguration.DrawingWidth / 2.0f, this.DrawingConfiguration.DrawingHeight + this.DrawingConfiguration.LoadReceptorOffset, this.DrawingConfiguration.LoadReceptorOffset + this.DrawingConfiguration.DrawingHeight / 2.0f);

            graphics.DrawString("2", new Font(this.DrawingConfiguration.FontName, GraphicUnitsConverter.PointsToPixels(this.DrawingConfiguration.LegendFontHeight), GraphicsUnit.Pixel), new SolidBrush(this.DrawingConfiguration.Black), this.DrawingConfiguration.DrawingWidth * 0.25f + this.DrawingConfiguration.LoadReceptorOffset - this.DrawingConfiguration.LegendFontHeight / 2.0f, this.DrawingConfiguration.DrawingHeight * 0.75f - this.DrawingConfiguration.LoadReceptorOffset - this.DrawingConfiguration.LegendFontHeight / 2.0f);
            graphics.DrawString("3", new Font(this.DrawingConfiguration.FontName, GraphicUnitsConverter.PointsToPixels(this.DrawingConfiguration.LegendFontHeight), GraphicsUnit.Pixel), new SolidBrush(this.DrawingConfiguration.Black), this.DrawingConfiguration.DrawingWidth * 0.25f + this.DrawingConfiguration.LoadReceptorOffset - this.DrawingConfiguration.LegendFontHeight / 2.0f, this.DrawingConfiguration.DrawingHeight * 0.25f + this.DrawingConfiguration.LoadReceptorOffset - this.DrawingConfiguration.LegendFontHeight / 2.0f);
            graphics.DrawString("4", new Font(this.DrawingConfiguration.FontName, GraphicUnitsConverter.PointsToPixels(this.DrawingConfiguration.LegendFontHeight), GraphicsUnit.Pixel), new SolidBrush(this.DrawingConfiguration.Black), this.DrawingConfiguration.DrawingWidth * 0.75f - this.DrawingConfiguration.LoadReceptorOffset + this.DrawingConfiguration.LegendFontHeight / 2.0f, this.DrawingConfiguration.DrawingHeight * 0.25f + this.DrawingConfiguration.LoadReceptorOffset - this.DrawingConfiguration.LegendFontHeight / 2.0f);
            graphics.DrawString("5", new Font(this.DrawingConfiguration.FontName, GraphicUnitsConverter.PointsToPixels(this.DrawingConfiguration.LegendFontHeight), GraphicsUnit.Pixel), new SolidBrush(this.DrawingConfiguration.Black), this.DrawingConfiguration.DrawingWidth * 0.75f - this.DrawingConfiguration.LoadReceptorOffset + this.DrawingConfiguration.LegendFontHeight / 2.0f, this.DrawingConfiguration.DrawingHeight * 0.75f - this.DrawingConfiguration.LoadReceptorOffset - this.DrawingConfiguration.LegendFontHeight / 2.0f);
        }

        /// <summary>
        /// Paints a white disc with a grey ring around the drawing centre and writes label 1 in it;
        /// nothing is drawn when the centre reading is hidden.
        /// </summary>
        private void DrawCenterReading(Graphics g, SolidBrush whiteBrush, bool hideCenterReading, int centerCircleRadius, Pen lightGrayPen)
        {
            if (hideCenterReading)
                return;

            g.FillEllipse(whiteBrush, this.DrawingConfiguration.DrawingWidth / 2 - centerCircleRadius + this.DrawingConfiguration.LoadReceptorOffset, this.DrawingConfiguration.DrawingWidth / 2 - centerCircleRadius + this.DrawingConfiguration.LoadReceptorOffset, centerCircleRadius * 2, centerCircleRadius * 2);
            g.DrawEllipse(lightGrayPen, this.DrawingConfiguration.DrawingWidth / 2 - centerCircleRadius + this.DrawingConfiguration.LoadReceptorOffset, this.DrawingConfiguration.DrawingWidth / 2 - centerCircleRadius + this.DrawingConfiguration.LoadReceptorOffset, centerCircleRadius * 2, centerCircleRadius * 2);
            g.DrawString("1", new Font(this.DrawingConfiguration.FontName, GraphicUnitsConverter.PointsToPixels(this.DrawingConfiguration.LegendFontHeight), GraphicsUnit.Pixel), new SolidBrush(this.DrawingConfiguration.Black), this.DrawingConfiguration.DrawingWidth / 2.0f - this.DrawingConfiguration.LegendFontHeight / 1.5f + this.DrawingConfiguration.LoadReceptorOffset, this.DrawingConfiguration.DrawingWidth / 2.0f - this.DrawingConfiguration.LegendFontHeight / 1.25f + this.DrawingConfiguration.LoadReceptorOffset);
        }

        /// <summary>
        /// Places a square of side 2 × LoadReceptorOffset, with an x label just above it, on one
        /// edge (W and H are DrawingWidth and DrawingHeight). Top puts it at the left edge middle
        /// (1, H/2), Left at the right edge middle (W−2, H/2), Right at the top middle (W/2, 1) and
        /// Away at the bottom middle (W/2, H−2). Any other value puts it at the lower right corner
        /// (W−2, H−2).
        /// </summary>
        private void DrawFrontOfLoadReceptor(Graphics g, SolidBrush whiteBrush, FrontOfLoadReceptor? frontOfLoadReceptor, Pen lightGrayPen)
        {
            if (!frontOfLoadReceptor.HasValue)
                return;

            var x = frontOfLoadReceptor == FrontOfLoadReceptor.Top ? 1 : frontOfLoadReceptor == FrontOfLoadReceptor.Right || frontOfLoadReceptor == FrontOfLoadReceptor.Away ? this.DrawingConfiguration.DrawingWidth / 2.0f : this.DrawingConfiguration.DrawingWidth - 2;
            var y = frontOfLoadReceptor == FrontOfLoadReceptor.Top || frontOfLoadReceptor == FrontOfLoadReceptor.Left ? this.DrawingConfiguration.DrawingHeight / 2.0f : frontOfLoadReceptor == FrontOfLoadReceptor.Right ? 1 : this.DrawingConfiguration.DrawingHeight - 2;
            g.FillRectangle(whiteBrush, x, y, this.DrawingConfiguration.LoadReceptorOffset * 2, this.DrawingConfiguration.LoadReceptorOffset * 2);
            g.DrawRectangle(lightGrayPen, x, y, this.DrawingConfiguration.LoadReceptorOffset * 2, this.DrawingConfiguration.LoadReceptorOffset * 2);
            g.DrawString("x", new Font(this.DrawingConfiguration.FontName, GraphicUnitsConverter.PointsToPixels(this.DrawingConfiguration.LegendFontHeight), GraphicsUnit.Pixel), new SolidBrush(this.DrawingConfiguration.Black), x - 2, y - 16);
        }

        /// <summary>
        /// Entry 0 is skipped because position 1 is the centre circle. Entries 1 to 4 become
        /// positions 2 to 5, and any entries past the fifth are ignored. Each position is rendered
        /// as a full-canvas tile and then scaled into a quarter of the drawing area.
        /// </summary>
        private void DrawEccentricityForAcc(Graphics g, Pen lightGrayPen, List<EccentricityTestData> data, bool ignoreTolerance, int centerCircleRadius)
        {
            for (int i = 1; i < Math.Min(data.Count(), 5); i++)
            {
                using (var bitmap = this.DrawImage(data[i].GetEccentricityGraphScaleMaxValue(), (i + 1), data[i], centerCircleRadius, ignoreTolerance))
                {
                    // Tile placement: i 1 (position 2) goes lower left, i 2 upper left, i 3 upper
                    // right and i 4 lower right, so each tile's inner corner touches the drawing
                    // centre.
                    g.DrawImage(bitmap, this.DrawingConfiguration.LoadReceptorOffset + (i == 1 || i == 2 ? 0 : this.DrawingConfiguration.DrawingWidth / 2.0f), this.DrawingConfiguration.LoadReceptorOffset + (i == 2 || i == 3 ? 0 : this.DrawingConfiguration.DrawingHeight / 2.0f), this.DrawingConfiguration.DrawingWidth / 2.0f - 1, this.DrawingConfiguration.DrawingHeight / 2.0f - 1);
                }
            }

            // The frame and the two inner rectangles are drawn after the tiles so the grid lines
            // stay visible over the coloured quarter discs.
            g.DrawRectangle(lightGrayPen, this.DrawingConfiguration.LoadReceptorOffset, this.DrawingConfiguration.LoadReceptorOffset, this.DrawingConfiguration.DrawingWidth - 1, this.DrawingConfiguration.DrawingHeight - 1);

            g.DrawRectangle(lightGrayPen, this.DrawingConfiguration.LoadReceptorOffset + this.DrawingConfiguration.DrawingWidth / 2.0f, this.DrawingConfiguration.LoadReceptorOffset, this.DrawingConfiguration.DrawingWidth / 2.0f - 1, this.DrawingConfiguration.DrawingHeight / 2.0f);
            g.DrawRectangle(lightGrayPen, this.DrawingConfiguration.LoadReceptorOffset, this.DrawingConfiguration.LoadReceptorOffset + this.DrawingConfiguration.DrawingWidth / 2.0f, this.DrawingConfiguration.DrawingWidth / 2.0f, this.DrawingConfiguration.DrawingHeight / 2.0f - 1);
        }

        /// <summary>
        /// Draws one position as a quarter disc sized by the deviation relative to scaleMaxValue.
        /// It also writes the position number and the deviation followed by d.
        /// </summary>
        private Bitmap DrawImage(int scaleMaxValue, int position, EccentricityTestData data, float centerCircleRadius, bool ignoreTolerance)
        {
            var cyanBrush = new SolidBrush(this.DrawingConfiguration.MtCyan);
            var redBrush = new SolidBrush(Color.Red);

            var bm = new Bitmap(this.DrawingConfiguration.Width, this.DrawingConfiguration.Height);
            using (var g = Graphics.FromImage(bm))
            {
                // A positive deviation at or above the scale maximum floods the tile instead of
                // drawing a disc.
                if (data.RoundedDeviationInReadability > 0 && data.RoundedDeviationInReadability >= scaleMaxValue)
                {
                    g.FillRectangle(!ignoreTolerance && data.IsOutsideTolerance ? redBrush : cyanBrush, 0, 0, bm.Width, bm.Width);
                }
                else
                {
                    // Example: deviation 2 with scale maximum 4 and a 400-pixel tile gives
                    // devValue 0.5, and with a centre radius of 39 the radius is 58.5 + 200 =
                    // 258.5. A zero deviation still leaves 1.5 × the centre radius, so the disc
                    // shows around the centre circle.
                    var devValue = (float)data.RoundedDeviationInReadability / (float)scaleMaxValue;
                    var radius = (1.5f * centerCircleRadius) + ((float)bm.Width * devValue);
                    var rect = new RectangleF();
                    // Each rectangle centres the disc on one point, and the start angle 90 ×
                    // (position − 1) below picks the quarter, with angles running clockwise.
                    // Position 2 sweeps 90° to 180° from the top edge at x = bitmap height.
                    // Position 3 sweeps 180° to 270° from the bottom-right corner, 4 sweeps 270°
                    // to 360° from the bottom-left corner, and 5 sweeps 360° to 450° from the
                    // top-left corner.
                    switch (position)
                    {
                        case 2:
                            rect = new RectangleF(bm.Height - radius, -radius, radius * 2, radius * 2);
                            break;
                        case 3:
                            rect = new RectangleF(bm.Width - radius, bm.Height - radius, radius * 2, radius * 2);
                            break;
                        case 4:
                            rect = new RectangleF(-radius, bm.Height - radius, radius * 2, radius * 2);
                            break;
                        case 5:
                            rect = new RectangleF(-radius, -radius, radius * 2, radius * 2);
                            break;
                        // Any other position gets a 1-pixel rectangle; the only caller passes
                        // positions 2 to 5.
                        default:
                            rect = new RectangleF(0, 0, 1, 1);
                            break;
                    }

                    // Skips the pie when the radius is not positive, for example a zero deviation
                    // with the centre hidden, which gives radius 0.
                    if (rect.Width > 0 && rect.Height > 0)
                    {
                        g.FillPie(!ignoreTolerance && data.IsOutsideTolerance ? redBrush : cyanBrush, rect.X, rect.Y, rect.Width, rect.Height, 90 * (position - 1), 90);
                    }
                }

                // Writes the position number at twice the legend size. Positions 4 and 5 put it
                // near the right edge and the others near the left, so it lands on the outer side
                // of the drawing.
                g.DrawString(position.ToString("F0"), new Font(this.DrawingConfiguration.FontName, GraphicUnitsConverter.PointsToPixels(this.DrawingConfiguration.LegendFontHeight * 2), GraphicsUnit.Pixel), new SolidBrush(this.DrawingConfiguration.Black), position == 4 || position == 5 ? bm.Width - this.DrawingConfiguration.ReadingFontHeight / 2.0f : this.DrawingConfiguration.LegendFontHeight / 2.0f, this.DrawingConfiguration.LegendFontHeight / 8);

                // The deviation is printed without decimals and suffixed with d. The x position
                // shifts left by half the reading font height per character, so longer numbers
                // stay roughly centred.
                var text = data.RoundedDeviationInReadability.ToString("F0");
                g.DrawString(text + "d", new Font(this.DrawingConfiguration.FontName, GraphicUnitsConverter.PointsToPixels(this.DrawingConfiguration.ReadingFontHeight), GraphicsUnit.Pixel), new SolidBrush(Color.Black), bm.Width * 0.33f - this.DrawingConfiguration.ReadingFontHeight / 2.0f * text.Length, bm.Height * 0.33f - this.DrawingConfiguration.ReadingFontHeight / 2.0f);
            }

            return bm;
        }

        /// <summary>
        /// Stores a clone so later changes to the passed object do not reach this drawing. The
        /// argument must be an EccentricityDrawingConfiguration, because any other type makes the
        /// as-cast null and the Clone call throw.
        /// </summary>
        protected void OverwriteConfiguration(DrawingConfiguration configuration)
        {
            this.DrawingConfiguration = (configuration as EccentricityDrawingConfiguration).Clone() as EccentricityDrawingConfiguration;
        }
    }
}
