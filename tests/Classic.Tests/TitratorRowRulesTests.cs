using System.Linq;
using NorreRo.Titrator.Processes;
using NorreRo.Titrator.ViewModels.EquipmentSelection;
using NorreRo.Titrator.ViewModels.MeasuredValue;
using NorreRo.Titrator.ViewModels.StrokeOfBurette;
using NorreRo.Titrator.ViewModels.Tests;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models;
using Xunit;

namespace Classic.Tests
{
    /// <summary> A Titrator test screen whose row is left empty (its rule: a required reading) keeps its Next disabled. </summary>
    public class TitratorRowRulesTests
    {
        /// <summary>
        /// A new T5 (or the model given) from its item: its device set up by the installer's initializer, with the device and equipment screens'
        /// answers (a 20 mL specified volume, the reference burette chosen) and the procedures the equipment selection creates.
        /// </summary>
        internal static TitratorCertificate NewT5(string model = "T5")
        {
            _ = ClassicScreens.Tests.WpfNames.Given.Value;
            var certificate = ClassicHost.Certificate<TitratorCertificate>(ClassicHost.Item("TITR"));
            ClassicHost.Bootstrap.WindsorContainer.Register(Castle.MicroKernel.Registration.Component.For<ITranslationManager>().Instance(new ClassicScreens.Tests.WpfNames.English()));
            var device = new Device { Id = 9, ModelName = model, SerialNumber = "T-9", Customer = new Customer { Name = "Lab" } };
            certificate.Device = new TitratorDevice(device);
            certificate.Customer = new TitratorCustomer(device.Customer, device);
            certificate.TitratorDeviceInitializer.InitializeDeviceDetails(certificate.Device);
            certificate.Device.SpecifiedVolume = 20;
            var burette = new Equipment { Id = 2, EquipmentType = new PRIRONOR.Certificates.Common.ArmService.EquipmentType { Name = "Reference Burette" }, EquipmentNumber = "RB-20", BuretteVolume = 20,
                Details = "<ReferenceBuretteDetails><ReferenceBuretteEquipmentDetail Order=\"1\" VolumePercentage=\"1\" CertifiedVolume=\"19.994\" UnitOfMeasure=\"mL\" /></ReferenceBuretteDetails>" };
            certificate.SelectedCertificationCaseEquipment = new CertificationCaseEquipment("CASE-1", new TitratorEquipmentBase[] { new ReferenceBuretteEquipment(burette) });
            TestSettingsInitializer.RefreshTestSettings(ClassicScreen.Of<EquipmentSelectionViewModel>(certificate), certificate.Device, certificate.SelectedCertificationCaseEquipment);
            return certificate;
        }

        /// <summary> The built-in burette's stroke screen, valid read in full; a stroke's maximal value left empty. </summary>
        [Fact]
        public void A_stroke_left_empty_keeps_Next_disabled()
        {
            var strokes = TitratorNavigationTests.Run<BuretteTestRunBaseViewModel>(NewT5(), 1);
            strokes.InitializeViewModel();
            var stroke = (BuretteTestViewModel)strokes.GetTests()[0];
            foreach (var reading in stroke.Readings)
                (reading.Reading, reading.MaximalValue) = (0.01, 10.01);
            Assert.True(strokes.IsValid);
            stroke.Readings[1].MaximalValue = null;
            Assert.False(strokes.IsValid);
        }

        /// <summary> The measured value screen, valid read in full; a series value of its point's second reading left empty. </summary>
        [Fact]
        public void A_measured_value_reading_left_empty_keeps_Next_disabled()
        {
            var measured = TitratorNavigationTests.Run<MeasuredValueTestRunVM>(NewT5(), 1);
            measured.InitializeViewModel();
            var point = ((MeasuredValueTestVM)measured.GetTests().Single()).TestPoints.Single();
            foreach (var reading in point.Readings)
                (reading.ReferenceValue, reading.SeriesValue) = (19.97, 19.96);
            Assert.True(measured.IsValid);
            point.Readings[1].SeriesValue = null;
            Assert.False(measured.IsValid);
        }
    }
}
