// Stand-in for System.Windows.Forms.DataVisualization.Charting (no registry serves it): the chart
// elements that the report graph drawings build. A chart draws itself plainly onto a bitmap
// (see ChartRenderer); appearance settings the renderer does not use are kept as set.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class Chart
    {
        public int Width { get; set; } = 300;

        public int Height { get; set; } = 300;

        public Color BackColor { get; set; } = Color.White;

        public SeriesCollection Series { get; } = new SeriesCollection();

        public ChartAreaCollection ChartAreas { get; } = new ChartAreaCollection();

        public void DrawToBitmap(Bitmap bitmap, Rectangle targetBounds)
        {
            using (var graphics = Graphics.FromImage(bitmap))
            {
                ChartRenderer.Draw(this, graphics, targetBounds);
            }
        }
    }

    /// <summary>
    /// Names are unique within a chart: adding a second element of the same name throws.
    /// </summary>
    public abstract class NamedCollection<T> : Collection<T> where T : class
    {
        public T this[string name] => this.FirstOrDefault(x => NameOf(x) == name)
                                      ?? throw new ArgumentException($"No chart element named '{name}'.");

        protected abstract string NameOf(T item);

        protected override void InsertItem(int index, T item)
        {
            if (this.Any(x => NameOf(x) == NameOf(item)))
            {
                throw new ArgumentException($"A chart element named '{NameOf(item)}' already exists.");
            }

            base.InsertItem(index, item);
        }
    }

    public class SeriesCollection : NamedCollection<Series>
    {
        public Series Add(string name)
        {
            var series = new Series(name);
            Add(series);
            return series;
        }

        protected override string NameOf(Series item) => item.Name;
    }

    public class ChartAreaCollection : NamedCollection<ChartArea>
    {
        protected override string NameOf(ChartArea item) => item.Name;
    }

    public class ChartArea
    {
        public string Name { get; set; }

        public ElementPosition Position { get; set; } = new ElementPosition();

        public Axis AxisX { get; set; } = new Axis();

        public Axis AxisY { get; set; } = new Axis();

        public Color BackColor { get; set; } = Color.Transparent;

        public Color BackSecondaryColor { get; set; }

        public Color BorderColor { get; set; } = Color.Black;

        public ChartDashStyle BorderDashStyle { get; set; }

        public int BorderWidth { get; set; } = 1;

        public Color ShadowColor { get; set; }

        public ChartArea3DStyle Area3DStyle { get; set; } = new ChartArea3DStyle();

        public bool IsSameFontSizeForAllAxes { get; set; }
    }

    public class ChartArea3DStyle
    {
        public bool Enable3D { get; set; }
    }

    /// <summary>
    /// Position in percent of the chart; an automatic position covers the whole chart.
    /// </summary>
    public class ElementPosition
    {
        public ElementPosition()
        {
            Auto = true;
            Width = 100;
            Height = 100;
        }

        public ElementPosition(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public bool Auto { get; set; }

        public float X { get; set; }

        public float Y { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }
    }

    public class Axis
    {
        public double Minimum { get; set; } = double.NaN;

        public double Maximum { get; set; } = double.NaN;

        public double Interval { get; set; }

        public double IntervalOffset { get; set; }

        public IntervalAutoMode IntervalAutoMode { get; set; }

        public double Crossing { get; set; } = double.NaN;

        public bool IsLogarithmic { get; set; }

        public bool IsMarginVisible { get; set; } = true;

        public bool IsMarksNextToAxis { get; set; } = true;

        public bool IsInterlaced { get; set; }

        public bool IsLabelAutoFit { get; set; } = true;

        public LabelAutoFitStyles LabelAutoFitStyle { get; set; }

        public LabelStyle LabelStyle { get; set; } = new LabelStyle();

        public Grid MajorGrid { get; set; } = new Grid();

        public Grid MinorGrid { get; set; } = new Grid { Enabled = false };

        public TickMark MajorTickMark { get; set; } = new TickMark();

        public TickMark MinorTickMark { get; set; } = new TickMark { Enabled = false };

        public CustomLabelsCollection CustomLabels { get; } = new CustomLabelsCollection();

        public AxisScaleBreakStyle ScaleBreakStyle { get; set; } = new AxisScaleBreakStyle();

        public Color LineColor { get; set; } = Color.Black;

        public int LineWidth { get; set; } = 1;

        public ChartDashStyle LineDashStyle { get; set; } = ChartDashStyle.Solid;

        public string Title { get; set; } = string.Empty;

        public Font TitleFont { get; set; }

        public Color TitleForeColor { get; set; } = Color.Black;

        public StringAlignment TitleAlignment { get; set; } = StringAlignment.Center;
    }

    public class LabelStyle
    {
        public bool Enabled { get; set; } = true;

        public Font Font { get; set; }

        public Color ForeColor { get; set; } = Color.Black;

        public string Format { get; set; } = string.Empty;

        public double Interval { get; set; }

        public bool IsEndLabelVisible { get; set; } = true;

        public bool TruncatedLabels { get; set; }
    }

    public class Grid
    {
        public bool Enabled { get; set; } = true;

        public Color LineColor { get; set; } = Color.Black;

        public ChartDashStyle LineDashStyle { get; set; } = ChartDashStyle.Solid;

        public int LineWidth { get; set; } = 1;
    }

    public class TickMark : Grid
    {
        public float Size { get; set; } = 1;
    }

    public class AxisScaleBreakStyle
    {
        public bool Enabled { get; set; }

        public BreakLineStyle BreakLineStyle { get; set; }

        public double Spacing { get; set; }

        public int CollapsibleSpaceThreshold { get; set; }

        public Color LineColor { get; set; }

        public ChartDashStyle LineDashStyle { get; set; }

        public int LineWidth { get; set; }

        public StartFromZero StartFromZero { get; set; }
    }

    public class CustomLabel
    {
        public double FromPosition { get; set; }

        public double ToPosition { get; set; }

        public string Text { get; set; }

        public GridTickTypes GridTicks { get; set; }
    }

    public class CustomLabelsCollection : Collection<CustomLabel>
    {
        public CustomLabel Add(double fromPosition, double toPosition, string text)
        {
            var label = new CustomLabel { FromPosition = fromPosition, ToPosition = toPosition, Text = text };
            Add(label);
            return label;
        }
    }

    /// <summary>
    /// Kept as set; the stand-in chart draws no legend.
    /// </summary>
    public class Legend
    {
        public string Name { get; set; }

        public StringAlignment Alignment { get; set; }

        public bool IsTextAutoFit { get; set; }

        public Color BackColor { get; set; }

        public Font Font { get; set; }

        public Docking Docking { get; set; }
    }

    public class Series
    {
        private readonly Dictionary<string, string> _customProperties = new Dictionary<string, string>();

        public Series()
        {
        }

        public Series(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public string ChartArea { get; set; } = string.Empty;

        public SeriesChartType ChartType { get; set; } = SeriesChartType.Line;

        public Color Color { get; set; } = Color.Black;

        public Color BorderColor { get; set; } = Color.Empty;

        public int BorderWidth { get; set; } = 1;

        public ChartDashStyle BorderDashStyle { get; set; } = ChartDashStyle.Solid;

        public MarkerStyle MarkerStyle { get; set; }

        public int MarkerSize { get; set; } = 5;

        public int MarkerStep { get; set; } = 1;

        public Color MarkerColor { get; set; } = Color.Empty;

        public Color MarkerBorderColor { get; set; } = Color.Empty;

        public int MarkerBorderWidth { get; set; } = 1;

        public int ShadowOffset { get; set; }

        public AxisType XAxisType { get; set; }

        public AxisType YAxisType { get; set; }

        public DataPointCollection Points { get; } = new DataPointCollection();

        public string this[string name]
        {
            get => _customProperties.TryGetValue(name, out var value) ? value : null;
            set => _customProperties[name] = value;
        }

        public void SetCustomProperty(string name, string propertyValue) => this[name] = propertyValue;
    }

    public class DataPoint
    {
        public double XValue { get; set; }

        public double[] YValues { get; set; } = new double[1];

        /// <summary>
        /// The category text when the point was bound to a text X value.
        /// </summary>
        public string AxisLabel { get; set; } = string.Empty;

        public void SetValueXY(object xValue, params object[] yValue)
        {
            if (xValue is string text)
            {
                AxisLabel = text;
            }
            else
            {
                XValue = Convert.ToDouble(xValue, CultureInfo.CurrentCulture);
            }

            YValues = yValue.Select(y => Convert.ToDouble(y, CultureInfo.CurrentCulture)).ToArray();
        }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        public int AddXY(object xValue, params object[] yValue)
        {
            var point = new DataPoint();
            point.SetValueXY(xValue, yValue);
            // A text X value is a category: the point stands at its place in the series (1, 2, ...).
            if (xValue is string)
            {
                point.XValue = Count + 1;
            }

            Add(point);
            return Count - 1;
        }

        /// <summary>
        /// Replaces the points: point i takes the i-th X value and the i-th value of each Y list.
        /// </summary>
        public void DataBindXY(IEnumerable xValue, params IEnumerable[] yValues)
        {
            Clear();
            var xs = xValue.Cast<object>().ToList();
            var ys = yValues.Select(y => y.Cast<object>().ToList()).ToList();
            for (var i = 0; i < xs.Count; i++)
            {
                AddXY(xs[i], ys.Select(y => y[i]).ToArray());
            }
        }
    }
}
