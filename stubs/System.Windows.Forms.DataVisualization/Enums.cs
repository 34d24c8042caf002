// Stand-in for System.Windows.Forms.DataVisualization.Charting (no registry serves it): the
// enumerations that the report graph drawings set.
using System;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Point, FastLine, Line, Area, ErrorBar, Radar }

    public enum ChartDashStyle { NotSet, Dash, DashDot, DashDotDot, Dot, Solid }

    public enum MarkerStyle { None, Square, Circle, Diamond, Triangle, Cross }

    public enum AxisType { Primary, Secondary }

    public enum IntervalAutoMode { FixedCount, VariableCount }

    [Flags]
    public enum GridTickTypes { None = 0, TickMark = 1, Gridline = 2, All = TickMark | Gridline }

    public enum BreakLineStyle { None, Straight, Wave, Ragged }

    public enum StartFromZero { Auto, Yes, No }

    [Flags]
    public enum LabelAutoFitStyles { None = 0 }

    public enum Docking { Top, Right, Bottom, Left }
}
