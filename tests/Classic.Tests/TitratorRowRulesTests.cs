using NorreRo.Titrator.Processes;
using NorreRo.Titrator.ViewModels.EquipmentSelection;
using NorreRo.Titrator.ViewModels.StrokeOfBurette;
using NorreRo.Titrator.ViewModels.Tests;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models;
using Xunit;

namespace Classic.Tests
{
    public class TitratorRowRulesTests
    {
        /// <summary>
        /// A new T5 from its item (its device set up by the installer's initializer, the equipment selection creating the
        /// procedures): the built-in burette's stroke screen is valid read in full; a stroke's maximal value left empty
        /// (its row's rule: a required reading) keeps the screen's Next disabled.
        /// </summary>
        [Fact]
        public void A_stroke_left_empty_keeps_Next_disabled()
        {
            _ = ClassicScreens.Tests.WpfNames.Given.Value;
            var certificate = ClassicHost.Certificate<TitratorCertificate>(ClassicHost.Item("TITR"));
            var device = new Device { Id = 9, ModelName = "T5", SerialNumber = "T-9", Customer = new Customer { Name = "Lab" } };
            certificate.Device = new TitratorDevice(device);
            certificate.Customer = new TitratorCustomer(device.Customer, device);
            certificate.TitratorDeviceInitializer.InitializeDeviceDetails(certificate.Device);
            TestSettingsInitializer.RefreshTestSettings(ClassicScreen.Of<EquipmentSelectionViewModel>(certificate), certificate.Device, new CertificationCaseEquipment());
            if (!ClassicHost.Bootstrap.WindsorContainer.Kernel.HasComponent(typeof(ITranslationManager)))
                ClassicHost.Bootstrap.WindsorContainer.Register(Castle.MicroKernel.Registration.Component.For<ITranslationManager>().Instance(new ClassicScreens.Tests.WpfNames.English()).Named("row-rules-texts"));
            var strokes = TitratorNavigationTests.Run<BuretteTestRunBaseViewModel>(certificate, 1);
            strokes.InitializeViewModel();
            var stroke = (BuretteTestViewModel)strokes.GetTests()[0];
            foreach (var reading in stroke.Readings)
                (reading.Reading, reading.MaximalValue) = (0.01, 10.01);
            Assert.True(strokes.IsValid);
            stroke.Readings[1].MaximalValue = null;
            Assert.False(strokes.IsValid);
        }
    }
}
