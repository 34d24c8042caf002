using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using NorreRo.Core;
using NorreRo.Titrator.Processes;
using NorreRo.Titrator.ViewModels.CarrierGasFlow;
using NorreRo.Titrator.ViewModels.Conductivity;
using NorreRo.Titrator.ViewModels.Device;
using NorreRo.Titrator.ViewModels.EquipmentSelection;
using NorreRo.Titrator.ViewModels.Final;
using NorreRo.Titrator.ViewModels.MeasuredOvenTemperature;
using NorreRo.Titrator.ViewModels.Tests;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using ClassicScreens.Tests;
using Xunit;

namespace Classic.Tests
{
    /// <summary>
    /// The titrator's board, oven (with its stability) and carrier gas tests of a new device, from its device and equipment
    /// screens through the test screen to a completed queue entry.
    /// </summary>
    public class TitratorBoardOvenTests
    {
        private static object Call(object vm, string method, params object[] args) =>
            vm.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(vm, args);

        /// <summary> The registry's equipment of the case, its type's id the type's number (as the registry gives it). </summary>
        internal static Equipment Item(long id, string type, string number, string details = null) => new Equipment
        {
            Id = id, EquipmentType = new PRIRONOR.Certificates.Common.ArmService.EquipmentType { Name = type,
                Id = (long)EquipmentBase.ParseArmEquipmentType(new PRIRONOR.Certificates.Common.ArmService.EquipmentType { Name = type }) }, EquipmentNumber = number,
            CertificationCases = new[] { "CASE-1" }, Details = details, BuretteVolume = type == "Reference Burette" ? 20 : (double?)null
        };

        /// <summary> A conductivity calibration kit of two standards: 1000 Ohm certified 1000.5, 10 kOhm certified 10.02. </summary>
        internal static readonly Equipment Kit = Item(3, "Tx Conductivity Calibration Kit", "KIT-1", "<CalibrationResistorDetails>"
            + "<CalibrationResistorEquipmentDetail Order=\"1\" NominalValue=\"1000\" NominalUnitOfMeasure=\"Ω\" CertifiedUnitOfMeasure=\"Ω\"><CertifiedValue>1000.5</CertifiedValue></CalibrationResistorEquipmentDetail>"
            + "<CalibrationResistorEquipmentDetail Order=\"2\" NominalValue=\"10\" NominalUnitOfMeasure=\"kΩ\" CertifiedUnitOfMeasure=\"kΩ\"><CertifiedValue>10.02</CertifiedValue></CalibrationResistorEquipmentDetail>"
            + "</CalibrationResistorDetails>");

