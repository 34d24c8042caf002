using PRIRONOR.Certificates.Graphs.SvgTemplates;
using NGraphics;
using System;
using System.Drawing;
using System.Linq;
using Size = System.Drawing.Size;

namespace PRIRONOR.Certificates.Graphs.Example
{
    /// <summary>
    /// A template class for the SVG used in the generation of the image to serve to the client.
    /// Uses an SVG resource file accompanied by binding delivered by the SvgTemplate class.
    /// </summary>
    internal class ExampleGraphTemplate : IExampleGraphTemplate
    {
        private readonly SvgTemplate<ExampleSvgElements> _template =
            new SvgTemplate<ExampleSvgElements>(SVG.Example);

        private ExampleSvgElements Elements => _template.Elements;

        private Transform? _circleTransform;

        /// <summary>
        /// Scales the center circle around its center by the given number.
        /// </summary>
        public void SetSomeNumber(double number)
        {
            var circle = _template.Elements.CenterCircle;
            // Scaling multiplies onto the current scale, so each call starts again from the
            // circle's transform before the first call, giving an absolute size.
            _circleTransform = _circleTransform ?? circle.Transform;
            circle.Transform = _circleTransform.Value;
            circle.ScaleAt(circle.Center(), number);
        }

        /// <summary>
        /// Sets the labels showing the value of the dot in the center of the ladder.
        /// May optionally be a snake case label with a unit behind it.
        /// Displays in the middle of the ladder for now, as can be seen in the svg,
        /// but is actually a pair of variables (id name+X where X is a counter starting at 1)
        /// containing two labels that are placed respectively
        /// 1 above and 1 below half the height of the svg.
        /// </summary>
        /// <param name="theText"></param>
        public void SetSomeText(string theText)
        {
            // The second label shows the reversed string; both labels must exist, as indexing
            // fails if the template has fewer than two.
            var str = new string(theText.Reverse().ToArray());
            Elements.ExampleText[0].String = theText;
            Elements.ExampleText[1].String = str;

            var location = _template.ImageCenter;
            // With image height h, the first label is centered at h/4 and the second at 3h/4.
            location.Y -= _template.ImageCenter.Y/2;
            Elements.ExampleText[0].CenterOnPoint(location);
            location.Y += _template.ImageCenter.Y;
            Elements.ExampleText[1].CenterOnPoint(location);
        }
       
        /// <summary>
        /// Generate a color bitmap from the final template
        /// </summary>
        /// <param name="size"></param>
        /// <returns>A big endian color bitmap (unmanaged memory) prepared for use</returns>
        public Bitmap DrawToBitmap(Size size)
        {
            return _template.DrawOntoBitmap(new NGraphics.Size(size.Width, size.Height));
        }
    }
}
