/*
 * Renders calibration error-of-indication data as a chart image in which test load is plotted
 * against deviation, drawn as an as-found line and an as-left line with error bars, optionally
 * over translucent tolerance bands. The public DrawGraph overloads return an empty graph when
 * uncertainty data is missing. Otherwise they reach the private DrawGraph, which takes a chart
 * from the base class and calls DrawGraphChart once, or once per TestId group in multi-source
 * mode. DrawGraphChart computes axis extents and label points and passes them to DrawChart.
 * DrawChart creates the single "axisChart" area on its first call and adds the series, and the
 * finished chart is converted to an image. Every series name must be unique within the chart, so
 * names carry the area name and, where present, the group key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.ISFS.Drawings.Contracts.Input;
using PRIRONOR.ISFS.Drawings.Contracts.Output;
using GraphicUnitsConverter = PRIRONOR.ISFS.Drawings.Contracts.Input.GraphicUnitsConverter;

namespace PRIRONOR.ISFS.Reporting.Graphs
{
    /// <summary>
    /// Line widths, marker sizes and tick lengths below are scaled from DrawingConfiguration.Height
    /// and Width, which come from the base class.
    /// </summary>
    [Serializable]
    public class ErrorOfIndicationDrawing : BaseChartDrawing
    {
        public ErrorOfIndicationDrawing(int height, int width) : base(height, width)
        {
        }

        /// <summary>
        /// Adds an invisible point series at (0, max) and, unless positiveOnly, at (0, -max), so Y
        /// autoscaling always reaches that extent. For example, max 0.55 makes the axis span at
        /// least -0.55 to 0.55.
        /// </summary>
        private static void GenerateMaxMinSerie(double max, Chart chart, string chartAreaName, bool positiveOnly)
        {
            // The name depends only on the area name, so when several groups share one area, only
            // the first call adds the series and later calls return at the check below.
            var seriesName = chartAreaName + "MaxMinSerie";


            // Seeks for serie, if already exist then exit method
            if (chart.Series.Any(x => x.Name == seriesName))
            {
                return;
            }

            var dataPoint = new DataPoint();
            dataPoint.SetValueXY(0, max);

            var maxMinSeries = new Series
            {
                ChartArea = chartAreaName,
                BorderColor = Color.Empty,
                BorderWidth = 0,
                ChartType = SeriesChartType.Point,
                BorderDashStyle = ChartDashStyle.NotSet,
                Color = Color.Transparent,
                MarkerBorderWidth = 0,
                MarkerBorderColor = Color.Transparent,
                MarkerColor = Color.Transparent,
                MarkerStyle = MarkerStyle.None,
                MarkerSize = 0,
                ShadowOffset = 1,
                Name = seriesName,
                XAxisType = AxisType.Primary,
                YAxisType = AxisType.Primary
            };

            chart.Series.Add(maxMinSeries);


            chart.Series[seriesName].Points.Add(dataPoint);


            // With positiveOnly only the upper point exists, so no negative extent is forced onto
            // the axis.
            if (positiveOnly)
            {
                return;
            }

            var dataPointNeg = new DataPoint();
            dataPointNeg.SetValueXY(0, max * -1);
            chart.Series[seriesName].Points.Add(dataPointNeg);
        }

        /// <summary>
        /// Wraps the two flags into an ErrorOfIndicationGraphParams. The null check is on
        /// UncertaintyData, but ErrorOfIndicationData is what gets drawn.
        /// </summary>
        public ErrorOfIndicationGraph DrawGraph(GraphData data, bool drawTolerance, bool showUncertainty,
            ITranslate translation = null)
        {
            if (data?.UncertaintyData == null)
            {
                return new ErrorOfIndicationGraph();
            }

            return DrawGraph(data.ErrorOfIndicationData, new ErrorOfIndicationGraphParams(){DrawTolerance = drawTolerance, ShowUncertainty = showUncertainty }, translation);
        }

        public ErrorOfIndicationGraph DrawGraph(GraphData data, ErrorOfIndicationGraphParams graphParams,
            ITranslate translation = null)
        {
            if (data?.UncertaintyData == null)
            {
                return new ErrorOfIndicationGraph();
            }

            return DrawGraph(data.ErrorOfIndicationData, graphParams, translation);
        }

        /// <summary>
        /// Adds one drawing's series to the area named chartName. dataPartName, the group key in
        /// multi-source mode, goes into the as-found and as-left series names so that groups
        /// sharing the area get distinct names. The area is created only when absent, so the axis
        /// range and labels from the first call are kept for every later call.
        /// </summary>
        private void DrawChart(ref Chart chart, string chartName, ErrorOfIndicationData errorOfIndication,
            string deviceUom, string uncertaintyUom, double maxX, double maxY, double[] testPoints, bool scaleBreak,
            IList<ErrorOfIndicationTestData> asFoundOptionsEoi, IList<ErrorOfIndicationTestData> asLeftOptionsEoi,
            IEnumerable<RangeToleranceTestData> rangeTolerances, ErrorOfIndicationGraphParams graphParams,
            ITranslate translation = null, string dataPartName = "")
        {

            var strAsFound = chartName + dataPartName + AsFoundOption;
            var strAsLeft = chartName + dataPartName + AsLeftOption;


            if (chart.ChartAreas.All(x => x.Name != chartName))
            {

                // Each axis title is the resolved translation followed by the unit in brackets,
                // e.g. "Load" with "kg" gives "Load [kg]".
                chart.ChartAreas.Add(InitializeChartArea(chartName, errorOfIndication.CalibrationPointsAxisTranslation.ResolveTranslation(translation) + " [" + deviceUom + "]",
                    errorOfIndication.ErrorOfIndicationAxisTranslation.ResolveTranslation(translation) + " [" + uncertaintyUom + "]", maxX, testPoints, scaleBreak, graphParams.UseAxisXOffset));
            }


            // Bands are numbered from 1 on each call. Each band is an Area series from
            // (RangeStart, Tolerance) to (RangeEnd, Tolerance), filled down to the axis in green
            // at alpha 30, so overlapping bands darken.
            int curRange = 0;
            foreach (RangeToleranceTestData range in rangeTolerances)
            {
                curRange++;
                var toleranceLevelName = chartName + "Tolerance" + curRange.ToString();

                   chart.Series.Add(InitializeSeries(ChartDashStyle.Solid, this.DrawingConfiguration.Black, Color.FromArgb(30, 0, 255, 0),
                      SeriesChartType.Area, 4, toleranceLevelName,
                      chartName));

                chart.Series[toleranceLevelName].Points.DataBindXY(new List<double>() {
                        range.RangeStart, range.RangeEnd
                    }, new List<double>()
                    {
                        range.Tolerance, range.Tolerance
                    });

            }

            // Line width is Height × 0.0075 truncated to int, e.g. Height 800 gives 6. As-found is
            // dashed green and as-left is solid blue.
            chart.Series.Add(InitializeSeries(ChartDashStyle.Dash, Color.Transparent, this.DrawingConfiguration.MtGreen,
                SeriesChartType.Line, (int)(this.DrawingConfiguration.Height * 0.0075f), strAsFound,
                chartName));
            chart.Series.Add(InitializeSeries(ChartDashStyle.Solid, Color.Transparent, this.DrawingConfiguration.MtBlue,
                SeriesChartType.Line, (int)(this.DrawingConfiguration.Height * 0.0075f), strAsLeft,
                chartName));
            // One Y source in the array gives one Y value per point, and points are joined in list
            // order, so the loads should arrive sorted for a clean line.
            chart.Series[strAsFound].Points.DataBindXY(
                asFoundOptionsEoi.Select(x => x.TestLoad).ToList(),
                new List<IEnumerable<double>>() { asFoundOptionsEoi.Select(x => x.Deviation).ToList() }.ToArray());

            // Markers and error bars go into a separate ErrorBar series drawn on top of the line.
            InitializeErrorPoints(chart, strAsFound, asFoundOptionsEoi, true, chartName, graphParams.ShowUncertainty);

            chart.Series[strAsLeft].Points.DataBindXY(
                asLeftOptionsEoi.Select(x => x.TestLoad).ToList(),
                new List<IEnumerable<double>>() { asLeftOptionsEoi.Select(x => x.Deviation).ToList() }.ToArray());

            InitializeErrorPoints(chart, strAsLeft, asLeftOptionsEoi, false, chartName, graphParams.ShowUncertainty);
            // maxY already carries the 10% margin added in DrawGraphChart.
            GenerateMaxMinSerie(maxY, chart, chartName, graphParams.PositiveMaxOnly);

        }

        /// <summary>
        /// An empty graph is returned for null or empty data, which also ensures the First() calls
        /// in DrawGraphChart find a point. scaleBreak is passed by value and nothing here changes
        /// it, so the result reports false and the Y axis scale break stays off.
        /// </summary>
        private ErrorOfIndicationGraph DrawGraph(ErrorOfIndicationData errorOfIndication, ErrorOfIndicationGraphParams graphParams, ITranslate translation = null)
        {
            if (errorOfIndication == null || errorOfIndication.ErrorOfIndicationDataPoints.Count == 0)
            {
                return new ErrorOfIndicationGraph();
            }
            var chart = InitializeChart();

            var scaleBreak = false;

            if (graphParams.IsMultiSource)
            {
                var eois = errorOfIndication.ErrorOfIndicationDataPoints;

                // GroupBy keeps groups in order of first appearance, and each group holds at least
                // one point.
                var groupedEoisPerVersiones = eois.GroupBy(x => x.TestId).ToList();

                var firstVersion = groupedEoisPerVersiones.First();

                foreach (var eoisPerVersion in groupedEoisPerVersiones)
                {
                    // Only the first group draws tolerance bands, and only when DrawTolerance is set.
                    // Tolerance series names carry no group key, so a second group adding bands
                    // would repeat a series name, which the chart collection rejects. The group
                    // key goes into every other series name so runs stay apart.
                    DrawGraphChart(eoisPerVersion.ToList(), graphParams.DrawTolerance && eoisPerVersion == firstVersion, eoisPerVersion.Key.ToString(), ref chart, scaleBreak, errorOfIndication, graphParams, translation);
                }

            }
            else
            {
                DrawGraphChart(errorOfIndication.ErrorOfIndicationDataPoints, graphParams.DrawTolerance, "", ref chart, scaleBreak, errorOfIndication, graphParams, translation);

            }

            return new ErrorOfIndicationGraph
            {
                EoiGraph = ConvertChartToImage(chart),
                ScaleBreakEnabled = scaleBreak,
            };


        }

        /// <summary>
        /// Builds the single area with a fixed X range from the largest load. For example, maxX 100
        /// gives 0 to 110, or -10 to 110 with useAxisXOffset. Tick labels come only from testPoints
        /// as custom labels.
        /// </summary>
        private ChartArea InitializeChartArea(string chartName, string axisXTitle, string axisYTitle,
            double maxX,
            double[] testPoints, bool enableScaleBreak, bool useAxisXOffset)
        {
            // Axis labels use 90% of the legend font height and titles use the full height, both
            // converted from points to pixels.
            var bolderFont = new Font(this.DrawingConfiguration.FontName,
                GraphicUnitsConverter.PointsToPixels(this.DrawingConfiguration.LegendFontHeight*0.9f), FontStyle.Regular,
                GraphicsUnit.Pixel);
            var titleFont = new Font(this.DrawingConfiguration.FontName, GraphicUnitsConverter.PointsToPixels(this.DrawingConfiguration.LegendFontHeight), FontStyle.Regular,
                GraphicsUnit.Pixel);

            var chartAreaInstance = new ChartArea()
            {
                Area3DStyle = InitializeArea3DStyle(),
                IsSameFontSizeForAllAxes = true,
                BackColor = Color.Transparent,
                BackSecondaryColor = Color.White,
                BorderColor = this.DrawingConfiguration.Gray,
                BorderDashStyle = ChartDashStyle.Solid,
                BorderWidth = 2,
                Name = chartName,
                Position = new ElementPosition(0, 2, 100, 98) { Auto = false },
                ShadowColor = Color.Transparent,
                AxisX =
                {
                    IntervalAutoMode = IntervalAutoMode.FixedCount,
                    LineDashStyle = ChartDashStyle.Dash,
                    Maximum = maxX*1.1,
                    IsMarginVisible = false,
                    Minimum = maxX*(useAxisXOffset?-0.1:0),
                    IntervalOffset = maxX*0.1,
                    IsMarksNextToAxis = false,
                    MajorGrid = new Grid
                    {
                        Enabled = true, LineColor = this.DrawingConfiguration.Gray, LineDashStyle = ChartDashStyle.NotSet, LineWidth = 3
                    },
                    MinorGrid = new Grid() { Enabled = false },
                    MajorTickMark = new TickMark() { Enabled = true, LineColor = this.DrawingConfiguration.Gray},
                    IsLabelAutoFit = false,
                    LabelStyle = { Font = bolderFont, ForeColor = this.DrawingConfiguration.Gray },
                    LineColor = this.DrawingConfiguration.Gray,
                    LineWidth = 3,
                    Title = axisXTitle,
                    TitleFont = titleFont, 
                    TitleForeColor = this.DrawingConfiguration.Black 
                },
                AxisY = InitializeYAxis(axisYTitle, bolderFont, titleFont, enableScaleBreak)
            };

            // Code related to populate AxisTestPoints
            var axisOffset = maxX*bolderFont.Height/this.DrawingConfiguration.Width;
            
            // axisOffset turns the label font height into axis units by scaling maxX by height
            // over Width. For example, maxX 100, font height 20 and Width 1000 give 2, so the
            // label "50" spans 48 to 52. Indexing CustomLabels[i] works because the area is new
            // and labels are added in loop order. GridTickTypes.All draws a grid line and a tick
            // at each label.
            for (var i = 0; i < testPoints.Length; i++)
            {
                var testPoint = testPoints[i];
                chartAreaInstance.AxisX.CustomLabels.Add(testPoint - axisOffset, testPoint + axisOffset,
                    testPoint.ToString());

                chartAreaInstance.AxisX.CustomLabels[i].GridTicks = GridTickTypes.All;
            }

            return chartAreaInstance;
        }

        /// <summary>
        /// Draws each point as an error bar whose Y values are center, lower and upper. Without
        /// uncertainty the lower and upper values equal the deviation, so only the center marker
        /// shows.
        /// </summary>
        private void InitializeErrorPoints(Chart chart, string strAsFound,
            IEnumerable<ErrorOfIndicationTestData> points, bool isAsFound, string charAreaName, bool showUncertainty)
        {
            // strAsFound already begins with the area name, so the name holds it twice. The name
            // is still unique per option and group.
            string pointsSeriesName = charAreaName + strAsFound + "_ErrorPoints";

            var aSeries = chart.Series.Add(pointsSeriesName);
            
            aSeries.ChartArea = charAreaName;


            aSeries.ChartType = SeriesChartType.ErrorBar;

            aSeries.BorderColor = Color.Empty;
            aSeries.BorderWidth = 3;
            aSeries.MarkerStyle = MarkerStyle.None;
            // With Height 800 the as-found marker is (int)(24.8 × 1.1) = 27 and the as-left marker
            // is (int)(16.8 × 1.1) = 18, so the smaller as-left diamond stays visible inside the
            // as-found circle.
            aSeries.MarkerSize = (int) (this.DrawingConfiguration.Height*(isAsFound?0.031f:0.021f) * 1.1);
            aSeries.MarkerBorderWidth = 3;
            // As-found points are hollow white circles with a green border, and as-left points are
            // filled blue diamonds.
            aSeries.MarkerColor = isAsFound? Color.White : this.DrawingConfiguration.MtBlue;
            aSeries.Color = isAsFound ? this.DrawingConfiguration.MtGreen : this.DrawingConfiguration.MtBlue;
            aSeries.MarkerBorderColor = isAsFound ? this.DrawingConfiguration.MtGreen : this.DrawingConfiguration.MtBlue;

            chart.Series[pointsSeriesName]["ErrorBarCenterMarkerStyle"] = isAsFound ? "Circle" : "Diamond";
            // PixelPointWidth sets the bar whisker width in pixels: 25 or 20 with uncertainty, and
            // 1 when the bars collapse.
            chart.Series[pointsSeriesName]["PixelPointWidth"] = showUncertainty ? (isAsFound ? "25" : "20") : "1";
            

            // For example, deviation 0.2 with extended uncertainty 0.05 gives a bar from 0.15 to
            // 0.25 centered on 0.2.
            points.ToList().ForEach(x =>
            {
                aSeries.Points.AddXY(x.TestLoad, x.Deviation,
                    showUncertainty ? x.Deviation - x.ExtendedUncertainty : x.Deviation, 
                    showUncertainty ? x.Deviation + x.ExtendedUncertainty : x.Deviation);
            });
        }

        /// <summary>
        /// translatedOption becomes the series name and must not already exist in the chart.
        /// Markers are shrunk to size 1 so only the line or area shows.
        /// </summary>
        private Series InitializeSeries(ChartDashStyle borderStyle, Color borderColor, Color seriesColor,
            SeriesChartType chartType, int borderWidth, string translatedOption, string chartName
            )
        {
            return new Series
            {
                BorderColor = borderColor,
                BorderWidth = borderWidth,
                ChartType = chartType,
                BorderDashStyle = borderStyle,
                Color = seriesColor,
                MarkerBorderWidth = 1,
                MarkerStyle = MarkerStyle.None,
                MarkerSize = 1,
                MarkerStep = 1,
                Name = translatedOption,
                ChartArea = chartName,
                XAxisType = AxisType.Primary,
                YAxisType = AxisType.Primary

            };

        }
        /// <summary>
        /// Shares the label and title fonts with the X axis. Tick lengths scale with Width, e.g.
        /// 1000 gives 0.5 for major and 0.25 for minor ticks. The minor grid is off, but minor
        /// ticks are drawn.
        /// </summary>
        private Axis InitializeYAxis(string title, Font labelStyleFont, Font titleStyleFont, bool enableScaleBreak)
        {
            var color = this.DrawingConfiguration.Gray;

            var minorGridLines = new Grid
            {
                Enabled = false,
                LineColor = this.DrawingConfiguration.Gray,
                LineDashStyle = ChartDashStyle.Dash,
                LineWidth = 3
            };

            return new Axis
            {
                LabelStyle = { ForeColor = this.DrawingConfiguration.Gray, Font = labelStyleFont },
                IsLabelAutoFit = false,
                IsInterlaced = false,
                LineColor = color,
                MajorGrid = new Grid
                {
                    Enabled = true, LineColor = this.DrawingConfiguration.Gray, LineDashStyle = ChartDashStyle.Dash, LineWidth = 3
                },
                
                MajorTickMark = new TickMark
                {
                    Enabled = true,
                    LineColor = this.DrawingConfiguration.Gray,
                    Size = this.DrawingConfiguration.Width * 0.0005f,
                    LineWidth = 3
                },
                MinorGrid = minorGridLines,
                MinorTickMark = new TickMark
                {
                    Enabled = true,
                    LineColor = this.DrawingConfiguration.LightGray,
                    Size = this.DrawingConfiguration.Width * 0.00025f,
                    LineWidth = 3
                },
                Title = title,
                TitleAlignment = StringAlignment.Center,               
                TitleFont = titleStyleFont,
                TitleForeColor = this.DrawingConfiguration.Black,


                // The Y-Axis value to which the opposite axis will cross.
                Crossing = 0,
                // ScaleBreakStyle defines how numeric axis scale should be broken if not all values fit into visible axis scale.
                ScaleBreakStyle = new AxisScaleBreakStyle()
                {
                    Enabled = enableScaleBreak,
                    BreakLineStyle = BreakLineStyle.Straight,
                    Spacing = 2,
                    CollapsibleSpaceThreshold = 10,
                    LineColor = this.DrawingConfiguration.LightGray,
                    LineDashStyle = ChartDashStyle.Dot,
                    LineWidth = 3,
                    StartFromZero = StartFromZero.Auto
                },
                IsMarginVisible = true
            };
        }

        /// <summary>
        /// Units come from this group's first point. The extents come from every point in
        /// errorOfIndication, not only this group, so all groups see the same maxX and maxY. With
        /// showTolerance, Max throws when RangeToleranceDataPoints is empty.
        /// </summary>
        private void DrawGraphChart(List<ErrorOfIndicationTestData> dataPoints, bool showTolerance, string chartName, ref Chart chart, bool scaleBreak, ErrorOfIndicationData errorOfIndication, ErrorOfIndicationGraphParams graphParams, ITranslate translation)
        {
            var loadUom = dataPoints.First().TestLoadUom;
            var deviationUom = dataPoints.First().DeviationUnitOfMeasue;

            // Each point contributes its deviation plus its uncertainty in absolute terms. For
            // example, deviation -0.4 with uncertainty 0.1 gives 0.5; against a largest tolerance
            // of 0.3 it stays 0.5, then becomes 0.55 after the margin.
            var maxY = Math.Max(errorOfIndication.ErrorOfIndicationDataPoints.Max(x => Math.Abs(x.Deviation) + Math.Abs(x.ExtendedUncertainty)),
                    showTolerance
                        ? errorOfIndication.RangeToleranceDataPoints.Max(x => x.Tolerance)
                        : 0);

            maxY = maxY * 1.1;

            // With bands shown, maxX reaches the last RangeEnd so the final band fits. For
            // example, loads up to 80 with RangeEnd 100 give 100.
            var maxX = Math.Max(errorOfIndication.ErrorOfIndicationDataPoints.Max(x => x.TestLoad),
                showTolerance
                    ? errorOfIndication.RangeToleranceDataPoints.Max(x => x.RangeEnd)
                    : 0);
            var testPoints =
                dataPoints.Where(x => x.IsLabelPoint)
                    .Select(x => x.TestLoad).ToList();

            // With tolerance shown, maxX is labelled too. If there are no label points, every test
            // load is labelled. Without tolerance and without label points, the list stays empty
            // and the X axis gets no custom labels.
            if (showTolerance)
            {
                if (testPoints.Any())
                {
                    testPoints.Add(maxX);
                }
                else
                {
                    testPoints = dataPoints.Select(x => x.TestLoad)
                        .Concat(new[]
                        {
                        maxX
                        }).ToList();
                }
            }

            // Removes repeats, such as maxX when it equals a label load or when several points
            // share a load.
            var distinctTestPoints = testPoints.Distinct().ToArray();


            // Label points only supply axis labels and are kept out of the plotted series.
            var asfoundPoints = dataPoints.Where(x => x.Option == AsFoundOption && !x.IsLabelPoint);
            IList<ErrorOfIndicationTestData> eoisAsFound = asfoundPoints as IList<ErrorOfIndicationTestData> ?? asfoundPoints.ToList();
            var asleftPoints = dataPoints.Where(x => x.Option == AsLeftOption && !x.IsLabelPoint);
            IList<ErrorOfIndicationTestData> eoisAsLeft = asleftPoints as IList<ErrorOfIndicationTestData> ?? asleftPoints.ToList();


            // The area name is always "axisChart", and the group key travels as dataPartName, so
            // all groups draw into the one area.
            DrawChart(ref chart,
                "axisChart", errorOfIndication, loadUom,
                deviationUom, maxX, maxY, distinctTestPoints, scaleBreak, eoisAsFound, eoisAsLeft,
                showTolerance
                    ? errorOfIndication.RangeToleranceDataPoints
                    : Enumerable.Empty<RangeToleranceTestData>(), graphParams, translation: translation, dataPartName: chartName);
        }



    }
}
