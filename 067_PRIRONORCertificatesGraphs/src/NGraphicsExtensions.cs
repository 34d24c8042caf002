using System;
using System.Collections.Generic;
using System.Drawing;
using NGraphics;
using Group = NGraphics.Group;
using Point = NGraphics.Point;
using Size = NGraphics.Size;
using Color = NGraphics.Color;
using Font = NGraphics.Font;
using SolidBrush = NGraphics.SolidBrush;

namespace PRIRONOR.Certificates.Graphs
{
    /// <summary>
    /// Extensions for NGraphics elements
    /// </summary>
    public static class NGraphicsExtensions
    {
        /// <summary>
        /// Get an element by its id.
        /// </summary>
        /// <param name="graphic"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static Element GetNodeById(this Graphic graphic, string id)
        {
            if (graphic == null)
            {
                throw new ArgumentNullException(nameof(graphic));
            }

            if (id == null)
            {
                throw new ArgumentNullException(nameof(id));
            }

            // Only the graphic's children are searched, never the graphic itself; the first match
            // in document order wins, so duplicate ids resolve to the earliest one.
            return GetChildById(graphic.Children, id);
        }

        /// <summary>
        /// Gets a child by its id.
        /// </summary>
        /// <param name="children"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        private static Element GetChildById(IEnumerable<Element> children, string id)
        {
            foreach (Element child in children)
            {
                // The comparison is culture-sensitive and case-sensitive; an element whose Id is
                // null would throw here rather than be skipped.
                if (child.Id.Equals(id, StringComparison.CurrentCulture))
                {
                    return child;
                }

                // Only Group children are descended into, depth first, so a match inside an
                // earlier group beats a sibling further along.
                if (!(child is Group group))
                    continue;

                // recursive search
                var childNode = GetChildById(group.Children, id);
                if (childNode != null)
                {
                    return childNode;
                }
            }

            // Null rather than an exception signals "not found"; callers chain lookups with ?? on
            // this.
            return null;
        }

        /// <summary>
        /// Scale the element at a given point. Does not update position of element
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="scaleCenter"></param>
        /// <param name="scale"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static Element ScaleAt(this Element elem, Point scaleCenter, double scale)
        {
            if (elem == null)
            {
                throw new ArgumentNullException(nameof(elem));
            }

            // A zero scale would collapse the element and make the transform non-invertible, so
            // magnitudes below 0.0001 are replaced by 0.0001; note a small negative scale also
            // becomes positive here.
            if (Math.Abs(scale) < 0.0001)
            {
                scale = 0.0001; //no exactly zero scale allowed.
            }

            // Pre-multiplying applies the new scale after any existing transform, so earlier moves
            // are scaled about scaleCenter too.
            elem.Transform = Transform.ScaleAt(scale, scaleCenter) * elem.Transform;
            return elem;
        }

        /// <summary>
        /// Rotate the element around a given point. Updates position of the element.
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="around"></param>
        /// <param name="deg"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static Element RotateAround(this Element elem, Point around, double deg)
        {
            if (elem == null)
            {
                throw new ArgumentNullException(nameof(elem));
            }

            // The three steps must stay in this order: shift the pivot to the origin, rotate
            // there, then shift back; e.g. rotating 90 degrees around (10,0) moves a point at
            // (20,0) to (10,10).
            Translate(elem, -around);
            Rotate(elem, deg);
            Translate(elem, around);

            return elem;
        }

        /// <summary>
        /// Rotate the element. Rotation is around its center point.
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="deg"></param>
        private static void Rotate(this Element elem, double deg)
        {
            // Rotation is about the coordinate origin, not the element's center, so it only gives
            // a pivot rotation when wrapped in translations as RotateAround does.
            elem.Transform = Transform.Rotate(deg) * elem.Transform;
        }

        /// <summary>
        /// Translate the element by the given value
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="by"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static Element Translate(this Element elem, Point by)
        {
            if (elem == null)
                throw new ArgumentNullException(nameof(elem));

            // Pre-multiplying means the offset is applied in outer coordinates, after the
            // element's existing transform.
            elem.Transform = Transform.Translate(by.X, by.Y) * elem.Transform;

            return elem;
        }
        
