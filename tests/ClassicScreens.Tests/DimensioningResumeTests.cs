using System.IO;
using System.Linq;
using System.Reflection;
using NorreRo.Core;
using NorreRo.Core.ViewModels;
using NorreRo.Dimensioning.Process.Implementation;
using NorreRo.Dimensioning.ViewModel;
using NorreRo.Dimensioning.ViewModel.Decision;
using NorreRo.Dimensioning.ViewModel.DimensionalAccuracy.Static;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DIM.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// Dimensioning suspended at its decision (its accuracy read as found 0.5 cm above and 1.5 cm below the box) and
    /// resumed as a new process resumes it: the certificate read back by the module's factory, its as-found screen
    /// restored as the navigation restores a logged screen, then left again.
    /// </summary>
    public class DimensioningResumeTests
    {
        [Fact]
        public void A_certificate_suspended_at_its_decision_resumes_its_as_found_screen_with_its_readings()
        {
            var (certificate, navigation) = DimensioningDecisionTests.AtDecision();
            // The decision suspends through the navigation its constructor takes (the process's current one, set once).
            typeof(MiraCalBaseViewModel).GetProperty("Navigation", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(BarcodeNavigationTests.Current<DecisionViewModel>(navigation), navigation);
            DimensioningDecisionTests.Decide(navigation, DecisionOption.Suspend);

            var resumed = ModuleHost.Reloaded<DimensioningCertificate>(certificate, typeof(DimensioningCertificateFactory));
            resumed.IsResumed = true;
            resumed.LoadDsmDevice(DimensioningCertificateTests.Dimensioner(), false);
            // The navigation restores a logged screen into the item's screen of its name whose options hold the logged
            // option (the equipment screen logged before builds its box list with WPF, which does not load here).
            var screen = ModuleHost.Item("DIM").Screens.Items.Single(x => x.Name == "AsFoundTests");
            var logged = resumed.Screens.Single(x => x.Name == screen.Name);
            Assert.Contains(logged.Option, screen.GetOptions());
            var asFound = new DimensioningTestContainerViewModel(resumed, screen.Name, screen.Order ?? 0, screen.GetOptions());
            // Its accuracy test's box setter names WPF's dispatcher: the test is built as the run builds it.
            Assert.Throws<FileNotFoundException>(() => asFound.Restore(logged.Option));
            var accuracy = DimensioningDecisionTests.Accuracy(asFound);

            Assert.Equal(new double?[] { 20.5, 18.5, 20.5, 18.5, 20.5, 18.5 }, accuracy.Readings.Cast<StaticReadingItemViewModel>().Select(x => x.Height.Reading));
            XrScResumeTests.Save(asFound);
            var procedure = resumed.TestProcedures.DimensionalAccuracyTests.Single();
            Assert.Equal(new double?[] { 20.5, 18.5, 20.5, 18.5, 20.5, 18.5 }, DimensioningDecisionTests.Heights(procedure, false));
            Assert.Equal(IndicationResult.Fail, procedure.TestProcedureStatus);
        }
    }
}
