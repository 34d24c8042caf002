using System.Linq;
using System.Reflection;
using System.Xml;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using NorreRo.AlroLia.ViewModels;
using NorreRo.AlroLia.ViewModels.Tests;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.ALROLIA.Models;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// ALROLIA's eccentricity and weighing performance by substitution, each method chosen twice: on the test selection
    /// (Full, Mixed, Partial) and on the test's screen (Simple, Complex, HybridMethod; None, AsFoundOption, AsLeftOption).
    /// Run as CertificateNavigation runs it (see UspAlroLiaNavigationTests), suspended at the decision after the test,
    /// read back as a new process reads it, each logged screen restored and walked on from.
    /// </summary>
    [Collection("XR")]
    public class AlroLiaSubstitutionResumeTests
    {
        internal static T Screen<T>(IOVscCertificate certificate, CertificateNavigation navigation) where T : MiraCalBaseViewModel<IOVscCertificate> =>
            UspAlroLiaNavigationTests.Screen<T, IOVscCertificate>(certificate, navigation);

        /// <summary> The queued file read back as a new process reads it. </summary>
        internal static (AlroLiaCertificate, CertificateNavigation) Resumed(string id, Device device)
        {
            var document = new XmlDocument();
            document.Load(UspAlroLiaNavigationTests.Queued(id).FilePath);
            var resumed = (AlroLiaCertificate)ModuleHost.Container.Resolve<ICertificateFactory>().Deserialize(document, typeof(AlroLiaCertificate));
            resumed.InitializeData(true);
            resumed.RegisterStartCode("ALROLIA", true);
            resumed.LoadDsmDevice(device, false);
            resumed.Resume();
            return (resumed, UspAlroLiaNavigationTests.Navigation(resumed));
        }

        /// <summary> A logged screen (its name and pass) restored as the resume restores it. </summary>
        internal static T Restored<T>(AlroLiaCertificate resumed, CertificateNavigation navigation, string name, Options option = Options.None) where T : MiraCalBaseViewModel<IOVscCertificate>
        {
            var screen = Screen<T>(resumed, navigation);
            Assert.Contains(resumed.Screens, x => x.Name == name && x.Option == option);
            screen.Restore(option);
            screen.Validate();
            return screen;
        }

        /// <summary> A new certificate from its item for a new device, through its method screen (in service). </summary>
        internal static (AlroLiaCertificate, CertificateNavigation) Started(string id, Device device)
        {
            _ = XrScResumeTests.Wpf.Value;
            if (!ModuleHost.Container.Kernel.HasComponent(typeof(IChangeComparerFactory)))
                ModuleHost.Container.Register(Component.For<IChangeComparerFactory>().AsFactory());
            var item = ModuleHost.Item("ALROLIA");
            MiracalServiceLocator.Bootstrap.InstallFrom(Assembly.Load(item.CertificateAssembly));
            var container = new Castle.Windsor.WindsorContainer();
            ModuleHost.Container.AddChildContainer(container);
            container.Install(new NorreRo.AlroLia.Installers.CertificateInstaller());
            var certificate = container.Resolve<AlroLiaCertificate>();
            certificate.InitializeData(false);
            certificate.Code = item.Code;
            certificate.StartCode = "ALROLIA";
            certificate.RegisterStartCode("ALROLIA", false);
            certificate.LoadDsmDevice(device, true);
            certificate.CertificateId = id;
            var navigation = UspAlroLiaNavigationTests.Navigation(certificate);
            var method = Screen<MethodViewModel>(certificate, navigation);
            method.InitializeViewModel();
            method.ApplicableToleranceType = method.ApplicableToleranceTypes.Single(x => x.Value == VehicleScaleApplicableOIMLToleranceTypes.InService);
            UspAlroLiaNavigationTests.Next(method, "Method");
            return (certificate, navigation);
        }

        /// <summary> Suspended at the decision that follows the tests. </summary>
        internal static void Suspend(AlroLiaCertificate certificate, CertificateNavigation navigation)
        {
            var decision = Screen<DecisionViewModel>(certificate, navigation);
            decision.InitializeViewModel();
            decision.SelectedOption = decision.Options.Single(x => x.Option == DecisionViewModel.DecisionOption.Suspend);
            UspAlroLiaNavigationTests.Decide(decision);
        }

        [Fact]
        public void A_calibration_suspended_after_its_eccentricity_by_substitution_resumes_past_its_test_selection_with_both_methods()
        {
            var device = ModuleHost.Device(60000, 20);
            device.Id = 12;
            var (certificate, navigation) = Started("TECH-012-ALROLIA", device);
            // Eccentricity only, by substitution, the mixed method.
            var selection = Screen<TestSelectionViewModel>(certificate, navigation);
            selection.InitializeViewModel();
            selection.PerformWeighingPerformanceTest = selection.PerformRepeatability = false;
            selection.UseSubstitutionMethodEccentricity = true;
            // The setter's own step (its other branch names WPF's dispatcher, which does not load here).
            typeof(TestSelectionViewModel).GetMethod("AssignSelectedSubstitutionMethodEccentricity", XrScResumeTests.Members)
                .Invoke(selection, new object[] { selection.SubstitutionOptions.Single(x => x.Value == SubstitutionMethodOptions.Mixed) });
            UspAlroLiaNavigationTests.Next(selection, "TestSelection");
            // The eccentricity screen's own method, complex; the weights' point read 12 kg high, the corners off the load on both sides.
            var eccentricity = Screen<EccentricityViewModel>(certificate, navigation);
            eccentricity.InitializeViewModel();
            var test = (EccentricityTestViewModel)eccentricity.GetTests().Single();
            test.SubstitutionMethod = test.SubstitutionOptions.Single(x => x.Value == SubstitutionMethodOptions.Complex);
            var weights = test.SubstitutionLoads.First();
            weights.TestLoad = 20000;
            weights.Reading = 20012;
            foreach (var (position, i) in test.Readings.Select((x, i) => (x, i)))
                position.NearReading.Reading = test.TestLoad + (i % 2 == 0 ? 20 : -20);
            UspAlroLiaNavigationTests.Next(eccentricity, "Eccentricity");
            Suspend(certificate, navigation);

            // Resumed, the logged screens restored, then walked on: the test selection shows its method and lets Next
            // through, the eccentricity screen shows its own.
            var (resumed, resumedNavigation) = Resumed(certificate.CertificateId, device);
            var method = Restored<MethodViewModel>(resumed, resumedNavigation, "Method");
            selection = Restored<TestSelectionViewModel>(resumed, resumedNavigation, "TestSelection");
            eccentricity = Restored<EccentricityViewModel>(resumed, resumedNavigation, "Eccentricity", Options.AsFound);
            XrScResumeTests.Save(method);
            Assert.True(selection.ShouldDisplay());
            Assert.Equal(SubstitutionMethodOptions.Mixed, selection.SubstitutionMethodEccentricity?.Value);
            Assert.True(selection.IsValid);
            XrScResumeTests.Save(selection);
            Assert.True(eccentricity.ShouldDisplay());
            test = (EccentricityTestViewModel)eccentricity.GetTests().Single();
            Assert.Equal(SubstitutionMethodOptions.Complex, test.SubstitutionMethod?.Value);
            Assert.Equal(20012, test.SubstitutionLoads.First().Reading);
            XrScResumeTests.Save(eccentricity);

            // As left, the weights' point read 4 kg high, suspended there and resumed: each pass's point as it was read.
            var decision = Screen<DecisionViewModel>(resumed, resumedNavigation);
            decision.InitializeViewModel();
            decision.SelectedOption = decision.Options.Single(x => x.Option == DecisionViewModel.DecisionOption.AsLeft);
            UspAlroLiaNavigationTests.Decide(decision);
            var asLeft = Screen<EccentricityViewModel>(resumed, resumedNavigation);
            asLeft.InitializeViewModel();
            test = (EccentricityTestViewModel)asLeft.GetTests().Single();
            Assert.Equal(SubstitutionMethodOptions.Complex, test.SubstitutionMethod?.Value);
            test.SubstitutionLoads.First().Reading = 20004;
            UspAlroLiaNavigationTests.Next(asLeft, "Eccentricity");
            asLeft.SuspendCertificate();
            (resumed, resumedNavigation) = Resumed(certificate.CertificateId, device);
            test = (EccentricityTestViewModel)Restored<EccentricityViewModel>(resumed, resumedNavigation, "Eccentricity", Options.AsLeft).GetTests().Single();
            Assert.Equal(SubstitutionMethodOptions.Complex, test.SubstitutionMethod?.Value);
            Assert.Equal(20004, test.SubstitutionLoads.First().Reading);
            Assert.Equal(SubstitutionMethodOptions.Mixed, resumed.Eccentricity.SubstitutionMethod);
            Assert.Equal(20012, (double)resumed.Eccentricity.Test.SubstitutionPointsAnalysis.AsFound.First().Reading);
        }

        [Fact]
        public void A_calibration_suspended_after_its_weighing_performance_by_substitution_resumes_past_its_test_selection_with_both_methods()
        {
            var device = ModuleHost.Device(40000, 10);
            device.Id = 13;
            var (certificate, navigation) = Started("TECH-013-ALROLIA", device);
            // Weighing performance only, by substitution, the partial method.
            var selection = Screen<TestSelectionViewModel>(certificate, navigation);
            selection.InitializeViewModel();
            selection.PerformEccentricity = selection.PerformRepeatability = false;
            selection.UseSubstitutionMethodWeighingPerformance = true;
            // The setter's own step (its other branch names WPF's dispatcher, which does not load here).
            typeof(TestSelectionViewModel).GetMethod("AssignSubstitutionMethodWeighingPerformance", XrScResumeTests.Members)
                .Invoke(selection, new object[] { selection.SubstitutionOptions.Single(x => x.Value == SubstitutionMethodOptions.Partial) });
            UspAlroLiaNavigationTests.Next(selection, "TestSelection");
            // The weighing performance screen's own method, as found; the points off their loads on both sides.
            var performance = Screen<WeighingPerformanceViewModel>(certificate, navigation);
            performance.InitializeViewModel();
            var test = (WeighingPerformanceTestViewModel)performance.GetTests().Single();
            test.SubstitutionMethod = test.SubstitutionOptions.Single(x => x.Value == SubstitutionMethodOptions.AsFoundOption);
            foreach (var (reading, i) in test.IncreasingReadings.Concat(test.DecreasingReadings).Select((x, i) => (x, i)))
            {
                reading.TestLoad = 4000 * (i + 1);
                reading.Reading = reading.TestLoad + (i % 2 == 0 ? 10 : -10);
            }
            UspAlroLiaNavigationTests.Next(performance, "WeighingPerformance");
            Suspend(certificate, navigation);

            // Resumed: the test selection shows its method and lets Next through, the weighing performance screen its own.
            var (resumed, resumedNavigation) = Resumed(certificate.CertificateId, device);
            XrScResumeTests.Save(Restored<MethodViewModel>(resumed, resumedNavigation, "Method"));
            selection = Restored<TestSelectionViewModel>(resumed, resumedNavigation, "TestSelection");
            performance = Restored<WeighingPerformanceViewModel>(resumed, resumedNavigation, "WeighingPerformance", Options.AsFound);
            Assert.True(selection.ShouldDisplay());
            Assert.Equal(SubstitutionMethodOptions.Partial, selection.SubstitutionMethodWeighingPerformance?.Value);
            Assert.True(selection.IsValid);
            XrScResumeTests.Save(selection);
            Assert.True(performance.ShouldDisplay());
            test = (WeighingPerformanceTestViewModel)performance.GetTests().Single();
            Assert.Equal(SubstitutionMethodOptions.AsFoundOption, test.SubstitutionMethod?.Value);
            Assert.Equal(4010, test.IncreasingReadings.First().Reading);
            Assert.Equal(SubstitutionMethodOptions.Partial, resumed.WeighingPerformance.SubstitutionMethod);
        }
    }
}