        /// <summary>
        /// Hides an element by setting the brush and pen alpha values to 0.
        /// </summary>
        /// <param name="elem"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public static void Hide(this Element elem)
        {
            if (elem == null)
                throw new ArgumentNullException(nameof(elem));

            // Both pen and brush are made fully transparent so the element stays in the tree and
            // keeps its id and size for later lookups and layout.
            var transparent = Color.FromRGB(0, 0, 0,0);
            
            if (elem.Pen != null)
                elem.Pen.Color = transparent;

            // Only a brush that already exists is replaced, so an unfilled element is not given a
            // fill.
            if (elem.Brush != null)
                elem.Brush = new SolidBrush(transparent);
        }

        /// <summary>
        /// Sets the fill of a node to the given value
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static Element SetFill(this Element elem, Color col)
        {
            if (elem == null)
            {
                throw new ArgumentNullException(nameof(elem));
            }

            elem.Brush = new SolidBrush(col);
            return elem;
        }

        /// <summary>
        /// Gets the origin (top-left point) of the element. Center of text elements.
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static Point Origin(this Element elem)
        {
            if (elem == null)
            {
                throw new ArgumentNullException(nameof(elem));
            }

            // For text the box Y is the baseline rather than the top, so the measured height is
            // subtracted to get a top-left point.
            var origin = new Point(elem.SampleableBox.X, elem.SampleableBox.Y);

            if (elem is Text)
            {
                // Note that also the y position of text elements is mispositioned.
                // NGraphics uses different coordinate systems for text than for all other elements.
                origin.Y -= GetHeight(elem);
            }

            return origin;
        }

        /// <summary>
        /// Gets the center of an element, so far proper behavior is only guaranteed for text elements.
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static Point Center(this Element elem)
        {
            if (elem == null)
            {
                throw new ArgumentNullException(nameof(elem));
            }

           // Origin plus half the size; e.g. origin (10,20) and size (40,10) gives center (30,25).
           return Origin(elem) + GetSize(elem) / 2;
        }

        /// <summary>
        /// Gets the height of the element or just the height of the svg found in Sampleable box for not text elements
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static double GetHeight(this Element elem)
        {
            if (elem == null)
            {
                throw new ArgumentNullException(nameof(elem));
            }

            return GetSize(elem).Height;
        }

        /// <summary>
        /// Gets the width of the element or just the width of the svg found in Sampleable box for not text elements
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static double GetWidth(this Element elem)
        {
            return GetSize(elem).Width;
        }

        /// <summary>
        /// Scale of size of the element or just the size of the svg found in Sampleable box for not text elements
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static Size GetSize(this Element elem)
        {
            if (elem == null)
            {
                throw new ArgumentNullException(nameof(elem));
            }

            // Text uses a GDI+ measurement of its string and font; every other element uses its
            // sampleable box, which may not reflect its transform.
            return elem is Text text ? text.MeasureSize() : elem.SampleableBox.Size;
        }

        /// <summary>
        /// Move the element so that the element is centered on a given point
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static Element CenterOnPoint(this Element elem, Point point)
        {
            if (elem == null)
            {
                throw new ArgumentNullException(nameof(elem));
            }

            // The offset is taken from the current center, so calling this again with the same
            // point leaves the element where it is.
            Point translateBy = point - Center(elem);
            Translate(elem, translateBy);

            return elem;
        }

        /// <summary>
        /// Measures the size of a text, returns an Size object filled with the
        /// width and height in points (1pt = 1/72 inch = 25.4/72 mm)
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private static Size MeasureSize(this Text text)
        {
            return MeasureTextSize(text.String, text.Font);
        }

        /// <summary>
        /// Measures the size of a text, returns an Size object filled with the
        /// width and height in points (1pt = 1/72 inch = 25.4/72 mm)
        /// </summary>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <returns></returns>
        private static Size MeasureTextSize(string text, Font font)
        {
            // The font size is passed in pixel units so GDI+ does not rescale it from points, and
            // the style is always Regular regardless of the NGraphics font.
            using var f = new System.Drawing.Font(font.Name, ((float) font.Size),
                FontStyle.Regular, GraphicsUnit.Pixel);
            // A 1x1 bitmap only provides a Graphics context for measuring; nothing is drawn to it.
            using var toMeasure = new Bitmap(1, 1);
            var measured = System.Drawing.Graphics.FromImage(toMeasure)
                .MeasureString(text, f);

            return new Size(measured.Width, measured.Height);
        }
    }
}
