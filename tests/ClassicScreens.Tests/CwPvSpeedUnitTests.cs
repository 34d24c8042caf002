using System.Linq;
using NorreRo.CwPv.Models;
using NorreRo.CwPv.ViewModels;
using NorreRo.CwPv.ViewModels.Tests;
using PRIRONOR.Certificates.Common.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// Barcode, CwPv and XrPv as a new technician runs them; the walks themselves are BarcodeNavigationTests,
    /// CwPvBarcodeWalkTests and the XrPv resume tests: this holds the faults found walking them again.
    /// </summary>
    [Collection("XR")]
    public class CwPvSpeedUnitTests
    {
        /// <summary>
        /// A new technician's checkweigher verification, through its screens: its dynamic weight test offers mm/min and
        /// in/min and takes the one of its device's unit (in/min for a device in lb); the unit is stored with the test
        /// and shown again on a resume. A 0.5 kg package's spread may be 0.16 % (0.8 g), a 0.5 lb one's (227 g) 0.48 g.
        /// </summary>
        [Theory]
        [InlineData("kg", "mm/min", 0.0008)]
        [InlineData("lb", "in/min", 0.0011)]
        public void A_new_verification_takes_the_speed_unit_of_its_device_and_keeps_it_through_a_resume(string unit, string speedUnit, double spread)
        {
            CwPvBarcodeWalkTests.Host();
            var device = ModuleHost.Device(6, 0.002m);
            (device.DeviceConfigurationWeighingData.UnitOfMeasure, device.DeviceConfigurationWeighingData.Class) = (unit, "XIII(1)");
            ModuleHost.Certificate<CwPvCertificate>(new NorreRo.CwPv.Installers.CertificateInstaller());
            var certificate = new CwPvCertificate();
            var navigation = CwPvBarcodeWalkTests.ToLinearity(ModuleHost.Item("CWPV"), certificate, device);
            var linearity = CwPvBarcodeWalkTests.Test<LinearityTestViewModel>(navigation);
            foreach (var (row, load) in linearity.Readings.Zip(new[] { 0.5, 1, 1.5, 3, 6 }))
                (row.TestLoad, row.Reading) = (load, load + 0.002);
            CwPvBarcodeWalkTests.Next(navigation, linearity);
            var corner = CwPvBarcodeWalkTests.Test<CornerLoadTestViewModel>(navigation);
            corner.TestLoad = 1.5;
            foreach (var row in corner.Readings)
                row.Reading = 1.498;
            CwPvBarcodeWalkTests.Next(navigation, corner);
            var test = CwPvBarcodeWalkTests.Test<DynamicWeightTestViewModel>(navigation);

            Assert.Equal(speedUnit, test.SpeedUnitOfMeasure);
            var reading = test.Readings[0];
            (reading.NominalWeight, reading.MeanValue, reading.Deviation, reading.Speed) = (0.5, 0.5004, 0.0007, 60);
            (reading.Product, reading.ProductNumber, reading.NumberOfWeighings) = ("Flour", "P-1", 20);
            Assert.Equal((spread, IndicationResult.Pass), (reading.Tolerance.Value, reading.DeviationResult));
            CwPvBarcodeWalkTests.Next(navigation, test);
            Assert.Equal(speedUnit, certificate.DynamicWeight.Tests.Single().SpeedUnitOfMeasure);
            var resumed = ModuleHost.Reloaded<CwPvCertificate>(certificate);
            resumed.LoadDsmDevice(device, false);
            resumed.Resume();
            var screen = XrScResumeTests.Screen<DynamicWeightViewModel, ICwPvCertificate>(resumed);
            screen.Restore(Options.None);

            Assert.Equal(speedUnit, resumed.DynamicWeight.Tests.Single().SpeedUnitOfMeasure);
            Assert.Equal(speedUnit, ((DynamicWeightTestViewModel)screen.GetTests().Single()).SpeedUnitOfMeasure);
        }
    }
}
