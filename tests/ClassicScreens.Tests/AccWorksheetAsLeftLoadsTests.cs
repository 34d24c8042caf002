using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using MT.CastleWindsor.Extensions;
using NorreRo.Acc;
using NorreRo.Acc.ViewModels;
using NorreRo.Acc.ViewModels.Tests;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.UtilitiesService;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;
using static ClassicScreens.Tests.AccNavigationTests;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// An ACC worksheet (`ACCW`, as found and as left, OIML annex; 3200 kg read to 0.01 kg: its error of indication
    /// points at 640/1280/1920/2560/3200 kg) run through CertificateNavigation to its final screen and filed Suspended,
    /// then resumed in a new container as the navigation resumes it. Its as-found points are read at the loads used
    /// (100/800/1600/2400/3200 kg), the as-left pass read at those loads off them on both sides, and filed: the as-left
    /// points hold those loads and pass. The as-left screen, built at the resume from the worksheet, kept the worksheet's
    /// loads and filed them with the readings judged against them (99.99 at 640 kg: Fail). The points' reference mass
    /// (without calibrated mass values, the load) is filed at those loads too: the as-found rows, restored at the resume,
    /// kept the worksheet's loads as their calibrated mass values and filed them (640 kg at 100 kg), which the measurement
    /// uncertainty and minimum weights are worked from.
    /// </summary>
    [Collection("XR")]
    public class AccWorksheetAsLeftLoadsTests
    {
        [Fact]
        public void A_resumed_worksheet_files_its_as_left_pass_at_the_as_found_loads_as_performed()
        {
            _ = XrScResumeTests.Wpf.Value;
            Walk();
        }

        /// <summary> The module as ACC's sweep installs it; the specification check the final screen's save and close runs. </summary>
        internal static void Install()
        {
            typeof(NorreRo.Core.Common.LanguageInstance).GetProperty("Current").SetValue(null, new WpfNames.English());
            if (!ModuleHost.Container.Kernel.HasComponent(typeof(IUtilitiesService)))
                ModuleHost.Container.Register(Component.For<IUtilitiesService>().Instance(new UtilitiesServiceStandIn(new DataFolder(Directory.CreateTempSubdirectory("acc").FullName))));
            if (!ModuleHost.Container.Kernel.HasComponent(typeof(IChangeComparerFactory)))
                ModuleHost.Container.Register(Component.For<IChangeComparerFactory>().AsFactory());
            if (!ModuleHost.Container.Kernel.HasComponent(typeof(IChangeComparer<System.ComponentModel.INotifyPropertyChanged, AccSpecificationData>)))
                ModuleHost.Container.Register(Component.For<IChangeComparer<System.ComponentModel.INotifyPropertyChanged, AccSpecificationData>>().ImplementedBy<NorreRo.Acc.Installers.SpecificationChangeComparer>());
        }

        /// <summary>
        /// A queued file read back in a process, resumed, with the signed-in technician and the module's services, as the
        /// sweep's resume wires them.
        /// </summary>
        internal static AccCertificate ReadBack(string filePath, WindsorContainer process)
        {
            var document = new XmlDocument();
            document.Load(filePath);
            var resumed = (AccCertificate)process.ResolveAll<ICertificateFactory>().OfType<AccCertificateFactory>().First().Deserialize(document, typeof(AccCertificate));
            var services = process.Resolve<AccCertificate>();
            (resumed.TechnicianInfo, resumed.UncertaintyCalculations, resumed.UncertaintyComponents) = (services.TechnicianInfo, services.UncertaintyCalculations, services.UncertaintyComponents);
            resumed.IsResumed = true;
            return resumed;
        }

        /// <summary> A process of its own: a container with the module installed. </summary>
        internal static WindsorContainer Process()
        {
            var process = new WindsorContainer();
            ModuleHost.Container.AddChildContainer(process);
            process.Register(Component.For<ITechnicianInfo>().Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<ITechnicianInfo>(new AccTechnician())));
            process.Install(new AccInstaller());
            return process;
        }

        /// <summary> As the navigation starts a new or read-back certificate (its screens built and restored by the navigation). </summary>
        internal static CertificateNavigation Navigation(CertificateItem item, string code, Device device, AccCertificate started, bool resumed)
        {
            started.TranslationManager = new NoTexts();
            started.InitializeData(resumed);
            started.RegisterStartCode(code, resumed);
            started.LoadDsmDevice(device, !resumed);
            started.CertificateSettings = item.Settings ?? new Settings();
            started.InitializeCmc(new PRIRONOR.Certificates.Common.Calculations.CalibrationAndMeasurementCapabilities.ArmServiceCmcDataProvider(ModuleHost.Container.Resolve<IArmService>()));
            var navigation = BarcodeNavigationTests.Navigation(item, started);
            typeof(CertificateNavigation).GetField("_current", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, navigation);
            return navigation;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Walk()
        {
            Install();
            var item = ModuleHost.Item("ACCW");
            var device = ModuleHost.Device(3200m, 0.01m);
            (device.Id, device.SerialNumber) = (816, "SN-816");
            CertificateNavigation Navigation(AccCertificate started, bool resumed) => AccWorksheetAsLeftLoadsTests.Navigation(item, "ACCW", device, started, resumed);

            var process = Process();
            var worksheet = process.Resolve<AccCertificate>();
            (worksheet.Name, worksheet.Code) = (item.Name, item.Code);
            var navigation = Navigation(worksheet, false);
            navigation.StartCertificate();
            var method = BarcodeNavigationTests.Current<MethodViewModel>(navigation);
            (method.OptionsPerformed, method.SelectedToleranceAnnex) = (UniqueOption.AsFoundAndAsLeft, ToleranceType.Oiml);
            while (BarcodeNavigationTests.Current<MiraCalBaseViewModel>(navigation) is not FinalViewModel)
                BarcodeNavigationTests.Next(navigation);
            BarcodeNavigationTests.Current<FinalViewModel>(navigation).SaveAndClose(null);
            var suspended = UspAlroLiaNavigationTests.Queued(worksheet.CertificateId);
            Assert.Equal("Suspended", suspended.Status);

            // A new process: the file read back and resumed, its as-found points read at the loads used.
            process = Process();
            var resumed = ReadBack(suspended.FilePath, process);
            navigation = Navigation(resumed, true);
            navigation.ResumeCertificate();
            for (var screen = BarcodeNavigationTests.Current<MiraCalBaseViewModel>(navigation); screen is not FinalViewModel; screen = BarcodeNavigationTests.Current<MiraCalBaseViewModel>(navigation))
            {
                // Off the load below and above in turn (as left half as far); the error of indication at the loads used.
                var off = screen.StoredOption == Options.AsLeft ? 0.01 : 0.02;
                foreach (var test in (screen as AccBaseTestRunViewModel)?.GetTests() ?? Enumerable.Empty<BaseTestViewModel<IAccCertificate>>())
                    switch (test)
                    {
                        case EccentricityTestViewModel e: foreach (var r in e.Readings) r.Reading = e.TestLoad + (off = -off); break;
                        case ErrorOfIndicationTestViewModel e:
                            foreach (var (r, load) in e.Readings.Zip(new[] { 100d, 800, 1600, 2400, 3200 }))
                            {
                                if (screen.StoredOption == Options.AsFound) r.TestLoad = load;
                                r.Reading = load + (off = -off);
                            }
                            break;
                        case RepeatabilityTestViewModel e: foreach (var r in e.Readings) r.Reading = e.TestLoad.Load.Value + (off = -off) / 2; break;
                    }
                BarcodeNavigationTests.Next(navigation);
            }
            BarcodeNavigationTests.Current<FinalViewModel>(navigation).SaveAndClose(null);

            var completed = UspAlroLiaNavigationTests.Queued(resumed.CertificateId);
            var document = new XmlDocument();
            document.Load(completed.FilePath);
            var filed = (AccCertificate)process.ResolveAll<ICertificateFactory>().OfType<AccCertificateFactory>().First().Deserialize(document, typeof(AccCertificate));
            Assert.Equal("Completed", completed.Status);
            Assert.Equal(new[] { (100d, 100d, 99.99, IndicationResult.Pass), (800, 800, 800.01, IndicationResult.Pass), (1600, 1600, 1599.99, IndicationResult.Pass), (2400, 2400, 2400.01, IndicationResult.Pass), (3200, 3200, 3199.99, IndicationResult.Pass) },
                filed.ErrorOfIndication.Tests.Single().Readings.OrderBy(x => x.TestPoint)
                    .Select(x => (x.TestLoad.Actual.Value, x.Cmv.Actual.Value, x.AsLeft.Value.Actual.Value, ((ToleranceErrorOfIndicationReadingPoint)x.AsLeft).ToleranceResult)));
        }
    }
}
