using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Collections.ObjectModel;
using NorreRo.Core;
using NorreRo.Titrator.Processes;
using NorreRo.Titrator.ViewModels.EquipmentSelection;
using NorreRo.Titrator.ViewModels.StrokeOfBurette;
using NorreRo.Titrator.ViewModels.Tests;
using PRIRONOR.Certificates.Common.Utils;
using TitratorSettings = NorreRo.Titrator.LookupFiles.TitratorSettings;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models;
using Xunit;

namespace Classic.Tests
{
    public class TitratorTests
    {
        private static TestPoint Stroke(int order, double zero, double maximal) =>
            new TestPoint(order, 10, "F2", "mL", new BuretteTestPointReading(zero, maximal, maximal - zero, "F2", maximal - zero - 10, "F2"));

        /// <summary> A stroke setting (10 mL) read twice, as the built-in burette's screen stores it for a pass. </summary>
        private static BuretteReadingsTestPoint StrokePoint(bool asLeft, IndicationResult result, params TestPoint[] readings)
        {
            var point = new BuretteReadingsTestPoint(1, 0.02, "F2", 1, "F0", "F3", readings);
            var actual = readings.Average(x => (double)((BuretteTestPointReading)x.AsFoundReading).ActualValue);
            point.UpdateSummaryValues(asLeft, new BuretteTestPointSummary(0.005, 10.025, actual - 10, actual, 2, "F3", result));
            return point;
        }

        /// <summary> The built-in burette's stroke screen over a stroke point, as its test run screen builds it. </summary>
        private static BuretteTestViewModel StrokeScreen(TitratorCertificate certificate, BuretteReadingsTestPoint point, params (double zero, double maximal)[] entered)
        {
            var screen = ClassicScreen.Of<BuretteTestViewModel>(certificate)
                .With("_baseViewModel", ClassicScreen.Of<BuretteTestRunBaseViewModel>(certificate)).With("_testProcedure", point)
                .With("Tolerance", point.Tolerance.Actual.Value).With("ToleranceFormatString", point.Tolerance.Format)
                .With("CalculationsFormatString", point.CalculationsFormatString)
                .With("_absDeviationDecimalDigistCount", point.Tolerance.Format.GetMinValueFromStringFormat().GetFullDecimalCount());
            screen.Readings = new ObservableCollection<BuretteReading>(point.Readings.Select((x, i) =>
            {
                var reading = ClassicScreen.Of<BuretteReading>(certificate).With("OrderNbr", x.TestPointOrder).With("TestValue", x.TestPointValue.Actual.Value)
                    .With("TestValueFormatString", x.TestPointValue.Format).With("UnitOfMeasure", x.UnitOfMeasure)
                    .With("ReadingFormatString", ((BuretteTestPointReading)x.AsFoundReading).ReadingValue.Format);
                reading.Reading = entered[i].zero;
                reading.MaximalValue = entered[i].maximal;
                return reading;
            }));
            return screen;
        }

        /// <summary>
        /// The titrator certificate as its certificates.xml item starts it (every screen the item
        /// names is in the screens' assembly), through the shipped settings: a new device set up by the
        /// installer's initializer (its board slots, main board and burette test on), the equipment
        /// selection creating the procedures from the test details (the built-in burette's 10 mL stroke
        /// read three times, the measured value test), the stroke screen judging the entered readings
        /// by the stroke's tolerance and summing the strokes as the summary setting says, the
        /// certificate's verdict, then kept through a save and reload.
        /// </summary>
        [Fact]
        public void Titrator_burette_strokes_from_the_settings_give_the_resulting_volume_and_verdict_and_are_kept_through_a_reload()
        {
            var item = ClassicHost.Item("TITR");
            Assert.All(item.Screens.Items, s => Assert.NotNull(Assembly.Load(s.ViewModelAssembly).GetType(s.ViewModel)));
            Assert.Equal(new int?[] { 1, 2, 3, 4 }, item.Screens.Items.Where(s => s.Name == "BuretteTest" && s.GetOptions().Contains(Options.AsFound)).Select(s => s.Order));
            var certificate = ClassicHost.Certificate<TitratorCertificate>(item);
            Assert.Equal("TF-2", certificate.FormNumber);
            var device = new Device { Id = 9, ModelName = "T5", SerialNumber = "T-9", Customer = new Customer { Name = "Lab", Contact = "Ann" } };
            certificate.Device = new TitratorDevice(device);
            certificate.Customer = new TitratorCustomer(device.Customer, device);
            certificate.TitratorDeviceInitializer.InitializeDeviceDetails(certificate.Device);
            Assert.All(certificate.Device.InterchangeableBoardDetails, x => Assert.True(x.Enabled));
            Assert.Equal(IntegratedBoardType.Main, certificate.Device.IntegratedBoardDetails.Single().IntegratedBoardType);
            Assert.True(certificate.Device.BuretteTestEnabled && certificate.Device.IsMeasuredValueTestEnabled);

            TestSettingsInitializer.RefreshTestSettings(ClassicScreen.Of<EquipmentSelectionViewModel>(certificate), certificate.Device, new CertificationCaseEquipment());
            Assert.Equal(3, certificate.TestProcedures.MeasuredValueTestProcedures.Single().TestPoints.Single().Readings.Count);
            var burette = certificate.TestProcedures.BuretteTestProcedures.Single();
            Assert.Equal("Main", burette.BuretteBoardDetails.GetBoardType());
            var point = burette.TestPoints.Single();
            Assert.Equal(3, point.Readings.Count);

            var screen = StrokeScreen(certificate, point, (0.01, 10.05), (0.0, 10.04), (0.02, 10.06));
            Assert.Equal(0.04, screen.DeviationAverage, 6);
            Assert.Equal(IndicationResult.Fail, screen.Result);
            screen.Save();
            burette.StoreTestResult(false);
            Assert.Equal(20.08, point.AsFoundSummary.ResultingVolume.Actual.Value, 6);
            Assert.Equal(IndicationResult.Fail, certificate.TestProcedures.OverallAsFoundResult);
            Assert.Equal(IndicationResult.Fail, certificate.TestProcedures.OverallResult);

            var resumed = ClassicHost.Reloaded<TitratorCertificate>(certificate);
            Assert.Equal("Ann", resumed.Customer.ContactName);
            Assert.Equal("T-9", resumed.Device.SerialNumber);
            var reloaded = resumed.TestProcedures.BuretteTestProcedures.Single();
            Assert.Equal(IndicationResult.Fail, reloaded.ProcedureOverallResult);
            Assert.Equal(10.04, ((BuretteTestPointReading)reloaded.TestPoints[0].Readings[1].AsFoundReading).ActualValue.Actual.Value, 6);
            Assert.Equal(20.08, reloaded.TestPoints[0].AsFoundSummary.ResultingVolume.Actual.Value, 6);
        }

