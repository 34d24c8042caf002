/*
 * Draws two chart bitmaps from one set of measurement uncertainty rows: absolute and relative
 * uncertainty plotted against net indication, for as-found and as-left results. The public
 * DrawGraph calls DrawBitmapGraph once per uncertainty type. DrawBitmapGraph stores the type in
 * GraphUncertaintyType, derives the axis bounds, builds the chart area, Y axis and series, binds
 * the points and renders the chart to an image. InitializeChartArea and InitializeYAxis read
 * GraphUncertaintyType instead of taking it as an argument, so it must be set before they run.
 * Series are named after the option strings so that points can later be bound by looking up the
 * series by name.
 */
using PRIRONOR.ISFS.Drawings.Contracts.Input;
using PRIRONOR.ISFS.Drawings.Contracts.Output;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using System.Windows.Forms.DataVisualization.Charting;

namespace PRIRONOR.ISFS.Reporting.Graphs
{
    public class MeasurementUncertaintyDrawing : BaseChartDrawing
    {
        #region Constants
            /// <summary>
            /// Name shared by the chart area and every series, which is how each series is placed
            /// in that area.
            /// </summary>
            private const string ChartAreaName = "Uncertainty";
        #endregion
        #region Public properties for drawing
            /// <summary>
            /// Type of the chart currently being drawn; it is overwritten on each DrawBitmapGraph
            /// call, so after the public DrawGraph it holds Relative.
            /// </summary>
            public UncertaintyType GraphUncertaintyType { get; private set; }
        #endregion
        #region Constructors
            public MeasurementUncertaintyDrawing(int height, int width)
                : base(height, width)
            {
            }
        #endregion
        #region Public functions
            /// <summary>
            /// With no data or no uncertainty data, an empty graph object is returned instead of
            /// null, so callers always get a result.
            /// </summary>
            public MeasurementUncertaintyGraph DrawGraph(GraphData data, Certificates.Common.Utils.ITranslate translation = null)
            {
                if (data == null || data.UncertaintyData == null)
                {
                    return new MeasurementUncertaintyGraph();
                }

                // The absolute bitmap is drawn before the relative one; either property may be
                // null when that type has no values to plot.
                return new MeasurementUncertaintyGraph(data.UncertaintyData.TestId)
                {
                    UncertaintyGraphAbsolute = DrawBitmapGraph(data.UncertaintyData, UncertaintyType.Absolute, translation),
                    UncertaintyGraphRelative = DrawBitmapGraph(data.UncertaintyData, UncertaintyType.Relative, translation)
                };
            }
        #endregion
        #region Internal functions
            /// <summary>
            /// Renders one uncertainty type and converts the bitmap to bytes through the base
            /// class's ToByteArray.
            /// </summary>
            private byte[] DrawGraph(MeasurementUncertainties uncertainties, UncertaintyType _uncertaintyType)
            {
                return ToByteArray(DrawBitmapGraph(uncertainties, _uncertaintyType));
            }

