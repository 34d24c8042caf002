using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using NorreRo.Core;
using NorreRo.Titrator.ViewModels;
using NorreRo.Titrator.ViewModels.Device;
using NorreRo.Titrator.ViewModels.EquipmentSelection;
using NorreRo.Titrator.ViewModels.Final;
using NorreRo.Titrator.ViewModels.MeasuredValue;
using NorreRo.Titrator.ViewModels.StrokeOfBurette;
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
    public class TitratorNavigationTests
    {
        private static object Call(object vm, string method, params object[] args) =>
            vm.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(vm, args);

        private static Equipment Item(long id, string type, string number) => new Equipment
        {
            Id = id, EquipmentType = new PRIRONOR.Certificates.Common.ArmService.EquipmentType { Name = type }, EquipmentNumber = number,
            CertificationCases = new[] { "CASE-1" }
        };

        /// <summary> A test screen of the item (its screen order and pass), built as its screen factory hands it over. </summary>
        internal static T Run<T>(TitratorCertificate certificate, int order) where T : TitratorBaseTestRunViewModel
        {
            var screen = ClassicScreen.Of<T>(certificate).With("ScreenOrder", (int?)order).With("ScreenName", "Test").With("Language", new WpfNames.English())
                .With("Tests", new List<NorreRo.Core.ViewModels.BaseTestViewModel<ITitratorCertificate>>());
            screen.AvailableForOptions.Add(Options.AsFound);
            return screen;
        }

        /// <summary>
        /// A new titrator of each kind (T7, and a G20S, which no row named before) through the screens of its
        /// certificates.xml item: the device screen (a board in slot 1, a 20 mL specified volume), the equipment
        /// screen (balance and reference burette required and chosen), the board screen, the stroke of burette
        /// screen entered from it (its summary rows built from the new points), strokes of 10 mL read below and
        /// above nominal (9.98, 10.01 and 10.01 mL: mean 10.00, within 0.03: Pass; the summary row follows), the measured value, then the
        /// final screen's save to the queue: the entry is Completed.
        /// </summary>
        [Theory]
        [InlineData("T7")]
        [InlineData("G20S")]
        public void A_new_titrator_runs_from_the_board_screen_through_the_stroke_of_burette_to_a_completed_queue_entry(string model)
        {
            _ = WpfNames.Given.Value;
            var folder = DataFolder.FromSettings().Path;
            var registry = new ArmServiceStandIn();
            var burette = Item(2, "Reference Burette", "RB-20");
            burette.BuretteVolume = 20;
            burette.Details = "<ReferenceBuretteDetails><ReferenceBuretteEquipmentDetail Order=\"1\" VolumePercentage=\"1\" CertifiedVolume=\"19.994\" UnitOfMeasure=\"mL\" /></ReferenceBuretteDetails>";
            registry.SaveCertificationCases(new[] { new CertificationCase { CaseNumber = "CASE-1", IsDefault = true } });
            registry.SaveEquipment(new[] { Item(1, "Balance", "BAL-1"), burette });
            try
            {
                // As the navigation starts it: the item's class, code, device and settings.
                var item = ClassicHost.Item("TITR");
                var certificate = ClassicHost.Certificate<TitratorCertificate>(item);
                certificate.Code = certificate.StartCode = "TITR";
                certificate.CertificateSettings = item.Settings;
                ClassicHost.Bootstrap.WindsorContainer.Register(Castle.MicroKernel.Registration.Component.For<ITranslationManager>().Instance(new WpfNames.English()));
                certificate.LoadDsmDevice(new Device { Id = 31, ModelName = model, SerialNumber = "S-" + model, Customer = new Customer { Name = "Lab" } }, true);

                var device = ClassicScreen.Of<DeviceViewModel>(certificate).With("ProxyAccess", Proxy.Current);
                Call(device, "Load");
                (device.WorkOrderNumber, device.InstrumentFirmwareVersion, device.SpecifiedVolume) = ("WO-1", "1.0", 20);
                var slot = device.InterchangeableBoardDetails[0];
                (slot.SelectedType, slot.ChipId, slot.FirmwareVersion) = (slot.AvailableTypes.Keys.First(), "C-1", "1.0");
                Assert.Empty(ClassicScreen.Failures(new DeviceViewModelValidation(), device));
                Call(device, "Save");

                var equipment = ClassicScreen.Of<EquipmentSelectionViewModel>(certificate);
                equipment.Translations = new PRIRONOR.Certificates.Common.Utils.TranslationDictionary();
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

                var board = Run<BoardTestRunViewModel>(certificate, 1);
                Assert.True(board.ShouldDisplay());
                board.InitializeViewModel();
                Call(board, "Save");

                var strokes = Run<BuretteTestRunBaseViewModel>(certificate, 1);
                Assert.True(strokes.ShouldDisplay());
                strokes.InitializeViewModel();
                var stroke = (BuretteTestViewModel)strokes.GetTests()[0];
                var summary = ((BuretteSummaryTestViewModel)strokes.GetTests().Last()).Readings.Single();
                (double zero, double maximal)[] entered = { (0.02, 10.0), (0.0, 10.01), (0.01, 10.02) };
                for (var i = 0; i < stroke.Readings.Count; i++)
                    (stroke.Readings[i].Reading, stroke.Readings[i].MaximalValue) = entered[i];
                Assert.Equal(IndicationResult.Pass, stroke.Result);
                Call(strokes, "Save");
                Assert.Equal(IndicationResult.Pass, summary.Result);
                Assert.Equal(IndicationResult.Pass, certificate.TestProcedures.BuretteTestProcedures.Single().ProcedureOverallResult);

                var measured = Run<MeasuredValueTestRunVM>(certificate, 1);
                Assert.True(measured.ShouldDisplay());
                measured.InitializeViewModel();
                var point = ((MeasuredValueTestVM)measured.GetTests().Single()).TestPoints.Single();
                for (var i = 0; i < 3; i++)
                    (point.Readings[i].ReferenceValue, point.Readings[i].SeriesValue) = (new[] { 19.9712, 19.9734, 19.9690 }[i], new[] { 19.9528, 19.9572, 19.9550 }[i]);
                Assert.Equal(IndicationResult.Pass, point.Summary.Result);
                Call(measured, "Save");

                var navigation = (CertificateNavigation)RuntimeHelpers.GetUninitializedObject(typeof(CertificateNavigation));
                navigation.With("_certificate", certificate);
                var final = ClassicScreen.Of<FinalViewModel>(certificate).With("Navigation", navigation).With("_reportStorageLocationPath", folder);
                Call(final, "Save");
                final.SaveToQueue(certificate.Complete);
                var entry = DataFolder.FromSettings().ReadList<ServiceDocumentQueue>("queue.xml", "ServiceDocumentQueues").Single(q => q.DocumentId == certificate.CertificateId);
                Assert.Equal("Completed", entry.Status);
                Assert.Equal(IndicationResult.Pass, ClassicHost.Reloaded<TitratorCertificate>(certificate).TestProcedures.OverallResult);
            }
            finally
            {
                foreach (var file in new[] { "equipment.xml", "certificationCases.xml", "queue.xml", "specifications.xml" })
                    File.Delete(Path.Combine(folder, file));
            }
        }
    }
}
