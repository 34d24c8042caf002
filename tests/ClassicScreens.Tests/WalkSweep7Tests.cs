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
    /// Classic certificates walked as a new user walks them: a device's next certificate started from the
    /// specification its last certificate stored.
    /// </summary>
    [Collection("Dkd")]
    public class WalkSweep7Tests
    {
        /// <summary>
        /// A balance calibrated as found under the process annex (1 %, safety factor 2) with an F1 set of 20 kg and
        /// 10 kg, its eccentricity read with the tare taken, completed at the decision and filed by the final screen
        /// (its specification saved): the balance's next certificate starts with the annex, accuracy and safety
        /// factor and with its eccentricity tared again.
        /// </summary>
        [Fact]
        public void A_balance_s_next_certificate_starts_with_the_choices_its_last_certificate_stored()
        {
            _ = XrScResumeTests.Wpf.Value;
            NextCertificate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void NextCertificate()
        {
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var module = DkdCertificateTests.NewCertificate();
            module.NumberOfErrorOfIndicationPoints = 3;
            module.AdditionalPoints.Clear();
            var device = ModuleHost.Device(30, 0.001m);
            device.Id = 772;
            // A new certificate of the balance: a copy of the module's one (the container keeps one), its device loaded.
            DkdCertificate Start()
            {
                var started = ModuleHost.Reloaded<DkdCertificate>(module);
                started.LoadDsmDevice(device, true);
                (started.CurrentOption, started.OptionsPerformed) = (Options.AsFound, UniqueOption.AsFoundOnly);
                return started;
            }
            var first = Start();
            (first.CertificateId, first.DocumentTypeCode) = ("TECH-072-DK", DkdCertificate.NormalDocumentTypeCode);
            first.SelectedWeights = DkdCertificateTests.F1Weights();
            var item = ModuleHost.Item("DK");
            var (navigation, entities) = DkdSingleCalibrationTests.Navigation(item, first);
            var decision = System.Array.FindIndex(item.Screens.Items, x => x.Name == "Decision");
            // The pass the navigation shows up to the decision, read 0.02 kg above and below the loads.
            foreach (var screen in ClvNavigationTests.Walk(navigation, System.Array.FindIndex(item.Screens.Items, x => x.Name == "Equipment") + 1, decision).Select(x => entities[x]))
            {
                screen.InitializeViewModel();
                if (screen is EccentricityViewModel)
                    ((EccentricityTestViewModel)((EccentricityViewModel)screen).GetTests().Single()).UseTare = true;
                if (screen is NorreRo.Core.ViewModels.BaseTestRunViewModel<IDkdCertificate> run)
                    foreach (var (row, i) in DkdResumeTests.Rows(run).Select((x, i) => (x, i)))
                        row.Reading = (double)row.Reading + (i % 2 == 0 ? 0.02 : -0.02);
                XrScResumeTests.Save(screen);
            }
            Assert.True(first.Eccentricity.Tests.Single().UsesTare);
            var decide = (DecisionViewModel)entities[item.Screens.Items[decision]];
            decide.InitializeViewModel();
            decide.EnteringView();
            decide.SelectedOption = decide.Options.Single(x => x.Option == DecisionViewModel.DecisionOption.Complete);
            UspAlroLiaNavigationTests.Decide(decide);
            // The final screen's save and close: its save, then the certificate filed complete with its specification.
            var final = (FinalViewModel)entities[item.Screens.Items.Last()];
            (final.NextCalibrationYears, final.NextCalibrationMonths) = (new(), new());
            final.InitializeViewModel();
            XrScResumeTests.Save(final);
            final.SaveToQueue(first.Complete);
            Assert.Equal("Completed", ClvNavigationTests.Queued("TECH-072-DK").Status);

            var next = Start();
            Assert.True(next.Specification.ShouldUse);
            var method = DkdResumeTests.Screen<MethodViewModel>(next);
            method.InitializeViewModel();
            Assert.Equal((ToleranceType.Process, 0.01, 2d), (method.SelectedToleranceAnnex, (double)method.RequiredWeighingAccuracy, (double)method.SafetyFactor));
            var eccentricity = DkdResumeTests.Screen<EccentricityViewModel>(next);
            eccentricity.StoredOption = Options.AsFound;
            eccentricity.InitializeViewModel();
            Assert.True(((EccentricityTestViewModel)eccentricity.GetTests().Single()).UseTare);
        }
    }
}
