using System.Linq;
using System.Runtime.CompilerServices;
using NorreRo.CLV.Installers;
using NorreRo.CLV.Models;
using NorreRo.CLV.ViewModels;
using NorreRo.CLV.ViewModels.Tests;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// CLV resumed in its as-left pass (the screens' constructors need WPF, which does not load here:
    /// each test screen is built over a bare run holding the certificate and the screen's pass): a
    /// vehicle scale's error of indication and eccentricity read as found and again as left, off the
    /// load on both sides, saved and read back from the file as a resume reads it; the as-left screens
    /// restored show the as-left readings and save them again as they were.
    /// </summary>
    [Collection("CLV")]
    public class ClvAsLeftResumeTests
    {
        internal static T Run<T>(ICLVCertificate certificate, Options pass) where T : BaseTestRunViewModel<ICLVCertificate>
        {
            var run = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
            typeof(MiraCalBaseViewModel<ICLVCertificate>).GetProperty("CurrentCertificate").SetValue(run, certificate);
            run.StoredOption = pass;
            run.Translations = new TranslationDictionary();
            return run;
        }

        private static ErrorOfIndicationTestViewModel Eoi(ICLVCertificate certificate, Options pass) =>
            new ErrorOfIndicationTestViewModel(Run<ErrorOfIndicationViewModel>(certificate, pass), 1, 2, false, 0);

        private static EccentricityTestViewModel Eccentricity(ICLVCertificate certificate, Options pass) =>
            new EccentricityTestViewModel(Run<EccentricityViewModel>(certificate, pass), 1);

        private static EccentricityTestViewModel.ReadingItem[] Points(EccentricityTestViewModel screen) =>
            screen.Readings.Where(x => x.NearEnabled).SelectMany(x => new[] { x.NearReading, x.FarReading }).ToArray();

        [Fact]
        public void The_as_left_screens_restored_on_resume_show_and_keep_the_as_left_readings()
        {
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var certificate = ModuleHost.Certificate<ICLVCertificate>(new CertificateInstaller());
            certificate.Code = certificate.StartCode = "CLV";
            certificate.LoadDsmDevice(ModuleHost.Device(60000, 20), true);
            certificate.Device.DeviceType = DeviceType.VehicleScales_9;
            certificate.Device.TypeOfInspection = TypeOfInspection.Subsequent_A3;
            certificate.VehicleScaleCertificateType = VehicleScaleCertificateTypes.Canada;
            certificate.PerformErrorOfIndication = certificate.PerformEccentricity = true;
            certificate.Eccentricity.PlatformType = PlatformType.SinglePlatform;
            certificate.Eccentricity.NumberOfSections1 = 2;
            certificate.Eccentricity.UseIndividualLoadCells = true;
            // The error of indication at 20 t and 40 t; the eccentricity at 20 t, near and far on both sections.
            double[] asFound = { 20020, 39980 }, asLeft = { 19980, 40040 };
            double[] eccentricityAsFound = { 20020, 19980, 20000, 20020 }, eccentricityAsLeft = { 19980, 20020, 20020, 20000 };

            certificate.CurrentOption = Options.AsFound;
            Enter(certificate, Options.AsFound, asFound, eccentricityAsFound);
            // The decision: an as-left pass after the as-found one.
            certificate.OptionsPerformed = UniqueOption.AsFoundAndAsLeft;
            certificate.CurrentOption = Options.AsLeft;
            Enter(certificate, Options.AsLeft, asLeft, eccentricityAsLeft);

            var resumed = ModuleHost.Reloaded<CLVCertificate>(certificate);
            resumed.LoadDsmDevice(ModuleHost.Device(60000, 20), false);
            var eoi = Eoi(resumed, Options.AsLeft);
            var eccentricity = Eccentricity(resumed, Options.AsLeft);
            eoi.Restore();
            eccentricity.Restore();

            Assert.Equal(asLeft, eoi.IncreasingReadings.Select(x => x.Reading));
            Assert.Equal(PassFail.Pass, eoi.SensivityAtZero?.Value);
            Assert.Equal(eccentricityAsLeft, Points(eccentricity).Select(x => x.Reading));
            eoi.Save();
            eccentricity.Save();
            Assert.Equal(asLeft, resumed.ErrorOfIndication.Test.TestPoints.Select(x => (double)x.AsLeft.Reading));
            Assert.Equal(asFound, resumed.ErrorOfIndication.Test.TestPoints.Select(x => (double)x.AsFound.Reading));
            var positions = resumed.Eccentricity.Tests[0].Positions;
            Assert.Equal(eccentricityAsLeft, positions.SelectMany(x => new[] { (double)x.NearAsLeft.Reading, (double)x.FarAsLeft.Reading }));
            Assert.Equal(eccentricityAsFound, positions.SelectMany(x => new[] { (double)x.NearAsFound.Reading, (double)x.FarAsFound.Reading }));
        }

        /// <summary> One pass's readings entered on its screens and saved. </summary>
        internal static void Enter(ICLVCertificate certificate, Options pass, double[] readings, double[] eccentricityReadings)
        {
            var eoi = Eoi(certificate, pass);
            eoi.IncreasingReadings[0].TestLoad = 20000;
            eoi.IncreasingReadings[1].TestLoad = 40000;
            eoi.IncreasingReadings[0].Reading = readings[0];
            eoi.IncreasingReadings[1].Reading = readings[1];
            if (pass == Options.AsLeft)
                eoi.SensivityAtZero = eoi.PassFailOptions.First(x => x.Value == PassFail.Pass);
            eoi.Save();

            var eccentricity = Eccentricity(certificate, pass);
            eccentricity.TestLoad = 20000;
            var points = Points(eccentricity);
            for (var i = 0; i < points.Length; i++)
                points[i].Reading = eccentricityReadings[i];
            eccentricity.Save();
        }
    }
}
