using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using NorreRo.Core;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Models;
using NorreRo.Dkd.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using Xunit;
using Screen = NorreRo.Core.Screen;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// A Dkd single calibration (the device screen's single calibration: one pass, as left only) walked through the
    /// screens the navigation shows: its pass, the decision that judges it, suspended there, resumed in a new
    /// container, completed and saved by the final screen.
    /// </summary>
    [Collection("Dkd")]
    public class DkdSingleCalibrationTests
    {
        private static readonly string Reports = System.IO.Directory.CreateTempSubdirectory("dkd-reports").FullName;

        /// <summary> The navigation over the item's screens, each as the certificate's screens assembly builds it. </summary>
        internal static (CertificateNavigation, Dictionary<Screen, MiraCalBaseViewModel>) Navigation(CertificateItem item, IDkdCertificate certificate)
        {
            var navigation = (CertificateNavigation)RuntimeHelpers.GetUninitializedObject(typeof(CertificateNavigation));
            var build = typeof(DkdResumeTests).GetMethod(nameof(DkdResumeTests.Screen), XrScResumeTests.Members | BindingFlags.Static);
            var entities = item.Screens.Items.ToDictionary(x => x, x => (MiraCalBaseViewModel)build.MakeGenericMethod(typeof(DecisionViewModel).Assembly.GetType(x.ViewModel)).Invoke(null, new object[] { certificate }));
            foreach (var entity in entities.Values)
            {
                typeof(MiraCalBaseViewModel).GetProperty("Navigation", XrScResumeTests.Members).SetValue(entity, navigation);
                typeof(MiraCalBaseViewModel<IDkdCertificate>).GetField("_reportStorageLocationPath", XrScResumeTests.Members).SetValue(entity, Reports);
            }
            typeof(CertificateNavigation).GetField("_cert", XrScResumeTests.Members).SetValue(navigation, item);
            typeof(CertificateNavigation).GetField("_certificate", XrScResumeTests.Members).SetValue(navigation, certificate);
            typeof(CertificateNavigation).GetField("_screenEntities", XrScResumeTests.Members).SetValue(navigation, entities);
            typeof(CertificateNavigation).GetProperty("Screens", XrScResumeTests.Members).SetValue(navigation,
                System.Activator.CreateInstance(typeof(LinkedList<>).MakeGenericType(typeof(CertificateNavigation).GetNestedType("ScreenItem", BindingFlags.NonPublic))));
            typeof(CertificateNavigation).GetField("_current", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, navigation);
            return (navigation, entities);
        }

        /// <summary> The decision entered as the navigation enters it, the option chosen and moved on from. </summary>
        private static void Decide(DecisionViewModel decision, DecisionViewModel.DecisionOption option)
        {
            decision.EnteringView();
            decision.SelectedOption = decision.Options.Single(x => x.Option == option);
            UspAlroLiaNavigationTests.Decide(decision);
        }

        [Fact]
        public void A_single_calibration_runs_its_pass_before_the_decision_and_completes_as_left_only_after_a_resume()
        {
            _ = XrScResumeTests.Wpf.Value;
            SingleCalibration();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SingleCalibration()
        {
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var item = ModuleHost.Item("DK");
            var certificate = DkdCertificateTests.NewCertificate();
            certificate.NumberOfErrorOfIndicationPoints = 3;
            certificate.AdditionalPoints.Clear();
            (certificate.CertificateId, certificate.DocumentTypeCode) = ("TECH-011-DK", DkdCertificate.NormalDocumentTypeCode);
            certificate.SelectedWeights = DkdCertificateTests.F1Weights();
            var (navigation, entities) = Navigation(item, certificate);
            var index = System.Array.FindIndex(item.Screens.Items, x => x.Name == "Decision");
            var device = (DeviceViewModel)entities[item.Screens.Items.Single(x => x.Name == "Device")];
            device.IsSingleCalibration = true;
            device.StartingTemperature = 20;
            XrScResumeTests.Save(device);

            // Its one pass: the screens the navigation shows after the equipment up to the decision, read off the loads on both sides.
            var pass = ClvNavigationTests.Walk(navigation, System.Array.FindIndex(item.Screens.Items, x => x.Name == "Equipment") + 1, index);
            Assert.Equal(new[] { "TemperatureReading", "Eccentricity", "ErrorOfIndication", "Repeatability" }, pass.Select(x => x.Name));
            foreach (var screen in pass.Select(x => entities[x]))
            {
                screen.InitializeViewModel();
                if (screen is BaseTestRunViewModel<IDkdCertificate> run)
                    foreach (var (row, i) in DkdResumeTests.Rows(run).Select((x, i) => (x, i)))
                        row.Reading = (double)row.Reading + (i % 2 == 0 ? 0.002 : -0.001);
                XrScResumeTests.Save(screen);
            }
            var deviations = certificate.ErrorOfIndication.Tests.SelectMany(x => x.Readings).Select(x => (double)x.AsLeft.Deviation).ToArray();
            var decision = (DecisionViewModel)entities[item.Screens.Items[index]];
            decision.InitializeViewModel();
            Decide(decision, DecisionViewModel.DecisionOption.Suspend);

            // Resumed in a new process at the decision, restored with the option it was logged with, completed there.
            var resumed = ModuleHost.Reloaded<DkdCertificate>(certificate);
            resumed.LoadDsmDevice(ModuleHost.Device(30, 0.001m), false);
            (navigation, entities) = Navigation(item, resumed);
            decision = (DecisionViewModel)entities[item.Screens.Items[index]];
            decision.Restore(Options.AsLeftOnly);
            Decide(decision, DecisionViewModel.DecisionOption.Complete);
            var after = ClvNavigationTests.Walk(navigation, index + 1, item.Screens.Items.Length);
            Assert.Equal("Final", after.Single().Name);
            var final = (FinalViewModel)entities[after.Single()];
            (final.NextCalibrationYears, final.NextCalibrationMonths) = (new(), new());
            final.InitializeViewModel();
            XrScResumeTests.Save(final);

            Assert.True(resumed.Complete);
            Assert.Equal(UniqueOption.AsLeftOnly, resumed.OptionsPerformed);
            Assert.Equal(deviations, resumed.ErrorOfIndication.Tests.SelectMany(x => x.Readings).Select(x => (double)x.AsLeft.Deviation));
            Assert.Contains(0.002, deviations.Select(x => System.Math.Round(x, 9)));
            Assert.All(resumed.ErrorOfIndication.Tests.SelectMany(x => x.Readings), x => Assert.Null(x.AsFound));
        }
    }
}
