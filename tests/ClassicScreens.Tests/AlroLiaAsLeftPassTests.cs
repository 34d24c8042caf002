using System.Linq;
using System.Runtime.CompilerServices;
using NorreRo.AlroLia.ViewModels;
using NorreRo.AlroLia.ViewModels.Tests;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.ALROLIA.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// ALROLIA's weighing performance and repeatability read as found and again as left (the decision's AsLeft), off the load on both
    /// sides, saved and read back as a resume reads it; the as-left screens restored show the as-left readings and
    /// save them again as they were (the screens' constructors need WPF: each test is built over a bare run).
    /// </summary>
    [Collection("XR")]
    public class AlroLiaAsLeftPassTests
    {
        private static T Run<T>(IOVscCertificate certificate, Options pass) where T : AlroLiaBaseTestRunViewModel
        {
            var run = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
            typeof(MiraCalBaseViewModel<IOVscCertificate>).GetProperty("CurrentCertificate").SetValue(run, certificate);
            run.StoredOption = pass;
            run.Translations = new TranslationDictionary();
            return run;
        }

        // Each screen with the fewest points the certificate allows.
        private static WeighingPerformanceTestViewModel Performance(IOVscCertificate certificate, Options pass) =>
            new WeighingPerformanceTestViewModel(Run<WeighingPerformanceViewModel>(certificate, pass), 1, certificate.MinWeighingPerformanceIncreasingTestPoints, false, 0);

        private static RepeatabilityTestViewModel Repeatability(IOVscCertificate certificate, Options pass) =>
            new RepeatabilityTestViewModel(Run<RepeatabilityViewModel>(certificate, pass), 1, certificate.MinRepeatabilityTestPoints);

        /// <summary> One pass's readings entered (off the load by the pass's error, sign alternating by point) and saved. </summary>
        private static (double[], double[]) Enter(IOVscCertificate certificate, Options pass, double error)
        {
            certificate.CurrentOption = pass;
            var performance = Performance(certificate, pass);
            foreach (var (reading, i) in performance.IncreasingReadings.Select((x, i) => (x, i)))
            {
                reading.TestLoad = 10000 * (i + 1);
                reading.Reading = reading.TestLoad + (i % 2 == 0 ? error : -error);
            }
            performance.Save();
            var repeatability = Repeatability(certificate, pass);
            repeatability.TestLoad = 30000;
            foreach (var (reading, i) in repeatability.Readings.Select((x, i) => (x, i)))
                reading.Reading = 30000 + (i % 2 == 0 ? error : 0);
            repeatability.Save();
            return (performance.IncreasingReadings.Select(x => x.Reading).ToArray(), repeatability.Readings.Select(x => x.Reading).ToArray());
        }

        [Fact]
        public void The_as_left_screens_restored_on_resume_show_and_keep_the_as_left_readings()
        {
            _ = XrScResumeTests.Wpf.Value;
            var certificate = ModuleHost.Certificate<IOVscCertificate>(new NorreRo.AlroLia.Installers.CertificateInstaller());
            certificate.Code = certificate.StartCode = "ALROLIA";
            certificate.LoadDsmDevice(ModuleHost.Device(60000, 20), true);
            certificate.VehicleScaleCertificateType = VehicleScaleCertificateTypes.Reverification;
            certificate.VehicleScaleApplicableOimlToleranceType = VehicleScaleApplicableOIMLToleranceTypes.InService;
            certificate.PerformWeighingPerformance = certificate.PerformRepeatability = true;
            var asFound = Enter(certificate, Options.AsFound, 20);
            // The decision: an as-left pass after the as-found one.
            certificate.OptionsPerformed = UniqueOption.AsFoundAndAsLeft;
            var asLeft = Enter(certificate, Options.AsLeft, -20);

            var resumed = ModuleHost.Reloaded<AlroLiaCertificate>(certificate);
            resumed.LoadDsmDevice(ModuleHost.Device(60000, 20), false);
            var performance = Performance(resumed, Options.AsLeft);
            var repeatability = Repeatability(resumed, Options.AsLeft);
            performance.Restore();
            repeatability.Restore();
            Assert.Equal(asLeft.Item1, performance.IncreasingReadings.Select(x => x.Reading));
            Assert.Equal(asLeft.Item2, repeatability.Readings.Select(x => x.Reading));
            performance.Save();
            repeatability.Save();
            Assert.Equal(asLeft.Item1, resumed.WeighingPerformance.Test.TestPoints.Select(x => (double)x.AsLeft.Reading));
            Assert.Equal(asFound.Item1, resumed.WeighingPerformance.Test.TestPoints.Select(x => (double)x.AsFound.Reading));
            Assert.Equal(asLeft.Item2, resumed.Repeatability.Test.TestPoints.Select(x => (double)x.AsLeft.Reading));
            Assert.Equal(asFound.Item2, resumed.Repeatability.Test.TestPoints.Select(x => (double)x.AsFound.Reading));
        }
    }
}
