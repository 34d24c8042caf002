using System.Linq;
using NorreRo.SSTR.Services.Acceptance;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.Certificates.SSTR.Models.Factories;
using Xunit;

namespace Classic.Tests
{
    public class SstrCertificateTests
    {
        private static IndicationResult Assessed(string model, decimal? responseEfficiency) =>
            new AcceptanceCalculations().GetResponseEfficiencyAssessmentResult(responseEfficiency, new SSTRCertificate { Device = new SSTRDevice { Model = model } });

        /// <summary>
        /// The system suitability certificate as its certificates.xml item starts it: a TOC analyser's
        /// reagent water measured and its response efficiency entered, the response efficiency assessed
        /// by the installer's acceptance calculations, and the data read back after a save and reload.
        /// </summary>
        [Fact]
        public void Sstr_certificate_assesses_the_response_efficiency_and_keeps_its_measurements_through_a_reload()
        {
            var item = ClassicHost.Item("SSTR");
            Assert.Equal(new[] { "Customer", "Solution", "TOC", "ResponseEfficiency", "Acceptance" }, item.Screens.Items.Select(s => s.Name));
            var certificate = ClassicHost.Certificate<SSTRCertificate>(item);
            var data = ClassicHost.Bootstrap.Resolve<ICertificateDataFactory>();
            certificate.Device = ClassicHost.Bootstrap.Resolve<SSTRDevice>();
            certificate.Device.Model = "5000TOC";
            certificate.TOCMeasurementData = data.CreateTocMeasurementData();
            var water = data.CreateTocMeasurementItem();
            water.Material = "ReagentWater";
            water.AverageValue = new DecimalNumberDisplay(99.5m, "0.0");
            certificate.TOCMeasurementData.Measurements.Add(water);
            certificate.ResponseEfficiencyData = data.CreateResponseEfficiencyData();
            certificate.ResponseEfficiencyData.ResponseEfficiencyValue = new DecimalNumberDisplay(98.2m, "0.0");

            certificate.AcceptanceData = data.CreateAcceptanceData();
            certificate.AcceptanceData.ResponseEfficiencyAssessmentResult = ClassicHost.Bootstrap.Resolve<IAcceptanceCalculations>()
                .GetResponseEfficiencyAssessmentResult(certificate.ResponseEfficiencyData.ResponseEfficiencyValue, certificate);
            certificate.CurrentOption = Options.Acceptance;

            var reloaded = ClassicHost.Reloaded<SSTRCertificate>(certificate);
            Assert.Equal(IndicationResult.Pass, reloaded.AcceptanceData.ResponseEfficiencyAssessmentResult);
            Assert.Equal(99.5m, reloaded.TOCMeasurementData.Measurements.OfType<TOCMeasurementItem>().Single().AverageValue.ActualValue);
            Assert.Equal(98.2m, reloaded.ResponseEfficiencyData.ResponseEfficiencyValue.ActualValue);
            Assert.Equal(Options.Acceptance, reloaded.CurrentOption);
        }

        [Fact]
        public void Response_efficiency_limits_count_as_passing_only_for_the_4000TOCe_and_6000TOCi()
        {
            Assert.Equal(IndicationResult.Pass, Assessed("6000TOCi", 115m));
            Assert.Equal(IndicationResult.Fail, Assessed("5000TOC", 115m));
            Assert.Equal(IndicationResult.Fail, Assessed("4000TOCe", 84.9m));
        }

        [Fact]
        public void Response_efficiency_not_entered_is_not_applicable()
        {
            Assert.Equal(IndicationResult.NotApplicable, Assessed("5000TOC", null));
        }
    }
}
