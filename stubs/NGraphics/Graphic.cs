// Stand-in for the NGraphics library (not served by NuGet): a graphic read from an SVG, which can
// be written back as SVG. Rendering onto a canvas is not done by this stand-in.
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace NGraphics
{
    public interface ICanvas
    {
    }

    /// <summary>
    /// A canvas over a System.Drawing bitmap.
    /// </summary>
    public class BitmapCanvas : ICanvas
    {
        public BitmapCanvas(System.Drawing.Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public System.Drawing.Bitmap Bitmap { get; }
    }

    public class Graphic
    {
        private readonly XDocument _document;
        private readonly Size _initialSize;

        internal Graphic(XDocument document, Size size, Rect viewBox)
        {
            _document = document;
            Size = _initialSize = size;
            ViewBox = viewBox;
        }

        public List<Element> Children { get; } = new List<Element>();

        public Size Size { get; set; }

        public Rect ViewBox { get; set; }

        /// <summary>
        /// Drawing is the work of a renderer, which this stand-in does not hold: the canvas is
        /// left as it is.
        /// </summary>
        public void Draw(ICanvas canvas)
        {
        }

        /// <summary>
        /// Writes the SVG with every change made to the elements and to the size.
        /// </summary>
        public void WriteSvg(TextWriter writer)
        {
            Children.ForEach(c => c.WriteBack());

            var root = _document.Root;
            if (!Size.Equals(_initialSize))
            {
                root.SetAttributeValue("width", SvgFormat.Number(Size.Width));
                root.SetAttributeValue("height", SvgFormat.Number(Size.Height));
            }

            using var xml = XmlWriter.Create(writer, new XmlWriterSettings { OmitXmlDeclaration = true });
            root.WriteTo(xml);
        }
    }
}
