using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using MT.CastleWindsor.Extensions;
using NorreRo.Acc;
using NorreRo.Acc.ViewModels;
using NorreRo.Acc.ViewModels.Tests;
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.UtilitiesService;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// A new ACC certificate from its certificates.xml item to its queue entry: the item's screens in order, each shown
    /// when the navigation shows it (the performed options mapped to the screens' options), entered, filled and saved
    /// as a user moves on and logged, the final screen's save and close filed in the registry's queue, and the filed
    /// document resumed with its logged screens restored.
    /// </summary>
    [Collection("XR")]
    public class AccNavigationTests
    {
        /// <summary> The module's certificate installer as the item's assembly runs it (as ACC's resume test runs it). </summary>
        internal sealed class AccInstaller : IWindsorInstaller
        {
            public void Install(IWindsorContainer container, IConfigurationStore store)
            {
                try { new NorreRo.Acc.Installers.CertificateInstaller().Install(container, store); }
                catch (FileNotFoundException) { }
                container.Register(Component.For<ICertificateFactory>().ImplementedBy<AccCertificateFactory>().LifestyleSingleton(),
                    Component.For<IWeighingDeviceConfigurationRepository>().Forward<ICertificateConfigurationRepository>()
                        .ImplementedBy<AccCertificateConfigurationRepository>().LifestyleSingleton(),
                    Component.For<AutoMapper.Profile>().ImplementedBy<AccProfile>().LifestyleSingleton());
            }
        }

        /// <summary> The signed-in technician with the program's ACC settings as a new technician has them. </summary>
        internal sealed class AccTechnician : IInterceptor
        {
            private static readonly IAccProjectSettings Settings = AccProjectSettings.Initialize();

            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name == "get_" + nameof(ITechnicianInfo.AccSettings)) invocation.ReturnValue = Settings;
                else new ModuleHost.Technician().Intercept(invocation);
            }
        }

        /// <summary>
        /// The screens' service proxy, whose technician's utilities give the signed-in user "TECH" (the host's utilities
        /// answer as the tests before set them).
        /// </summary>
        internal sealed class Utilities : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue =
                invocation.Method.Name == nameof(IDsmUtilitiesWrapper.GetDsmUserName) ? "TECH"
                : invocation.Method.ReturnType == typeof(IDsmUtilitiesWrapper) ? new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDsmUtilitiesWrapper>(this)
                : invocation.Method.ReturnType == typeof(string) ? null : invocation.GetConcreteMethod().Invoke(Proxy.Current, invocation.Arguments);
        }

        /// <summary> No translation files here: the certificate's name texts are an empty set. </summary>
        internal sealed class NoTexts : ITranslationManager
        {
            public IDictionary<string, Dictionary<string, List<System.Tuple<string, string>>>> Translations { get; } =
                new Dictionary<string, Dictionary<string, List<System.Tuple<string, string>>>>();
            public TranslationDictionary GetTranslations(string languageCode, string screenName) => new TranslationDictionary();
        }

        [Fact]
        public void A_new_certificate_runs_from_its_item_to_a_completed_queue_entry()
        {
            _ = XrScResumeTests.Wpf.Value;
            Walk(UniqueOption.AsFoundOnly);
        }

        /// <summary>
        /// The method performs both stages: the as-left pass follows the as-found one (its readings half as far off), each
        /// pass's readings filed apart, and a resume restores each logged screen in its pass with that pass's readings.
        /// </summary>
        [Fact]
        public void Performed_as_found_and_as_left_each_pass_keeps_its_readings_through_a_resume()
        {
            _ = XrScResumeTests.Wpf.Value;
            Walk(UniqueOption.AsFoundAndAsLeft);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Walk(UniqueOption performed)
        {
            // The local utilities the technician's settings and the certificate numbering read (this machine's user).
            if (!ModuleHost.Container.Kernel.HasComponent(typeof(IUtilitiesService)))
                ModuleHost.Container.Register(Component.For<IUtilitiesService>().Instance(new UtilitiesServiceStandIn(new DataFolder(Directory.CreateTempSubdirectory("acc").FullName))));
            // Installed as the program installs it, in a container of its own under the host's (ACC's resume test installs
            // it in the host's), with the signed-in technician.
            var container = new WindsorContainer();
            ModuleHost.Container.AddChildContainer(container);
            container.Register(Component.For<ITechnicianInfo>().Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<ITechnicianInfo>(new AccTechnician())));
            container.Install(new AccInstaller());
            var item = ModuleHost.Item("ACC");
            var certificate = container.Resolve<AccCertificate>();
            Assert.Equal(item.CertificateClass, certificate.GetType().FullName);
            (certificate.Name, certificate.Code) = (item.Name, item.Code);
            Start(certificate, false);
            void Start(AccCertificate started, bool resumed)
            {
                // As the navigation starts a new or resumed certificate.
                started.TranslationManager = new NoTexts();
                started.InitializeData(resumed);
                started.StartCode = "ACC";
                started.RegisterStartCode("ACC", resumed);
                started.LoadDsmDevice(ModuleHost.Device(6.2m, 0.00001m), !resumed);
                started.CertificateSettings = item.Settings ?? new Settings();
                started.InitializeCmc(new PRIRONOR.Certificates.Common.Calculations.CalibrationAndMeasurementCapabilities.ArmServiceCmcDataProvider(ModuleHost.Container.Resolve<IArmService>()));
            }

            var screens = new Dictionary<string, System.Func<IAccCertificate, MiraCalBaseViewModel<IAccCertificate>>>
            {
                ["Method"] = XrScResumeTests.Screen<MethodViewModel, IAccCertificate>,
                ["Device"] = XrScResumeTests.Screen<DeviceViewModel, IAccCertificate>,
                ["Eccentricity"] = XrScResumeTests.Screen<EccentricityViewModel, IAccCertificate>,
                ["ErrorOfIndication"] = XrScResumeTests.Screen<ErrorOfIndicationViewModel, IAccCertificate>,
                ["Repeatability"] = XrScResumeTests.Screen<RepeatabilityViewModel, IAccCertificate>,
                ["Final"] = XrScResumeTests.Screen<FinalViewModel, IAccCertificate>,
            };
            var proxy = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<PRIRONOR.Certificates.Common.IoC.IProxy>(new Utilities());
            MiraCalBaseViewModel<IAccCertificate> Screen(NorreRo.Core.Screen definition, IAccCertificate of)
            {
                var screen = screens[definition.Name](of);
                screen.AvailableForOptions = definition.GetOptions().ToList();
                typeof(MiraCalBaseViewModel).GetProperty(nameof(MiraCalBaseViewModel.ProxyAccess)).SetValue(screen, proxy);
                return screen;
            }
            // Each screen logged as the navigation logs it, as its current screen.
            var navigation = (CertificateNavigation)RuntimeHelpers.GetUninitializedObject(typeof(CertificateNavigation));
            typeof(CertificateNavigation).GetField("_certificate", XrScResumeTests.Members).SetValue(navigation, certificate);
            var current = typeof(CertificateNavigation).GetField("_currentScreen", XrScResumeTests.Members);
            var screenItem = current.FieldType.GenericTypeArguments[0];
            var shown = new List<string>();
            var entered = new Dictionary<(string, Options), string>();
            FinalViewModel final = null;
            foreach (var definition in item.Screens.Items)
            {
                // The navigation's next screen: shown when its options are among the performed options' screen options.
                if (!definition.ShouldDisplay(certificate.GetCurrentMappedOptions(), certificate.OptionsPerformed))
                    continue;
                shown.Add(definition.Name);
                var screen = Screen(definition, certificate);
                screen.InitializeViewModel();
                if (screen is MethodViewModel method) method.OptionsPerformed = performed;
                // Readings off the load, below and above in turn (as left half as far).
                var off = screen.StoredOption == Options.AsLeft ? 0.00001 : 0.00002;
                foreach (var test in (screen as AccBaseTestRunViewModel)?.GetTests() ?? Enumerable.Empty<BaseTestViewModel<IAccCertificate>>())
                {
                    switch (test)
                    {
                        case EccentricityTestViewModel e: foreach (var r in e.Readings) r.Reading = e.TestLoad + (off = -off); break;
                        case ErrorOfIndicationTestViewModel e: foreach (var r in e.Readings) r.Reading = r.TestLoad + (off = -off); break;
                        case RepeatabilityTestViewModel e: foreach (var r in e.Readings) r.Reading = e.TestLoad.Load.Value + (off = -off) / 2; break;
                    }
                }
                if (screen is FinalViewModel f) final = f;
                else XrScResumeTests.Save(screen);
                if (screen is AccBaseTestRunViewModel run) entered[(definition.Name, screen.StoredOption.Value)] = Readings(run);
                current.SetValue(navigation, System.Activator.CreateInstance(current.FieldType, System.Activator.CreateInstance(screenItem, definition, 0)));
                screenItem.GetProperty("Entity").SetValue(current.FieldType.GetProperty("Value").GetValue(current.GetValue(navigation)), screen);
                navigation.SaveCurrentScreen(null);
            }
            var tests = new[] { "Eccentricity", "ErrorOfIndication", "Repeatability" };
            Assert.Equal(new[] { "Method", "Device" }.Concat(performed == UniqueOption.AsFoundOnly ? tests : tests.Concat(tests)).Append("Final"), shown);
            // Each test screen stood in a stage of its own.
            Assert.Equal(shown.Count - 3, entered.Count);

            // Save and close, as the final screen's footer does: its save, then the certificate filed in the queue.
            typeof(MiraCalBaseViewModel).GetProperty("Navigation", XrScResumeTests.Members).SetValue(final, navigation);
            typeof(MiraCalBaseViewModel<IAccCertificate>).GetField("_reportStorageLocationPath", XrScResumeTests.Members)
                .SetValue(final, Directory.CreateTempSubdirectory("acc").FullName);
            var failures = typeof(ISFS.WPF.Core.ViewModels.BaseViewModel).GetField("_failures", XrScResumeTests.Members);
            failures.SetValue(final, System.Activator.CreateInstance(failures.FieldType));
            final.OnMovingNext += () => { };
            final.SaveAndClose(null);

            var registry = ModuleHost.Container.Resolve<IArmService>();
            var entry = Enumerable.Range(1, 100).Select(registry.GetServiceDocumentQueue).First(q => q?.DocumentId == certificate.CertificateId);
            Assert.StartsWith("TECH-", certificate.CertificateId);
            Assert.Equal((7L, "Completed"), (entry.DeviceId, entry.Status));
            // The filed document, as a new process reads it: complete; each point's expanded uncertainty (g) from its
            // rounding, the eccentricity scaled to its load and the repeatability, without a weights part:
            // U = 2·√(2·d²/12 + (L·0.04 g/(2·2066.67 g·√3))² + s²), d = 0.01 g, s = 0.0105 g.
            var document = new System.Xml.XmlDocument();
            document.Load(entry.FilePath);
            var filed = (AccCertificate)container.ResolveAll<ICertificateFactory>().OfType<AccCertificateFactory>().First().Deserialize(document, typeof(AccCertificate));
            Assert.True(filed.Complete);
            Assert.Equal(new[] { 0.027, 0.036, 0.047, 0.06, 0.073 },
                filed.ErrorOfIndication.Tests.Single().Readings.OrderBy(x => x.TestPoint).Select(x => x.AsFound.ExpandedUncertainty.ActualValue));

            // Resumed from the filed document (with the signed-in technician and the module's services, as the factory wires
            // them where the program installs the module): each logged screen restored in its stage, as the navigation
            // restores it, shows the readings entered in that stage.
            (filed.TechnicianInfo, filed.UncertaintyCalculations, filed.UncertaintyComponents) =
                (certificate.TechnicianInfo, certificate.UncertaintyCalculations, certificate.UncertaintyComponents);
            container.ResolveDependencies(filed);
            Start(filed, true);
            filed.Resume();
            var restored = new Dictionary<(string, Options), string>();
            foreach (var logged in filed.Screens)
            {
                var screen = Screen(item.Screens.Items.First(x => x.Name == logged.Name && (string.IsNullOrEmpty(x.Options) || x.GetOptions().Contains(logged.Option))), filed);
                screen.Restore(logged.Option);
                if (screen is AccBaseTestRunViewModel run) restored[(logged.Name, logged.Option)] = Readings(run);
            }
            Assert.Equal(entered, restored);
        }

        private static string Readings(AccBaseTestRunViewModel run) => string.Join(" ", run.GetTests().SelectMany(test =>
            test is EccentricityTestViewModel e ? e.Readings.Select(r => r.Indication)
            : test is ErrorOfIndicationTestViewModel i ? i.Readings.Select(r => r.Indication)
            : ((RepeatabilityTestViewModel)test).Readings.Select(r => r.Indication)));
    }
}
