using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using NorreRo.Acc.ViewModels;
using NorreRo.Acc.ViewModels.Tests;
using NorreRo.Core;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.UtilitiesService;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// A weighing device's next certificate in a new process: what its last completed certificate stored for the device
    /// (its specification) comes back on the screens that read it.
    /// </summary>
    [Collection("XR")]
    public class NextCertificateWeighingTests
    {
        /// <summary>
        /// A new balance calibrated as found with its display read as max minus d, its tests read off the loads on both
        /// sides, filed complete by the final screen (its specification saved); the balance's next ACC certificate, its
        /// method left as stored and moved on from, shows max minus d on its device screen.
        /// </summary>
        [Fact]
        public void An_acc_balance_s_next_certificate_moves_on_from_its_method_and_shows_its_stored_display()
        {
            _ = XrScResumeTests.Wpf.Value;
            NextAcc();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void NextAcc()
        {
            var host = ModuleHost.Container;
            if (!host.Kernel.HasComponent(typeof(IUtilitiesService)))
                host.Register(Component.For<IUtilitiesService>().Instance(new UtilitiesServiceStandIn(new DataFolder(Directory.CreateTempSubdirectory("acc").FullName))));
            // As the core installer and ACC's installer register them (the test installer stops where WPF does not load).
            if (!host.Kernel.HasComponent(typeof(IChangeComparerFactory)))
                host.Register(Component.For<IChangeComparerFactory>().AsFactory());
            if (!host.Kernel.HasComponent(typeof(IChangeComparer<System.ComponentModel.INotifyPropertyChanged, AccSpecificationData>)))
                host.Register(Component.For<IChangeComparer<System.ComponentModel.INotifyPropertyChanged, AccSpecificationData>>().ImplementedBy<NorreRo.Acc.Installers.SpecificationChangeComparer>());
            var item = ModuleHost.Item("ACC");
            var device = ModuleHost.Device(6.2m, 0.00001m);
            device.Id = 7807;
            // A certificate as the navigation starts a new one, in a container of its own (a new process).
            AccCertificate Start()
            {
                var container = new WindsorContainer();
                host.AddChildContainer(container);
                container.Register(Component.For<ITechnicianInfo>().Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<ITechnicianInfo>(new AccNavigationTests.AccTechnician())));
                container.Install(new AccNavigationTests.AccInstaller());
                var started = container.Resolve<AccCertificate>();
                (started.Name, started.Code, started.TranslationManager) = (item.Name, item.Code, new AccNavigationTests.NoTexts());
                started.InitializeData(false);
                started.StartCode = "ACC";
                started.RegisterStartCode("ACC", false);
                started.LoadDsmDevice(device, true);
                started.CertificateSettings = item.Settings ?? new Settings();
                started.InitializeCmc(new PRIRONOR.Certificates.Common.Calculations.CalibrationAndMeasurementCapabilities.ArmServiceCmcDataProvider(host.Resolve<IArmService>()));
                return started;
            }
            var proxy = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<PRIRONOR.Certificates.Common.IoC.IProxy>(new AccNavigationTests.Utilities());
            var screens = new System.Collections.Generic.Dictionary<string, System.Func<IAccCertificate, MiraCalBaseViewModel<IAccCertificate>>>
            {
                ["Method"] = XrScResumeTests.Screen<MethodViewModel, IAccCertificate>,
                ["Device"] = XrScResumeTests.Screen<DeviceViewModel, IAccCertificate>,
                ["Eccentricity"] = XrScResumeTests.Screen<EccentricityViewModel, IAccCertificate>,
                ["ErrorOfIndication"] = XrScResumeTests.Screen<ErrorOfIndicationViewModel, IAccCertificate>,
                ["Repeatability"] = XrScResumeTests.Screen<RepeatabilityViewModel, IAccCertificate>,
                ["Final"] = XrScResumeTests.Screen<FinalViewModel, IAccCertificate>,
            };
            MiraCalBaseViewModel<IAccCertificate> Screen(string name, IAccCertificate certificate)
            {
                var definition = item.Screens.Items.First(x => x.Name == name);
                var screen = screens[name](certificate);
                screen.AvailableForOptions = definition.GetOptions().ToList();
                typeof(MiraCalBaseViewModel).GetProperty(nameof(MiraCalBaseViewModel.ProxyAccess)).SetValue(screen, proxy);
                return screen;
            }

            // The item's screens up to the final one, as found, the tests read off their loads below and above in turn.
            var first = Start();
            var off = 0.00002;
            foreach (var name in new[] { "Method", "Device", "Eccentricity", "ErrorOfIndication", "Repeatability" })
            {
                var screen = Screen(name, first);
                screen.InitializeViewModel();
                if (screen is MethodViewModel performed)
                    performed.OptionsPerformed = UniqueOption.AsFoundOnly;
                if (screen is DeviceViewModel display)
                    display.UseMaxNMinusD = true;
                foreach (var test in (screen as AccBaseTestRunViewModel)?.GetTests() ?? Enumerable.Empty<BaseTestViewModel<IAccCertificate>>())
                {
                    switch (test)
                    {
                        case EccentricityTestViewModel e: foreach (var r in e.Readings) r.Reading = e.TestLoad + (off = -off); break;
                        case ErrorOfIndicationTestViewModel e: foreach (var r in e.Readings) r.Reading = r.TestLoad + (off = -off); break;
                        case RepeatabilityTestViewModel e: foreach (var r in e.Readings) r.Reading = e.TestLoad.Load.Value + (off = -off) / 2; break;
                    }
                }
                XrScResumeTests.Save(screen);
            }
            // Save and close, as the final screen's footer does.
            var final = (FinalViewModel)Screen("Final", first);
            final.InitializeViewModel();
            var navigation = (CertificateNavigation)RuntimeHelpers.GetUninitializedObject(typeof(CertificateNavigation));
            typeof(CertificateNavigation).GetField("_certificate", XrScResumeTests.Members).SetValue(navigation, first);
            typeof(MiraCalBaseViewModel).GetProperty("Navigation", XrScResumeTests.Members).SetValue(final, navigation);
            typeof(MiraCalBaseViewModel<IAccCertificate>).GetField("_reportStorageLocationPath", XrScResumeTests.Members).SetValue(final, Directory.CreateTempSubdirectory("acc").FullName);
            var failures = typeof(ISFS.WPF.Core.ViewModels.BaseViewModel).GetField("_failures", XrScResumeTests.Members);
            failures.SetValue(final, System.Activator.CreateInstance(failures.FieldType));
            final.OnMovingNext += () => { };
            final.SaveAndClose(null);
            Assert.True(first.Complete);

            var next = Start();
            Assert.True(next.Specification.ShouldUse);
            var method = Screen("Method", next);
            method.InitializeViewModel();
            XrScResumeTests.Save(method);
            // Moving on checks the screen against the stored specification (AccBaseViewModel's OnMovingNext).
            next.Specification.VerifyChanges(method);
            var shown = (DeviceViewModel)Screen("Device", next);
            shown.InitializeViewModel();
            Assert.True(shown.UseMaxNMinusD);
        }
    }
}
