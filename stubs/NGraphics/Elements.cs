// Stand-in for the NGraphics library (not served by NuGet): the element tree read from an SVG.
// Each element keeps its SVG node; changes made through the members below are written back to
// that node when the graphic is saved.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace NGraphics
{
    public abstract class Element
    {
        private Transform _initialTransform = Transform.Identity;
        private Color? _initialPenColor;
        private Brush _initialBrush;
        private Color? _initialBrushColor;

        internal XElement Node { get; set; }

        public string Id { get; set; } = string.Empty;

        public Transform Transform { get; set; } = Transform.Identity;

        public Pen Pen { get; set; }

        public Brush Brush { get; set; }

        /// <summary>
        /// The untransformed bounds given by the element's own attributes.
        /// </summary>
        public virtual Rect SampleableBox { get; internal set; }

        internal void MarkRead()
        {
            _initialTransform = Transform;
            _initialPenColor = Pen?.Color;
            _initialBrush = Brush;
            _initialBrushColor = (Brush as SolidBrush)?.Color;
        }

        internal virtual void WriteBack()
        {
            if (Node == null)
            {
                return;
            }

            if (!Transform.Equals(_initialTransform))
            {
                Node.SetAttributeValue("transform", SvgFormat.Matrix(Transform));
            }

            if (Pen != null && !Equals(Pen.Color, _initialPenColor))
            {
                SvgFormat.SetPaint(Node, "stroke", Pen.Color);
            }

            if (Brush is SolidBrush brush && (!ReferenceEquals(Brush, _initialBrush) || !Equals(brush.Color, _initialBrushColor)))
            {
                SvgFormat.SetPaint(Node, "fill", brush.Color);
            }
        }
    }

    /// <summary>
    /// Any drawn SVG node that is neither a group nor a text.
    /// </summary>
    public class Shape : Element
    {
    }

    public class Group : Element
    {
        public List<Element> Children { get; } = new List<Element>();

        public override Rect SampleableBox
        {
            get
            {
                var boxes = Children.Select(c => c.SampleableBox).Where(b => b.Width > 0 || b.Height > 0).ToList();
                if (boxes.Count == 0)
                {
                    return new Rect();
                }

                var left = boxes.Min(b => b.X);
                var top = boxes.Min(b => b.Y);
                return new Rect(left, top, boxes.Max(b => b.X + b.Width) - left, boxes.Max(b => b.Y + b.Height) - top);
            }
            internal set { }
        }

        internal override void WriteBack()
        {
            base.WriteBack();
            Children.ForEach(c => c.WriteBack());
        }
    }

    public class Text : Element
    {
        private string _initialString;

        public string String { get; set; }

        public Font Font { get; set; }

        internal void MarkTextRead()
        {
            _initialString = String;
        }

        internal override void WriteBack()
        {
            base.WriteBack();

            if (Node == null || String == _initialString)
            {
                return;
            }

            // The first text run keeps its position and style and takes the whole new string.
            var run = Node.Descendants().FirstOrDefault(d => d.Name.LocalName == "tspan" && !d.Elements().Any());
            if (run == null)
            {
                Node.Value = String ?? string.Empty;
                return;
            }

            foreach (var other in Node.Descendants().Where(d => d.Name.LocalName == "tspan" && d != run && !d.Elements().Any()).ToList())
            {
                other.Value = string.Empty;
            }

            foreach (var loose in Node.DescendantNodes().OfType<XText>().Where(t => t.Parent != run).ToList())
            {
                loose.Remove();
            }

            run.Value = String ?? string.Empty;
        }
    }
}