            /// <summary>
            /// Returns null when there are no rows, or no row has a value for the requested type;
            /// otherwise it returns the rendered chart image.
            /// </summary>
            private Bitmap DrawBitmapGraph(MeasurementUncertainties uncertainties, UncertaintyType _uncertaintyType, Certificates.Common.Utils.ITranslate translation = null)
            {
                if (uncertainties == null || 
                    uncertainties.MeasurementUncertainities == null || 
                    !uncertainties.MeasurementUncertainities.Any())
                {
                    return null;
                }

                // This must happen before InitializeChartArea and InitializeYAxis, which branch on
                // this property.
                this.GraphUncertaintyType = _uncertaintyType;
                double maxAxisY = 0.0;
                double intervalAxisY = 0.0;
                double maxAxisX = 0.0;
                double minAxisX = 0.0;                
                // Units come from the first row only, so every row is assumed to share the same
                // indication and uncertainty units.
                string unitOfIndication = uncertainties.MeasurementUncertainities.First().NetIndicationUom;
                string unitOfUncertainty = uncertainties.MeasurementUncertainities.First().AbsoluteUncertaintyUom;
                
                // The Y maximum always comes from absolute values, even for the relative chart,
                // whose Y axis ignores it and uses a fixed 100. Max over an empty nullable
                // sequence gives null, which TruncateToSignificantDigits turns into 0.
                System.Nullable<double> maxAxisY_ = uncertainties.MeasurementUncertainities.Where(x => x.AbsoluteUncertainty.HasValue).Max(x => x.AbsoluteUncertainty);
                maxAxisY = (double)TruncateToSignificantDigits(maxAxisY_);
                // Four equal Y intervals, e.g. a rounded maximum of 0.04 gives gridlines every
                // 0.01.
                intervalAxisY = maxAxisY / 4;

                // This check runs after the Y scale is computed but before any chart object is
                // created, so a type with no values allocates no chart.
                if (!(uncertainties.MeasurementUncertainities.Where(x => this.GraphUncertaintyType == UncertaintyType.Relative ? x.RelativeUncertanity.HasValue : x.AbsoluteUncertainty.HasValue)).Any())
                {
                    return null;
                }

                // The X maximum is the largest indication among rows that have a value for the
                // current type.
                maxAxisX = uncertainties.MeasurementUncertainities.Where(x => this.GraphUncertaintyType == UncertaintyType.Relative ? x.RelativeUncertanity.HasValue : x.AbsoluteUncertainty.HasValue).Max(x => x.NetIndicationValue);

                // The X minimum always comes from rows with a relative value, whatever the type,
                // and falls back to 0 when there are none.
                MeasurementUncertainity[] tempMin = uncertainties.MeasurementUncertainities.Where(x => x.RelativeUncertanity.HasValue).OrderBy(x => x.NetIndicationValue).ToArray();
                minAxisX = tempMin.Any() ? (double)tempMin.Min(x => x.NetIndicationValue) : 0.0;
                // Rows are split by the Option string into as-found and as-left, and by which
                // uncertainty value is present, each sorted by indication so the line is drawn
                // left to right.
                IEnumerable<MeasurementUncertainity> asFoundAbsoluteUncertainties =
                    uncertainties.MeasurementUncertainities.Where(x => x.Option == this.AsFoundOption && x.AbsoluteUncertainty.HasValue).OrderBy(x => x.NetIndicationValue).ToList();

                IEnumerable<MeasurementUncertainity> asFoundRelativeUncertainities =
                   uncertainties.MeasurementUncertainities.Where(x => x.Option == this.AsFoundOption && x.RelativeUncertanity.HasValue).OrderBy(x => x.NetIndicationValue).ToList();

                // The as-left lists, like the as-found lists, are sorted by indication.
                IList<MeasurementUncertainity> asLeftAbsoluteUncertainties =
                    uncertainties.MeasurementUncertainities.Where(x => x.Option == this.AsLeftOption && x.AbsoluteUncertainty.HasValue).OrderBy(x => x.NetIndicationValue).ToList() as IList<MeasurementUncertainity>;

                IList<MeasurementUncertainity> asLeftRelativeUncertainities =
                    uncertainties.MeasurementUncertainities.Where(x => x.Option == this.AsLeftOption && x.RelativeUncertanity.HasValue).OrderBy(x => x.NetIndicationValue).ToList() as IList<MeasurementUncertainity>;

                // The relative title is a format string that receives the indication unit; the
                // absolute title is used as translated.
                string axisXTitle = this.GraphUncertaintyType == UncertaintyType.Absolute
                    ? (uncertainties.AbsoluteUncertaintyXAxisTranlation).ResolveTranslation(translation)
                    : string.Format((uncertainties.WeighingRangeAxisDescription).ResolveTranslation(translation), unitOfIndication);

                Chart chart = InitializeChart();
                chart.ChartAreas.Add(InitializeChartArea(
                    axisXTitle,
                    (uncertainties.RelativeUncertaintyAxisTranslation).ResolveTranslation(translation),
                    string.Format((uncertainties.AbsoluteUncertaintyAxisTranslation).ResolveTranslation(translation), unitOfUncertainty),
                    maxAxisY,
                    intervalAxisY,
                    maxAxisX,
                    minAxisX));

                // The as-found series is always added, even when empty. The as-left series is
                // added only when it has points for the current type, so the later lookups by
                // AsLeftOption are guarded by the same Any() checks.
                chart.Series.Add(InitializeSeries(true, this.AsFoundOption));

                if (this.GraphUncertaintyType == UncertaintyType.Relative && asLeftRelativeUncertainities.Any() ||
                   this.GraphUncertaintyType == UncertaintyType.Absolute && asLeftAbsoluteUncertainties.Any())
                {
                    chart.Series.Add(InitializeSeries(false, this.AsLeftOption));
                }

                if (this.GraphUncertaintyType == UncertaintyType.Relative)
                {
                    // X values are net indications and Y values are the relative uncertainties;
                    // both lists come from the same sorted sequence, so the pairs stay aligned.
                    chart.Series[this.AsFoundOption].Points.DataBindXY(asFoundRelativeUncertainities.Select(x => x.NetIndicationValue).ToList(),
                        asFoundRelativeUncertainities.Select(y => (double)y.RelativeUncertanity.Value).ToList());

                    if (asLeftRelativeUncertainities.Any())
                    {
                        chart.Series[this.AsLeftOption].Points.DataBindXY(asLeftRelativeUncertainities.Select(x => x.NetIndicationValue).ToList(),
                            asLeftRelativeUncertainities.Select(y => (double)y.RelativeUncertanity.Value).ToList());
                    }
                }


                if (this.GraphUncertaintyType == UncertaintyType.Absolute)
                {
                    // Same binding as the relative branch, using the absolute uncertainty values.
                    chart.Series[this.AsFoundOption].Points.DataBindXY(asFoundAbsoluteUncertainties.Select(x => x.NetIndicationValue).ToList(),
                        asFoundAbsoluteUncertainties.Select(y => (double)y.AbsoluteUncertainty.Value).ToList());

                    if (asLeftAbsoluteUncertainties.Any())
                    {
                        chart.Series[this.AsLeftOption].Points.DataBindXY(asLeftAbsoluteUncertainties.Select(x => x.NetIndicationValue).ToList(),
                            asLeftAbsoluteUncertainties.Select(y => (double)y.AbsoluteUncertainty.Value).ToList());
                    }
                }

                // The chart is rendered to an image by the base class.
                return ConvertChartToImage(chart);
            }

