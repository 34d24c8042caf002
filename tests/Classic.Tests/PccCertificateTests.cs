using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.Certificates.PCC.Models.Calibration;
using Xunit;

namespace Classic.Tests
{
    public class PccCertificateTests
    {
        private static PointChannelEntry Point(string point, decimal error, IndicationResult result) =>
            new PointChannelEntry { Point = point, Limit = new DecimalNumberDisplay(0.5m, "F1"), LabelVal = new DecimalNumberDisplay(10m, "F1"), MeasVal = new DecimalNumberDisplay(10m + error, "F2"), Error = new DecimalNumberDisplay(error, "F2"), PassFail = result };

        /// <summary>
        /// The analyser calibration as its certificates.xml item starts it: an M300's channel checked as
        /// found (out of its limit) and again as left after the decision, read back after a save and reload.
        /// </summary>
        [Fact]
        public void Pcc_certificate_keeps_the_channel_checks_of_both_passes_through_a_reload()
        {
            var item = ClassicHost.Item("PCC");
            Assert.Equal("Calibration", item.Screens.Items.Last(s => s.Name == "Calibration").UniqueOption);
            var certificate = ClassicHost.Certificate<PCCCertificate>(item);
            certificate.Device = ClassicHost.Bootstrap.Resolve<PCCDevice>();
            certificate.Device.Model = "m300";
            Assert.Equal(PCCSupportedDeviceModel.M300, certificate.Device.DeviceModel);

            certificate.CalibrationAsFound = new PCCCalibration_M300 { ChannelA = new[] { Point("P1", 0.8m, IndicationResult.Fail) } };
            certificate.OptionsPerformed = UniqueOption.Calibration;
            certificate.CalibrationAsLeft = new PCCCalibration_M300 { ChannelA = new[] { Point("P1", 0.1m, IndicationResult.Pass) } };

            var reloaded = ClassicHost.Reloaded<PCCCertificate>(certificate);
            var asFound = ((PCCCalibration_M300)reloaded.CalibrationAsFound).ChannelA.Single();
            Assert.Equal(IndicationResult.Fail, asFound.PassFail);
            Assert.Equal(0.8m, asFound.Error.ActualValue);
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
