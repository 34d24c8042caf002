// Stand-in for System.Windows.Forms.DataVisualization.Charting (no registry serves it, a chart
// renderer): draws a chart plainly with System.Drawing. Each chart area gets its place and a border;
// each of its series is a line through its points, scaled to the area; nothing else is drawn.
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    internal static class ChartRenderer
    {
        public static void Draw(Chart chart, Graphics g, Rectangle bounds)
        {
            using (var back = new SolidBrush(chart.BackColor))
            {
                g.FillRectangle(back, bounds);
            }

            foreach (var area in chart.ChartAreas)
            {
                var box = area.Position.Auto
                    ? (RectangleF)bounds
                    : new RectangleF(bounds.X + bounds.Width * area.Position.X / 100f, bounds.Y + bounds.Height * area.Position.Y / 100f,
                        bounds.Width * area.Position.Width / 100f, bounds.Height * area.Position.Height / 100f);
                g.DrawRectangle(Pens.Gray, box.X, box.Y, box.Width, box.Height);
                var series = chart.Series.Where(s => s.ChartArea == area.Name
                                                     || string.IsNullOrEmpty(s.ChartArea) && area == chart.ChartAreas[0]).ToList();
                var points = series.SelectMany(s => s.Points).ToList();
                if (points.Count == 0)
                {
                    continue;
                }

                double xMin = points.Min(p => p.XValue), xMax = points.Max(p => p.XValue);
                double yMin = points.Min(p => p.YValues[0]), yMax = points.Max(p => p.YValues[0]);
                PointF At(DataPoint p) => new PointF(
                    box.Left + (float)(xMax > xMin ? (p.XValue - xMin) / (xMax - xMin) : 0.5) * box.Width,
                    box.Bottom - (float)(yMax > yMin ? (p.YValues[0] - yMin) / (yMax - yMin) : 0.5) * box.Height);
                foreach (var s in series.Where(s => s.Points.Count > 1))
                {
                    using (var pen = new Pen(s.Color, Math.Max(1, s.BorderWidth)))
                    {
                        g.DrawLines(pen, s.Points.Select(At).ToArray());
                    }
                }
            }
        }
    }
}
