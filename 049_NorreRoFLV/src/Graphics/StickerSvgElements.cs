/*
 * Lists the SVG elements bound into a sticker template; YearText and CenterYear are marked
 * optional, and StickerTemplate checks YearText for null before writing the year.
 */
using PRIRONOR.Certificates.Graphs.SvgTemplates;
using NGraphics;
using System.Collections.Generic;

namespace NorreRo.FLV.Graphics
{
    internal class StickerSvgElements
    {
        public IList<Element> Month { get; set; }
        [OptionalElement]
        public Text YearText { get; set; }
        [OptionalElement]
        public Element CenterYear { get; set; }
        public Text SerialNumberText { get; set; }
        public Element CenterSN { get; set; }
        public Element Border { get; set; }
    }
}
