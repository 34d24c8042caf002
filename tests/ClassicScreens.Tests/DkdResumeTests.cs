using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Installers;
using NorreRo.Dkd.Models;
using NorreRo.Dkd.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// Dkd's test screens on a resume: a dryer's verification read by the changeover method, its readings, additive
    /// weights and temperature test (as found only) entered and saved, the ending temperature taken at the decision, the
    /// certificate read back as a new process reads it, the screens restored as the navigation restores each logged
    /// screen, then saved again.
    /// </summary>
    [Collection("Dkd")]
    public class DkdResumeTests
    {
        internal static T Screen<T>(IDkdCertificate certificate) where T : MiraCalBaseViewModel<IDkdCertificate>
        {
            var screen = XrScResumeTests.Screen<T, IDkdCertificate>(certificate);
            typeof(MiraCalBaseViewModel).GetField("<ProxyAccess>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(screen, NorreRo.Core.Proxy.Current);
            return screen;
        }

        private static BaseTestRunViewModel<IDkdCertificate>[] Screens(IDkdCertificate certificate) => new BaseTestRunViewModel<IDkdCertificate>[]
            { Screen<EccentricityViewModel>(certificate), Screen<ErrorOfIndicationViewModel>(certificate), Screen<RepeatabilityViewModel>(certificate), Screen<TemperatureViewModel>(certificate) };

        /// <summary> Each screen's reading rows (each kind of test keeps them under the same name). </summary>
        internal static List<dynamic> Rows(BaseTestRunViewModel<IDkdCertificate> screen) =>
            screen.GetTests().SelectMany(t => ((System.Collections.IEnumerable)((dynamic)t).Readings).Cast<dynamic>()).ToList();

        [Fact]
        public void A_resumed_verification_shows_and_keeps_its_additive_weights_temperature_passes_and_ending_temperature()
        {
            _ = XrScResumeTests.Wpf.Value;
            Resume();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Resume()
        {
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var module = ModuleHost.Certificate<IDkdCertificate>(new CertificateInstaller());
            module.ResetTests();
            module.Code = module.StartCode = "DK";
            var device = ModuleHost.Device(30, 0.01m);
            module.LoadDsmDevice(device, true);
            module.SelectedAnnexes = new List<Annex> { Annex.Tolerance };
            module.SelectedToleranceAnnex = ToleranceType.Verification;
            module.SelectedDisplayMode = DisplayMode.Changeover;
            module.CurrentOption = Options.AsFound;
            module.OptionsPerformed = UniqueOption.AsFoundOnly;
            module.SelectedThermometer = new ThermometerEquipment { EquipmentNumber = "T-1", Details = new[] { 50, 100, 150 }
                .Select((x, i) => new ThermometerEquipment.Detail { Order = i + 1, Nominal = x, Conventional = x + 0.2 }).ToList() };
            var first = ModuleHost.Reloaded<DkdCertificate>(module);
            first.LoadDsmDevice(device, false);
            foreach (var screen in Screens(first))
            {
                screen.StoredOption = Options.AsFound;
                screen.InitializeViewModel();
                if (screen is TemperatureViewModel)
                {
                    ((dynamic)screen.GetTests().Single()).PerformAsLeft = false;
                    Rows(screen)[0].AsFoundReading = 51.0;
                }
                else
                    foreach (var row in Rows(screen))
                    {
                        row.Reading = 10.01;
                        row.Additive = 0.002;
                    }
                XrScResumeTests.Save(screen);
            }
            // The decision's save (it then suspends the certificate) stores the ending temperature entered there.
            first.AsFoundEndingTemperature = 22;

            var resumed = ModuleHost.Reloaded<DkdCertificate>(first);
            resumed.LoadDsmDevice(device, false);
            var screens = Screens(resumed);
            foreach (var screen in screens)
                screen.Restore(Options.AsFound);
            Assert.All(screens.Take(3).SelectMany(Rows), row => Assert.Equal((10.01, 0.002), ((double)row.Reading, (double)row.Additive)));
            var temperature = (dynamic)screens[3].GetTests().Single();
            Assert.Equal((true, false, 51.0), ((bool)temperature.PerformAsFound, (bool)temperature.PerformAsLeft, (double)temperature.Readings[0].AsFoundReading));
            var decision = Screen<DecisionViewModel>(resumed);
            decision.Restore(Options.AsFound);
            Assert.Equal(22, decision.ActualTemperature);
            foreach (var screen in screens)
                XrScResumeTests.Save(screen);
            Assert.Equal(UniqueOption.AsFoundOnly, resumed.Temperature.Tests.Single().OptionsPerformed);
            Assert.All(resumed.Eccentricity.Tests.SelectMany(x => x.Readings), x => Assert.Equal(0.002, ((VerificationEccentricityReadingPoint)x.AsFound).Additive.Actual));
        }
    }
}
