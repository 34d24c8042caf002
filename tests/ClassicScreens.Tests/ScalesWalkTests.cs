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
using PRIRONOR.Certificates.VSC.Models;
using Sweep = ClassicScreens.Tests.VscAlroLiaResumeSweepTests;
using Vsc = NorreRo.Vsc.ViewModels;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// ALROLIA as a new user runs it through CertificateNavigation, for a new 100 000 lb scale (d = e = 20 lb): only the
    /// choices and the fields its screens require answered (optional texts left empty), eccentricity left out, the weighing
    /// performance and repeatability read 1 d off either side, suspended at the decision, resumed from the queued file in
    /// a new container, read 3 d off as left and filed; then the scale's next certificate, in a new container, which takes
    /// the filed specification (eccentricity left out): its test selection lets it go on (it asked for a sections, mid-spans
    /// or load cells layout of the eccentricity test it does not perform, with those choices disabled, so the next
    /// certificate of such a scale stopped there).
    /// </summary>
    [Collection("XR")]
    public class ScalesWalkTests
    {
        private static T Current<T>(CertificateNavigation navigation) => BarcodeNavigationTests.Current<T>(navigation);

        /// <summary> A screen filled as a new user fills it, its readings <paramref name="off"/> either side of their loads. </summary>
        private static void Fill(MiraCalBaseViewModel screen, double off)
        {
            if (screen is DeviceViewModel or DeviceDetailsViewModel)
                Sweep.Answer(screen);
            else if (screen is TestSelectionViewModel selection)
                selection.PerformEccentricity = false;
            else
                Sweep.Answer(screen, false);
            if (screen is DeviceDetailsViewModel details)
                (details.Rain, details.ApproximateTemperature) = (true, -4);
            if (screen is ScaleConditionReportViewModel report)
                report.LastPerformedDate = DateTime.Today;
            if (screen is WeighingPerformanceViewModel performance)
            {
                var points = (WeighingPerformanceTestViewModel)performance.GetTests().Single();
                var n = points.IncreasingReadings.Count;
                foreach (var (reading, i) in points.IncreasingReadings.Concat(points.DecreasingReadings).Select((x, i) => (x, i)))
                {
                    // Up to the capacity and down again, the last point back at zero (read there).
                    reading.TestLoad = reading == points.DecreasingReadings.Last() ? 0 : 20000 * (i < n ? i + 1 : 2 * n - i - 1);
                    reading.Reading = reading.TestLoad + (reading.TestLoad == 0 ? 0 : i % 2 == 0 ? off : -off);
                }
            }
            if (screen is RepeatabilityViewModel repeatability)
                foreach (var (reading, i) in ((RepeatabilityTestViewModel)repeatability.GetTests().Single()).Readings.Select((x, i) => (x, i)))
                    reading.Reading = 30000 + (i % 2 == 0 ? off : -off);
        }

        /// <summary> A new certificate for the device, in a container of its own (a new process), started by the navigation. </summary>
        private static (AlroLiaCertificate, CertificateNavigation) Started(string id, Device device)
        {
            var container = new Castle.Windsor.WindsorContainer();
            ModuleHost.Container.AddChildContainer(container);
            container.Install(new NorreRo.AlroLia.Installers.CertificateInstaller());
            var certificate = container.Resolve<AlroLiaCertificate>();
            certificate.InitializeData(false);
            certificate.Code = certificate.StartCode = "ALROLIA";
            certificate.RegisterStartCode("ALROLIA", false);
            certificate.LoadDsmDevice(device, true);
            certificate.CertificateId = id;
            var navigation = Sweep.Navigation(certificate);
            navigation.StartCertificate();
            var method = Current<MethodViewModel>(navigation);
            method.ApplicableToleranceType = method.ApplicableToleranceTypes.Single(x => x.Value == VehicleScaleApplicableOIMLToleranceTypes.InService);
            return (certificate, navigation);
        }

        [Fact]
        public void A_scale_in_pounds_is_filed_after_a_resume_and_its_next_certificate_goes_past_its_test_selection()
        {
            _ = XrScResumeTests.Wpf.Value;
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            typeof(NorreRo.Core.Common.LanguageInstance).GetProperty("Current").SetValue(null, new WpfNames.English());
            if (!ModuleHost.Container.Kernel.HasComponent(typeof(IChangeComparerFactory)))
                ModuleHost.Container.Register(Component.For<IChangeComparerFactory>().AsFactory());
            MiracalServiceLocator.Bootstrap.InstallFrom(Assembly.Load(ModuleHost.Item("ALROLIA").CertificateAssembly));
            var device = ModuleHost.Device(100000, 20);
            device.Id = 41;
            device.DeviceConfigurationWeighingData.UnitOfMeasure = "lb";
            var (certificate, navigation) = Started("TECH-041-ALROLIA", device);
            for (var screen = Sweep.Next(navigation); screen is not DecisionViewModel; screen = Sweep.Next(navigation))
                Fill(screen, 20);
            Sweep.Decide(navigation, DecisionViewModel.DecisionOption.Suspend);

            // A new process: ALROLIA installed in a container of its own, the queued file read back and resumed.
            var document = new XmlDocument();
            document.Load(UspAlroLiaNavigationTests.Queued(certificate.CertificateId).FilePath);
            var container = new Castle.Windsor.WindsorContainer();
            ModuleHost.Container.AddChildContainer(container);
            container.Install(new NorreRo.AlroLia.Installers.CertificateInstaller());
            var resumed = (AlroLiaCertificate)container.Resolve<ICertificateFactory>().Deserialize(document, typeof(AlroLiaCertificate));
            resumed.InitializeData(true);
            resumed.RegisterStartCode("ALROLIA", true);
            resumed.LoadDsmDevice(device, false);
            navigation = Sweep.Navigation(resumed);
            navigation.ResumeCertificate();
            while (Current<MiraCalBaseViewModel>(navigation) is not DecisionViewModel)
                Sweep.Next(navigation);
            Sweep.Decide(navigation, DecisionViewModel.DecisionOption.AsLeft);
            for (var screen = Current<MiraCalBaseViewModel>(navigation); screen is not FinalViewModel; screen = Sweep.Next(navigation))
                Fill(screen, 60);
            var final = Current<FinalViewModel>(navigation);
            Sweep.Answer(final, false);
            final.CustomerContact = "J. Smith";
            typeof(MiraCalBaseViewModel).GetProperty("Navigation", XrScResumeTests.Members).SetValue(final, navigation);
            final.Validate();
            final.SaveAndClose(null);
            Assert.Equal("Completed", UspAlroLiaNavigationTests.Queued(certificate.CertificateId).Status);
            // 1 d off passes as found; 3 d off fails below 50 000 lb (MPE 2 d in service) and is on the MPE (3 d) above, left to the technician.
            var points = resumed.WeighingPerformance.Test.TestPoints.Where(x => x.AsFound.TestLoad.ActualValue > 0).ToList();
            Assert.All(points, x => Assert.Equal(IndicationResult.Pass, x.AsFound.Result));
            Assert.All(points, x => Assert.Equal(x.AsFound.TestLoad.ActualValue < 50000 ? IndicationResult.Fail : IndicationResult.NotSet, x.AsLeft.Result));

            // The scale's next certificate takes the filed specification and goes on past its test selection.
            (certificate, navigation) = Started("TECH-042-ALROLIA", device);
            for (var screen = Sweep.Next(navigation); screen is not TestSelectionViewModel; screen = Sweep.Next(navigation))
                Fill(screen, 20);
            Assert.False(Current<TestSelectionViewModel>(navigation).PerformEccentricity);
            Assert.IsNotType<TestSelectionViewModel>(Sweep.Next(navigation));
        }

        /// <summary> A VSC screen filled as a new user fills it, eccentricity left out, its readings <paramref name="off"/> either side of their loads. </summary>
        private static void FillVsc(MiraCalBaseViewModel screen, double off)
        {
            Sweep.Answer(screen);
            if (screen is Vsc.MethodViewModel method)
                method.ApplicableToleranceType = method.ApplicableToleranceTypes.Single(x => x.Value == VehicleScaleApplicableToleranceTypes.InService);
            if (screen is Vsc.DeviceDetailsViewModel details)
                (details.Rain, details.ApproximateTemperature) = (true, -4);
            if (screen is Vsc.TestSelectionViewModel selection)
                selection.PerformEccentricity = false;
            foreach (var test in (screen as BaseTestRunViewModel<IVsCertificate>)?.GetTests() ?? Enumerable.Empty<object>())
            {
                if (test is Vsc.Tests.ErrorOfIndicationTestViewModel points)
                    foreach (var (reading, i) in points.IncreasingReadings.Concat(points.DecreasingReadings).Select((x, i) => (x, i)))
                        (reading.TestLoad, reading.Reading) = (20000 * reading.TestPoint, 20000 * reading.TestPoint + (i % 2 == 0 ? off : -off));
                if (test is Vsc.Tests.StrainLoadTestViewModel strain)
                    foreach (var (reading, i) in strain.Readings.Select((x, i) => (x, i)))
                        (reading.WeightsApplied, reading.ReferenceTestLoad, reading.Reading) = (10000 * reading.TestPoint, 5000, 10000 * reading.TestPoint + 5000 + (i % 2 == 0 ? off : -off));
                if (test is Vsc.Tests.RepeatabilityTestViewModel repeatability)
                {
                    repeatability.TestLoad = 30000;
                    foreach (var (reading, i) in repeatability.Readings.Select((x, i) => (x, i)))
                        reading.Reading = 30000 + (i % 2 == 0 ? off : -off);
                }
            }
        }

        /// <summary> A new VSC certificate for the device, in a container of its own (a new process), started by the navigation. </summary>
        private static (VsCertificate, CertificateNavigation) StartedVsc(Device device)
        {
            var container = new Castle.Windsor.WindsorContainer();
            ModuleHost.Container.AddChildContainer(container);
            container.Install(new NorreRo.Vsc.Installers.CertificateInstaller());
            var certificate = container.Resolve<VsCertificate>();
            certificate.InitializeData(false);
            certificate.Code = certificate.StartCode = "VSC";
            certificate.RegisterStartCode("VSC", false);
            certificate.LoadDsmDevice(device, true);
            var navigation = BarcodeNavigationTests.Navigation(ModuleHost.Item("VSC"), certificate);
            navigation.StartCertificate();
            return (certificate, navigation);
        }

        /// <summary>
        /// VSC as a new user runs it, for a new 100 000 lb vehicle scale (d = 20 lb): eccentricity left out, readings 1 d off
        /// either side, suspended on its final screen, resumed from the queued file in a new container and filed as the as-found
        /// test it is (only the eccentricity screen marked that pass, so it was filed as a calibration); the scale's next
        /// certificate, in a new container, takes the filed specification (eccentricity left out) and goes past its test
        /// selection (it asked for a sections, mid-spans or load cells layout of the eccentricity test it does not perform).
        /// </summary>
        [Fact]
        public void A_vehicle_scale_in_pounds_is_filed_after_a_resume_and_its_next_certificate_goes_past_its_test_selection()
        {
            _ = XrScResumeTests.Wpf.Value;
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            typeof(NorreRo.Core.Common.LanguageInstance).GetProperty("Current").SetValue(null, new WpfNames.English());
            MiracalServiceLocator.Bootstrap.InstallFrom(Assembly.Load(ModuleHost.Item("VSC").CertificateAssembly));
            var device = ModuleHost.Device(100000, 20);
            device.Id = 43;
            device.DeviceConfigurationWeighingData.UnitOfMeasure = "lb";
            var (certificate, navigation) = StartedVsc(device);
            for (var screen = Current<MiraCalBaseViewModel>(navigation); screen is not Vsc.FinalViewModel; screen = Current<MiraCalBaseViewModel>(navigation))
            {
                FillVsc(screen, 20);
                WalkSweep5Tests.Next(navigation);
            }
            var final = Current<Vsc.FinalViewModel>(navigation);
            typeof(MiraCalBaseViewModel).GetProperty("Navigation", XrScResumeTests.Members).SetValue(final, navigation);
            final.SuspendCertificate();

            // A new process: VSC installed in a container of its own, the queued file read back and resumed.
            var document = new XmlDocument();
            document.Load(UspAlroLiaNavigationTests.Queued(certificate.CertificateId).FilePath);
            var container = new Castle.Windsor.WindsorContainer();
            ModuleHost.Container.AddChildContainer(container);
            container.Install(new NorreRo.Vsc.Installers.CertificateInstaller());
            var resumed = (VsCertificate)container.Resolve<ICertificateFactory>().Deserialize(document, typeof(VsCertificate));
            resumed.IsResumed = true;
            resumed.InitializeData(true);
            resumed.RegisterStartCode("VSC", true);
            resumed.LoadDsmDevice(device, false);
            navigation = BarcodeNavigationTests.Navigation(ModuleHost.Item("VSC"), resumed);
            navigation.ResumeCertificate();
            while (Current<MiraCalBaseViewModel>(navigation) is not Vsc.FinalViewModel)
                WalkSweep5Tests.Next(navigation);
            final = Current<Vsc.FinalViewModel>(navigation);
            Sweep.Answer(final);
            final.CustomerContact = "J. Smith";
            typeof(MiraCalBaseViewModel).GetProperty("Navigation", XrScResumeTests.Members).SetValue(final, navigation);
            final.Validate();
            final.SaveAndClose(null);
            Assert.Equal("Completed", UspAlroLiaNavigationTests.Queued(certificate.CertificateId).Status);
            Assert.False(resumed.PerformEccentricity);
            Assert.True(resumed.AllTestsPassed);
            Assert.Equal(UniqueOption.Test, resumed.OptionsPerformed);

            // The scale's next certificate takes the filed specification and goes on past its test selection.
            (certificate, navigation) = StartedVsc(device);
            for (var screen = Current<MiraCalBaseViewModel>(navigation); screen is not Vsc.TestSelectionViewModel; screen = Current<MiraCalBaseViewModel>(navigation))
            {
                FillVsc(screen, 20);
                WalkSweep5Tests.Next(navigation);
            }
            Assert.False(Current<Vsc.TestSelectionViewModel>(navigation).PerformEccentricity);
            WalkSweep5Tests.Next(navigation);
            Assert.IsNotType<Vsc.TestSelectionViewModel>(Current<MiraCalBaseViewModel>(navigation));
        }

        /// <summary>
        /// A new 60 000 kg vehicle scale (d = 20 kg) with the strain load test alone (eccentricity and error of indication left
        /// out), read 1 d off either side: filed as the as-found test it is (no screen marked the as-found pass, so the final
        /// screen filed a calibration with the as-left summary).
        /// </summary>
        [Fact]
        public void A_vehicle_scale_with_its_strain_load_test_alone_is_filed_as_found()
        {
            _ = XrScResumeTests.Wpf.Value;
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            typeof(NorreRo.Core.Common.LanguageInstance).GetProperty("Current").SetValue(null, new WpfNames.English());
            MiracalServiceLocator.Bootstrap.InstallFrom(Assembly.Load(ModuleHost.Item("VSC").CertificateAssembly));
            var device = ModuleHost.Device(60000, 20);
            device.Id = 47;
            var (certificate, navigation) = StartedVsc(device);
            for (var screen = Current<MiraCalBaseViewModel>(navigation); screen is not Vsc.FinalViewModel; screen = Current<MiraCalBaseViewModel>(navigation))
            {
                FillVsc(screen, 20);
                if (screen is Vsc.TestSelectionViewModel selection)
                    (selection.PerformErrorOfIndication, selection.PerformStrainLoad, selection.PerformRepeatability) = (false, true, false);
                WalkSweep5Tests.Next(navigation);
            }
            var final = Current<Vsc.FinalViewModel>(navigation);
            Sweep.Answer(final);
            typeof(MiraCalBaseViewModel).GetProperty("Navigation", XrScResumeTests.Members).SetValue(final, navigation);
            final.Validate();
            final.SaveAndClose(null);
            Assert.Equal("Completed", UspAlroLiaNavigationTests.Queued(certificate.CertificateId).Status);
            Assert.Equal(UniqueOption.Test, certificate.OptionsPerformed);
        }
    }
}
