using System.Collections.Generic;
using System.Linq;
using NorreRo.SSTR.LookupFiles;
using NorreRo.SSTR.ViewModels.Customer;
using NorreRo.SSTR.ViewModels.ResponseEfficiency;
using NorreRo.SSTR.ViewModels.TOC;
using PRIRONOR.Certificates.Common.Utils;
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
        /// The system suitability certificate as its certificates.xml item starts it, through the shipped
        /// settings: the customer screen accepts the item's TOC model type, the TOC screen lists the
        /// settings' materials with their readings and refuses a reading out of range, each material's
        /// average gives the response efficiency, which the acceptance passes; the data is read back after
        /// a save and reload.
        /// </summary>
        [Fact]
        public void Sstr_certificate_computes_the_response_efficiency_from_the_toc_readings_and_keeps_it_through_a_reload()
        {
            var item = ClassicHost.Item("SSTR");
            Assert.Equal(new[] { "Customer", "Solution", "TOC", "ResponseEfficiency", "Acceptance" }, item.Screens.Items.Select(s => s.Name));
            var certificate = ClassicHost.Certificate<SSTRCertificate>(item);
            var data = ClassicHost.Bootstrap.Resolve<ICertificateDataFactory>();
            certificate.Device = ClassicHost.Bootstrap.Resolve<SSTRDevice>();
            certificate.Device.Model = "5000TOC";
            certificate.Device.ModelType = item.AccectableModelTypes.Single();
            certificate.Device.Manufacturer = "OEM";
            var customer = ClassicScreen.Of<CustomerVM>(certificate);
            Assert.DoesNotContain("RuleValid_ModelType", ClassicScreen.Failures(new CustomerVMValidator(), customer));
            certificate.Device.ModelType = "Analyzer";
            Assert.Contains("RuleValid_ModelType", ClassicScreen.Failures(new CustomerVMValidator(), customer));

            // The TOC screen of a new certificate: one row per material, one reading per configured ordinal.
            var readings = new Dictionary<string, decimal[]> { ["ReagentWater"] = new[] { 20m, 22m, 24m }, ["Sucrose"] = new[] { 520m, 522m, 524m }, ["Benzoquinone"] = new[] { 500m, 502m, 504m } };
            var rows = SSTRSettings.GetMaterials(SettingName.TOC, SettingType.General).Select(material =>
            {
                var row = ClassicScreen.Of<TocItemVM>(certificate);
                row.Material = material;
                row.Readings.AddRange(SSTRSettings.GetReadingsSetting(SettingName.TOC, SettingType.General).Readings.Select(r =>
                {
                    var reading = ClassicScreen.Of<TocItemReadingVM>(certificate);
                    reading.Ordinal = r.Ordinal;
                    reading.ReadingValue = readings[material][r.Ordinal - 1];
                    return reading;
                }));
                return row;
            }).ToList();
            Assert.Equal(readings.Keys, rows.Select(r => r.Material));
            var outOfRange = ClassicScreen.Of<TocItemReadingVM>(certificate);
            outOfRange.ReadingValue = 1000.5m;
            Assert.Contains("RuleRange_Reading", ClassicScreen.Failures(new TocItemReadingVMValidator(), outOfRange));
            Assert.Empty(rows.SelectMany(r => r.Readings).SelectMany(r => ClassicScreen.Failures(new TocItemReadingVMValidator(), r)));

            // Saved as the TOC screen saves it: each row's average in the format of the screen's step.
            certificate.TOCMeasurementData = data.CreateTocMeasurementData();
            foreach (var row in rows)
            {
                var measurement = data.CreateTocMeasurementItem();
                measurement.Material = row.Material;
                measurement.AverageValue = new DecimalNumberDisplay(row.AverageValue, row.Incrementation.GetFormatString());
                certificate.TOCMeasurementData.Measurements.Add(measurement);
            }
            var efficiency = ClassicScreen.Of<ResponseEfficiencyVM>(certificate);
            Assert.Equal(500m, efficiency.LimitResponseValue);
            Assert.Equal(480m, efficiency.SystemSuitabilityResponseValue);
            Assert.Equal(96m, efficiency.ResponseEfficiencyValue);
            certificate.ResponseEfficiencyData = data.CreateResponseEfficiencyData();
            certificate.ResponseEfficiencyData.ResponseEfficiencyValue = new DecimalNumberDisplay(efficiency.ResponseEfficiencyValue, efficiency.Incrementation.GetFormatString());

            certificate.AcceptanceData = data.CreateAcceptanceData();
            certificate.AcceptanceData.ResponseEfficiencyAssessmentResult = ClassicHost.Bootstrap.Resolve<IAcceptanceCalculations>()
                .GetResponseEfficiencyAssessmentResult(certificate.ResponseEfficiencyData.ResponseEfficiencyValue, certificate);
            certificate.CurrentOption = Options.Acceptance;

            var reloaded = ClassicHost.Reloaded<SSTRCertificate>(certificate);
            Assert.Equal(IndicationResult.Pass, reloaded.AcceptanceData.ResponseEfficiencyAssessmentResult);
            Assert.Equal(522m, reloaded.TOCMeasurementData.Measurements.OfType<TOCMeasurementItem>().Single(m => m.Material == "Sucrose").AverageValue.ActualValue);
            Assert.Equal(96m, reloaded.ResponseEfficiencyData.ResponseEfficiencyValue.ActualValue);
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
