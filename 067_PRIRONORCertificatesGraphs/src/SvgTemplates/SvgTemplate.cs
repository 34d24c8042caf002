using PRIRONOR.Certificates.Graphs;
using NGraphics;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Size = NGraphics.Size;
using Point = NGraphics.Point;
#pragma warning disable CA1308

namespace PRIRONOR.Certificates.Graphs.SvgTemplates
{
    /// <summary>
    ///     Template bound to an SVG. The behavior of the automated SVG binding is
    ///     dependent on the format of the SVG file.
    /// </summary>
    public class SvgTemplate<TElements> where TElements : new()
    {
        private readonly SvgReader _reader;
        public TElements Elements { get; } = new TElements();

        /// <summary>
        /// Creates a new instance of the template. Automatically binds the fields
        /// of the Elements object to the named elements in the SVG, if possible.
        /// </summary>
        /// <param name="svgStream">The stream to the SVG containing the image.</param>
        /// <param name="pixelsPerInch">The resolution to use when rendering text.</param>
        public SvgTemplate(Stream svgStream, double pixelsPerInch = 1.0)
        {
            _reader = new SvgReader(new StreamReader(svgStream), pixelsPerInch);
            PopulateSvgFields();
        }

        /// <summary>
        /// Creates a new instance of the template. Automatically binds the fields
        /// of the Elements object to the named elements in the SVG, if possible.
        /// </summary>
        /// <param name="svg">The string containing the SVG.</param>
        /// <param name="pixelsPerInch">The resolution to use when rendering the SVG.</param>
        public SvgTemplate(string svg, double pixelsPerInch = 1.0)
        {
            _reader = new SvgReader(new StringReader(svg), pixelsPerInch);
            PopulateSvgFields();
        }

        /// <summary>
        /// Creates a new instance of the template. Automatically binds the fields
        /// of the Elements object to the named elements in the SVG, if possible.
        /// </summary>
        /// <param name="svgResource">The string containing the SVG.</param>
        /// <param name="pixelsPerInch">The resolution to use when rendering the SVG.</param>
        public SvgTemplate(byte[] svgResource, double pixelsPerInch = 1.0)
        {
           // Decoding uses the platform default code page, so the resource's encoding must match
           // it or non-ASCII characters will be garbled.
           var svg = System.Text.Encoding.Default.GetString(svgResource);
            
            _reader = new SvgReader(new StringReader(svg), pixelsPerInch);
            PopulateSvgFields();
        }


        /// <summary>
        /// Render the SVG template to a bitmap with the specified width and height.
        /// </summary>
        /// <param name="size">The size of the image.</param>
        /// <returns>A bitmap containing the SVG representation.</returns>
        public Bitmap DrawOntoBitmap(Size size)
        {
            // Fractional sizes are truncated to whole pixels for the bitmap; the graphic itself is
            // still drawn at the unrounded size.
            var bmp = new Bitmap((int)size.Width, (int)size.Height);
            // This overwrites the graphic's size, so a later SaveToSvg also reflects the last
            // bitmap size used.
            _reader.Graphic.Size = size;
            _reader.Graphic.Draw(new BitmapCanvas(bmp));
            return bmp;
        }

        /// <summary>
        /// Render the svg template to a string containing the svg with the current data.
        /// </summary>
        /// <returns>string containing svg.</returns>
        public string SaveToSvg()
        {
            using var writer = new StringWriter();
            _reader.Graphic.WriteSvg(writer);
            
            return writer.ToString();
        }

        /// <summary>
        /// Gets the center point of the image.
        /// </summary>
        public Point ImageCenter => new Point(ImageSize.Width / 2.0, ImageSize.Height / 2.0);

        /// <summary>
        /// Gets the size of the image..
        /// </summary>
        public Size ImageSize => _reader.Graphic.ViewBox.Size;

        /// <summary>
        /// Gets an element by id specified in the SVG.
        /// </summary>
        /// <param name="id">The id of the element to retrieve.</param>
        /// <exception cref="ArgumentNullException"> id is null. </exception>
        /// <returns>The element from the SVG or null if the element could not be found.</returns>
        public Element GetElementById(string id)
        {
            if (id == null)
            {
                throw new ArgumentNullException(nameof(id));
            }

            return NGraphicsExtensions.GetNodeById(_reader.Graphic, id);
        }

