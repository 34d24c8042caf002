/*
 * Renders repeatability results as radar-chart bitmaps, one chart per test point, with a spoke for
 * each repeated measurement and its deviation as the radius. DrawGraphs always builds a chart
 * without tolerance and, when any sample carries a tolerance, a second chart with a tolerance
 * circle. DrawBitmapGraph creates the chart and stacks full-size chart areas in a fixed order:
 * tolerance circle, axis and label layer, inner circle, then the As Found and As Left markers.
 * Every area gets the same Y scale (max), so the rings of all layers line up. Deviations above
 * that maximum are clipped to it before plotting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.ISFS.Drawings.Contracts.Input;
using PRIRONOR.ISFS.Drawings.Contracts.Output;

namespace PRIRONOR.ISFS.Reporting.Graphs
{
    [Serializable]
    internal class RepeatabilityDrawing : BaseChartDrawing
    {
        private const string AxisLayerSeriesName = "AxisLayer";

        private const string TolernaceChartAreaName = "Tolerance";

        private const string ReadabilityChartAreaName = "Readability";

        private const string AxisLayerChartAreaName = "AxisLayer";

        private const string InnerCircleLayer = "InnerCircleLayer";

        public RepeatabilityDrawing(int height, int width)
            : base(height, width)
        {
        }

        /// <summary>
        /// Returns one RepeatabilityGraph per entry of RepeatabilityGraphDataList, keyed by its
        /// TestId, or an empty list when that list is empty.
        /// </summary>
        public List<GraphBase> DrawGraphs(GraphData data, ITranslate translation = null)
        {
            List<GraphBase> result = new List<GraphBase>();
            foreach (RepeatabilityGraphData ptg in data.RepeatabilityGraphDataList)
            {
                string translatedTestPointText = data.TranslatedTestPointText != null ? data.TranslatedTestPointText.ResolveTranslation(translation) : string.Empty;
                // Without a translated tolerance text, the area name "Tolerance" doubles as the
                // tolerance series name.
                string translatedToleranceText = data.TranslatedToleranceText != null ? data.TranslatedToleranceText.ResolveTranslation(translation) : TolernaceChartAreaName;
                var graphBmp = DrawBitmapGraph(ptg.TestData, translatedTestPointText, translatedToleranceText, true, translation);
                Bitmap graphBmpWithTolerance = null;
                // The tolerance variant is drawn only if at least one sample has a tolerance;
                // otherwise GraphWithTolerance stays null.
                if (ptg.TestData.Count(x => x.ToleranceInReadability.HasValue) > 0)
                {
                    graphBmpWithTolerance = DrawBitmapGraph(ptg.TestData, translatedTestPointText, translatedToleranceText, false, translation);
                }

                result.Add(new RepeatabilityGraph(ptg.TestId) { Graph = graphBmp, GraphWithTolerance = graphBmpWithTolerance });
            }

            return result;
        }

        private Bitmap DrawBitmapGraph(List<RepeatabilityTestData> data, string translatedTestPointText, string translatedToleranceText, bool ignoreTolerance,  ITranslate translation = null)
        {
            // An empty sample list gives a null bitmap, so a RepeatabilityGraph can hold a null
            // Graph.
            if (!data.Any())
            {
                return null;
            }

            var chart = InitializeChart();
            int maxValue = data.First().GetGraphScaleMaxValue();
            // A scale of 4 is widened to 5, because InitializeChartArea has a one-step label
            // layout only for exactly 5. For example, 4 becomes 5 with labels 1d to ≥5d, while 10
            // stays 10 with labels 2d, 4d, 6d, 8d and ≥10d.
            int max = maxValue == 4 ? maxValue + 1 : maxValue;
            RepeatabilityTestData asFoundData = data.FirstOrDefault(x =>
                 x.Option.Equals(AsFoundOption, StringComparison.InvariantCultureIgnoreCase));
            RepeatabilityTestData asLeftData = data.FirstOrDefault(x => x.Option.Equals(AsLeftOption, StringComparison.InvariantCultureIgnoreCase));
            string asFoundSeriesName = asFoundData == null ? "As Found" : asFoundData.TranslatedOption.ResolveTranslation(translation);
            string asLeftseriesName = asLeftData == null ? "As Left" : asLeftData.TranslatedOption.ResolveTranslation(translation);
            List<string> xValues = new List<string>();
            // Counts samples per option in order of first appearance, and the spoke count comes
            // from the first group. For example, 10 As Found and 10 As Left rows give [10, 10] and
            // spokes "1" to "10".
            List<int> yValues = data.GroupBy(item => item.Option).Select(g => g.Count()).ToList();
            for (var i = 1; i <= yValues.First(); i++)
            {
                xValues.Add(i.ToString());
            }

            // The layers are added to chart.ChartAreas in this order, and the returned flag picks
            // the inner circle colour.
            bool drawedTolerance = DrawToleranceLayer(ref chart, data, xValues, translatedToleranceText, ignoreTolerance, max);
            DrawAxisLayer(ref chart, xValues, translatedTestPointText, max);
            DrawInnerCircleLayer(ref chart, xValues, drawedTolerance, max);
            DrawPointsLayer(ref chart, data, xValues, asFoundSeriesName, asLeftseriesName, max);
            return ConvertChartToImage(chart);
        }

        private byte[] DrawGraph(List<RepeatabilityTestData> data, string translatedTestPointText, string translatedToleranceText, bool ignoreTolerance,  ITranslate translation)
        {
            // Empty input gives an empty byte array instead of passing a null bitmap to
            // ToByteArray.
            return !data.Any() ? Array.Empty<byte>() : ToByteArray(DrawBitmapGraph(data, translatedTestPointText, translatedToleranceText, ignoreTolerance, translation));
        }

        private bool DrawToleranceLayer(ref Chart chart, List<RepeatabilityTestData> data, List<string> xValues, string translatedToleranceText, bool ignoreTolerance, int max)
        {
            List<double> circlePoints = new List<double>();
            // The step shrinks as spokes grow, so the circle always covers 1 to 40. With 10
            // spokes, step is 0.25 and the loop adds 157 points (1, 1.25, … 40).
            float step = xValues.Count / 40f;
            // Only the first non-null tolerance is used; tolerances on later samples are ignored.
            var toleranceValue = data.Select(x => x.ToleranceInReadability)
                .FirstOrDefault(x => x.HasValue);

            // The tolerance is capped at the scale maximum, so the circle never passes the outer
            // ring.
            if (toleranceValue != null && toleranceValue > max)
            {
                toleranceValue = max;
            }


            if (!ignoreTolerance && toleranceValue.HasValue)
            {
                for (double i = 1; i <= 40; i += step)
                {
                    circlePoints.Add(i);
                }
            }


            // No area or series is added in this case, so the chart keeps only the other three
            // layers.
            if (ignoreTolerance || !toleranceValue.HasValue)
            {
                return false;
            }

            chart.ChartAreas.Add(InitializeChartArea(max, true, TolernaceChartAreaName));
            chart.Series.Add(InitializeCircleSeries(translatedToleranceText, TolernaceChartAreaName, DrawingConfiguration.TransparentLightGray));
            // Every point gets the same radius, the tolerance, which draws a ring at that value.
            var yValues = circlePoints.Select(x => toleranceValue.Value).ToList();
            var xTolerance = circlePoints.Select(x => x.ToString("F0")).ToList();
            // The series is found by its name, so it must match the name given to
            // InitializeCircleSeries above.
            chart.Series[translatedToleranceText].Points.DataBindXY(xTolerance, yValues);
            return true;
        }

        private void DrawAxisLayer(ref Chart chart, List<string> xValues, string translatedTestPointText, int max)
        {
            translatedTestPointText = translatedTestPointText ?? "";
            // This changes the caller's list in place, so the first spoke label becomes, for
            // example, "1 Test point". DrawPointsLayer later binds this same changed list.
            xValues[0] = 1 + " " + translatedTestPointText.Trim();
            chart.ChartAreas.Add(InitializeChartArea(max, false, AxisLayerChartAreaName));
            chart.Series.Add(InitializeAxisLayerSeries());
            // Every spoke sits at max on a transparent series, so only this area's visible axis,
            // grid and labels show.
            var axisYValues = xValues.Select(x => max).ToList();
            chart.Series[AxisLayerSeriesName].Points.DataBindXY(xValues, axisYValues);
        }

        private void DrawInnerCircleLayer(ref Chart chart, List<string> xValues, bool hasTolerance, int max)
        {
            chart.ChartAreas.Add(InitializeChartArea(max, true, InnerCircleLayer));
            // The inner circle is light gray when a tolerance circle is drawn and white otherwise.
            chart.Series.Add(InitializeCircleSeries(InnerCircleLayer, InnerCircleLayer, hasTolerance ? DrawingConfiguration.LightGray : DrawingConfiguration.White));
            List<double> circlePoints = new List<double>();
            for (double i = 1; i <= xValues.Count(); i++)
            {
                circlePoints.Add(i);
            }

            List<string> circleXValues = circlePoints.Select(x => x.ToString("F0")).ToList();
            // All points sit at -0.05, just below the Y crossing at 0, inside the negative margin
            // set by the axis minimum.
            var circleYValues = circlePoints.Select(x => (-0.05).ToString()).ToList();
            chart.Series[InnerCircleLayer].Points.DataBindXY(circleXValues, circleYValues);
        }

        private void DrawPointsLayer(ref Chart chart, List<RepeatabilityTestData> data, List<string> xValues, string asFoundSeriesName, string asLeftseriesName, int max)
        {
            chart.ChartAreas.Add(InitializeChartArea(max, true, ReadabilityChartAreaName));
            // Each series is added only when its option occurs, matched by the same
            // case-insensitive rule ConvertValues uses. The later binding is therefore skipped
            // exactly when its series is missing.
            if (data.Count(x => x.Option.Equals(AsFoundOption, StringComparison.InvariantCultureIgnoreCase)) > 0)
            {
                chart.Series.Add(InitializeSeries(true, asFoundSeriesName));
            }

            if (data.Count(x => x.Option.Equals(AsLeftOption, StringComparison.InvariantCultureIgnoreCase)) > 0)
            {
                chart.Series.Add(InitializeSeries(false, asLeftseriesName));
            }

            IEnumerable<double> convertedValuesAsFound = ConvertValues(data, max, AsFoundOption);
            IEnumerable<double> convertedValuesAsLeft = ConvertValues(data, max, AsLeftOption);
            if (convertedValuesAsLeft.Any())
            {
                chart.Series[asLeftseriesName].Points.DataBindXY(xValues, convertedValuesAsLeft.ToList());
            }

            if (convertedValuesAsFound.Any())
            {
                chart.Series[asFoundSeriesName].Points.DataBindXY(xValues, convertedValuesAsFound.ToList());
            }
        }

        /// <summary>
        /// As Found shows white-filled green diamonds, and As Left shows blue crosses at half that
        /// size. With Height 600, MarkerSize is 600 × 0.02 × 1.5 = 18 for As Found and 9 for As
        /// Left.
        /// </summary>
        private Series InitializeSeries(bool asFound, string translatedOption)
        {
            return new Series
            {
                BorderColor = Color.Empty,
                ChartType = SeriesChartType.Radar,
                Color = asFound ? DrawingConfiguration.White : DrawingConfiguration.MtBlue,
                MarkerBorderColor = asFound ? DrawingConfiguration.MtGreen : DrawingConfiguration.MtBlue,
                MarkerBorderWidth = 5,
                MarkerStyle = asFound ? MarkerStyle.Diamond : MarkerStyle.Cross,
                MarkerSize = (int)(DrawingConfiguration.Height * (asFound ? 0.02f : 0.01f) * 1.5),
                Name = translatedOption,
                ShadowOffset = 1,
                ChartArea = ReadabilityChartAreaName,
                ["CircularLabelsStyle"] = "Horizontal",
                ["RadarDrawingStyle"] = "Marker",
                ["AreaDrawingStyle"] = "Circle",
            };
        }

        /// <summary>
        /// When forToleranceChart is true, the borders, labels, axis line and grid are transparent.
        /// The inner circle, tolerance and points areas all pass true, so only the axis layer shows
        /// them.
        /// </summary>
        private ChartArea InitializeChartArea(int maxYValue, bool forToleranceChart, string chartAreaName)
        {
            ChartArea area = new ChartArea
            {
                Area3DStyle = InitializeArea3DStyle(),
                IsSameFontSizeForAllAxes = true,
                BackColor = Color.Transparent,
                BackSecondaryColor = DrawingConfiguration.White,
                BorderColor = forToleranceChart ? Color.Transparent : DrawingConfiguration.Gray,
                Name = chartAreaName,
                Position = new ElementPosition(0, 0, 100, 100) { Auto = false },
                ShadowColor = Color.Transparent,
                AxisX =
                {
                    IsLabelAutoFit = false,
                    LabelStyle =
                    {
                        Font = new Font(DrawingConfiguration.FontName, GraphicUnitsConverter.PointsToPixels(DrawingConfiguration.LegendFontHeight), FontStyle.Bold, GraphicsUnit.Pixel),
                        ForeColor = forToleranceChart ? Color.Transparent : DrawingConfiguration.Gray
                    }
                }
            };
            area.AxisY.LabelStyle.Font = new Font(DrawingConfiguration.FontName, GraphicUnitsConverter.PointsToPixels(DrawingConfiguration.LegendFontHeight), FontStyle.Bold, GraphicsUnit.Pixel);
            area.AxisY.LineColor = forToleranceChart ? Color.Transparent : DrawingConfiguration.Gray;

            area.AxisY.LineWidth = forToleranceChart ? 0 : 2;
            area.AxisY.IsInterlaced = true;
            area.AxisY.MajorGrid.LineColor = forToleranceChart ? Color.Transparent : DrawingConfiguration.Gray;
            area.AxisY.MajorGrid.LineWidth = 2;
            area.AxisY.MajorTickMark.Size = 0;
            area.AxisY.Crossing = 0;
            area.AxisY.LabelStyle.Format = "{0}d";
            area.AxisY.LabelStyle.ForeColor = forToleranceChart ? Color.Transparent : DrawingConfiguration.Black;
            area.AxisY.Maximum = maxYValue;
            // The negative minimum keeps radius 0 off the centre. IntervalOffset matches it, so
            // grid rings fall on 0, 1, 2… for scale 5 or 0, 2, 4… otherwise.
            area.AxisY.Minimum = maxYValue == 5 ? -1 : -2;
            area.AxisY.IntervalOffset = maxYValue == 5 ? 1 : 2;
            area.AxisY.LabelStyle.Interval = maxYValue == 10 ? 2 : 1;
            var i = maxYValue == 5 ? 1 : 2;
            while (i <= maxYValue)
            {
                // Custom labels replace the default ones, each spanning a tiny range ending at the
                // ring value, and the outermost ring gets a "≥" prefix. With max 6 the loop gives
                // 2d, 4d and ≥6d.
                area.AxisY.CustomLabels.Add(i - 1E-4 * i, i + (maxYValue == 5 ? 0 : 1E-3), $"{(i == maxYValue ? "≥" : "")}{i}d");
                i += maxYValue == 5 ? 1 : 2;
            }

            return area;
        }

        private Series InitializeCircleSeries(string seriesName, string chartAreaName, Color color)
        {
            return new Series
            {
                BorderColor = Color.Empty,
                ChartType = SeriesChartType.Radar,
                Color = color,
                MarkerStyle = MarkerStyle.None,
                MarkerSize = 0,
                Name = seriesName,
                ShadowOffset = 0,
                ChartArea = chartAreaName,
                ["CircularLabelsStyle"] = "Horizontal",
                ["RadarDrawingStyle"] = "Area",
                ["AreaDrawingStyle"] = "Circle",
            };
        }

        private Series InitializeAxisLayerSeries()
        {
            return new Series
            {
                BorderColor = Color.Empty,
                ChartType = SeriesChartType.Radar,
                Color = Color.Transparent,
                MarkerBorderColor = Color.Transparent,
                MarkerStyle = MarkerStyle.None,
                MarkerSize = 0,
                Name = AxisLayerSeriesName,
                ShadowOffset = 0,
                ChartArea = AxisLayerChartAreaName,
                ["CircularLabelsStyle"] = "Horizontal",
                ["RadarDrawingStyle"] = "Area",
                ["AreaDrawingStyle"] = "Circle",
            };
        }

        private Legend InitLegend()
        {
            return new Legend
            {
                Alignment = StringAlignment.Near,
                IsTextAutoFit = true,
                BackColor = Color.Transparent,
                Font = new Font(DrawingConfiguration.FontName, GraphicUnitsConverter.PointsToPixels(DrawingConfiguration.LegendFontHeight), FontStyle.Bold, GraphicsUnit.Pixel),
                Name = "Default",
                Docking = Docking.Left
            };
        }

        /// <summary>
        /// Lazily yields the deviations for one option, in input order, matched case-insensitively
        /// and capped at maxValue. For example, with max 5 a deviation of 7 becomes 5 and plots on
        /// the ≥5d ring.
        /// </summary>
        private IEnumerable<double> ConvertValues(IEnumerable<RepeatabilityTestData> data, int maxValue, string option)
        {
            foreach (var item in data.Where(x => x.Option.Equals(option, StringComparison.InvariantCultureIgnoreCase)))
            {
                yield return item.DeviationInReadability >= maxValue
                    ? maxValue
                    : item.DeviationInReadability;
            }
        }
    }
}