        /// <summary>
        /// A new titrator of the model through its item's device screen (every integrated board's chip and firmware, a
        /// board in slot 1, a 20 mL specified volume) and equipment screen (the default case's equipment, all chosen:
        /// a balance, a reference burette certified at 19.994 mL and the given items); the job runs on it, then the final screen's save to
        /// the queue: the entry is Completed and the certificate read back has the overall result.
        /// </summary>
        internal static void Walk(string model, Equipment[] items, Func<TitratorCertificate, IndicationResult> job)
        {
            _ = WpfNames.Given.Value;
            var folder = DataFolder.FromSettings().Path;
            var registry = new ArmServiceStandIn();
            registry.SaveCertificationCases(new[] { new CertificationCase { CaseNumber = "CASE-1", IsDefault = true } });
            registry.SaveEquipment(new[] { Item(1, "Balance", "BAL-1"), Item(2, "Reference Burette", "RB-20",
                "<ReferenceBuretteDetails><ReferenceBuretteEquipmentDetail Order=\"1\" VolumePercentage=\"1\" CertifiedVolume=\"19.994\" UnitOfMeasure=\"mL\" /></ReferenceBuretteDetails>") }.Concat(items).ToArray());
            try
            {
                var item = ClassicHost.Item("TITR");
                var certificate = ClassicHost.Certificate<TitratorCertificate>(item);
                certificate.Code = certificate.StartCode = "TITR";
                certificate.CertificateSettings = item.Settings;
                ClassicHost.Bootstrap.WindsorContainer.Register(Castle.MicroKernel.Registration.Component.For<ITranslationManager>().Instance(new WpfNames.English()));
                certificate.LoadDsmDevice(new Device { Id = 41, ModelName = model, SerialNumber = "S-" + model, Customer = new Customer { Name = "Lab" } }, true);

                var device = ClassicScreen.Of<DeviceViewModel>(certificate).With("ProxyAccess", Proxy.Current);
                Call(device, "Load");
                (device.WorkOrderNumber, device.InstrumentFirmwareVersion, device.SpecifiedVolume) = ("WO-1", "1.0", 20);
                foreach (var board in device.IntegratedBoardDetails)
                    (board.ChipId, board.FirmwareVersion) = ("C-" + board.SelectedType, "1.0");
                var slot = device.InterchangeableBoardDetails[0];
                (slot.SelectedType, slot.ChipId, slot.FirmwareVersion) = (slot.AvailableTypes.Keys.First(), "C-1", "1.0");
                Assert.Empty(ClassicScreen.Failures(new DeviceViewModelValidation(), device));
                Assert.True(device.IsValid);
                Call(device, "Save");

                var equipment = ClassicScreen.Of<EquipmentSelectionViewModel>(certificate);
                equipment.Translations = new TranslationDictionary();
                var cases = ((IEnumerable<AvailableCertificationCaseViewModel>)Call(equipment, "GetStoredCertificationCases")).ToList();
                equipment.With("_selectedCertificationCase", Call(equipment, "GetDefaultCertificationCaseViewModel", cases));
                foreach (var row in (IEnumerable<RequiredEquipmentViewModel>)Call(equipment, "GetRequiredEquipmentViewModels"))
                    equipment.RequiredEquipments.Add(row);
                equipment.SelectedCertificationCase.With("SelectionChanged", null);
                foreach (var row in equipment.SelectedCertificationCase.AvailableEquipment) row.Selected = true;
                var chosen = equipment.SelectedCertificationCase.AvailableEquipment.Select(x => x.EquipmentType).ToList();
                foreach (var row in equipment.RequiredEquipments) row.ChangeEquipmentSelection(chosen.Contains(row.EquipmentType), chosen);
                Assert.Empty(ClassicScreen.Failures(new EquipmentSelectionViewModelValidator(), equipment));
                Call(equipment, "Save");

                var result = job(certificate);

                var navigation = (CertificateNavigation)RuntimeHelpers.GetUninitializedObject(typeof(CertificateNavigation));
                navigation.With("_certificate", certificate);
                var final = ClassicScreen.Of<FinalViewModel>(certificate).With("Navigation", navigation).With("_reportStorageLocationPath", folder);
                Call(final, "Save");
                final.SaveToQueue(certificate.Complete);
                var entry = DataFolder.FromSettings().ReadList<ServiceDocumentQueue>("queue.xml", "ServiceDocumentQueues").Single(q => q.DocumentId == certificate.CertificateId);
                Assert.Equal("Completed", entry.Status);
                Assert.Equal(result, ClassicHost.Reloaded<TitratorCertificate>(certificate).TestProcedures.OverallResult);
            }
            finally
            {
                foreach (var file in new[] { "equipment.xml", "certificationCases.xml", "queue.xml", "specifications.xml" })
                    File.Delete(Path.Combine(folder, file));
            }
        }

