using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using NorreRo.Dimensioning.Installers;
using NorreRo.Dimensioning.Process.Implementation;
using NorreRo.Dimensioning.ViewModel;
using NorreRo.Dimensioning.ViewModel.Decision;
using NorreRo.Dimensioning.ViewModel.DimensionalAccuracy.Static;
using NorreRo.Dimensioning.ViewModel.EquipmentSelection;
using NorreRo.Dimensioning.ViewModel.Final;
using NorreRo.Dimensioning.ViewModel.SystemCondition;
using NorreRo.Dimensioning.ViewModel.TestSelection;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.DIM.Models;
using PRIRONOR.Certificates.DIM.Models.Test;
using Xunit;
using static ClassicScreens.Tests.BarcodeNavigationTests;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// Dimensioning at and after its decision, as the navigation walks its certificates.xml item: a static dimensioner's
    /// accuracy read as found 0.5 cm above and 1.5 cm below the box (its tolerance, the readability, 0.5 cm), then
    /// completed at the decision, or read again as left after Perform As Left.
    /// </summary>
    public class DimensioningDecisionTests
    {
        /// <summary>
        /// A static accuracy test of a run as its constructor builds it (its box setter names WPF's dispatcher, which does
        /// not load here), added to the run as the run adds it.
        /// </summary>
        internal static StaticDimensionalAccuracyViewModel Accuracy(DimensioningTestContainerViewModel run)
        {
            var procedure = run.CurrentCertificate.TestProcedures.DimensionalAccuracyTests.Single();
            var test = (StaticDimensionalAccuracyViewModel)RuntimeHelpers.GetUninitializedObject(typeof(StaticDimensionalAccuracyViewModel));
            void Set(Type type, string field, object value) => type.GetField(field, XrScResumeTests.Members).SetValue(test, value);
            Set(typeof(BaseTestViewModel<DimensioningCertificate>), "_baseViewModel", run);
            Set(typeof(BaseValidatingViewModel), "localMessages", new ObservableCollection<Message>());
            Set(typeof(BaseValidatingViewModel), "messages", new ObservableCollection<Message>());
            Set(typeof(BaseTestProcedureViewModel), "<IsAsLeft>k__BackingField", run.IsAsLeftTest);
            Set(typeof(BaseTestProcedureViewModel), "selectedBox", procedure.SelectedEquipment);
            Set(typeof(BaseReadingBasedTestProcedureViewModel<LocationOption>), "<TestProcedure>k__BackingField", procedure);
            Set(typeof(StaticDimensionalAccuracyViewModel), "testPointCreator",
                (Func<bool, int, string, Reading, Reading, Reading, TestPoint<LocationOption>>)TestPoint<LocationOption>.InitializeTestPointForOption);
            Set(typeof(StaticDimensionalAccuracyViewModel), "readingCreator", (Func<string, double, double, IndicationResult, Reading>)Reading.InitializeReading);
            var configuration = run.CurrentCertificate.Device.Configuration;
            test.Readings = new ObservableCollection<BaseTestReadingItemViewModel>(procedure.TestPoints.Select(x => StaticReadingItemViewModel.InitializeReading(test,
                procedure.SelectedEquipment.GetDimension(configuration.UnitOfMeasure), configuration.Readability, procedure.Tolerance, run.IsAsLeftTest, x)));
            test.IsFocusValid = true;
            run.AddTest(test);
            return test;
        }

        /// <summary> Each dimension of each point read off the box by the given deviations, one point after the other. </summary>
        internal static void Read(BaseTestProcedureViewModel test, params double[] deviations)
        {
            foreach (var (point, i) in test.Readings.Cast<BaseDimensionTestReadingItemViewModel>().Select((x, i) => (x, i)))
                foreach (var dimension in new[] { point.Width, point.Height, point.Length })
                    dimension.Reading = dimension.TestValue + deviations[i % deviations.Length];
        }

        /// <summary> Each rating of a checklist answered with its first choice, its fields checked. </summary>
        internal static T Rate<T>(T test) where T : DimensioningBaseTestViewModel
        {
            foreach (var rating in test.GetType().GetProperties().Where(x => x.CanWrite && Nullable.GetUnderlyingType(x.PropertyType)?.IsEnum == true))
                rating.SetValue(test, Enum.GetValues(Nullable.GetUnderlyingType(rating.PropertyType)).GetValue(0));
            test.IsFocusValid = true;
            test.Validate();
            return test;
        }

        /// <summary> The heights the certificate stores for its accuracy points, as found or as left. </summary>
        internal static double?[] Heights(TestProcedure<LocationOption> procedure, bool asLeft) =>
            procedure.TestPoints.Select(x => ((Reading)((DimensionReading)(asLeft ? x.AsLeftReading : x.AsFoundReading)).Height).ReadingValue.Actual).ToArray();

        /// <summary> An option chosen at the decision and the handler its Next raises after its save (the navigation moves on after). </summary>
        internal static void Decide(CertificateNavigation navigation, DecisionOption option)
        {
            var decision = Current<DecisionViewModel>(navigation);
            decision.DecisionOptionViewModels.Single(x => x.DecisionOption == option).Selected = true;
            ((MiraCalBaseViewModel.VoidDelegate)typeof(MiraCalBaseViewModel).GetField("OnMovingNext", XrScResumeTests.Members).GetValue(decision))();
        }

        /// <summary> The screens the navigation shows after the decision. </summary>
        private static string[] AfterDecision(CertificateNavigation navigation)
        {
            var screens = ModuleHost.Item("DIM").Screens.Items;
            return ClvNavigationTests.Walk(navigation, Array.FindIndex(screens, x => x.Name == "Decision") + 1, screens.Length).Select(x => x.Name).ToArray();
        }

        /// <summary>
        /// A new certificate from the DIM item through its set-up screens and as-found tests to its decision: for a new
        /// device (an id given), with a test selection and as-found readings of its own (else the accuracy read 0.5 above
        /// and 1.5 below).
        /// </summary>
        internal static (DimensioningCertificate, CertificateNavigation) AtDecision(long id = 0, Action<TestSelectionViewModel> select = null,
            Action<DimensioningTestContainerViewModel> read = null)
        {
            _ = XrScResumeTests.Wpf.Value;
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            typeof(NorreRo.Core.Common.LanguageInstance).GetProperty("Current").SetValue(null, new WpfNames.English());
            // The container keeps one certificate a process: each test's is a new one, built as the container builds it.
            ModuleHost.Container.Install(new CertificateInstaller());
            var certificate = new DimensioningCertificate(ModuleHost.Container.Resolve<IArmService>(), ModuleHost.Container.Resolve<ITechnicianInfo>());
            certificate.Code = certificate.StartCode = "DIM";
            var device = DimensioningCertificateTests.Dimensioner();
            if (id != 0)
                (device.Id, device.SerialNumber) = (id, "DIM-" + id);
            certificate.LoadDsmDevice(device, true);
            var navigation = Navigation(ModuleHost.Item("DIM"), certificate);
            // The decision locks the screens through the current navigation (set once a process).
            CertificateNavigation.Current = navigation;
            navigation.StartCertificate();
            Next(navigation);
            Next(navigation);
            // The test selection as the technician's settings leave it (the system condition and one accuracy test), or as chosen.
            select?.Invoke(Current<TestSelectionViewModel>(navigation));
            Next(navigation, wpfView: true);
            // The box list's collection view is WPF's: the registry's box listed and ticked as the screen lists it.
            var equipment = Current<TestEquipmentSelectionViewModel>(navigation);
            equipment.EquipmentItemViewModels = new ObservableCollection<EquipmentItemViewModel>(
                DimensioningCertificateTests.Boxes().Select(x => EquipmentItemViewModel.CreateEquipmentItemViewModel(equipment, x, true)));
            equipment.Filter = new EquipmentFilterViewModel();
            Next(navigation, wpfView: true);

            var asFound = Current<DimensioningTestContainerViewModel>(navigation);
            foreach (var condition in asFound.GetTests().OfType<SystemConditionViewModel>())
                Rate(condition).LastPerformedDate = DateTime.Today;
            if (read == null)
                Read(Accuracy(asFound), 0.5, -1.5);
            else
                read(asFound);
            Next(navigation);
            return (certificate, navigation);
        }

        /// <summary>
        /// The ending tests the test selection leaves on (additional procedures, service recommendations) answered, the
        /// final screen's Next; the certificate read back as the module's factory reads it.
        /// </summary>
        internal static TestProcedure<LocationOption> Finish(DimensioningCertificate certificate, CertificateNavigation navigation)
        {
            foreach (var test in Current<EndingTestProceduresContainerViewModel>(navigation).GetTests().Cast<DimensioningBaseTestViewModel>())
                Rate(test);
            Next(navigation);
            Assert.IsType<FinalViewModel>(Current<MiraCalBaseViewModel>(navigation));
            Next(navigation);
            Assert.True(certificate.Complete);
            return ModuleHost.Reloaded<DimensioningCertificate>(certificate, typeof(DimensioningCertificateFactory)).TestProcedures.DimensionalAccuracyTests.Single();
        }

        [Fact]
        public void A_certificate_completed_at_its_decision_goes_on_to_its_final_screen_with_its_as_found_results()
        {
            var (certificate, navigation) = AtDecision();
            Decide(navigation, DecisionOption.Complete);
            Assert.Equal(new[] { "EndingTestProcedures", "Final" }, AfterDecision(navigation));
            Next(navigation);

            var procedure = Finish(certificate, navigation);
            Assert.False(procedure.AsLeftTestPerformed);
            Assert.Equal(new double?[] { 20.5, 18.5, 20.5, 18.5, 20.5, 18.5 }, Heights(procedure, false));
            Assert.Equal(IndicationResult.Fail, procedure.TestProcedureStatus);
        }

        [Fact]
        public void Perform_as_left_at_the_decision_reads_the_accuracy_again_as_left_and_completes()
        {
            var (certificate, navigation) = AtDecision();
            Decide(navigation, DecisionOption.PerformAsLeft);
            Assert.Equal(new[] { "AsLeftTests", "EndingTestProcedures", "Final" }, AfterDecision(navigation));
            // The as-left run's accuracy test is built below (WPF's dispatcher, as above).
            Next(navigation, wpfView: true);

            var asLeft = Current<DimensioningTestContainerViewModel>(navigation);
            Assert.True(asLeft.IsAsLeftTest);
            var test = Accuracy(asLeft);
            Assert.True(test.EnableForEditing);
            // At the limit both ways (the tolerance is the readability, 0.5 cm).
            Read(test, 0.5, -0.5);
            Assert.All(test.Readings.Cast<StaticReadingItemViewModel>(), x => Assert.Equal(IndicationResult.Warn, x.Height.Status));
            Next(navigation);

            var procedure = Finish(certificate, navigation);
            Assert.True(procedure.AsLeftTestPerformed);
            Assert.Equal(new double?[] { 20.5, 19.5, 20.5, 19.5, 20.5, 19.5 }, Heights(procedure, true));
            Assert.Equal(new double?[] { 20.5, 18.5, 20.5, 18.5, 20.5, 18.5 }, Heights(procedure, false));
            Assert.Equal(IndicationResult.Warn, procedure.TestProcedureStatus);
        }

        [Fact]
        public void The_final_screen_proposes_the_last_day_of_the_calibration_month_a_year_later()
        {
            var (certificate, navigation) = AtDecision();
            Decide(navigation, DecisionOption.Complete);
            Next(navigation);
            // Calibrated on 31 January (a resumed certificate keeps its date): the proposal does not hang on today's date.
            certificate.DefaultAsLeftCalibrationDate = new DateTime(2026, 1, 31, 9, 30, 0);
            foreach (var test in Current<EndingTestProceduresContainerViewModel>(navigation).GetTests().Cast<DimensioningBaseTestViewModel>())
                Rate(test);
            Next(navigation);

            Assert.Equal(new DateTime(2027, 1, 31), Current<FinalViewModel>(navigation).NextCalibrationDate?.Date);
        }

        [Fact]
        public void The_ending_screen_asks_the_technician_to_accept_its_warnings_and_names_their_count()
        {
            var (_, navigation) = AtDecision();
            Decide(navigation, DecisionOption.Complete);
            Next(navigation);
            var ending = Current<EndingTestProceduresContainerViewModel>(navigation);
            foreach (var test in ending.GetTests().Cast<DimensioningBaseTestViewModel>())
                Rate(test);
            ending.Translations = new PRIRONOR.Certificates.Common.Utils.TranslationDictionary { ["WarningsAcceptance"] = "Accept {0} warning(s)?" };
            ending.AddWarning("BoxDimensionValidation");
            string asked = null;
            NorreRo.Core.Common.ScreenEventManager.VerifyChangeDelegate decline = (message, yes, no, dispatcher) => { asked = message; no(); };
            NorreRo.Core.Common.ScreenEventManager.VerifyChange += decline;
            try
            {
                Assert.True(ending.IsEditingEnabled);
                Assert.False(ending.GetUserAcceptance());
                Assert.Equal("Accept 1 warning(s)?", asked);
            }
            finally
            {
                NorreRo.Core.Common.ScreenEventManager.VerifyChange -= decline;
            }
        }
    }
}
