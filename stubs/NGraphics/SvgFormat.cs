// Stand-in for the NGraphics library (not served by NuGet): reading and writing SVG attribute
// values (numbers, colors, transforms, style properties).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace NGraphics
{
    internal static class SvgFormat
    {
        private static readonly Regex NumberPattern = new Regex(@"[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?");
        private static readonly Regex TransformPattern = new Regex(@"(\w+)\s*\(([^)]*)\)");

        private static readonly Dictionary<string, Color> Named = new Dictionary<string, Color>(StringComparer.OrdinalIgnoreCase)
        {
            ["black"] = new Color(0, 0, 0),
            ["white"] = new Color(255, 255, 255),
            ["red"] = new Color(255, 0, 0),
            ["green"] = new Color(0, 128, 0),
            ["blue"] = new Color(0, 0, 255),
            ["gray"] = new Color(128, 128, 128),
            ["grey"] = new Color(128, 128, 128),
            ["yellow"] = new Color(255, 255, 0),
            ["transparent"] = new Color(0, 0, 0, 0),
        };

        public static IEnumerable<double> Numbers(string value) =>
            value == null
                ? Enumerable.Empty<double>()
                : NumberPattern.Matches(value).Select(m => double.Parse(m.Value, NumberStyles.Float, CultureInfo.InvariantCulture));

        public static string Number(double value) => value.ToString("R", CultureInfo.InvariantCulture);

        /// <summary>
        /// A property from the style attribute, which takes precedence, else from the attribute.
        /// </summary>
        public static string Style(XElement node, string name)
        {
            var fromStyle = StyleEntries(node).FirstOrDefault(e => e.Key == name).Value;
            return fromStyle ?? (string)node.Attribute(name);
        }

        /// <summary>
        /// The paint value of the node itself; null when it has none and inherits.
        /// </summary>
        public static string PaintValue(XElement node, string name)
        {
            var value = Style(node, name)?.Trim();
            return string.IsNullOrEmpty(value) || value == "inherit" ? null : value;
        }

        /// <summary>
        /// Null for "none" or a paint server (gradient, pattern).
        /// </summary>
        public static Color? ParseColor(string value)
        {
            if (value == "none" || value.StartsWith("url(", StringComparison.Ordinal))
            {
                return null;
            }

            if (value.StartsWith("#", StringComparison.Ordinal))
            {
                var hex = value.Substring(1);
                if (hex.Length == 3)
                {
                    hex = string.Concat(hex.Select(c => new string(c, 2)));
                }

                if (hex.Length == 6 && int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var rgb))
                {
                    return new Color((rgb >> 16) & 0xff, (rgb >> 8) & 0xff, rgb & 0xff);
                }
            }

            if (value.StartsWith("rgb", StringComparison.OrdinalIgnoreCase))
            {
                var n = Numbers(value).ToList();
                if (n.Count >= 3)
                {
                    return new Color((int)n[0], (int)n[1], (int)n[2], n.Count > 3 ? (int)Math.Round(n[3] * 255) : 255);
                }
            }

            return Named.TryGetValue(value, out var named) ? named : Colors.Black;
        }

        public static void SetPaint(XElement node, string name, Color color)
        {
            SetStyle(node, name, color.ToHex());
            SetStyle(node, name + "-opacity", Number(Math.Round(color.Opacity, 4)));
        }

        /// <summary>
        /// Sets a property where it is written now: in the style attribute when it stands there,
        /// else as an attribute.
        /// </summary>
        private static void SetStyle(XElement node, string name, string value)
        {
            var entries = StyleEntries(node).ToList();
            if (entries.Any(e => e.Key == name))
            {
                node.SetAttributeValue("style", string.Join(";", entries.Select(e => e.Key + ":" + (e.Key == name ? value : e.Value))));
                return;
            }

            node.SetAttributeValue(name, value);
        }

        private static IEnumerable<KeyValuePair<string, string>> StyleEntries(XElement node) =>
            ((string)node.Attribute("style") ?? string.Empty)
                .Split(';', StringSplitOptions.RemoveEmptyEntries)
                .Select(e => e.Split(':', 2))
                .Where(p => p.Length == 2)
                .Select(p => new KeyValuePair<string, string>(p[0].Trim(), p[1].Trim()));

        public static Transform ParseTransform(string value)
        {
            var result = Transform.Identity;
            if (string.IsNullOrWhiteSpace(value))
            {
                return result;
            }

            foreach (Match m in TransformPattern.Matches(value))
            {
                var n = Numbers(m.Groups[2].Value).ToList();
                double At(int i, double fallback) => i < n.Count ? n[i] : fallback;
                var t = m.Groups[1].Value switch
                {
                    "matrix" when n.Count == 6 => new Transform(n[0], n[1], n[2], n[3], n[4], n[5]),
                    "translate" => Transform.Translate(At(0, 0), At(1, 0)),
                    "scale" => Transform.Scale(At(0, 1), At(1, At(0, 1))),
                    "rotate" when n.Count == 3 => Transform.Translate(n[1], n[2]) * Transform.Rotate(n[0]) * Transform.Translate(-n[1], -n[2]),
                    "rotate" => Transform.Rotate(At(0, 0)),
                    "skewX" => new Transform(1, 0, Math.Tan(At(0, 0) * Math.PI / 180), 1, 0, 0),
                    "skewY" => new Transform(1, Math.Tan(At(0, 0) * Math.PI / 180), 0, 1, 0, 0),
                    _ => Transform.Identity
                };

                // The list applies right to left, as SVG nests each transform inside the previous one.
                result = result * t;
            }

            return result;
        }

        public static string Matrix(Transform t) =>
            "matrix(" + string.Join(" ", new[] { t.A, t.B, t.C, t.D, t.E, t.F }.Select(Number)) + ")";
    }
}
