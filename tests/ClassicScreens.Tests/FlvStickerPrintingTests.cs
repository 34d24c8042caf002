using System;
using System.Linq;
using System.Xml.Linq;
using NorreRo.Core;
using NorreRo.FLV.Graphics;
using NorreRo.FLV.Installers;
using PRIRONOR.Certificates.FLV.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// FLV's sticker printing after the results: the item puts the screen after the results, and
    /// the sticker template the installer's resolver picks for the certificate's sticker is filled
    /// from the certificate (the screen's view model needs WPF, and centring the texts GDI+, which
    /// do not load here).
    /// </summary>
    [Collection("FLV")]
    public class FlvStickerPrintingTests
    {
        private static IFLVCertificate NewCertificate()
        {
            var certificate = ModuleHost.Certificate<IFLVCertificate>(new CertificateInstaller());
            certificate.Code = certificate.StartCode = "FLV";
            certificate.LoadDsmDevice(ModuleHost.Device(15, 0.01m), true);
            certificate.InspectionData.InspectionType = TypeOfInspection.PeriodicInspection;
            return certificate;
        }

        private static XElement Element(string svg, string id) =>
            XDocument.Parse(svg).Descendants().Single(e => (string)e.Attribute("id") == id);

        [Fact]
        public void After_the_results_of_a_conform_periodic_inspection_sticker_printing_marks_the_month_of_the_next_inspection_on_the_green_sticker()
        {
            var screens = ModuleHost.Item("FLV").Screens.Items;
            var results = Array.FindIndex(screens, s => s.Name == "Results");
            Assert.Equal("StickerPrinting", screens[results + 1].Name);
            Assert.All(screens.Skip(results), s => Assert.Equal(ScreenType.Final, s.Type));

            var certificate = NewCertificate();
            certificate.ResultsScreenRun.NextInspectionDate = new DateTime(2027, 3, 14);
            certificate.ResultsScreenRun.StickerType = StickerType.GreenMI78;

            var template = ModuleHost.Container.Resolve<IStickerTemplateResolver>()
                .GeTemplate(certificate.ResultsScreenRun.StickerType.Value, true, 101.5);
            Assert.True(template.SetMonth(certificate.ResultsScreenRun.NextInspectionDate.Value));
            template.HideBorder();
            var svg = template.SaveToSvg();

            Assert.Equal("#000000", (string)Element(svg, "month3").Attribute("fill"));
            Assert.Equal("none", (string)Element(svg, "month4").Attribute("fill"));
            Assert.Equal("0", (string)Element(svg, "border").Attribute("stroke-opacity"));
        }

        [Fact]
        public void A_failing_certificate_gets_the_one_size_red_sticker_without_a_date_and_a_result_with_no_sticker_gets_none()
        {
            NewCertificate();
            var resolver = ModuleHost.Container.Resolve<IStickerTemplateResolver>();

            var small = resolver.GeTemplate(StickerType.RedMI78, false, 203);
            Assert.False(small.SetYear(new DateTime(2027, 3, 14)));
            Assert.False(small.SetMonth(new DateTime(2027, 3, 14)));
            Assert.Equal("160", (string)XDocument.Parse(small.SaveToSvg()).Root.Attribute("width"));
            Assert.Equal("80", (string)XDocument.Parse(resolver.GeTemplate(StickerType.GreenMI78, false, 203).SaveToSvg()).Root.Attribute("width"));

            Assert.Null(resolver.GeTemplate(StickerType.Blue, true, 203));
        }
    }
}
