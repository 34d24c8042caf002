using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using NorreRo.Dkd.Installers;
using NorreRo.Dkd.Models;
using PRIRONOR.Certificates.Common.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// Dkd's error-of-indication loads under the verification annex for a balance whose verification
    /// interval is not its readability: the points where EN 45501's error limit changes are counted in e.
    /// </summary>
    [Collection("Dkd")]
    public class DkdVerificationPointsTests
    {
        [Fact]
        public void A_class_I_balance_s_verification_points_are_taken_at_its_interval_e()
        {
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var certificate = ModuleHost.Certificate<IDkdCertificate>(new CertificateInstaller());
            certificate.ResetTests();
            certificate.IsWorksheet = certificate.StartedAsWorksheet = false;
            certificate.Code = certificate.StartCode = "DK";
            // 220 g, d 0.1 mg, e 1 mg, class I.
            var device = ModuleHost.Device(220, 0.0001m);
            device.DeviceConfigurationWeighingData.E1 = 0.001m;
            device.DeviceConfigurationWeighingData.Class = "I";
            device.DeviceConfigurationWeighingData.UnitOfMeasure = "g";
            certificate.LoadDsmDevice(device, true);
            certificate.SelectedWeights = new List<WeightEquipment>();
            certificate.SelectedToleranceAnnex = ToleranceType.Verification;
            certificate.CurrentOption = Options.AsFound;
            certificate.NumberOfErrorOfIndicationPoints = 5;
            certificate.AdditionalPoints.Clear();

            var loads = NorreRo.Core.Proxy.Current.Get<NorreRo.Dkd.Calculations.IErrorOfIndicationCalculations>().GetDefaultTestLoads(certificate)
                .Where(x => x.AssociatedTolerance == ToleranceType.Verification).Select(x => x.Load.Value);

            // Up: zero, the smallest load (100 d, raised to 1 g), class I's band tops 50 000 e and 200 000 e, the capacity; then down.
            Assert.Equal(new[] { 0d, 1, 50, 200, 220, 200, 50, 1, 0 }, loads.Select(x => System.Math.Round(x, 6)));
        }

        /// <summary>
        /// A class II balance (6200 g, d = e = 0.05 g) verified: its smallest load is 20 e (1 g), as EN 45501 gives for
        /// e up to 0.05 g; 50 e is for e of 0.1 g and more.
        /// </summary>
        [Fact]
        public void A_class_II_balance_under_0_1_g_takes_its_smallest_verification_load_at_20_e()
        {
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var certificate = ModuleHost.Certificate<IDkdCertificate>(new CertificateInstaller());
            certificate.ResetTests();
            certificate.IsWorksheet = certificate.StartedAsWorksheet = false;
            certificate.Code = certificate.StartCode = "DK";
            var device = ModuleHost.Device(6200, 0.05m);
            device.DeviceConfigurationWeighingData.Class = "II";
            device.DeviceConfigurationWeighingData.UnitOfMeasure = "g";
            certificate.LoadDsmDevice(device, true);
            certificate.SelectedWeights = new List<WeightEquipment>();
            certificate.SelectedToleranceAnnex = ToleranceType.Verification;
            certificate.CurrentOption = Options.AsFound;
            certificate.NumberOfErrorOfIndicationPoints = 5;
            certificate.AdditionalPoints.Clear();

            var loads = NorreRo.Core.Proxy.Current.Get<NorreRo.Dkd.Calculations.IErrorOfIndicationCalculations>().GetDefaultTestLoads(certificate)
                .Where(x => x.AssociatedTolerance == ToleranceType.Verification).Select(x => System.Math.Round(x.Load.Value, 6)).ToList();

            Assert.Equal(new[] { 0d, 1 }, loads.Take(2));
        }
    }
}
