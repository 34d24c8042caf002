using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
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
using PRIRONOR.Certificates.USP.Models;
using Xunit;
using Screen = PRIRONOR.Certificates.Common.Models.Screen;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// USP and ALROLIA run from their certificates.xml items as CertificateNavigation runs them (its constructor
    /// and the screens' need WPF): the item's screens assembly installed, its certificate class resolved, the real
    /// screens initialized, saved and moved on from (the specification checking each screen), logged as the
    /// navigation logs them, the decision's own save, and the final save to the registry's queue; a suspended
    /// certificate read back from its saved file as a new process reads it, each logged screen restored on the
    /// item's screen that the navigation matches to it.
    /// </summary>
    [Collection("XR")]
    public class UspAlroLiaNavigationTests
    {
        private static readonly string Reports = Directory.CreateTempSubdirectory("classic-reports").FullName;

        /// <summary> The navigation as far as a screen's save to the queue calls it (its constructor needs WPF). </summary>
        internal static CertificateNavigation Navigation(object certificate)
        {
            var navigation = (CertificateNavigation)RuntimeHelpers.GetUninitializedObject(typeof(CertificateNavigation));
            typeof(CertificateNavigation).GetField("_certificate", XrScResumeTests.Members).SetValue(navigation, certificate);
            var screens = typeof(CertificateNavigation).GetProperty("Screens", XrScResumeTests.Members | BindingFlags.Public);
            screens.SetValue(navigation, Activator.CreateInstance(screens.PropertyType));
            typeof(CertificateNavigation).GetField("_current", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, navigation);
            return navigation;
        }

        internal static T Screen<T, TCertificate>(TCertificate certificate, CertificateNavigation navigation) where T : MiraCalBaseViewModel<TCertificate>
            where TCertificate : ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
        {
            var screen = XrScResumeTests.Screen<T, TCertificate>(certificate);
            typeof(MiraCalBaseViewModel).GetField("<Navigation>k__BackingField", XrScResumeTests.Members).SetValue(screen, navigation);
            typeof(MiraCalBaseViewModel<TCertificate>).GetField("_reportStorageLocationPath", XrScResumeTests.Members).SetValue(screen, Reports);
            screen.AvailableForOptions = new List<Options>();
            return screen;
        }

        /// <summary> Saved and moved on from as the navigation does: the screen's save, the specification's check, the log entry. </summary>
        internal static void Next<TCertificate>(MiraCalBaseViewModel<TCertificate> screen, string name)
            where TCertificate : ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
        {
            XrScResumeTests.Save(screen);
            screen.CurrentCertificate.Specification.VerifyChanges(screen);
            screen.CurrentCertificate.Screens.Add(new Screen { Name = name, Option = screen.StoredOption ?? Options.None });
        }

        /// <summary> The certificate's entry in the registry's queue (a resume names it by its queue id). </summary>
        internal static ServiceDocumentQueue Queued(string id) =>
            Enumerable.Range(1, 50).Select(ModuleHost.Container.Resolve<IArmService>().GetServiceDocumentQueue).First(q => q?.DocumentId == id);

        /// <summary> The decision's own save on moving on (its constructor hooks it to moving on). </summary>
        internal static void Decide(object decision) =>
            decision.GetType().GetMethod("Save", XrScResumeTests.Members, new[] { typeof(bool) }).Invoke(decision, new object[] { true });

        [Fact]
        public void A_usp_calibration_moves_on_through_its_screens_and_is_queued_at_its_decision()
        {
            _ = XrScResumeTests.Wpf.Value;
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var item = ModuleHost.Item("USPM");
            // Its own container under the host's (another module here registers its certificate under the same name),
            // the service locator pointed at it as the program's one container, with the core installer's comparer factory.
            var container = new Castle.Windsor.WindsorContainer();
            ModuleHost.Container.AddChildContainer(container);
            container.AddFacility<TypedFactoryFacility>();
            container.Register(Component.For<IChangeComparerFactory>().AsFactory());
            container.Install(PRIRONOR.CastleWindsor.Extensions.FromAssemblyOrdered.Instance(Assembly.Load(item.CertificateAssembly)));
            WindsorServiceLocator.Setup(container);
            try
            {
                var certificate = (UspCertificate)container.Resolve(Assembly.Load(item.CertificateClassAssembly).GetType(item.CertificateClass));
                certificate.InitializeData(false);
                certificate.Code = item.Code;
                certificate.StartCode = "USPM";
                certificate.RegisterStartCode("USPM", false);
                certificate.LoadDsmDevice(ModuleHost.Device(15, 0.01m), true);
                certificate.CertificateId = "TECH-003-USPM";
                var navigation = Navigation(certificate);

                var customer = Screen<NorreRo.Usp.ViewModels.CustomerViewModel, IUspCertificate>(certificate, navigation);
                customer.InitializeViewModel();
                Next(customer, "Customer");
                var device = Screen<NorreRo.Usp.ViewModels.DeviceViewModel, IUspCertificate>(certificate, navigation);
                device.InitializeViewModel();
                device.TerminalModel = "IND570";
                Next(device, "Device");
                var decision = Screen<NorreRo.Usp.ViewModels.DecisionViewModel, IUspCertificate>(certificate, navigation);
                decision.InitializeViewModel();
                decision.SelectedOption = decision.Options.Single(x => x.Option == NorreRo.Usp.ViewModels.DecisionViewModel.DecisionOption.Suspend);
                certificate.Specification.VerifyChanges(decision);
                Decide(decision);

                var queued = Queued(certificate.CertificateId);
                Assert.Equal("Suspended", queued.Status);
                var document = new XmlDocument();
                document.Load(queued.FilePath);
                Assert.Equal("IND570", ((UspCertificate)ModuleHost.Container.Resolve<ICertificateFactory>().Deserialize(document, certificate.GetType())).Device.TerminalModel);
            }
            finally
            {
                WindsorServiceLocator.Setup(ModuleHost.Container);
            }
        }

        /// <summary> An ALROLIA certificate from its item, its as-found pass read off the loads on both sides, up to its decision. </summary>
        private static (CertificateItem, AlroLiaCertificate, CertificateNavigation, (double[], double[], double[])) AsFound(string certificateId, Device device)
        {
            _ = XrScResumeTests.Wpf.Value;
            // The comparer factory as the core installer registers it (that installer scans WPF).
            if (!ModuleHost.Container.Kernel.HasComponent(typeof(IChangeComparerFactory)))
                ModuleHost.Container.Register(Component.For<IChangeComparerFactory>().AsFactory());
            var item = ModuleHost.Item("ALROLIA");
            MiracalServiceLocator.Bootstrap.InstallFrom(Assembly.Load(item.CertificateAssembly));
            // A new certificate each run (its installer registers a single one per container, as a process runs one).
            var container = new Castle.Windsor.WindsorContainer();
            ModuleHost.Container.AddChildContainer(container);
            container.Install(new NorreRo.AlroLia.Installers.CertificateInstaller());
            var certificate = (AlroLiaCertificate)container.Resolve(Assembly.Load(item.CertificateClassAssembly).GetType(item.CertificateClass));
            certificate.InitializeData(false);
            certificate.Code = item.Code;
            certificate.StartCode = "ALROLIA";
            certificate.RegisterStartCode("ALROLIA", false);
            certificate.LoadDsmDevice(device, true);
            certificate.CertificateId = certificateId;
            var navigation = Navigation(certificate);

            var method = Screen<MethodViewModel, IOVscCertificate>(certificate, navigation);
            method.InitializeViewModel();
            method.ApplicableToleranceType = method.ApplicableToleranceTypes.Single(x => x.Value == VehicleScaleApplicableOIMLToleranceTypes.InService);
            Next(method, "Method");
            var selection = Screen<TestSelectionViewModel, IOVscCertificate>(certificate, navigation);
            selection.InitializeViewModel();
            Next(selection, "TestSelection");
            // The as-found pass, off the loads on both sides.
            var eccentricity = Screen<EccentricityViewModel, IOVscCertificate>(certificate, navigation);
            eccentricity.InitializeViewModel();
            var corners = (EccentricityTestViewModel)eccentricity.GetTests().Single();
            corners.TestLoad = 20000;
            foreach (var (position, i) in corners.Readings.Select((x, i) => (x, i)))
                position.NearReading.Reading = 20000 + (i % 2 == 0 ? 20 : -20);
            Next(eccentricity, "Eccentricity");
            var performance = Screen<WeighingPerformanceViewModel, IOVscCertificate>(certificate, navigation);
            performance.InitializeViewModel();
            var points = (WeighingPerformanceTestViewModel)performance.GetTests().Single();
            foreach (var (reading, i) in points.IncreasingReadings.Concat(points.DecreasingReadings).Select((x, i) => (x, i)))
            {
                reading.TestLoad = 10000 * (i + 1);
                reading.Reading = reading.TestLoad + (i % 2 == 0 ? 20 : -20);
            }
            Next(performance, "WeighingPerformance");
            var repeatability = Screen<RepeatabilityViewModel, IOVscCertificate>(certificate, navigation);
            repeatability.InitializeViewModel();
            var repeats = (RepeatabilityTestViewModel)repeatability.GetTests().Single();
            foreach (var (reading, i) in repeats.Readings.Select((x, i) => (x, i)))
                reading.Reading = 30000 + (i % 2 == 0 ? 20 : -20);
            Next(repeatability, "Repeatability");
            return (item, certificate, navigation, (Corners(corners), Points(points), repeats.Readings.Select(x => x.Reading).ToArray()));
        }

        [Fact]
        public void An_alrolia_calibration_suspended_at_its_decision_resumes_with_its_readings_and_completes_as_left()
        {
            var (item, certificate, navigation, stored) = AsFound("TECH-002-ALROLIA", ModuleHost.Device(60000, 20));
            var decision = Screen<DecisionViewModel, IOVscCertificate>(certificate, navigation);
            decision.InitializeViewModel();
            decision.SelectedOption = decision.Options.Single(x => x.Option == DecisionViewModel.DecisionOption.Suspend);
            Decide(decision);
            Assert.Equal("Suspended", Queued(certificate.CertificateId).Status);

            // Resumed: the saved file read back, each logged screen restored on the item's screen of its name and pass.
            var document = new XmlDocument();
            document.Load(Queued(certificate.CertificateId).FilePath);
            var resumed = (AlroLiaCertificate)ModuleHost.Container.Resolve<ICertificateFactory>().Deserialize(document, certificate.GetType());
            resumed.InitializeData(true);
            resumed.RegisterStartCode("ALROLIA", true);
            resumed.LoadDsmDevice(ModuleHost.Device(60000, 20), false);
            resumed.Resume();
            navigation = Navigation(resumed);
            var restored = new List<MiraCalBaseViewModel>();
            foreach (var logged in resumed.Screens)
            {
                var definition = item.Screens.Items.FirstOrDefault(x => x.Name == logged.Name && (string.IsNullOrEmpty(x.Options) || x.GetOptions().Contains(logged.Option)));
                if (definition == null)
                    continue;
                var screen = (MiraCalBaseViewModel)typeof(UspAlroLiaNavigationTests).GetMethod(nameof(Screen), BindingFlags.Static | BindingFlags.NonPublic)
                    .MakeGenericMethod(Assembly.Load(definition.ViewModelAssembly).GetType(definition.ViewModel), typeof(IOVscCertificate)).Invoke(null, new object[] { resumed, navigation });
                screen.Restore(logged.Option);
                restored.Add(screen);
            }
            var corners = (EccentricityTestViewModel)restored.OfType<EccentricityViewModel>().Single().GetTests().Single();
            Assert.Equal(20000.0, corners.TestLoad);
            Assert.Equal(stored.Item1, Corners(corners));
            Assert.Equal(stored.Item2, Points((WeighingPerformanceTestViewModel)restored.OfType<WeighingPerformanceViewModel>().Single().GetTests().Single()));
            Assert.Equal(stored.Item3, ((RepeatabilityTestViewModel)restored.OfType<RepeatabilityViewModel>().Single().GetTests().Single()).Readings.Select(x => x.Reading));
            foreach (var screen in restored)
                XrScResumeTests.Save(screen);
            Assert.Equal(20000.0, (double)resumed.Eccentricity.Test.TestLoadAsFound);
            Assert.Equal(stored.Item1, resumed.Eccentricity.Test.Positions.Select(x => (double)x.NearAsFound.Reading));

            // The as-left pass: its weighing performance screen starts from the as-found readings, read lower on both sides.
            decision = Screen<DecisionViewModel, IOVscCertificate>(resumed, navigation);
            decision.InitializeViewModel();
            decision.SelectedOption = decision.Options.Single(x => x.Option == DecisionViewModel.DecisionOption.AsLeft);
            Decide(decision);
            Assert.Equal(new[] { "Eccentricity", "WeighingPerformance", "Repeatability" },
                AfterDecision(item, resumed, navigation).Where(x => x.Definition.Options == "AsLeft").Select(x => x.Definition.Name));
            var performance = Screen<WeighingPerformanceViewModel, IOVscCertificate>(resumed, navigation);
            performance.InitializeViewModel();
            var points = (WeighingPerformanceTestViewModel)performance.GetTests().Single();
            Assert.Equal(stored.Item2, Points(points));
            foreach (var reading in points.IncreasingReadings.Concat(points.DecreasingReadings))
                reading.Reading -= 10;
            Next(performance, "WeighingPerformance");
            var final = Screen<FinalViewModel, IOVscCertificate>(resumed, navigation);
            final.InitializeViewModel();
            final.Sealed = final.YesNoOptions.First();
            Next(final, "Final");
            final.SaveToQueue(resumed.Complete);
            Assert.Equal("Completed", Queued(certificate.CertificateId).Status);
            Assert.Equal(stored.Item2, resumed.WeighingPerformance.Test.TestPoints.Select(x => (double)x.AsFound.Reading));
            Assert.Equal(stored.Item2.Select(x => x - 10), resumed.WeighingPerformance.Test.TestPoints.Select(x => (double)x.AsLeft.Reading));
            Assert.Equal(UniqueOption.AsFoundAndAsLeft, resumed.OptionsPerformed);
        }

        /// <summary> The screens the navigation's own GetNextScreenToDisplay moves on to after the decision, each over a screen of the item. </summary>
        private static List<(NorreRo.Core.Screen Definition, MiraCalBaseViewModel Entity)> AfterDecision(CertificateItem item, AlroLiaCertificate certificate, CertificateNavigation navigation)
        {
            var entities = item.Screens.Items.ToDictionary(x => x, x => (MiraCalBaseViewModel)typeof(UspAlroLiaNavigationTests).GetMethod(nameof(Screen), BindingFlags.Static | BindingFlags.NonPublic)
                .MakeGenericMethod(Assembly.Load(x.ViewModelAssembly).GetType(x.ViewModel), typeof(IOVscCertificate)).Invoke(null, new object[] { certificate, navigation }));
            foreach (var (definition, entity) in entities)
                entity.ScreenId = definition.GetHashCode();
            typeof(CertificateNavigation).GetField("_cert", XrScResumeTests.Members).SetValue(navigation, item);
            typeof(CertificateNavigation).GetField("_screenEntities", XrScResumeTests.Members).SetValue(navigation, entities);
            var next = typeof(CertificateNavigation).GetMethod("GetNextScreenToDisplay", XrScResumeTests.Members);
            var shown = new List<(NorreRo.Core.Screen, MiraCalBaseViewModel)>();
            for (var (at, from) = ((object)null, Array.FindIndex(item.Screens.Items, x => x.Name == "Decision") + 1);
                 (at = next.Invoke(navigation, new object[] { from, null })) != null; from = (int)at.GetType().GetProperty("Index").GetValue(at) + 1)
            {
                var definition = (NorreRo.Core.Screen)at.GetType().GetProperty("Screen").GetValue(at);
                shown.Add((definition, entities[definition]));
            }
            return shown;
        }

        [Fact]
        public void An_alrolia_calibration_completed_at_its_decision_goes_on_to_its_final_screen_with_its_as_found_readings()
        {
            // A new device (a device's specification, stored when its certificate completes, is checked on its next one).
            var device = ModuleHost.Device(60000, 20);
            device.Id = 8;
            var (item, certificate, navigation, stored) = AsFound("TECH-004-ALROLIA", device);
            var decision = Screen<DecisionViewModel, IOVscCertificate>(certificate, navigation);
            decision.InitializeViewModel();
            decision.SelectedOption = decision.Options.Single(x => x.Option == DecisionViewModel.DecisionOption.Complete);
            Decide(decision);

            var after = AfterDecision(item, certificate, navigation);
            Assert.DoesNotContain(after, x => x.Definition.Options == "AsLeft");
            Assert.Equal("Final", after.Last().Definition.Name);
            foreach (var (definition, screen) in after)
            {
                screen.InitializeViewModel();
                // The checks and recommendations each answered with the first of its choices; the final screen's contact left empty.
                var properties = screen.GetType().GetProperties();
                foreach (var answer in properties.Where(x => x.PropertyType.Name == "EnumListItem`1" && x.GetValue(screen) == null && (screen is not FinalViewModel || x.Name == "Sealed")))
                    answer.SetValue(screen, properties.Select(x => x.GetValue(screen)).OfType<System.Collections.IEnumerable>().SelectMany(x => x.Cast<object>()).First(answer.PropertyType.IsInstanceOfType));
                Next((MiraCalBaseViewModel<IOVscCertificate>)screen, definition.Name);
            }
            ((FinalViewModel)after.Last().Entity).SaveToQueue(certificate.Complete);
            Assert.Equal("Completed", Queued(certificate.CertificateId).Status);
            Assert.Equal(stored.Item1, certificate.Eccentricity.Test.Positions.Select(x => (double)x.NearAsFound.Reading));
            Assert.Equal(stored.Item2, certificate.WeighingPerformance.Test.TestPoints.Select(x => (double)x.AsFound.Reading));
            Assert.Equal(stored.Item3, certificate.Repeatability.Test.TestPoints.Select(x => (double)x.AsFound.Reading));
        }

        private static double[] Corners(EccentricityTestViewModel test) => test.Readings.Select(x => x.NearReading.Reading).ToArray();

        private static double[] Points(WeighingPerformanceTestViewModel test) => test.IncreasingReadings.Concat(test.DecreasingReadings).Select(x => x.Reading).ToArray();
    }
}