        /// <summary>
        /// Populates all writeable fields with the svg fields they have the same name as.
        /// </summary>
        private void PopulateSvgFields()
        {
            TElements elements = this.Elements;
            // Every public writable property is bound; a mandatory one that cannot be found makes
            // the constructor throw.
            var fields = elements.GetType()
                .GetProperties()
                .Where(x => x.CanWrite);

            foreach (var i in fields)
            {
                if (IsListType(i))
                {
                    SetListElementsProperty(i);
                    continue;
                }

                SetElementsProperty(i);
            }
        }

        private static bool IsListType(PropertyInfo fieldInfo)
        {
            // Only properties declared exactly as IList<T> count as lists; List<T> or
            // IEnumerable<T> properties go through single-element binding and get an Element
            // assigned.
            return fieldInfo.PropertyType.IsGenericType &&  fieldInfo.PropertyType.GetGenericTypeDefinition() == typeof(IList<>);
        }

        /// <summary>
        /// Sets the value of a specific element in the graph.
        /// </summary>
        /// <param name="fieldInfo"></param>
        private void SetElementsProperty(PropertyInfo fieldInfo)
        {
            // Lookups try snake_case, then camelCase, then the exact name, taking the first hit.
            var elem = FindElementByName(fieldInfo.Name);

            if (elem == null)
            { 
                if (IsMandatoryElement(fieldInfo))
                    throw new KeyNotFoundException($"Could not find element with id similar to {fieldInfo.Name} in SVG");
                return;
            }

            fieldInfo.SetValue(Elements, elem);
        }

        private static bool IsMandatoryElement(PropertyInfo fieldInfo)
        {
            return fieldInfo.GetCustomAttribute<OptionalElementAttribute>() == null;
        }
        private void SetListElementsProperty(PropertyInfo fieldInfo)
        {
            IList<Element> elements = new List<Element>();
            Element elem;
            // List items are numbered from 1 with no gaps; the scan stops at the first missing
            // number, so e.g. items 1, 2 and 4 yield only two. With none found the property gets
            // an empty list, never an exception.
            var count = 1;
            do
            {
                elem = FindElementByName(fieldInfo.Name + count);
                if (elem != null)
                {
                    elements.Add(elem);
                }

                count++;
            }
            while (elem != null);

            if (fieldInfo.PropertyType == typeof(IList<Text>))
            {
                // The id passed is the first missing one, so an error message names that id rather
                // than the element that was not text.
                var texts = ToTextElementList(elements, fieldInfo.Name + count);
                fieldInfo.SetValue(Elements, texts);
                return;
            }

            //default assignment (List)
            fieldInfo.SetValue(Elements, elements);
        }



        private static List<Text> ToTextElementList(IEnumerable<Element> list, string elementId)
        {
            List<Text> texts = new List<Text>();
                foreach (var e in list)
                {
                    if (!(e is Text e1))
                        throw new ArgumentException($"The element {elementId} is not a text element");

                    texts.Add(e1);
                }

            return texts;
        }

        /// <summary>
        /// Finds an element by its specified name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns>Element if name matches svg and null if not</returns>
        private Element FindElementByName(string name)
        {
            return NGraphicsExtensions.GetNodeById(_reader.Graphic, ToSnakeCase(name))
                ?? NGraphicsExtensions.GetNodeById(_reader.Graphic, ToCamelCase(name))
                ?? NGraphicsExtensions.GetNodeById(_reader.Graphic, name);
        }

        private static string ToSnakeCase(string str)
        {
            //https://stackoverflow.com/questions/4303315/converting-a-camelcase-string-to-snake-case-in-c-sharp
            return string.Concat(
                str.Select((x, i) => i > 0 && (char.IsUpper(x) || char.IsDigit(x)) ? "_" + x.ToString(CultureInfo.CurrentCulture) : x.ToString(CultureInfo.CurrentCulture))
                ).ToLower(CultureInfo.CurrentCulture);
        }

        private static string ToCamelCase(string str)
        {
            // Throws on an empty string; property names are never empty, so this is only reached
            // with real names.
            return $"{char.ToLower(str[0], CultureInfo.CurrentCulture)}{str.Substring(1)}";
        }
    }
}
