using System.Linq;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300;
using NorreRo.PCC.ViewModels.Customer;
using NorreRo.PCC.ViewModels.MeasurementUnits;
using NorreRo.PCC.ViewModels.Reference;
using NorreRo.PCC.ViewModels.SystemDefinition;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.Certificates.PCC.Models.Calibration;
using Xunit;

namespace Classic.Tests
{
    public class PccCertificateTests
    {
        /// <summary> A resistance point of the M300 calibration screen, whose screen gives it a 0.5 % limit. </summary>
        private static M300ChannelEntryVM Channel(PCCCertificate certificate, decimal reference, decimal measured)
        {
            var entry = ClassicScreen.Of<M300ChannelEntryVM>(certificate).With("_limit", 0.5m);
            entry.LabelVal = reference;
            entry.MeasVal = measured;
            return entry;
        }

        private static PointChannelEntry Point(M300ChannelEntryVM entry) =>
            new PointChannelEntry { Point = "10.0 M", Limit = new DecimalNumberDisplay(0.5m, "0.0"), LabelVal = new DecimalNumberDisplay(entry.LabelVal, "F1"), MeasVal = new DecimalNumberDisplay(entry.MeasVal, "F1"), Error = new DecimalNumberDisplay(entry.EntryError, "F2"), PassFail = entry.PassFail };

        /// <summary>
        /// The analyser calibration as its certificates.xml item starts it, through the shipped settings:
        /// the customer screen accepts the device (the item's model type and allowable models), an M300
        /// (no parts in the settings) skips the system definition, reference and measurement unit
        /// screens, its channel is judged against the calibration screen's limit as found (out) and as
        /// left (in) after the decision, and read back after a save and reload.
        /// </summary>
        [Fact]
        public void Pcc_certificate_judges_the_channel_checks_of_both_passes_and_keeps_them_through_a_reload()
        {
            var item = ClassicHost.Item("PCC");
            Assert.Equal("Calibration", item.Screens.Items.Last(s => s.Name == "Calibration").UniqueOption);
            var certificate = ClassicHost.Certificate<PCCCertificate>(item);
            certificate.Device = ClassicHost.Bootstrap.Resolve<PCCDevice>();
            certificate.Device.Model = "m300";
            certificate.Device.ModelType = item.AccectableModelTypes.Single();
            certificate.Device.Manufacturer = "OEM";
            certificate.CertificateSettings = item.Settings;
            Assert.Equal(PCCSupportedDeviceModel.M300, certificate.Device.DeviceModel);
            Assert.Empty(ClassicScreen.Failures(new CustomerVMValidator(), ClassicScreen.Of<CustomerVM>(certificate)));
            Assert.False(ClassicScreen.Of<SystemDefinitionVM>(certificate).ShouldDisplay());
            Assert.False(ClassicScreen.Of<ReferenceVM>(certificate).ShouldDisplay());
            Assert.False(ClassicScreen.Of<MeasurementUnitsVM>(certificate).ShouldDisplay());

            var asFound = Channel(certificate, 100m, 100.8m);
            Assert.Equal(0.8m, asFound.EntryError);
            Assert.Equal(IndicationResult.Fail, asFound.PassFail);
            certificate.CalibrationAsFound = new PCCCalibration_M300 { ChannelA = new[] { Point(asFound) } };
            certificate.OptionsPerformed = UniqueOption.Calibration;
            var asLeft = Channel(certificate, 100m, 100.1m);
            Assert.Equal(IndicationResult.Pass, asLeft.PassFail);
            certificate.CalibrationAsLeft = new PCCCalibration_M300 { ChannelA = new[] { Point(asLeft) } };

            var reloaded = ClassicHost.Reloaded<PCCCertificate>(certificate);
            var found = ((PCCCalibration_M300)reloaded.CalibrationAsFound).ChannelA.Single();
            Assert.Equal(IndicationResult.Fail, found.PassFail);
            Assert.Equal(0.8m, found.Error.ActualValue);
            Assert.Equal(IndicationResult.Pass, ((PCCCalibration_M300)reloaded.CalibrationAsLeft).ChannelA.Single().PassFail);
            Assert.Equal(UniqueOption.Calibration, reloaded.OptionsPerformed);
            Assert.Equal(PCCSupportedDeviceModel.M300, reloaded.Device.DeviceModel);
        }

        [Fact]
        public void Device_of_a_model_the_calibration_screens_do_not_know_has_no_supported_model()
        {
            Assert.Null(new PCCDevice { Model = "M999" }.DeviceModel);
        }
    }
}