            /// <summary>
            /// For values of 1 or more that do not start with the digit 1, rounds up to the next
            /// power of ten. For example, 3500 has exponent 3 and becomes 10^4 = 10000, while 1500
            /// is returned unchanged.
            /// </summary>
            private double GetMaxLoad(double maxLoad)
            {
                int numberOfDigits = CalculateNumberOfDigits(maxLoad, true);

                if (maxLoad.ToString().First() != '1')
                {
                    maxLoad = Math.Pow(10, numberOfDigits + (numberOfDigits >= 0 ? 1 : -1));
                }

                return maxLoad;
            }

            /// <summary>
            /// Returns baseValue times a power of ten one below the leading-digit exponent for
            /// values of 10 or more. With base 1, 350 gives 10, 5 gives 1 and 0.05 gives 0.01.
            /// </summary>
            private double CalculateLogScaleMin(double value, int baseValue)
            {
                int numberOfDigits = CalculateNumberOfDigits(value, true);

                if (numberOfDigits > 0)
                {
                    numberOfDigits--;
                }

                return baseValue * Math.Pow(10, numberOfDigits);
            }

            /// <summary>
            /// As-found is a thicker green dashed line; as-left is a thinner blue solid line.
            /// Markers have size 0, so only the lines show.
            /// </summary>
            private Series InitializeSeries(bool isAsFound, string translatedOption)
            {
                Series series = new Series { BorderColor = Color.Empty };
                series.BorderWidth = isAsFound ? 5 : 3;
                series.ChartType = SeriesChartType.FastLine;
                series.Color = isAsFound ? this.DrawingConfiguration.MtGreen : this.DrawingConfiguration.MtBlue;
                series.MarkerBorderColor = isAsFound ? this.DrawingConfiguration.MtGreen : this.DrawingConfiguration.MtBlue;
                series.BorderDashStyle = isAsFound ? ChartDashStyle.Dash : ChartDashStyle.Solid;
                series.MarkerStyle = MarkerStyle.Triangle;
                series.MarkerSize = 0;
                // The option string is the series name; DrawBitmapGraph finds the series again
                // through this name.
                series.Name = translatedOption;
                series.ShadowOffset = 1;
                series.ChartArea = ChartAreaName;
                series.XAxisType = AxisType.Primary;
                series.YAxisType = AxisType.Primary;
                series.SetCustomProperty("LineTension", "0.055");

                return series;
            }

