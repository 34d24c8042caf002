using System.IO;
using System.Linq;
using System.Reflection;
using NorreRo.Titrator.Processes;
using NorreRo.Titrator.ViewModels.EquipmentSelection;
using NorreRo.Titrator.ViewModels.MeasuredValue;
using NorreRo.Titrator.ViewModels.Tests;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;
using EquipmentType = PRIRONOR.Certificates.Common.Models.EquipmentType;

namespace Classic.Tests
{
    public class TitratorMeasuredValueTests
    {
        private static object Call(object vm, string method, params object[] args) =>
            vm.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(vm, args);

        private static Equipment Item(long id, string type, string number) => new Equipment
        {
            Id = id, EquipmentType = new PRIRONOR.Certificates.Common.ArmService.EquipmentType { Name = type }, EquipmentNumber = number,
            CertificationCases = new[] { "CASE-1" }
        };

        /// <summary>
        /// A T5 (no burette type) as its certificates.xml item starts it, its device screen given a
        /// 20 mL specified volume; the equipment screen over the registry's equipment of the default
        /// certification case lists the balance and the reference burette the shipped requirements name,
        /// refuses to move on until both are chosen, and its save creates the measured value test; the
        /// test's screen, on the certificate read back, computes over the chosen burette's certified
        /// 20 mL point: reference 19.9712/19.9734/19.9690 g (mean 19.9712), series 19.9528/19.9572/
        /// 19.9550 g (mean 19.9550), so the absolute volume is 19.994 x 19.9550 / 19.9712 = 19.97778 mL,
        /// 22.2 uL under 20 mL (within the shipped 40), the series' standard deviation 2.2 (within 20):
        /// Pass; a series of mean 20.0245 g gives 19.994 x 20.0245 / 19.9712 = 20.04736 mL, 47.4 uL
        /// over: Fail.
        /// </summary>
        [Fact]
        public void Titrator_measured_value_runs_on_the_reference_burette_chosen_on_the_equipment_screen()
        {
            var registry = new ArmServiceStandIn();
            var burette = Item(2, "Reference Burette", "RB-20");
            burette.BuretteVolume = 20;
            burette.Details = "<ReferenceBuretteDetails><ReferenceBuretteEquipmentDetail Order=\"1\" VolumePercentage=\"1\" CertifiedVolume=\"19.994\" UnitOfMeasure=\"mL\" /></ReferenceBuretteDetails>";
            registry.SaveCertificationCases(new[] { new CertificationCase { CaseNumber = "CASE-1", IsDefault = true } });
            registry.SaveEquipment(new[] { Item(1, "Balance", "BAL-1"), burette });
            try
            {
                var certificate = ClassicHost.Certificate<TitratorCertificate>(ClassicHost.Item("TITR"));
                var device = new Device { Id = 9, ModelName = "T5", SerialNumber = "T-9", Customer = new Customer { Name = "Lab" } };
                certificate.Device = new TitratorDevice(device);
                certificate.Customer = new TitratorCustomer(device.Customer, device);
                certificate.TitratorDeviceInitializer.InitializeDeviceDetails(certificate.Device);
                Assert.True(certificate.Device.IsSpecifiedVolumeEnabled);
                // The device screen as its constructor loads it: one slot given a board, the others left blank.
                var deviceScreen = ClassicScreen.Of<NorreRo.Titrator.ViewModels.Device.DeviceViewModel>(certificate).With("ProxyAccess", NorreRo.Core.Proxy.Current);
                Call(deviceScreen, "Load");
                deviceScreen.SpecifiedVolume = 20;
                var slot = deviceScreen.InterchangeableBoardDetails[0];
                (slot.SelectedType, slot.ChipId, slot.FirmwareVersion) = (slot.AvailableTypes.Keys.First(), "C-1", "1.0");
                Call(deviceScreen, "Save");
                Assert.Equal(1, certificate.Device.InterchangeableBoardDetails.Count(x => x.InterchangeableBoardType.HasValue));

                // The screen as its constructor and entering build it: the registry's stored cases, the
                // default one chosen, the rows the device's model requires (the selection handler's
                // revalidation reports through WPF, so each choice is handed to the rows as it does).
                var screen = ClassicScreen.Of<EquipmentSelectionViewModel>(certificate);
                screen.Translations = new PRIRONOR.Certificates.Common.Utils.TranslationDictionary();
                var cases = ((System.Collections.Generic.IEnumerable<AvailableCertificationCaseViewModel>)Call(screen, "GetStoredCertificationCases")).ToList();
                screen.With("_selectedCertificationCase", Call(screen, "GetDefaultCertificationCaseViewModel", cases));
                foreach (var row in (System.Collections.Generic.IEnumerable<RequiredEquipmentViewModel>)Call(screen, "GetRequiredEquipmentViewModels"))
                    screen.RequiredEquipments.Add(row);
                Assert.Equal(new[] { EquipmentType.Balance, EquipmentType.ReferenceBurette }, screen.RequiredEquipments.Select(x => x.EquipmentType).OrderBy(x => x));
                Assert.Contains("RequiredEquimentNotSelected", ClassicScreen.Failures(new EquipmentSelectionViewModelValidator(), screen));
                screen.SelectedCertificationCase.With("SelectionChanged", null);
                foreach (var row in screen.SelectedCertificationCase.AvailableEquipment) row.Selected = true;
                var chosen = screen.SelectedCertificationCase.AvailableEquipment.Select(x => x.EquipmentType).ToList();
                foreach (var row in screen.RequiredEquipments) row.ChangeEquipmentSelection(chosen.Contains(row.EquipmentType), chosen);
                Assert.Empty(ClassicScreen.Failures(new EquipmentSelectionViewModelValidator(), screen));
                // The screen's save, then its copy to compare later edits with: a row unticked is a change.
                Call(screen, "Save");
                Assert.False(screen.HaveChangesBeenMade(screen.PreviousCopy));
                screen.SelectedCertificationCase.AvailableEquipment[0].Selected = false;
                Assert.True(screen.HaveChangesBeenMade(screen.PreviousCopy));

                // The measured value screen as its run screen opens it on the certificate read back (as
                // resumed); the readings entered (the test's own refresh after each, its uncertainty,
                // reports through WPF, so the point stands alone).
                var resumed = ClassicHost.Reloaded<TitratorCertificate>(certificate);
                Assert.Equal("RB-20", resumed.SelectedCertificationCaseEquipment.Equipments.Select(x => x.Equipment).OfType<ReferenceBuretteEquipment>().Single().EquipmentNumber);
                var procedure = resumed.TestProcedures.MeasuredValueTestProcedures.Single();
                var point = new MeasuredValueTestVM(ClassicScreen.Of<MeasuredValueTestRunVM>(resumed), procedure, false).TestPoints.Single();
                point.ParentVM = null;
                Assert.Equal(20, point.Summary.VolumeTested);
                void Enter(params double[] series)
                {
                    for (var i = 0; i < 3; i++)
                    {
                        point.Readings[i].ReferenceValue = new[] { 19.9712, 19.9734, 19.9690 }[i];
                        point.Readings[i].SeriesValue = series[i];
                    }
                }
                Enter(19.9528, 19.9572, 19.9550);
                Assert.Equal(19.97778, point.Summary.AbsoluteVolume.Value, 5);
                Assert.Equal(-22.2, point.Summary.AbsoluteDeviation.Value, 1);
                Assert.Equal(2.2, point.Summary.StandardDeviation.Value, 6);
                Assert.Equal(IndicationResult.Pass, point.Summary.Result);
                Enter(20.0245, 20.0267, 20.0223);
                Assert.Equal(47.4, point.Summary.AbsoluteDeviation.Value, 1);
                Assert.Equal(IndicationResult.Fail, point.Summary.Result);
            }
            finally
            {
                File.Delete(Path.Combine(DataFolder.FromSettings().Path, "equipment.xml"));
                File.Delete(Path.Combine(DataFolder.FromSettings().Path, "certificationCases.xml"));
            }
        }
    }
}
