using System.Runtime.CompilerServices;
using NorreRo.CLV.Installers;
using NorreRo.CLV.Models;
using NorreRo.CLV.ViewModels;
using NorreRo.CLV.ViewModels.Tests;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// A CLV error-of-indication reading row as its screen builds it (the screens' constructors need
    /// WPF, which does not load here: the test screen and its run are built without them, the run
    /// holding the certificate), on a 30 t class III scale read in 10 kg: the row takes its load's
    /// interval and tolerance and judges readings off the load on both sides.
    /// </summary>
    [Collection("CLV")]
    public class ClvReadingJudgedTests
    {
        [Fact]
        public void A_reading_row_takes_its_load_s_interval_and_judges_readings_on_both_sides()
        {
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var certificate = ModuleHost.Certificate<ICLVCertificate>(new CertificateInstaller());
            certificate.Code = certificate.StartCode = "CLV";
            certificate.LoadDsmDevice(ModuleHost.Device(30000, 10), true);
            certificate.Device.TypeOfInspection = TypeOfInspection.Subsequent_A3;
            certificate.VehicleScaleCertificateType = VehicleScaleCertificateTypes.Canada;
            var run = (ErrorOfIndicationViewModel)RuntimeHelpers.GetUninitializedObject(typeof(ErrorOfIndicationViewModel));
            typeof(MiraCalBaseViewModel<ICLVCertificate>).GetProperty("CurrentCertificate").SetValue(run, certificate);
            var screen = (ErrorOfIndicationTestViewModel)RuntimeHelpers.GetUninitializedObject(typeof(ErrorOfIndicationTestViewModel));
            typeof(BaseTestViewModel<ICLVCertificate>).GetField("_baseViewModel", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(screen, run);

            var row = new ErrorOfIndicationTestViewModel.ReadingItem(screen) { TestLoad = 10000 };

            // 1000 e: Canada's in-service limit is 2 e (20 kg).
            Assert.Equal(10, row.Verification);
            Assert.Equal(10, row.Readability);
            Assert.Equal(20, row.Tolerance);
            row.Reading = 10010;
            Assert.Equal(IndicationResult.Pass, row.Result);
            row.Reading = 9970;
            Assert.Equal(IndicationResult.Fail, row.Result);
            row.Reading = 10020;
            Assert.Equal(IndicationResult.Warn, row.Result);
        }
    }
}
