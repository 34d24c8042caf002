using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Castle.DynamicProxy;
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
    /// A new ACC certificate from its item, its screens in the order the navigation shows them, each entered (the rows
    /// not marked not performed read at their loads) and saved: a point beyond the capacity stops the error of
    /// indication screen's Next, and points not performed or left empty leave the certificate to be finished.
    /// </summary>
    [Collection("XR")]
    public class AccPointsTests
    {
        [Fact]
        public void A_point_beyond_the_capacity_keeps_Next_disabled()
        {
            _ = XrScResumeTests.Wpf.Value;
            Walk((screen, read) =>
            {
                if (screen is not ErrorOfIndicationViewModel || !read) return;
                Assert.True(screen.IsValid);
                var last = ((ErrorOfIndicationTestViewModel)screen.GetTests().Single()).Readings.Last();
                last.TestLoad = last.Reading = 3.3; // on a balance of 3.2 kg
                Assert.False(screen.IsValid);
            }, UniqueOption.AsFoundOnly, false);
        }

        /// <summary>
        /// Performed as found and as left: as found the third point and the second repeatability reading are not
        /// performed and the fourth point is left empty, as left the third repeatability reading is left empty (a row
        /// left empty is marked not performed while the others are read, and unmarked after).
        /// </summary>
        [Fact]
        public void A_certificate_with_points_not_performed_is_finished()
        {
            _ = XrScResumeTests.Wpf.Value;
            var certificate = Walk((screen, read) =>
            {
                var test = screen.GetTests().Single();
                if (screen.Option == Options.AsLeft) { if (test is RepeatabilityTestViewModel left) left.Readings[2].NotPerformed = !read; }
                else if (test is ErrorOfIndicationTestViewModel e) (e.Readings[2].NotPerformed, e.Readings[3].NotPerformed) = (true, !read);
                else if (test is RepeatabilityTestViewModel r) r.Readings[1].NotPerformed = true;
            }, UniqueOption.AsFoundAndAsLeft);
            Assert.True(certificate.Complete);
            // The point not performed stays so as left (its row restored so), and the reading not performed is not
            // counted: the points read at their loads take the uncertainty of the readings' rounding alone.
            var points = certificate.ErrorOfIndication.Tests.Single().Readings;
            Assert.Equal(new bool?[] { false, true, false }, points.Skip(1).Take(3).Select(x => x.DecreasingMeasurementNotPerformed));
            Assert.True(certificate.Repeatability.Tests.Single().Readings[1].AsFound.NotPerformed);
            Assert.All(points.Where(x => x.AsFound.Value.Actual != null), x => Assert.True(x.AsFound.ExpandedUncertainty.Actual <= 0.01));
        }

        /// <summary> Each test screen entered before its rows are read and after (read). </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static AccCertificate Walk(System.Action<AccBaseTestRunViewModel, bool> enter, UniqueOption performed, bool final = true)
        {
            // Started as ACC's navigation test starts a new certificate (its container, technician and services).
            if (!ModuleHost.Container.Kernel.HasComponent(typeof(IUtilitiesService)))
                ModuleHost.Container.Register(Component.For<IUtilitiesService>().Instance(new UtilitiesServiceStandIn(new DataFolder(Directory.CreateTempSubdirectory("acc").FullName))));
            var container = new WindsorContainer();
            ModuleHost.Container.AddChildContainer(container);
            container.Register(Component.For<ITechnicianInfo>().Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<ITechnicianInfo>(new AccNavigationTests.AccTechnician())));
            container.Install(new AccNavigationTests.AccInstaller());
            var item = ModuleHost.Item("ACC");
            var certificate = container.Resolve<AccCertificate>();
            (certificate.Name, certificate.Code, certificate.TranslationManager) = (item.Name, item.Code, new AccNavigationTests.NoTexts());
            certificate.InitializeData(false);
            certificate.StartCode = "ACC";
            certificate.RegisterStartCode("ACC", false);
            certificate.LoadDsmDevice(ModuleHost.Device(3.2m, 0.00001m), true);
            certificate.CertificateSettings = item.Settings ?? new Settings();
            certificate.InitializeCmc(new PRIRONOR.Certificates.Common.Calculations.CalibrationAndMeasurementCapabilities.ArmServiceCmcDataProvider(ModuleHost.Container.Resolve<IArmService>()));

            var proxy = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<PRIRONOR.Certificates.Common.IoC.IProxy>(new AccNavigationTests.Utilities());
            var build = typeof(XrScResumeTests).GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
                .Single(x => x.Name == "Screen" && x.GetGenericArguments().Length == 2);
            foreach (var definition in item.Screens.Items.Where(x => x.ShouldDisplay(certificate.GetCurrentMappedOptions(), certificate.OptionsPerformed)))
            {
                var screen = (MiraCalBaseViewModel<IAccCertificate>)build.MakeGenericMethod(typeof(FinalViewModel).Assembly.GetType(definition.ViewModel), typeof(IAccCertificate))
                    .Invoke(null, new object[] { certificate });
                screen.AvailableForOptions = definition.GetOptions().ToList();
                typeof(MiraCalBaseViewModel).GetProperty(nameof(MiraCalBaseViewModel.ProxyAccess)).SetValue(screen, proxy);
                screen.InitializeViewModel();
                if (screen is MethodViewModel method) method.OptionsPerformed = performed;
                if (screen is AccBaseTestRunViewModel run)
                {
                    enter(run, false);
                    foreach (var test in run.GetTests())
                    {
                        switch (test)
                        {
                            case EccentricityTestViewModel e: foreach (var r in e.Readings) r.Reading = e.TestLoad; break;
                            case ErrorOfIndicationTestViewModel e: foreach (var r in e.Readings.Where(x => !x.NotPerformed)) r.Reading = r.TestLoad; break;
                            case RepeatabilityTestViewModel e: foreach (var r in e.Readings.Where(x => !x.NotPerformed)) r.Reading = e.TestLoad.Load.Value; break;
                        }
                    }
                    enter(run, true);
                }
                if (screen is FinalViewModel && !final) break;
                XrScResumeTests.Save(screen);
            }
            return certificate;
        }
    }
}