        [Fact]
        public void Burette_stroke_retested_as_left_keeps_its_as_found_readings_and_is_judged_by_the_as_left_summary()
        {
            var burette = new BuretteTestProcedure(1, null);
            burette.StoreTestResult(new List<BuretteReadingsTestPoint> { StrokePoint(false, IndicationResult.Fail, Stroke(1, 0.01, 10.05)) }, false);
            burette.StoreTestResult(new List<BuretteReadingsTestPoint> { StrokePoint(true, IndicationResult.Pass, Stroke(1, 0.01, 10.02)) }, true);

            var point = burette.TestPoints.Single();
            Assert.Equal(10.04, ((BuretteTestPointReading)point.Readings[0].AsFoundReading).ActualValue.Actual.Value, 6);
            Assert.Equal(10.01, ((BuretteTestPointReading)point.Readings[0].AsLeftReading).ActualValue.Actual.Value, 6);
            Assert.Equal(IndicationResult.Fail, burette.ProcedureOvarallAsFoundResult);
            Assert.Equal(IndicationResult.Pass, burette.ProcedureOverallResult);
        }

        [Fact]
        public void Board_result_leaves_out_a_test_that_was_not_performed()
        {
            var board = new BoardTestProcedure { BoardPosition = 2, NtcTemperatureTest = new TestProcedure<TestPoint>(2), Pt1000TemperatureTest = new TestProcedure<TestPoint>(2) };
            board.NtcTemperatureTest.TestPoints.Add(new TestPoint(1, 25, "F1", "°C", new TestPointReading(26, "F1", 0.5, "F1", IndicationResult.Fail)));
            board.Pt1000TemperatureTest.StoreTestResult(new List<TestPoint> { new TestPoint(1, 25, "F1", "°C", new TestPointReading(25.2, "F1", 0.5, "F1", IndicationResult.Pass)) }, false);

            Assert.Equal(IndicationResult.Pass, board.BoardProcedureAsFoundResult);
        }

        /// <summary>
        /// The device screen's interchangeable board slot (its validator, which reports through WPF, asks
        /// these): a fitted slot left blank requires nothing; once its type is chosen, its chip id and
        /// firmware version are required; an unfitted slot requires nothing; the slot saves its type.
        /// </summary>
        [Fact]
        public void A_fitted_board_slot_with_a_type_needs_its_chip_id_and_firmware()
        {
            NorreRo.Titrator.ViewModels.Device.InterchangeableBoardDetailsViewModel Slot(bool fitted) =>
                new(null, new InterchangeableBoardDetail(1, fitted), Enum.GetNames(typeof(InterchangeableBoardType)), null);

            var slot = Slot(true);
            Assert.False(slot.ChipIdRequired || slot.FirmwareVersionRequired || slot.TypeRequired);
            slot.SelectedType = nameof(InterchangeableBoardType.Burette);
            Assert.True(slot.ChipIdRequired && slot.FirmwareVersionRequired);
            Assert.Equal(InterchangeableBoardType.Burette, slot.ToModel().InterchangeableBoardType);

            var unfitted = Slot(false);
            unfitted.SelectedType = nameof(InterchangeableBoardType.Burette);
            Assert.False(unfitted.ChipIdRequired || unfitted.FirmwareVersionRequired);
        }
    }
}
