/*
 * Edits a sticker loaded through SvgTemplate and exports it. Text setters write a string and then
 * recenter it on the centre of a marker element, and SetMonth fills one month element black;
 * SaveToSvg serializes whatever edits came before it.
 */
using PRIRONOR.Certificates.Graphs.SvgTemplates;
using System;
using System.IO;
using System.Linq;
using NGraphics;
using static PRIRONOR.Certificates.Graphs.NGraphicsExtensions;

namespace NorreRo.FLV.Graphics
{
    public class StickerTemplate
    {
        private SvgTemplate<StickerSvgElements> _template;

        private StickerSvgElements Elements => _template.Elements;

        public StickerTemplate(Stream svgStream, double pixelsPerInch)
        {
            _template = new SvgTemplate<StickerSvgElements>(svgStream, pixelsPerInch);
        }

        public void SetStickerNumber(string stickerNumber)
        {
            Elements.SerialNumberText.String = stickerNumber;
            // Centering runs after the text changes, so a string of a different length still lands
            // on the CenterSN marker.
            Elements.SerialNumberText.CenterOnPoint(Elements.CenterSN.Center());
        }

        public bool SetYear(DateTime date, string format = "yyyy")
        {
            if (Elements.YearText == null)
            {
                return false;
            }
            Elements.YearText.String = date.ToString(format);
            Elements.YearText.CenterOnPoint(Elements.CenterYear.Center());
            return true;
        }

        public bool SetMonth(DateTime date)
        {
            // The index is date.Month minus one, so March reads index 2; a shorter list, a null
            // list or a null entry returns false without filling anything.
            if (Elements.Month?.Count <= date.Month - 1 || Elements.Month?[date.Month - 1] == null)
            {
                return false;
            }

            Elements.Month[date.Month - 1].SetFill(Colors.Black);
            return true;
        }

        public void HideBorder()
        {
            Elements.Border.Hide();
        }

        public string SaveToSvg()
        {
            return _template.SaveToSvg();
        }
    }
}
