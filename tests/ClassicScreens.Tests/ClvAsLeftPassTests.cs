using System.Collections.ObjectModel;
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
    /// CLV's as-left pass as the decision starts it (the certificate's option AsLeft): the performance and device
    /// configuration screens and a non-vehicle eccentricity, answered as found and again as left, saved, read back as a
    /// resume reads it and restored as the navigation restores each logged screen.
    /// </summary>
    [Collection("XR")]
    public class ClvAsLeftPassTests
    {
        /// <summary> A screen of the certificate (its constructor needs WPF: built without it, its lists empty). </summary>
        private static T Screen<T>(ICLVCertificate certificate) where T : CLVBaseViewModel
        {
            _ = XrScResumeTests.Wpf.Value;
            var screen = XrScResumeTests.Screen<T, ICLVCertificate>(certificate);
            if (screen is PerformanceViewModel performance)
                performance.PassFailOptions = new ObservableCollection<EnumListItem<PassFail>>();
            typeof(T).GetProperty("PassFailNAOptions").SetValue(screen, new ObservableCollection<EnumListItem<PassFailNA>>());
            return screen;
        }

        private static EccentricityNonVehicleViewModel Eccentricity(ICLVCertificate certificate, Options pass) =>
            new EccentricityNonVehicleViewModel(ClvAsLeftResumeTests.Run<EccentricityViewModel>(certificate, pass), 1);

        private static void Answer(ICLVCertificate certificate, PassFailNA answer)
        {
            var performance = Screen<PerformanceViewModel>(certificate);
            var configuration = Screen<DeviceConfigurationViewModel>(certificate);
            performance.InitializeViewModel();
            configuration.InitializeViewModel();
            performance.MotionDetection = performance.PassFailOptions.First(x => x.Value == PassFail.Pass);
            performance.TryToZero = performance.PassFailNAOptions.First(x => x.Value == answer);
            configuration.SleepMode = configuration.PassFailNAOptions.First(x => x.Value == answer);
            XrScResumeTests.Save(performance);
            XrScResumeTests.Save(configuration);
        }

        [Fact]
        public void The_as_left_pass_keeps_its_own_answers_and_the_as_found_load()
        {
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var certificate = ModuleHost.Certificate<ICLVCertificate>(new CertificateInstaller());
            certificate.Code = certificate.StartCode = "CLV";
            certificate.LoadDsmDevice(ModuleHost.Device(30, 0.01m), true);
            certificate.Device.DeviceType = DeviceType.ComputingScales_2;
            certificate.Device.TypeOfInspection = TypeOfInspection.Subsequent_A3;
            certificate.VehicleScaleCertificateType = VehicleScaleCertificateTypes.Canada;
            certificate.PerformEccentricity = true;

            certificate.CurrentOption = Options.AsFound;
            Answer(certificate, PassFailNA.Fail);
            var eccentricity = Eccentricity(certificate, Options.AsFound);
            eccentricity.TestLoad = 10;
            eccentricity.Save();
            // The decision: an as-left pass after the as-found one.
            certificate.OptionsPerformed = UniqueOption.AsFoundAndAsLeft;
            certificate.CurrentOption = Options.AsLeft;
            Answer(certificate, PassFailNA.Pass);
            eccentricity = Eccentricity(certificate, Options.AsLeft);
            Assert.Equal(10, eccentricity.TestLoad);
            eccentricity.Save();

            var resumed = ModuleHost.Reloaded<CLVCertificate>(certificate);
            resumed.LoadDsmDevice(ModuleHost.Device(30, 0.01m), false);
            Assert.Equal(10, resumed.Eccentricity.Tests[0].TestLoad);
            foreach (var (pass, answer) in new[] { (Options.AsFound, PassFailNA.Fail), (Options.AsLeft, PassFailNA.Pass) })
            {
                var performance = Screen<PerformanceViewModel>(resumed);
                var configuration = Screen<DeviceConfigurationViewModel>(resumed);
                performance.Restore(pass);
                configuration.Restore(pass);
                Assert.Equal(answer, performance.TryToZero?.Value);
                Assert.Equal(answer, configuration.SleepMode?.Value);
                // Past the decision only the as-left screens are edited (the navigation locks the others).
                if (pass == Options.AsLeft)
                {
                    XrScResumeTests.Save(performance);
                    XrScResumeTests.Save(configuration);
                }
            }
            Assert.Equal(PassFailNA.Fail, resumed.PerformanceRun.PerformanceAsFound.TryToZero);
            Assert.Equal(PassFailNA.Pass, resumed.PerformanceRun.PerformanceAsLeft.TryToZero);
            Assert.Equal(PassFailNA.Fail, resumed.DeviceConfigurationRun.DeviceConfigurationAsFound.SleepMode);
            Assert.Equal(PassFailNA.Pass, resumed.DeviceConfigurationRun.DeviceConfigurationAsLeft.SleepMode);
        }
    }
}
