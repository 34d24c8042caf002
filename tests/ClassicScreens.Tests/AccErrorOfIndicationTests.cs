using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using NorreRo.Acc.ViewModels;
using NorreRo.Acc.ViewModels.Tests;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.UtilitiesService;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// ACC's error of indication screen judges a point by the size of its deviation: at 620 g under the OIML annex (62000 e
    /// of 0.01 g, class III: limit 1.5 e = 0.015 g), or the manufacturer's with the same limit, a reading 0.018 g below the
    /// load fails, one 0.012 g below passes.
    /// </summary>
    [Collection("XR")]
    public class AccErrorOfIndicationTests
    {
        [Theory]
        [InlineData(ToleranceType.Oiml)]
        [InlineData(ToleranceType.Manufacturer)]
        public void A_reading_below_its_load_beyond_the_limit_fails_and_one_within_it_passes(ToleranceType annex)
        {
            _ = XrScResumeTests.Wpf.Value;
            Judge(annex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Judge(ToleranceType annex)
        {
            // Installed as ACC's navigation test installs it, in a container of its own under the host's, with the local
            // utilities (the tolerance tables' folder).
            if (!ModuleHost.Container.Kernel.HasComponent(typeof(IUtilitiesService)))
                ModuleHost.Container.Register(Component.For<IUtilitiesService>().Instance(new UtilitiesServiceStandIn(new DataFolder(Directory.CreateTempSubdirectory("acc").FullName))));
            var container = new WindsorContainer();
            ModuleHost.Container.AddChildContainer(container);
            container.Install(new AccNavigationTests.AccInstaller());
            var certificate = container.Resolve<AccCertificate>();
            certificate.InitializeData(true);
            certificate.Code = certificate.StartCode = "ACC";
            certificate.LoadDsmDevice(ModuleHost.Device(0.62m, 0.00001m), true);
            // As the method screen's save leaves it; the manufacturer's limit the same as OIML's.
            certificate.SelectedToleranceAnnex = annex;
            certificate.Device.LinearitySettings = new LinearitySettings { Tolerance = 0.000015 };
            var screen = XrScResumeTests.Screen<ErrorOfIndicationViewModel, IAccCertificate>(certificate);
            screen.StoredOption = Options.AsFound;
            screen.InitializeViewModel();
            var row = ((ErrorOfIndicationTestViewModel)screen.GetTests().Single()).Readings.Last();
            Assert.Equal(0.62, row.TestLoad);

            foreach (var (below, result) in new[] { (0.000018, IndicationResult.Fail), (0.000012, IndicationResult.Pass) })
            {
                row.Reading = row.TestLoad - below;
                Assert.Equal(result, row.Result);
                XrScResumeTests.Save(screen);
                var stored = (ToleranceErrorOfIndicationReadingPoint)certificate.ErrorOfIndication.Tests.Single().Readings.Single(x => x.TestPoint == row.TestPoint).AsFound;
                Assert.Equal(result, stored.ToleranceResult);
                Assert.Equal(result, certificate.ErrorOfIndication.AsFoundToleranceResult);
            }
        }
    }
}
