// Stand-in for the NGraphics library (not served by NuGet): reads an SVG into groups, texts and
// shapes with their ids, transforms, pens, brushes and bounds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace NGraphics
{
    public class SvgReader
    {
        private static readonly HashSet<string> Skipped = new HashSet<string>
        {
            "defs", "style", "metadata", "title", "desc", "clipPath", "mask", "pattern", "linearGradient",
            "radialGradient", "symbol", "marker", "namedview", "script"
        };

        private readonly double _pixelsPerInch;

        public SvgReader(TextReader reader, double pixelsPerInch = 160)
        {
            _pixelsPerInch = pixelsPerInch;
            var document = XDocument.Load(reader);
            var root = document.Root ?? throw new ArgumentException("The SVG has no root element.");

            var width = Length(root, "width");
            var height = Length(root, "height");
            var viewBox = ParseViewBox((string)root.Attribute("viewBox")) ?? new Rect(0, 0, width, height);
            var size = width > 0 && height > 0 ? new Size(width, height) : viewBox.Size;

            Graphic = new Graphic(document, size, viewBox);
            var rootFill = Paint(root, "fill", null) ?? Colors.Black;
            Graphic.Children.AddRange(ReadChildren(root, rootFill, null));
        }

        public Graphic Graphic { get; }

        private IEnumerable<Element> ReadChildren(XElement parent, Color? fill, Color? stroke)
        {
            foreach (var node in parent.Elements())
            {
                var name = node.Name.LocalName;
                if (Skipped.Contains(name) || name == "tspan")
                {
                    continue;
                }

                var element = Read(node, name, fill, stroke);
                if (element != null)
                {
                    yield return element;
                }
            }
        }

        private Element Read(XElement node, string name, Color? inheritedFill, Color? inheritedStroke)
        {
            var fillValue = SvgFormat.PaintValue(node, "fill");
            var strokeValue = SvgFormat.PaintValue(node, "stroke");
            var fill = fillValue == null ? inheritedFill : SvgFormat.ParseColor(fillValue);
            var stroke = strokeValue == null ? inheritedStroke : SvgFormat.ParseColor(strokeValue);

            Element element;
            switch (name)
            {
                case "g":
                case "svg":
                case "a":
                    var group = new Group();
                    group.Children.AddRange(ReadChildren(node, fill, stroke));
                    element = group;
                    break;
                case "text":
                    element = new Text
                    {
                        String = node.Value,
                        Font = new Font(SvgFormat.Style(node, "font-family") ?? "Arial", FontSize(node)),
                        SampleableBox = new Rect(Length(node, "x"), Length(node, "y"), 0, 0)
                    };
                    break;
                default:
                    element = new Shape { SampleableBox = Box(node, name) };
                    break;
            }

            element.Node = node;
            element.Id = (string)node.Attribute("id") ?? string.Empty;
            element.Transform = SvgFormat.ParseTransform((string)node.Attribute("transform"));
            element.Brush = fill.HasValue ? new SolidBrush(fill.Value) : null;
            element.Pen = stroke.HasValue ? new Pen(stroke.Value, Length(node, "stroke-width", 1)) : null;
            element.MarkRead();
            (element as Text)?.MarkTextRead();
            return element;
        }

        private static Color? Paint(XElement node, string name, Color? inherited)
        {
            var value = SvgFormat.PaintValue(node, name);
            return value == null ? inherited : SvgFormat.ParseColor(value);
        }

        private Rect Box(XElement node, string name)
        {
            switch (name)
            {
                case "rect":
                case "image":
                case "use":
                case "foreignObject":
                    return new Rect(Length(node, "x"), Length(node, "y"), Length(node, "width"), Length(node, "height"));
                case "circle":
                    var r = Length(node, "r");
                    return new Rect(Length(node, "cx") - r, Length(node, "cy") - r, 2 * r, 2 * r);
                case "ellipse":
                    var rx = Length(node, "rx");
                    var ry = Length(node, "ry");
                    return new Rect(Length(node, "cx") - rx, Length(node, "cy") - ry, 2 * rx, 2 * ry);
                case "line":
                    return Bounds(new[] { Length(node, "x1"), Length(node, "x2") }, new[] { Length(node, "y1"), Length(node, "y2") });
                case "polygon":
                case "polyline":
                    var numbers = SvgFormat.Numbers((string)node.Attribute("points")).ToList();
                    return Bounds(numbers.Where((_, i) => i % 2 == 0), numbers.Where((_, i) => i % 2 == 1));
                default:
                    return new Rect();
            }
        }

        private static Rect Bounds(IEnumerable<double> xs, IEnumerable<double> ys)
        {
            var x = xs.ToList();
            var y = ys.ToList();
            if (x.Count == 0 || y.Count == 0)
            {
                return new Rect();
            }

            return new Rect(x.Min(), y.Min(), x.Max() - x.Min(), y.Max() - y.Min());
        }

        private double FontSize(XElement node)
        {
            var value = SvgFormat.Style(node, "font-size") ?? node.Ancestors().Select(a => SvgFormat.Style(a, "font-size")).FirstOrDefault(v => v != null);
            return value == null ? 16 : ToPixels(value);
        }

        private double Length(XElement node, string name, double fallback = 0)
        {
            var value = SvgFormat.Style(node, name);
            return value == null ? fallback : ToPixels(value);
        }

        /// <summary>
        /// Converts an SVG length to pixels at the reader's resolution.
        /// </summary>
        private double ToPixels(string value)
        {
            value = value.Trim();
            double Factor(string unit) => unit switch
            {
                "in" => _pixelsPerInch,
                "pt" => _pixelsPerInch / 72.0,
                "pc" => _pixelsPerInch / 6.0,
                "mm" => _pixelsPerInch / 25.4,
                "cm" => _pixelsPerInch / 2.54,
                _ => 1.0
            };

            var unitStart = value.Length;
            while (unitStart > 0 && char.IsLetter(value[unitStart - 1]))
            {
                unitStart--;
            }

            var number = SvgFormat.Numbers(value.Substring(0, unitStart)).DefaultIfEmpty(0).First();
            return number * Factor(value.Substring(unitStart));
        }

        private static Rect? ParseViewBox(string value)
        {
            var numbers = SvgFormat.Numbers(value).ToList();
            return numbers.Count == 4 ? new Rect(numbers[0], numbers[1], numbers[2], numbers[3]) : (Rect?)null;
        }
    }
}
