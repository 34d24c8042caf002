using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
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
    /// as a user moves on, and the final screen's save and close filed in the registry's queue.
    /// </summary>
    [Collection("XR")]
    public class AccNavigationTests
    {
        /// <summary> The module's certificate installer as the item's assembly runs it (as ACC's resume test runs it). </summary>
        private sealed class AccInstaller : IWindsorInstaller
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
        private sealed class AccTechnician : IInterceptor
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
        private sealed class Utilities : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue =
                invocation.Method.Name == nameof(IDsmUtilitiesWrapper.GetDsmUserName) ? "TECH"
                : invocation.Method.ReturnType == typeof(IDsmUtilitiesWrapper) ? new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDsmUtilitiesWrapper>(this)
                : invocation.Method.ReturnType == typeof(string) ? null : invocation.GetConcreteMethod().Invoke(Proxy.Current, invocation.Arguments);
        }

        /// <summary> No translation files here: the certificate's name texts are an empty set. </summary>
        private sealed class NoTexts : ITranslationManager
        {
            public IDictionary<string, Dictionary<string, List<System.Tuple<string, string>>>> Translations { get; } =
                new Dictionary<string, Dictionary<string, List<System.Tuple<string, string>>>>();
            public TranslationDictionary GetTranslations(string languageCode, string screenName) => new TranslationDictionary();
        }

        [Fact]
        public void A_new_certificate_runs_from_its_item_to_a_completed_queue_entry()
        {
            _ = XrScResumeTests.Wpf.Value;
            Walk();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Walk()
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
            certificate.TranslationManager = new NoTexts();
            certificate.InitializeData(false);
            (certificate.Name, certificate.Code, certificate.StartCode) = (item.Name, item.Code, "ACC");
            certificate.RegisterStartCode("ACC", false);
            certificate.LoadDsmDevice(ModuleHost.Device(6.2m, 0.00001m), true);
            certificate.CertificateSettings = item.Settings ?? new Settings();
            // The stage the tests stand in (none of ACC's screens sets it; ACC's resume and job tests set it so too).
            certificate.CurrentOption = Options.AsFound;
            certificate.InitializeCmc(new PRIRONOR.Certificates.Common.Calculations.CalibrationAndMeasurementCapabilities.ArmServiceCmcDataProvider(ModuleHost.Container.Resolve<IArmService>()));

            var screens = new Dictionary<string, System.Func<MiraCalBaseViewModel<IAccCertificate>>>
            {
                ["Method"] = () => XrScResumeTests.Screen<MethodViewModel, IAccCertificate>(certificate),
                ["Device"] = () => XrScResumeTests.Screen<DeviceViewModel, IAccCertificate>(certificate),
                ["Eccentricity"] = () => XrScResumeTests.Screen<EccentricityViewModel, IAccCertificate>(certificate),
                ["ErrorOfIndication"] = () => XrScResumeTests.Screen<ErrorOfIndicationViewModel, IAccCertificate>(certificate),
                ["Repeatability"] = () => XrScResumeTests.Screen<RepeatabilityViewModel, IAccCertificate>(certificate),
                ["Final"] = () => XrScResumeTests.Screen<FinalViewModel, IAccCertificate>(certificate),
            };
            var proxy = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<PRIRONOR.Certificates.Common.IoC.IProxy>(new Utilities());
            var shown = new List<string>();
            FinalViewModel final = null;
            foreach (var definition in item.Screens.Items)
            {
                // The navigation's next screen: shown when its options are among the performed options' screen options.
                if (!definition.ShouldDisplay(certificate.GetCurrentMappedOptions(), certificate.OptionsPerformed))
                    continue;
                shown.Add(definition.Name);
                var screen = screens[definition.Name]();
                screen.AvailableForOptions = definition.GetOptions().ToList();
                typeof(MiraCalBaseViewModel).GetProperty(nameof(MiraCalBaseViewModel.ProxyAccess)).SetValue(screen, proxy);
                screen.InitializeViewModel();
                var off = 0.00002;
                foreach (var test in (screen as AccBaseTestRunViewModel)?.GetTests() ?? Enumerable.Empty<BaseTestViewModel<IAccCertificate>>())
                {
                    // Readings off the load, below and above in turn.
                    switch (test)
                    {
                        case EccentricityTestViewModel e: foreach (var r in e.Readings) r.Reading = e.TestLoad + (off = -off); break;
                        case ErrorOfIndicationTestViewModel e: foreach (var r in e.Readings) r.Reading = r.TestLoad + (off = -off); break;
                        case RepeatabilityTestViewModel e: foreach (var r in e.Readings) r.Reading = e.TestLoad.Load.Value + (off = -off) / 2; break;
                    }
                }
                if (screen is FinalViewModel f) final = f;
                else XrScResumeTests.Save(screen);
            }
            Assert.Equal(new[] { "Method", "Device", "Eccentricity", "ErrorOfIndication", "Repeatability", "Final" }, shown);

            // Save and close, as the final screen's footer does: its save, then the certificate filed in the queue.
            var navigation = (CertificateNavigation)RuntimeHelpers.GetUninitializedObject(typeof(CertificateNavigation));
            typeof(CertificateNavigation).GetField("_certificate", XrScResumeTests.Members).SetValue(navigation, certificate);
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
        }
    }
}