            /// <summary>
            /// Builds the single chart area with the X axis configured here and the Y axis from
            /// InitializeYAxis. For the absolute chart, the X axis labels are replaced by four
            /// custom labels.
            /// </summary>
            private ChartArea InitializeChartArea(string axisXTitle, string relativeUncertaintyAxisTitle, string absoluteAxisTitle, double max, double interval, double maxLoad, double axisXMin)
            {
                Font useFont = new Font(this.DrawingConfiguration.FontName, GraphicUnitsConverter.PointsToPixels(this.DrawingConfiguration.LegendFontHeight * 0.9f),
                    FontStyle.Regular, GraphicsUnit.Pixel);

                Font titleFont = new Font(this.DrawingConfiguration.FontName, GraphicUnitsConverter.PointsToPixels(this.DrawingConfiguration.LegendFontHeight * 0.9f),
                    FontStyle.Regular, GraphicsUnit.Pixel);

                // The '#' count is the number of decimals down to the last nonzero digit of the
                // minimum. For 0.05 that is 2, giving "{###############0.##}". For a minimum of 1
                // or more, or of 0, no '#' is added.
                string formatNumber = new string('#', axisXMin < 1 ? Math.Abs(CalculateNumberOfDigits(axisXMin, false)) : 0);

                // The relative X axis is logarithmic, with the minimum rounded down and the maximum
                // rounded up to powers of ten: a minimum of 0.05 becomes 0.01 and a maximum of 3000
                // becomes 10000. The absolute X axis minimum starts as NaN here and is set to 0
                // below. The area fills the full width and 98% of the height, 2% from the top.
                ChartArea chartArea = new ChartArea
                {
                    Area3DStyle = InitializeArea3DStyle(),
                    IsSameFontSizeForAllAxes = true,
                    BackColor = Color.Transparent,
                    BackSecondaryColor = Color.White,
                    BorderColor = this.DrawingConfiguration.Gray,
                    BorderDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid,
                    BorderWidth = 3,
                    Name = ChartAreaName,
                    Position = new ElementPosition(0, 2, 100, 98)
                    {
                        Auto = false
                    },
                    ShadowColor = Color.Transparent,

                    AxisX =
                    {
                        IsLogarithmic = this.GraphUncertaintyType == UncertaintyType.Relative,
                        Minimum = this.GraphUncertaintyType == UncertaintyType.Relative
                            ? Math.Pow(10, Math.Floor(Math.Log10(axisXMin)))
                            : Double.NaN,
                        Maximum = this.GraphUncertaintyType == UncertaintyType.Relative
                            ? Math.Pow(10, Math.Ceiling(Math.Log10(maxLoad)))
                            : maxLoad,
                        MajorGrid = new Grid()
                        {
                            Enabled = true,
                            LineColor = this.DrawingConfiguration.Gray,
                            LineDashStyle = ChartDashStyle.NotSet,
                            LineWidth = 3
                        },
                        MinorGrid = new Grid()
                        {
                            Enabled = false,
                        },
                        MajorTickMark = new TickMark()
                        {
                            Enabled = true,
                            LineColor = this.DrawingConfiguration.Gray,
                        },  
                        LabelStyle =
                        {
                            IsEndLabelVisible = true,
                            Font = useFont,
                            ForeColor = this.DrawingConfiguration.Gray,
                            Format = "{###############0." + formatNumber + "}",
                            TruncatedLabels = true
                        },
                        IsLabelAutoFit = false,
                        LabelAutoFitStyle = LabelAutoFitStyles.None,
                        LineColor = this.DrawingConfiguration.Gray,
                        Title = axisXTitle,
                        TitleFont = titleFont,
                        TitleForeColor = this.DrawingConfiguration.Black
                    },
                    AxisY = InitializeYAxis(this.GraphUncertaintyType == UncertaintyType.Absolute ? absoluteAxisTitle : relativeUncertaintyAxisTitle, useFont, titleFont, max, interval)
                };

                if (this.GraphUncertaintyType != UncertaintyType.Absolute)
                {
                    return chartArea;
                }

                // Overrides the NaN minimum set in the initializer, so the absolute axis always
                // starts at 0.
                chartArea.AxisX.Minimum = 0.0;
                // Half a label width in axis units: the font height in pixels scaled by maxLoad
                // over the configured width. For example, maxLoad 200, font height 12 and width
                // 600 give 4.
                double labelHalfWidth = maxLoad * useFont.Height / this.DrawingConfiguration.Width;

                // Adds labels at 25%, 50%, 75% and 100% of maxLoad, with the text "25", "50", "75"
                // and "100". With maxLoad 200, the first label spans 46 to 54.
                for (int labelIndex = 0; labelIndex < 4; labelIndex++)
                {
                    double fraction = 0.25 * (labelIndex + 1);
                    double labelPosition = fraction * maxLoad;
                    fraction *= 100.0;
                    chartArea.AxisX.CustomLabels.Add(labelPosition - labelHalfWidth, labelPosition + labelHalfWidth, fraction.ToString());
                    // The index matches the label just added because a new chart area starts with
                    // no custom labels. GridTicks.All makes each label draw its own gridline and
                    // tick mark.
                    chartArea.AxisX.CustomLabels[labelIndex].GridTicks = GridTickTypes.All;
                }

                return chartArea;
            }

