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
    /// Dkd's test screens on a resume: a verification read by the changeover method, its readings and additive weights
    /// entered and saved, the certificate read back as a new process reads it, the screens restored as the navigation
    /// restores each logged screen, then saved again.
    /// </summary>
    [Collection("Dkd")]
    public class DkdResumeTests
    {
        private static T Screen<T>(IDkdCertificate certificate) where T : MiraCalBaseViewModel<IDkdCertificate>
        {
            var screen = XrScResumeTests.Screen<T, IDkdCertificate>(certificate);
            typeof(MiraCalBaseViewModel).GetField("<ProxyAccess>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(screen, NorreRo.Core.Proxy.Current);
            return screen;
        }

        private static BaseTestRunViewModel<IDkdCertificate>[] Screens(IDkdCertificate certificate) => new BaseTestRunViewModel<IDkdCertificate>[]
            { Screen<EccentricityViewModel>(certificate), Screen<ErrorOfIndicationViewModel>(certificate), Screen<RepeatabilityViewModel>(certificate) };

        /// <summary> Each screen's reading rows (each kind of test keeps them under the same name). </summary>
        private static List<dynamic> Rows(BaseTestRunViewModel<IDkdCertificate> screen) =>
            screen.GetTests().SelectMany(t => ((System.Collections.IEnumerable)((dynamic)t).Readings).Cast<dynamic>()).ToList();

        [Fact]
        public void A_resumed_changeover_verification_shows_and_keeps_its_additive_weights()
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
            var first = ModuleHost.Reloaded<DkdCertificate>(module);
            first.LoadDsmDevice(device, false);
            foreach (var screen in Screens(first))
            {
                screen.StoredOption = Options.AsFound;
                screen.InitializeViewModel();
                foreach (var row in Rows(screen))
                {
                    row.Reading = 10.01;
                    row.Additive = 0.002;
                }
                XrScResumeTests.Save(screen);
            }

            var resumed = ModuleHost.Reloaded<DkdCertificate>(first);
            resumed.LoadDsmDevice(device, false);
            foreach (var screen in Screens(resumed))
            {
                screen.Restore(Options.AsFound);
                Assert.All(Rows(screen), row => Assert.Equal((10.01, 0.002), ((double)row.Reading, (double)row.Additive)));
                XrScResumeTests.Save(screen);
            }
            Assert.All(resumed.Eccentricity.Tests.SelectMany(x => x.Readings), x => Assert.Equal(0.002, ((VerificationEccentricityReadingPoint)x.AsFound).Additive.Actual));
        }
    }
}
