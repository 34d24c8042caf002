using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using NorreRo.Barcode.Model;
using NorreRo.Barcode.ViewModel.BarcodeReaderDetails;
using NorreRo.Barcode.ViewModel.BarcodeSystemDetails;
using NorreRo.Barcode.ViewModel;
using NorreRo.Barcode.ViewModel.EquipmentSelection;
using NorreRo.Barcode.ViewModel.SystemConditionReport;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.XrSc.Models;
using Xunit;
using XrSc = NorreRo.XrSc.ViewModels;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// A classic device's next certificate in a new process: what its last completed certificate stored for the
    /// device (its specification) comes back on the screens that read it.
    /// </summary>
    [Collection("XR")]
    public class NextCertificateClassicTests
    {
        /// <summary>
        /// A new x-ray cabinet inspected to its completed queue entry, its survey meter, diagram and local regulation
        /// entered; its next inspection shows them again on the screens that read them.
        /// </summary>
        [Fact]
        public void An_xray_cabinet_s_next_inspection_shows_its_stored_meter_diagram_and_regulation()
        {
            var item = ModuleHost.Item("XRSC");
            var device = ModuleHost.Device(15, 0.01m);
            device.Id = 73;
            var reports = XrScVscNavigationTests.Reports();
            NorreRo.Core.ViewModels.MiraCalBaseViewModel[] Screens(IXrScCertificate certificate) =>
                item.Screens.Items.Select(s => XrScVscNavigationTests.Screen(item, s.Name, certificate, reports)).ToArray();
            var first = XrScVscNavigationTests.Start<XrScCertificate>("XRSC", new NorreRo.XrSc.Installers.CertificateInstaller(), device);
            var screens = Screens(first);
            foreach (var screen in screens)
                screen.InitializeViewModel();
            ((XrSc.InitialTestsViewModel)screens[0]).CabinetInitialCondition = PassFailOptions.Pass;
            var meter = (XrSc.SpecificTestingProceduresViewModel)screens[2];
            (meter.Manufacturer, meter.Model, meter.SerialNumber, meter.ExposureRate) = ("Acme", "RM-1", "M-9", 0.4);
            var readings = (XrSc.Tests.RadiationMeasurementsTestViewModel)((XrSc.RadiationMeasurementsViewModel)screens[3]).GetTests().Single();
            readings.SelectedDiagram = "Cabinet";
            readings.Measurements[0].Reading = 0.3;
            ((XrSc.FinalViewModel)screens[4]).LocalRegulation = "21 CFR 1020.40";
            foreach (var screen in screens.Take(4))
                XrScResumeTests.Save(screen);
            Assert.Equal("Completed", XrScVscNavigationTests.SaveAndClose<IXrScCertificate>((XrSc.FinalViewModel)screens[4])?.Status);

            var next = XrScVscNavigationTests.Start<XrScCertificate>("XRSC", new NorreRo.XrSc.Installers.CertificateInstaller(), device);
            screens = Screens(next);
            foreach (var screen in screens)
                screen.InitializeViewModel();
            meter = (XrSc.SpecificTestingProceduresViewModel)screens[2];
            Assert.Equal(("Acme", "RM-1", "M-9", (double?)0.4), (meter.Manufacturer, meter.Model, meter.SerialNumber, meter.ExposureRate));
            readings = (XrSc.Tests.RadiationMeasurementsTestViewModel)((XrSc.RadiationMeasurementsViewModel)screens[3]).GetTests().Single();
            Assert.Equal("Cabinet", readings.SelectedDiagram);
            Assert.Equal("21 CFR 1020.40", ((XrSc.FinalViewModel)screens[4]).LocalRegulation);
        }

        /// <summary>
        /// A new tunnel inspected to its completed queue entry; its next inspection, started in a container of its own,
        /// shows the stored system details and readers and moves on from them.
        /// </summary>
        [Fact]
        public void A_barcode_tunnel_s_next_inspection_shows_its_stored_system_and_readers()
        {
            BarcodeNavigationTests.Inspect(BarcodeNavigationTests.Start, 12);

            var next = BarcodeNavigationTests.Start();
            var item = ModuleHost.Item("BARCODE");
            (next.Name, next.Code, next.StartCode) = (item.Name, item.Code, "BARCODE");
            next.RegisterStartCode("BARCODE", false);
            next.LoadDsmDevice(new Device
            {
                Id = 12, SerialNumber = "BC-11", ModelName = "Tunnel", ModelType = "Vision",
                Customer = new Customer { Id = 3, LocationNumber = "L-3", Name = "Depot" },
            }, true);
            var navigation = BarcodeNavigationTests.Navigation(item, next);
            navigation.StartCertificate();

            var system = BarcodeNavigationTests.Current<BarcodeSystemDetailsViewModel>(navigation);
            Assert.Equal((30.5, "m/min", "Hall 2"), (system.BeltSpeed, system.SelectedBeltSpeedUnitOfMeasure, system.Location));
            BarcodeNavigationTests.Next(navigation);
            var readers = BarcodeNavigationTests.Current<BarcodeReaderDetailsViewModel>(navigation);
            Assert.Equal(new[] { "R-1", "R-2" }, readers.Readers.Select(x => x.SerialNumber));
            BarcodeNavigationTests.Next(navigation, wpfView: true);
            var equipment = BarcodeNavigationTests.Current<TestEquipmentSelectionViewModel>(navigation);
            equipment.EquipmentItemViewModels = new ObservableCollection<EquipmentItemViewModel>();
            var box = EquipmentItemViewModel.CreateNewEquipmentItemViewModel(equipment);
            equipment.NewEquipmentItemViewModels = new ObservableCollection<EquipmentItemViewModel> { box };
            (box.NewHeight, box.NewWidth, box.NewLength) = (20, 30, 40);
            box.NewUnitOfMeasure = new EnumListItem<LengthUnit>(LengthUnit.CentyMeter, "cm");
            typeof(EquipmentItemViewModel).GetField("isSelected", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(box, true);
            BarcodeNavigationTests.Next(navigation);
            var conditions = BarcodeNavigationTests.Current<BarcodeInitializeTestContainerViewModel>(navigation).GetTests().Cast<SystemConditionViewModel>().ToList();
            Assert.Equal(new GoodAcceptablePoorNaOption?[] { GoodAcceptablePoorNaOption.Good, GoodAcceptablePoorNaOption.Poor }, conditions.Select(x => x.BarcodeReadersCameraLighting));
            Assert.All(conditions, x => Assert.Equal(GoodAcceptablePoorNaOption.Good, x.BarcodeReadersWindowGlass));
            // Each carried rating verified, as the technician's focus on each field verifies it.
            conditions.ForEach(x => x.IsFocusValid = true);
            BarcodeNavigationTests.Next(navigation, wpfView: true);
            // And the tunnel's next inspection, from its readers on, is filed complete as its first was.
            BarcodeNavigationTests.Inspect(BarcodeNavigationTests.Start, 12);
        }
    }
}