            /// <summary>
            /// Rounds a value up to a leading digit that is even, or 1, times its power of ten. For
            /// example, 0.034 gives 0.04, 0.062 gives 0.08, 57 gives 60, 95 gives 100 and 9.7 gives
            /// 20. Null gives 0, and 0 itself gives 1.
            /// </summary>
            private double TruncateToSignificantDigits(double? d)
            {
                if (!d.HasValue)
                {
                    return 0;
                }

                double truncated;

                int numberOfDigits = CalculateNumberOfDigits(d.Value, true);
                int firstValue;

                // Below 1, only the first nonzero decimal digit is kept, e.g. 0.034 gives 3. The
                // decimal part is found by splitting on the current culture's separator, which
                // matches what ToString("F16") writes.
                if (d < 1)
                {
                    truncated = Double.Parse((d.Value).ToString("F16").Split(new string[] { Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator }, StringSplitOptions.RemoveEmptyEntries)[1]
                        .Where(x => x > '0').Select(x => x.ToString()).FirstOrDefault() ?? "0");
                }
                else
                {
                    truncated = d.Value;
                }

                // Rounding away from zero means 2.5 becomes 3, so its leading digit is 3 and the
                // result is 4.
                truncated = Math.Round(truncated, 0, MidpointRounding.AwayFromZero);
                firstValue = int.Parse((truncated).ToString().First().ToString());
                firstValue++;

                // An odd leading digit such as 3 or 7 moves up to 4 or 8, so the Y maximum splits
                // into four even intervals. A 9 becomes 10, which shifts to the next power of ten.
                if (firstValue != 1 && firstValue % 2 == 1)
                {
                    firstValue++;
                }

                return firstValue * Math.Pow(10, numberOfDigits);
            }

