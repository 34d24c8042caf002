// Stand-in for System.Windows.Forms.DataVisualization.Charting (no registry serves it): draws a
// chart plainly with System.Drawing. Each chart area is drawn in its place, in the order added:
// an X-Y plot (grid, labels, axis titles, lines, areas, error bars and markers) or, for radar
// series, a polar plot with one spoke per point.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    internal static class ChartRenderer
    {
        public static void Draw(Chart chart, Graphics g, Rectangle bounds)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (var back = new SolidBrush(chart.BackColor))
            {
                g.FillRectangle(back, bounds);
            }

            foreach (var area in chart.ChartAreas)
            {
                var series = chart.Series.Where(s => s.ChartArea == area.Name
                                                     || string.IsNullOrEmpty(s.ChartArea) && area == chart.ChartAreas[0]).ToList();
                var box = area.Position.Auto
                    ? (RectangleF)bounds
                    : new RectangleF(bounds.X + bounds.Width * area.Position.X / 100f, bounds.Y + bounds.Height * area.Position.Y / 100f,
                        bounds.Width * area.Position.Width / 100f, bounds.Height * area.Position.Height / 100f);
                if (series.Any(s => s.ChartType == SeriesChartType.Radar))
                {
                    DrawRadar(g, area, series, box);
                }
                else
                {
                    DrawXY(g, area, series, box);
                }
            }
        }

        private static void DrawXY(Graphics g, ChartArea area, List<Series> series, RectangleF box)
        {
            var plot = RectangleF.FromLTRB(box.Left + box.Width * 0.12f, box.Top + box.Height * 0.03f, box.Right - box.Width * 0.03f, box.Bottom - box.Height * 0.12f);
            Fill(g, area.BackColor, plot);
            var points = series.SelectMany(s => s.Points).ToList();
            var (xMin, xMax) = Range(area.AxisX, points.Select(p => p.XValue), false);
            var (yMin, yMax) = Range(area.AxisY, points.SelectMany(p => p.YValues), true);
            float X(double v) => plot.Left + (float)((T(area.AxisX, v) - xMin) / (xMax - xMin)) * plot.Width;
            float Y(double v) => plot.Bottom - (float)((T(area.AxisY, v) - yMin) / (yMax - yMin)) * plot.Height;

            DrawAxisGrid(g, area.AxisX, xMin, xMax, v => X(v), (p, text, font, brush) =>
            {
                g.DrawLine(p, X(text.Value), plot.Top, X(text.Value), plot.Bottom);
                if (text.Text != null) g.DrawString(text.Text, font, brush, X(text.Value), plot.Bottom + 2, new StringFormat { Alignment = StringAlignment.Center });
            });
            DrawAxisGrid(g, area.AxisY, yMin, yMax, v => Y(v), (p, text, font, brush) =>
            {
                g.DrawLine(p, plot.Left, Y(text.Value), plot.Right, Y(text.Value));
                if (text.Text != null) g.DrawString(text.Text, font, brush, plot.Left - 2, Y(text.Value), new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center });
            });
            Line(g, area.AxisX.LineColor, area.AxisX.LineWidth, area.AxisX.LineDashStyle, new PointF(plot.Left, plot.Bottom), new PointF(plot.Right, plot.Bottom));
            Line(g, area.AxisY.LineColor, area.AxisY.LineWidth, area.AxisY.LineDashStyle, new PointF(plot.Left, plot.Top), new PointF(plot.Left, plot.Bottom));
            DrawTitle(g, area.AxisX, new RectangleF(plot.Left, box.Bottom - box.Height * 0.06f, plot.Width, box.Height * 0.06f), false);
            DrawTitle(g, area.AxisY, new RectangleF(box.Left, plot.Top, box.Width * 0.05f, plot.Height), true);

            foreach (var s in series)
            {
                var path = s.Points.Select(p => new PointF(X(p.XValue), Y(p.YValues[0]))).ToArray();
                switch (s.ChartType)
                {
                    case SeriesChartType.Line:
                    case SeriesChartType.FastLine:
                        if (path.Length > 1) Line(g, s.Color, s.BorderWidth, s.BorderDashStyle, path);
                        break;
                    case SeriesChartType.Area:
                        if (path.Length < 2) break;
                        var zero = Y(Math.Max(yMin, 0));
                        var polygon = path.Concat(new[] { new PointF(path.Last().X, zero), new PointF(path[0].X, zero) }).ToArray();
                        using (var brush = new SolidBrush(s.Color)) g.FillPolygon(brush, polygon);
                        Line(g, s.BorderColor, s.BorderWidth, s.BorderDashStyle, path);
                        break;
                    case SeriesChartType.ErrorBar:
                        var cap = int.TryParse(s["PixelPointWidth"], out var width) ? width / 2f : 5f;
                        var center = Enum.TryParse(s["ErrorBarCenterMarkerStyle"], out MarkerStyle style) ? style : MarkerStyle.Circle;
                        foreach (var p in s.Points.Where(p => p.YValues.Length > 2))
                        {
                            float x = X(p.XValue), low = Y(p.YValues[1]), high = Y(p.YValues[2]);
                            Line(g, s.Color, s.BorderWidth, ChartDashStyle.Solid, new PointF(x, low), new PointF(x, high));
                            Line(g, s.Color, s.BorderWidth, ChartDashStyle.Solid, new PointF(x - cap, low), new PointF(x + cap, low));
                            Line(g, s.Color, s.BorderWidth, ChartDashStyle.Solid, new PointF(x - cap, high), new PointF(x + cap, high));
                            Marker(g, center, new PointF(x, Y(p.YValues[0])), s);
                        }

                        continue;
                }

                foreach (var p in path.Where((_, i) => i % Math.Max(s.MarkerStep, 1) == 0))
                {
                    Marker(g, s.MarkerStyle, p, s);
                }
            }

            Border(g, area, plot);
        }

        private static void DrawRadar(Graphics g, ChartArea area, List<Series> series, RectangleF box)
        {
            var center = new PointF(box.Left + box.Width / 2, box.Top + box.Height / 2);
            var radius = Math.Min(box.Width, box.Height) * 0.4f;
            var (min, max) = Range(area.AxisY, series.SelectMany(s => s.Points).SelectMany(p => p.YValues), true);
            var spokes = Math.Max(series.Max(s => s.Points.Count), 1);
            PointF At(int index, double value)
            {
                var r = radius * (float)Math.Max((value - min) / (max - min), 0);
                var angle = -Math.PI / 2 + 2 * Math.PI * index / spokes;
                return new PointF(center.X + r * (float)Math.Cos(angle), center.Y + r * (float)Math.Sin(angle));
            }

            var grid = area.AxisY.MajorGrid;
            var labelFont = area.AxisY.LabelStyle.Font ?? SystemFonts.DefaultFont;
            foreach (var label in Labels(area.AxisY, min, max).Where(l => l.Value >= min))
            {
                var r = radius * (float)((label.Value - min) / (max - min));
                if (grid.Enabled && Visible(grid.LineColor))
                {
                    using var pen = Pen(grid.LineColor, grid.LineWidth, grid.LineDashStyle);
                    g.DrawEllipse(pen, center.X - r, center.Y - r, 2 * r, 2 * r);
                }

                if (label.Text != null && area.AxisY.LabelStyle.Enabled && Visible(area.AxisY.LabelStyle.ForeColor))
                {
                    using var brush = new SolidBrush(area.AxisY.LabelStyle.ForeColor);
                    g.DrawString(label.Text, labelFont, brush, center.X + 2, center.Y - r);
                }
            }

            var categories = series.OrderByDescending(s => s.Points.Count).First().Points;
            for (var i = 0; i < spokes; i++)
            {
                Line(g, area.AxisY.LineColor, area.AxisY.LineWidth, ChartDashStyle.Solid, center, At(i, max));
                var text = i < categories.Count && categories[i].AxisLabel.Length > 0 ? categories[i].AxisLabel : (i + 1).ToString();
                if (Visible(area.AxisX.LabelStyle.ForeColor))
                {
                    using var brush = new SolidBrush(area.AxisX.LabelStyle.ForeColor);
                    var end = At(i, max + (max - min) * 0.1);
                    g.DrawString(text, area.AxisX.LabelStyle.Font ?? SystemFonts.DefaultFont, brush, end, new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
                }
            }

            foreach (var s in series)
            {
                var path = s.Points.Select((p, i) => At(i, p.YValues[0])).ToArray();
                if (s["RadarDrawingStyle"] == "Area" && path.Length > 2 && Visible(s.Color))
                {
                    using var brush = new SolidBrush(s.Color);
                    g.FillPolygon(brush, path);
                }
                else if (s["RadarDrawingStyle"] != "Marker" && path.Length > 1)
                {
                    Line(g, s.Color, s.BorderWidth, s.BorderDashStyle, path.Concat(path.Take(1)).ToArray());
                }

                foreach (var p in path)
                {
                    Marker(g, s.MarkerStyle, p, s);
                }
            }
        }

        private static (double Min, double Max) Range(Axis axis, IEnumerable<double> values, bool fromZero)
        {
            var list = values.Where(v => !double.IsNaN(v) && (!axis.IsLogarithmic || v > 0)).Select(v => T(axis, v)).ToList();
            var min = double.IsNaN(axis.Minimum) ? (list.Count == 0 ? 0 : fromZero ? Math.Min(list.Min(), 0) : list.Min()) : T(axis, axis.Minimum);
            var max = double.IsNaN(axis.Maximum) ? (list.Count == 0 ? 1 : list.Max()) : T(axis, axis.Maximum);
            if (!double.IsFinite(min) || !double.IsFinite(max)) return (0, 1);
            return max > min ? (min, max) : (min, min + 1);
        }

        private static double T(Axis axis, double value) => axis.IsLogarithmic ? Math.Log10(Math.Max(value, double.Epsilon)) : value;

        /// <summary>
        /// Grid and label positions: the custom labels when there are any, else every interval
        /// (each decade on a logarithmic axis, five steps when no interval is set).
        /// </summary>
        private static IEnumerable<(double Value, string Text)> Labels(Axis axis, double min, double max)
        {
            if (axis.CustomLabels.Count > 0)
            {
                return axis.CustomLabels.Select(l => ((l.FromPosition + l.ToPosition) / 2, l.Text));
            }

            var step = axis.IsLogarithmic ? 1 : axis.Interval > 0 ? axis.Interval : (max - min) / 5;
            var values = new List<(double, string)>();
            for (var v = min + axis.IntervalOffset; v <= max + step / 1000; v += step)
            {
                var value = axis.IsLogarithmic ? Math.Pow(10, Math.Round(v)) : v;
                values.Add((value, axis.LabelStyle.ToText(value)));
            }

            return values;
        }

        private static void DrawAxisGrid(Graphics g, Axis axis, double min, double max, Func<double, float> map, Action<Pen, (double Value, string Text), Font, Brush> draw)
        {
            var color = axis.MajorGrid.Enabled ? axis.MajorGrid.LineColor : Color.Transparent;
            using var pen = Pen(color, axis.MajorGrid.LineWidth, axis.MajorGrid.LineDashStyle);
            using var brush = new SolidBrush(axis.LabelStyle.Enabled ? axis.LabelStyle.ForeColor : Color.Transparent);
            foreach (var label in Labels(axis, min, max))
            {
                draw(pen, label, axis.LabelStyle.Font ?? SystemFonts.DefaultFont, brush);
            }
        }

        private static void DrawTitle(Graphics g, Axis axis, RectangleF where, bool vertical)
        {
            if (string.IsNullOrEmpty(axis.Title)) return;
            using var brush = new SolidBrush(axis.TitleForeColor);
            var format = new StringFormat { Alignment = axis.TitleAlignment, LineAlignment = StringAlignment.Center };
            if (vertical) format.FormatFlags = StringFormatFlags.DirectionVertical;
            g.DrawString(axis.Title, axis.TitleFont ?? SystemFonts.DefaultFont, brush, where, format);
        }

        private static void Border(Graphics g, ChartArea area, RectangleF plot)
        {
            if (area.BorderWidth <= 0 || !Visible(area.BorderColor)) return;
            using var pen = Pen(area.BorderColor, area.BorderWidth, area.BorderDashStyle);
            g.DrawRectangle(pen, plot.X, plot.Y, plot.Width, plot.Height);
        }

        private static void Marker(Graphics g, MarkerStyle style, PointF at, Series s)
        {
            if (style == MarkerStyle.None || s.MarkerSize <= 0) return;
            var h = s.MarkerSize / 2f;
            PointF[] shape = style switch
            {
                MarkerStyle.Diamond => new[] { new PointF(at.X, at.Y - h), new PointF(at.X + h, at.Y), new PointF(at.X, at.Y + h), new PointF(at.X - h, at.Y) },
                MarkerStyle.Triangle => new[] { new PointF(at.X, at.Y - h), new PointF(at.X + h, at.Y + h), new PointF(at.X - h, at.Y + h) },
                MarkerStyle.Square => new[] { new PointF(at.X - h, at.Y - h), new PointF(at.X + h, at.Y - h), new PointF(at.X + h, at.Y + h), new PointF(at.X - h, at.Y + h) },
                _ => null
            };
            var fill = Visible(s.MarkerColor) ? s.MarkerColor : s.Color;
            var border = Visible(s.MarkerBorderColor) ? s.MarkerBorderColor : fill;
            using var brush = new SolidBrush(fill);
            using var pen = Pen(border, s.MarkerBorderWidth, ChartDashStyle.Solid);
            switch (style)
            {
                case MarkerStyle.Circle:
                    g.FillEllipse(brush, at.X - h, at.Y - h, 2 * h, 2 * h);
                    g.DrawEllipse(pen, at.X - h, at.Y - h, 2 * h, 2 * h);
                    break;
                case MarkerStyle.Cross:
                    g.DrawLine(pen, at.X - h, at.Y, at.X + h, at.Y);
                    g.DrawLine(pen, at.X, at.Y - h, at.X, at.Y + h);
                    break;
                default:
                    g.FillPolygon(brush, shape);
                    g.DrawPolygon(pen, shape);
                    break;
            }
        }

        private static void Line(Graphics g, Color color, int width, ChartDashStyle dash, params PointF[] points)
        {
            if (!Visible(color) || width <= 0) return;
            using var pen = Pen(color, width, dash);
            g.DrawLines(pen, points);
        }

        private static Pen Pen(Color color, int width, ChartDashStyle dash)
        {
            var pen = new Pen(color, Math.Max(width, 1));
            pen.DashStyle = dash switch
            {
                ChartDashStyle.Dash => DashStyle.Dash,
                ChartDashStyle.DashDot => DashStyle.DashDot,
                ChartDashStyle.DashDotDot => DashStyle.DashDotDot,
                ChartDashStyle.Dot => DashStyle.Dot,
                _ => DashStyle.Solid
            };
            return pen;
        }

        private static void Fill(Graphics g, Color color, RectangleF where)
        {
            if (!Visible(color)) return;
            using var brush = new SolidBrush(color);
            g.FillRectangle(brush, where);
        }

        private static bool Visible(Color color) => color.A > 0;
    }
}
