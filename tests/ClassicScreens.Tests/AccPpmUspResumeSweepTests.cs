using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Castle.DynamicProxy;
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
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;
using static ClassicScreens.Tests.AccNavigationTests;

namespace ClassicScreens.Tests
{
    /// <summary> The sweep of ACC's, PPM's, USP's, GALRITIA's and SSTR's resumes (ACC's is its worksheet's). </summary>
    [Collection("XR")]
    public class AccPpmUspResumeSweepTests
    {
        /// <summary>
        /// An ACC worksheet (`ACCW`, as found and as left) passed through its screens with no readings (a worksheet takes
        /// none) to its final screen, saved and closed (filed Suspended), resumed in a new container as the final
        /// certificate: its logged screens restored, each pass read off the load on both sides and saved, and its final
        /// screen saved and closed: the file is completed with both passes' readings and the as-found uncertainties.
        /// The worksheet's final screen threw (its eccentricity has no largest deviation), so it was never filed.
        /// </summary>
        [Fact]
        public void An_acc_worksheet_is_filed_suspended_and_resumed_to_a_completed_certificate()
        {
            _ = XrScResumeTests.Wpf.Value;
            Walk();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Walk()
        {
            if (!ModuleHost.Container.Kernel.HasComponent(typeof(IUtilitiesService)))
                ModuleHost.Container.Register(Component.For<IUtilitiesService>().Instance(new UtilitiesServiceStandIn(new DataFolder(Directory.CreateTempSubdirectory("acc").FullName))));
            WindsorContainer Process()
            {
                var process = new WindsorContainer();
                ModuleHost.Container.AddChildContainer(process);
                process.Register(Component.For<ITechnicianInfo>().Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<ITechnicianInfo>(new AccTechnician())));
                process.Install(new AccInstaller());
                return process;
            }
            var item = ModuleHost.Item("ACCW");
            var device = ModuleHost.Device(6.2m, 0.00001m);
            (device.Id, device.SerialNumber) = (815, "SN-815");
            var proxy = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<PRIRONOR.Certificates.Common.IoC.IProxy>(new Utilities());
            var screens = new Dictionary<string, System.Func<IAccCertificate, MiraCalBaseViewModel<IAccCertificate>>>
            {
                ["Method"] = XrScResumeTests.Screen<MethodViewModel, IAccCertificate>, ["Device"] = XrScResumeTests.Screen<DeviceViewModel, IAccCertificate>,
                ["Eccentricity"] = XrScResumeTests.Screen<EccentricityViewModel, IAccCertificate>,
                ["ErrorOfIndication"] = XrScResumeTests.Screen<ErrorOfIndicationViewModel, IAccCertificate>,
                ["Repeatability"] = XrScResumeTests.Screen<RepeatabilityViewModel, IAccCertificate>, ["Final"] = XrScResumeTests.Screen<FinalViewModel, IAccCertificate>,
            };
            AccCertificate certificate = null;
            CertificateNavigation navigation = null;
            var current = typeof(CertificateNavigation).GetField("_currentScreen", XrScResumeTests.Members);
            var screenItem = current.FieldType.GenericTypeArguments[0];
            // As the navigation starts the certificate (new, or read back and resumed) and builds, saves and logs a screen.
            void Start(AccCertificate started, bool resumed)
            {
                (certificate, started.TranslationManager) = (started, new NoTexts());
                started.InitializeData(resumed);
                started.RegisterStartCode("ACCW", resumed);
                started.LoadDsmDevice(device, !resumed);
                started.CertificateSettings = item.Settings ?? new Settings();
                started.InitializeCmc(new PRIRONOR.Certificates.Common.Calculations.CalibrationAndMeasurementCapabilities.ArmServiceCmcDataProvider(ModuleHost.Container.Resolve<IArmService>()));
                navigation = (CertificateNavigation)RuntimeHelpers.GetUninitializedObject(typeof(CertificateNavigation));
                typeof(CertificateNavigation).GetField("_certificate", XrScResumeTests.Members).SetValue(navigation, started);
                if (resumed) started.Resume();
            }
            MiraCalBaseViewModel<IAccCertificate> Screen(NorreRo.Core.Screen definition)
            {
                var screen = screens[definition.Name](certificate);
                screen.AvailableForOptions = definition.GetOptions().ToList();
                typeof(MiraCalBaseViewModel).GetProperty(nameof(MiraCalBaseViewModel.ProxyAccess)).SetValue(screen, proxy);
                return screen;
            }
            void Next(NorreRo.Core.Screen definition, MiraCalBaseViewModel screen)
            {
                XrScResumeTests.Save(screen);
                current.SetValue(navigation, System.Activator.CreateInstance(current.FieldType, System.Activator.CreateInstance(screenItem, definition, 0)));
                screenItem.GetProperty("Entity").SetValue(current.FieldType.GetProperty("Value").GetValue(current.GetValue(navigation)), screen);
                navigation.SaveCurrentScreen(null);
            }
            // The final screen entered, saved and closed as its footer does; the queue entry and its file.
            var registry = ModuleHost.Container.Resolve<IArmService>();
            (ServiceDocumentQueue, AccCertificate) Closed(WindsorContainer process)
            {
                var final = (FinalViewModel)Screen(item.Screens.Items.Last());
                final.InitializeViewModel();
                typeof(MiraCalBaseViewModel).GetProperty("Navigation", XrScResumeTests.Members).SetValue(final, navigation);
                typeof(MiraCalBaseViewModel<IAccCertificate>).GetField("_reportStorageLocationPath", XrScResumeTests.Members)
                    .SetValue(final, Directory.CreateTempSubdirectory("acc").FullName);
                var failures = typeof(ISFS.WPF.Core.ViewModels.BaseViewModel).GetField("_failures", XrScResumeTests.Members);
                failures.SetValue(final, System.Activator.CreateInstance(failures.FieldType));
                final.OnMovingNext += () => { };
                final.SaveAndClose(null);
                var entry = Enumerable.Range(1, 200).Select(registry.GetServiceDocumentQueue).Last(q => q?.DocumentId == certificate.CertificateId);
                var document = new System.Xml.XmlDocument();
                document.Load(entry.FilePath);
                return (entry, (AccCertificate)process.ResolveAll<ICertificateFactory>().OfType<AccCertificateFactory>().First().Deserialize(document, typeof(AccCertificate)));
            }

            var process = Process();
            Start(process.Resolve<AccCertificate>(), false);
            (certificate.Name, certificate.Code) = (item.Name, item.Code);
            foreach (var definition in item.Screens.Items.Where(x => x.Name != "Final"))
            {
                if (!definition.ShouldDisplay(certificate.GetCurrentMappedOptions(), certificate.OptionsPerformed))
                    continue;
                var screen = Screen(definition);
                screen.InitializeViewModel();
                if (screen is MethodViewModel method) method.OptionsPerformed = UniqueOption.AsFoundAndAsLeft;
                Next(definition, screen);
            }
            var (suspended, filed) = Closed(process);
            Assert.Equal("Suspended", suspended.Status);

            // A new process: the file read back and resumed (with the module's services as its installer gives them).
            process = Process();
            var services = process.Resolve<AccCertificate>();
            (filed.TechnicianInfo, filed.UncertaintyCalculations, filed.UncertaintyComponents) = (services.TechnicianInfo, services.UncertaintyCalculations, services.UncertaintyComponents);
            process.ResolveDependencies(filed);
            filed.IsResumed = true;
            Start(filed, true);
            var restored = certificate.Screens.ToList().Select(logged =>
            {
                var definition = item.Screens.Items.First(x => x.Name == logged.Name && (string.IsNullOrEmpty(x.Options) || x.GetOptions().Contains(logged.Option)));
                var screen = Screen(definition);
                screen.Restore(logged.Option);
                return (definition, screen);
            }).ToList();
            var entered = new List<double?>();
            foreach (var (definition, screen) in restored)
            {
                // Off the load below and above in turn (as left half as far).
                var off = screen.StoredOption == Options.AsLeft ? 0.00001 : 0.00002;
                foreach (var test in (screen as AccBaseTestRunViewModel)?.GetTests() ?? Enumerable.Empty<BaseTestViewModel<IAccCertificate>>())
                {
                    switch (test)
                    {
                        case EccentricityTestViewModel e: foreach (var r in e.Readings) { r.Reading = e.TestLoad + (off = -off); entered.Add(r.Indication); } break;
                        case ErrorOfIndicationTestViewModel e: foreach (var r in e.Readings) { r.Reading = r.TestLoad + (off = -off); entered.Add(r.Indication); } break;
                        case RepeatabilityTestViewModel e: foreach (var r in e.Readings) { r.Reading = e.TestLoad.Load.Value + (off = -off) / 2; entered.Add(r.Indication); } break;
                    }
                }
                Next(definition, screen);
            }
            var (completed, final) = Closed(process);

            Assert.Equal(("Completed", "ACC"), (completed.Status, final.DocumentTypeCode));
            Assert.True(final.Complete);
            var eccentricity = final.Eccentricity.Tests.Single().Readings.OrderBy(x => x.TestPoint).ToList();
            var errorOfIndication = final.ErrorOfIndication.Tests.Single().Readings.OrderBy(x => x.TestPoint).ToList();
            var repeatability = final.Repeatability.Tests.Single().Readings.OrderBy(x => x.TestPoint).ToList();
            Assert.Equal(entered, eccentricity.Select(x => x.AsFound.Value.Actual).Concat(errorOfIndication.Select(x => x.AsFound.Value.Actual))
                .Concat(repeatability.Select(x => x.AsFound.Value.Actual)).Concat(eccentricity.Select(x => x.AsLeft.Value.Actual))
                .Concat(errorOfIndication.Select(x => x.AsLeft.Value.Actual)).Concat(repeatability.Select(x => x.AsLeft.Value.Actual)));
            // As ACC's navigation test works them out for these readings.
            Assert.Equal(new[] { 0.027, 0.036, 0.047, 0.06, 0.073 }, errorOfIndication.Select(x => x.AsFound.ExpandedUncertainty.ActualValue));
        }
    }
}