            /// <summary>
            /// Returns the power-of-ten exponent of a value's leading digit, or for values below 1
            /// with the flag false, of its last nonzero decimal. Examples: 3456 gives 3, 0.0034
            /// gives -3, 0.0504 with false gives -4.
            /// </summary>
            private int CalculateNumberOfDigits(double d, bool upToFirstSignificantDigit)
            {
                int numberOfDigits;

                if (d < 1)
                {
                    // Sixteen fixed decimals expose the digits after the separator; the culture's
                    // separator is used because F16 formats with the current culture.
                    string afterDecimalSeparator = d.ToString("F16").Split(new string[] { Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator }, StringSplitOptions.RemoveEmptyEntries)[1];
                    char valueAfterDecimalSeparator = upToFirstSignificantDigit
                        ? afterDecimalSeparator.FirstOrDefault(x => x > '0')
                        : afterDecimalSeparator.LastOrDefault(x => x > '0');
                    int positionOfValue = upToFirstSignificantDigit
                        ? afterDecimalSeparator.IndexOf(valueAfterDecimalSeparator)
                        : afterDecimalSeparator.LastIndexOf(valueAfterDecimalSeparator);
                    // The position in the decimals is turned into a negative exponent. When no
                    // digit is nonzero, the '\0' default is not found, the index is -1, and the
                    // result is 0.
                    numberOfDigits = -(positionOfValue + 1);
                }
                else
                {
                    // The value is rounded first, so 9.7 counts as the two-digit 10 and gives
                    // exponent 1.
                    d = Math.Round(d, 0, MidpointRounding.AwayFromZero);
                    numberOfDigits = d.ToString().Length - 1;
                }

                return numberOfDigits;
            }

            /// <summary>
            /// The Y axis always starts at 0. Its maximum is 100 for the relative chart, and for
            /// the absolute chart it is the rounded maximum and quarter interval computed in
            /// DrawBitmapGraph.
            /// </summary>
            private Axis InitializeYAxis(string title, Font labelStyleFont, Font titleStyleFont, double max, double interval)
            {                
                Color uncertaintyColor = this.DrawingConfiguration.Gray;
                Grid minorGrid = new Grid
                {
                    Enabled = false,
                    LineColor = this.DrawingConfiguration.Gray,
                    LineDashStyle = ChartDashStyle.Dot,
                    LineWidth = 3
                };

                // Margins are visible only on the relative chart. The tick mark size scales with
                // the configured width, at 0.05% of it.
                Axis returnValue = new Axis
                {
                    IsMarginVisible = this.GraphUncertaintyType == UncertaintyType.Relative,
                    LabelStyle =
                        {
                            Font = labelStyleFont,
                            ForeColor = Color.Gray,
                            Enabled = true,
                            //Used instead of '#,##0.##' because of localization issues
                            //For example in russian and turkish we wouldn't see values inbetween intagers at Y axe because of the second #
                            Format = "{G10}", 
                        },
                    IsLabelAutoFit = false,                    
                    IsInterlaced = false,
                    LineColor = uncertaintyColor,
                    MajorGrid = new Grid
                    {
                        Enabled =true,
                        LineColor = this.DrawingConfiguration.Gray,
                        LineDashStyle =  ChartDashStyle.Dash,
                        LineWidth = 3
                    },                    
                    MajorTickMark = new TickMark
                    {
                        Enabled = true,
                        LineColor = this.DrawingConfiguration.Gray,
                        Size = this.DrawingConfiguration.Width * 0.0005f,
                        LineWidth = 3
                    },
                    MinorGrid = minorGrid,
                    Title = title,
                    TitleAlignment = StringAlignment.Center,
                    TitleFont = titleStyleFont,
                    TitleForeColor =  this.DrawingConfiguration.Black,
                    Minimum = 0.0
                };

                if (this.GraphUncertaintyType == UncertaintyType.Relative)
                {
                    returnValue.Maximum = 100.0;
                }

                if (this.GraphUncertaintyType == UncertaintyType.Absolute)
                {                    
                    returnValue.Maximum = max;
                    returnValue.Interval = interval;
                }
                return returnValue;
            }
        #endregion
    }
}
