using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;

namespace PRIRONOR.ISFS.Reporting.Graphs
{
    /// <summary>
    /// Base of the chart drawings: a chart of the drawing's size, flat chart areas, and the chart
    /// drawn onto a bitmap.
    /// </summary>
    public abstract class BaseChartDrawing : BaseDrawing
    {
        protected BaseChartDrawing(int height, int width) : base(height, width)
        {
        }

        protected Chart InitializeChart()
        {
            return new Chart
            {
                Width = DrawingConfiguration.Width,
                Height = DrawingConfiguration.Height,
                BackColor = DrawingConfiguration.White
            };
        }

        protected ChartArea3DStyle InitializeArea3DStyle()
        {
            return new ChartArea3DStyle { Enable3D = false };
        }

        protected Bitmap ConvertChartToImage(Chart chart)
        {
            var bitmap = new Bitmap(chart.Width, chart.Height);
            chart.DrawToBitmap(bitmap, new Rectangle(0, 0, chart.Width, chart.Height));
            return bitmap;
        }
    }
}
