using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace PRIRONOR.ISFS.Reporting.Graphs
{
    /// <summary>
    /// Base of a graph drawing: holds its configuration and turns bitmaps into PNG bytes.
    /// </summary>
    public abstract class BaseDrawing
    {
        protected BaseDrawing(int height, int width)
        {
            DrawingConfiguration = new DrawingConfiguration(height, width);
        }

        public DrawingConfiguration DrawingConfiguration { get; protected set; }

        /// <summary>
        /// Option text of the as-found rows in the graph data.
        /// </summary>
        public string AsFoundOption => "AsFound";

        /// <summary>
        /// Option text of the as-left rows in the graph data.
        /// </summary>
        public string AsLeftOption => "AsLeft";

        protected void OverwriteConfiguration(DrawingConfiguration configuration)
        {
            DrawingConfiguration = configuration;
        }

        protected byte[] ToByteArray(Bitmap bitmap)
        {
            using var stream = new MemoryStream();
            bitmap.Save(stream, ImageFormat.Png);
            return stream.ToArray();
        }
    }
}