        /// <summary>
        /// A new T9 with a conductivity calibration kit of two standards (certified 1000.5 and 10020 Ohm): the first
        /// board screen shows the conductivity input of the board in slot 1, a row per
        /// standard, judged within 2 % of the certified value: 985 (-1.55 %) and 10150 (+1.30 %) pass, 1030 (+2.95 %)
        /// fails; the other board screens are skipped.
        /// </summary>
        [Fact]
        public void A_new_T9_tests_its_boards_conductivity_input_against_the_chosen_kit()
        {
            Walk("T9", new[] { Kit }, certificate =>
            {
                var board = TitratorNavigationTests.Run<BoardTestRunViewModel>(certificate, 1);
                Assert.True(board.ShouldDisplay());
                board.InitializeViewModel();
                Assert.Equal(1, ((InterchangeableBoardDetail)board.BoardTestProcedure.TestedBoardDetails).Slot);
                var conductivity = (ConductivitySensorInputTestViewModel)board.GetTests().Single();
                Assert.Equal(new[] { 1000.5, 10020 }, conductivity.Readings.Select(r => r.RealValue));
                (conductivity.Readings[0].Reading, conductivity.Readings[1].Reading) = (1030, 10150);
                Assert.Equal(IndicationResult.Fail, conductivity.Readings[0].Result);
                conductivity.Readings[0].Reading = 985;
                Assert.Equal(new[] { IndicationResult.Pass, IndicationResult.Pass }, conductivity.Readings.Select(r => r.Result));
                Assert.True(board.IsValid);
                Call(board, "Save");
                for (var order = 2; order <= 4; order++)
                    Assert.False(TitratorNavigationTests.Run<BoardTestRunViewModel>(certificate, order).ShouldDisplay());
                Assert.Equal(IndicationResult.Pass, certificate.TestProcedures.BoardTestProcedures.Single().BoardOverallResult);
                return IndicationResult.Pass;
            });
        }

        /// <summary>
        /// A new Stromboli: its oven screen shows the 105 degC point and the 150 degC stability point, each judged by its
        /// difference within 0.5: oven 105.3 shown, 104.9 measured (0.4): Pass, 105.6 shown (0.7): Fail; stability
        /// 150.2 then 149.8 after the time (0.4): Pass.
        /// </summary>
        [Fact]
        public void A_new_Stromboli_tests_its_oven_temperature_and_stability()
        {
            Walk("Stromboli", Array.Empty<Equipment>(), certificate =>
            {
                var oven = TitratorNavigationTests.Run<MeasuredOvenTemperatureTestRunVM>(certificate, 1);
                Assert.True(oven.ShouldDisplay());
                oven.InitializeViewModel();
                var test = (MeasuredOvenTemperaturesTestVM)oven.GetTests().Single();
                var point = test.TestPoints.Single();
                var stability = test.StabilityTestPoints.Single();
                Assert.Equal((105d, 150d), (point.TestValue, stability.TestValue));
                (point.DisplayValue, point.ActualValue) = (105.6, 104.9);
                Assert.Equal(IndicationResult.Fail, point.Result);
                point.DisplayValue = 105.3;
                (stability.DisplayValue, stability.DisplayValueAfterTime) = (150.2, 149.8);
                Assert.Equal((IndicationResult.Pass, IndicationResult.Pass), (test.Result, test.StabilityResult));
                Assert.True(oven.IsValid);
                Call(oven, "Save");
                return IndicationResult.Pass;
            });
        }

        /// <summary>
        /// A new Stromboli with an air flow meter chosen: its carrier gas screen shows the 50.0 point, judged by the
        /// displayed less the measured flow within 0.5: 49.8 shown, 50.2 measured (-0.4): Pass; 50.9 shown (0.7): Fail,
        /// saved as such.
        /// </summary>
        [Fact]
        public void A_new_Stromboli_with_an_air_flow_meter_tests_its_carrier_gas_flow()
        {
            Walk("Stromboli", new[] { Item(4, "Air Flow Meter", "AFM-1") }, certificate =>
            {
                var gas = TitratorNavigationTests.Run<CarrierGasFlowTestRunVM>(certificate, 1);
                Assert.True(gas.ShouldDisplay());
                gas.InitializeViewModel();
                var test = (CarrierGasFlowTestVM)gas.GetTests().Single();
                var point = test.TestPoints.Single();
                Assert.Equal(50d, point.TestValue);
                (point.DisplayValue, point.FlowValue) = (49.8, 50.2);
                Assert.Equal(IndicationResult.Pass, test.Result);
                point.DisplayValue = 50.9;
                Assert.Equal(IndicationResult.Fail, test.Result);
                Assert.True(gas.IsValid);
                Call(gas, "Save");
                return IndicationResult.Fail;
            });
        }
    }
}
