using System;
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
    /// ALROLIA as a new user runs it through CertificateNavigation (its only suspend is the decision's, after the as-found
    /// tests), suspended there, resumed from the queued file in a new container as a new process resumes it, walked on
    /// unchanged and filed.
    /// </summary>
    [Collection("XR")]
    public class VscAlroLiaResumeSweepTests
    {
        private static T Current<T>(CertificateNavigation navigation) => BarcodeNavigationTests.Current<T>(navigation);

        /// <summary> Each open choice answered with its last option, each open text typed (unless <paramref name="texts"/> is false). </summary>
        internal static void Answer(object screen, bool texts = true)
        {
            var properties = screen.GetType().GetProperties().Where(x => x.CanWrite && x.GetIndexParameters().Length == 0).ToList();
            foreach (var answer in properties.Where(x => x.PropertyType.Name == "EnumListItem`1" && x.GetValue(screen) == null))
                answer.SetValue(screen, properties.Select(x => x.GetValue(screen)).OfType<System.Collections.IEnumerable>().Where(x => x is not string)
                    .SelectMany(x => x.Cast<object>()).LastOrDefault(answer.PropertyType.IsInstanceOfType));
            foreach (var text in properties.Where(x => texts && x.PropertyType == typeof(string) && x.GetValue(screen) == null))
                try { text.SetValue(screen, "T1"); } catch (TargetInvocationException) { }
        }

        /// <summary> The screen (and its tests) answered and verified, then Next; the next screen's name. </summary>
        internal static MiraCalBaseViewModel Next(CertificateNavigation navigation)
        {
            var screen = Current<MiraCalBaseViewModel>(navigation);
            foreach (var entry in new object[] { screen }.Concat((screen as BaseTestRunViewModel<IOVscCertificate>)?.GetTests() ?? Enumerable.Empty<object>()))
                entry.GetType().GetProperty("IsFocusValid")?.SetValue(entry, true);
            BarcodeNavigationTests.Next(navigation);
            return Current<MiraCalBaseViewModel>(navigation);
        }

        internal static CertificateNavigation Navigation(AlroLiaCertificate certificate)
        {
            var navigation = BarcodeNavigationTests.Navigation(ModuleHost.Item("ALROLIA"), certificate);
            typeof(CertificateNavigation).GetField("_current", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, navigation);
            return navigation;
        }

        internal static void Decide(CertificateNavigation navigation, DecisionViewModel.DecisionOption option)
        {
            var decision = Current<DecisionViewModel>(navigation);
            typeof(MiraCalBaseViewModel).GetProperty("Navigation", XrScResumeTests.Members).SetValue(decision, navigation);
            decision.SelectedOption = decision.Options.Single(x => x.Option == option);
            UspAlroLiaNavigationTests.Decide(decision);
            navigation.MoveNext();
        }

        /// <summary>
        /// A new certificate for a new scale, in service: the tests the selection keeps (repeatability at
        /// 30 t read 20 kg either side), suspended at the decision.
        /// </summary>
        private static void Suspended(string id, Device device, Action<TestSelectionViewModel> select)
        {
            _ = XrScResumeTests.Wpf.Value;
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            typeof(NorreRo.Core.Common.LanguageInstance).GetProperty("Current").SetValue(null, new WpfNames.English());
            if (!ModuleHost.Container.Kernel.HasComponent(typeof(IChangeComparerFactory)))
                ModuleHost.Container.Register(Component.For<IChangeComparerFactory>().AsFactory());
            MiracalServiceLocator.Bootstrap.InstallFrom(Assembly.Load(ModuleHost.Item("ALROLIA").CertificateAssembly));
            var container = new Castle.Windsor.WindsorContainer();
            ModuleHost.Container.AddChildContainer(container);
            container.Install(new NorreRo.AlroLia.Installers.CertificateInstaller());
            var certificate = container.Resolve<AlroLiaCertificate>();
            certificate.InitializeData(false);
            certificate.Code = certificate.StartCode = "ALROLIA";
            certificate.RegisterStartCode("ALROLIA", false);
            certificate.LoadDsmDevice(device, true);
            certificate.CertificateId = id;
            var navigation = Navigation(certificate);
            navigation.StartCertificate();
            var method = Current<MethodViewModel>(navigation);
            method.ApplicableToleranceType = method.ApplicableToleranceTypes.Single(x => x.Value == VehicleScaleApplicableOIMLToleranceTypes.InService);
            for (var screen = Next(navigation); screen is not TestSelectionViewModel; screen = Next(navigation))
            {
                Answer(screen);
                if (screen is DeviceDetailsViewModel details)
                    (details.Rain, details.ApproximateTemperature) = (true, -4);
            }
            var selection = Current<TestSelectionViewModel>(navigation);
            selection.PerformEccentricity = selection.PerformWeighingPerformanceTest = false;
            select(selection);
            for (var screen = Next(navigation); screen is not DecisionViewModel; screen = Next(navigation))
            {
                Answer(screen);
                if (screen is ScaleConditionReportViewModel report)
                    report.LastPerformedDate = DateTime.Today;
                if (screen is RepeatabilityViewModel repeatability)
                    foreach (var (reading, i) in ((RepeatabilityTestViewModel)repeatability.GetTests().Single()).Readings.Select((x, i) => (x, i)))
                        reading.Reading = 30000 + (i % 2 == 0 ? 20 : -20);
            }
            Decide(navigation, DecisionViewModel.DecisionOption.Suspend);
        }

        /// <summary> The queued file read back in a new container, as a new process reads it, and the navigation's resume. </summary>
        private static (AlroLiaCertificate, CertificateNavigation) Resumed(string id, Device device, Action<AlroLiaCertificate> stored = null)
        {
            var document = new XmlDocument();
            document.Load(UspAlroLiaNavigationTests.Queued(id).FilePath);
            var resumed = (AlroLiaCertificate)ModuleHost.Container.Resolve<ICertificateFactory>().Deserialize(document, typeof(AlroLiaCertificate));
            stored?.Invoke(resumed);
            resumed.InitializeData(true);
            resumed.RegisterStartCode("ALROLIA", true);
            resumed.LoadDsmDevice(device, false);
            var navigation = Navigation(resumed);
            navigation.ResumeCertificate();
            return (resumed, navigation);
        }

        /// <summary>
        /// Additional test procedures left out on the test selection: resumed, the test selection (restored from the
        /// certificate) keeps them out, so passed unchanged it does not turn them back on, and the decision's Complete goes
        /// on to the service recommendations alone.
        /// </summary>
        [Fact]
        public void A_resumed_calibration_keeps_its_additional_procedures_left_out()
        {
            var device = ModuleHost.Device(60000, 20);
            device.Id = 31;
            Suspended("TECH-031-ALROLIA", device, selection => selection.PerformAdditionalTestProcedures = false);
            var (resumed, navigation) = Resumed("TECH-031-ALROLIA", device);
            while (Current<MiraCalBaseViewModel>(navigation) is not DecisionViewModel)
                Next(navigation);
            Decide(navigation, DecisionViewModel.DecisionOption.Complete);
            Assert.IsType<ServiceRecommendationsViewModel>(Current<MiraCalBaseViewModel>(navigation));
            Assert.False(resumed.PerformAdditionalTestProcedures);
        }

        /// <summary>
        /// The scale condition report filed one day (its ratings changed, dated that day, as its rule asks) and resumed
        /// the next (the stored date a day back, as the clock cannot be moved): restored, the report is not one changed
        /// today, so it lets Next through unchanged and keeps its date and ratings.
        /// </summary>
        [Fact]
        public void A_scale_condition_report_resumed_the_next_day_moves_on_with_its_date()
        {
            var device = ModuleHost.Device(40000, 10);
            device.Id = 32;
            Suspended("TECH-032-ALROLIA", device, selection => { });
            var yesterday = DateTime.Today.AddDays(-1);
            var (resumed, navigation) = Resumed("TECH-032-ALROLIA", device, stored => stored.ScaleConditionReport.LastPerformedDate = yesterday);
            var rating = resumed.ScaleConditionReport.DeckCondition;
            while (Current<MiraCalBaseViewModel>(navigation) is not DecisionViewModel)
                Next(navigation);
            Assert.Equal(yesterday, resumed.ScaleConditionReport.LastPerformedDate);
            Assert.Equal(rating, resumed.ScaleConditionReport.DeckCondition);
        }
    }
}
