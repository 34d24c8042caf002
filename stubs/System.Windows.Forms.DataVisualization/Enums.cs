// Stand-in for System.Windows.Forms.DataVisualization.Charting (no registry serves it): the
// enumerations that the report graph drawings set.
namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Point, FastLine, Line, Area, ErrorBar, Radar }

    public enum ChartDashStyle { NotSet, Dash, Dot, Solid }

    public enum MarkerStyle { None, Diamond, Triangle, Cross }

    public enum AxisType { Primary }

    public enum IntervalAutoMode { FixedCount }

    public enum GridTickTypes { All }

    public enum BreakLineStyle { Straight }

    public enum StartFromZero { Auto }

    public enum LabelAutoFitStyles { None }

    public enum Docking { Left }
}
