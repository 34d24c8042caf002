using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using NorreRo.Dkd.Models;
using NorreRo.Dkd.ViewModels;
using NorreRo.Dkd.ViewModels.Tests;
using PRIRONOR.Certificates.Common.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// Dkd's temperature test under the manufacturer's tolerances when the user changes its number of readings.
    /// </summary>
    [Collection("Dkd")]
    public class DkdTemperatureToleranceTests
    {
        /// <summary>
        /// A moisture analyser's heating (its model's required temperature 100 °C, 2 °C above and 1 °C below) checked at
        /// one more point than required: the required row, read at the thermometer's value, is stored with the tolerance
        /// below and passes.
        /// </summary>
        [Fact]
        public void A_required_temperature_keeps_its_tolerance_when_a_reading_is_added()
        {
            _ = XrScResumeTests.Wpf.Value;
            AddedReading();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AddedReading()
        {
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var certificate = DkdCertificateTests.NewCertificate();
            certificate.SelectedToleranceAnnex = ToleranceType.Manufacturer;
            certificate.CurrentOption = Options.AsFound;
            certificate.Device.Temperatures = new List<TemperatureSettings> { new TemperatureSettings { Order = 1, TargetTemp = 100, ToleranceAbove = 2, ToleranceBelow = 1, UnitOfMeasure = "°C" } };
            certificate.SelectedThermometer = new ThermometerEquipment { EquipmentNumber = "T-1", Details = new[] { 50, 100, 150 }
                .Select((x, i) => new ThermometerEquipment.Detail { Order = i + 1, Nominal = x, Conventional = x }).ToList() };
            var screen = DkdResumeTests.Screen<TemperatureViewModel>(certificate);
            screen.StoredOption = Options.AsFound;
            screen.InitializeViewModel();
            ((TemperatureTestViewModel)screen.GetTests().Single()).NumberOfReadings = 2;
            XrScResumeTests.Save(screen);

            var stored = (ManufacturerTemperatureReadingPoint)certificate.Temperature.Tests.Single().Readings.Single(x => x.TestPoint == 1).AsFound;
            Assert.Equal((1.0, IndicationResult.Pass), ((double?)stored.Tolerance, stored.ToleranceResult));
        }
    }
}
