/*
 * Rebuilds every test-procedure list on the current certificate from a titrator device, the
 * selected certification equipment and lookup test details. RefreshTestSettings first copies the
 * device's four test-enabled flags onto the certificate. It then picks out the main, sensor and
 * dosing integrated boards and calls one initializer per procedure kind, and most of those
 * initializers read the copied flags. Each initializer clears its own list, when that list exists,
 * before refilling it, so a repeated refresh replaces earlier procedures instead of appending to
 * them. Test points come from TitratorTestDetails entries keyed by a TitratorSettingName, are
 * filtered by device model or condition, and become model test points that carry target values and
 * format strings.
 */
using System.Collections.Generic;
using System.Linq;
using NorreRo.Titrator.LookupFiles;
using TestPoint = PRIRONOR.Certificates.Titrator.Models.TestPoint;
using NorreRo.Titrator.ViewModels.EquipmentSelection;
using PRIRONOR.Certificates.Titrator.Models;
using PRIRONOR.Certificates.Titrator.Models.CarrierGasFlow;
using PRIRONOR.Certificates.Titrator.Models.MeasuredOvenTemperatures;
using PRIRONOR.Certificates.Titrator.Models.MeasuredValue;

namespace NorreRo.Titrator.Processes
{
    /// <summary>
    /// Stateless helper whose one public entry point fills the certificate's TestProcedures for the
    /// chosen device.
    /// </summary>
    public static class TestSettingsInitializer
    {
        #region Public Methods

        /// <summary>
        /// Entry point; everything it writes lands on viewModel.CurrentCertificate.TestProcedures.
        /// </summary>
        public static void RefreshTestSettings(EquipmentSelectionViewModel viewModel, TitratorDevice device,
            CertificationCaseEquipment selectedEquipment)
        {
            // The initializers below test these certificate flags, not the device ones, so the
            // flags must be copied before any initializer runs or stale values from an earlier
            // device would decide which procedures are built.
            viewModel.CurrentCertificate.TestProcedures.BuretteTestEnabled = device.BuretteTestEnabled;
            viewModel.CurrentCertificate.TestProcedures.IsMeasuredValueTestEnabled = device.IsMeasuredValueTestEnabled;
            viewModel.CurrentCertificate.TestProcedures.IsMeasuredOvenTemperatureTestEnabled = device.IsMeasuredOvenTemperatureTestEnabled;
            viewModel.CurrentCertificate.TestProcedures.IsTemperatureStabilityTestEnabled = device.IsTemperatureStabilityTestEnabled;

            // FirstOrDefault yields null when the device has no board of that type, and the first
            // match wins when there are several.
            var mainMcu = device.IntegratedBoardDetails.FirstOrDefault(x => x.IntegratedBoardType == IntegratedBoardType.Main);
            var injection = device.IntegratedBoardDetails.FirstOrDefault(x => x.IntegratedBoardType == IntegratedBoardType.Sensor);
            var dosingBoard = device.IntegratedBoardDetails.FirstOrDefault(x => x.IntegratedBoardType == IntegratedBoardType.Dosing);
            // The sensor board is passed in as the fallback board for board tests when the device
            // has no typed interchangeable boards.
            InitializeBoardTestProcedures(viewModel, device.Model, device.InterchangeableBoardDetails,
                selectedEquipment, injection, device.InstrumentFirmwareVersion);
            // The dosing board is preferred and the main board is used otherwise. If both are
            // missing, null becomes the first burette's board entry.
            InitializeBuretteTestProcedures(viewModel, dosingBoard ?? mainMcu, device.DosingUnits);
            InitializeMeasuredValueTestProcedures(viewModel, device, selectedEquipment);
            InitializeMeasuredOvenTemperaturesTestProcedures(viewModel, device, selectedEquipment);
            InitializeTemperatureStabilityProcedures(viewModel, device, selectedEquipment);
            // Carrier gas flow has no enable flag; it is gated only by the selected equipment.
            InitializeCarrierGasFlowProcedures(viewModel, device, selectedEquipment);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds one BoardTestProcedure per interchangeable board with a type, or a single
        /// procedure for the sensor board when there are none.
        /// </summary>
        private static void InitializeBoardTestProcedures(EquipmentSelectionViewModel viewModel, string deviceModel,
            IEnumerable<InterchangeableBoardDetail> interchangeableBoardDetails,
            CertificationCaseEquipment selectedEquipment, IntegratedBoardDetail sensorBoardDetail,
            string instrumentFirmwareVersion)
        {
            viewModel.CurrentCertificate.TestProcedures.BoardTestProcedures.Clear();

            // Boards whose type is null are dropped, so they get no procedure and do not count
            // toward the loop length or starting slot.
            var interchangeable = interchangeableBoardDetails.Where(x => x.InterchangeableBoardType != null).ToList();
            var boardTypes = interchangeable.Select(x => x.InterchangeableBoardType.ToString()).ToList();
            // With no typed boards, one iteration is still planned so the sensor board can be
            // tested on its own.
            var boardTestCount = boardTypes.Any() ? boardTypes.Count : 1;
            // The lowest slot only seeds the loop counter. With no interchangeable boards the
            // single sensor procedure gets position 1.
            var boardStartingPos = interchangeable.Any() ? interchangeable.Min(x => x.Slot) : 1;
            // With neither kind of board, the list stays empty after the Clear above.
            if (!interchangeable.Any() && sensorBoardDetail == null)
                return;

            var count = 0;
            // The loop runs boardTestCount times, and count indexes the list in its existing
            // order. Example: slots 5 and 2 in that order give a start of 2 and i values 2 and 3,
            // but positions 5 then 2, taken from the slots.
            for (var i = boardStartingPos; i < boardStartingPos + boardTestCount; i++)
            {
                var position = i;
                BaseBoardDetails bIc = null;
                if (interchangeable.Any())
                {
                    bIc = interchangeable[count];
                    // For an interchangeable board the real slot overrides the loop counter as the
                    // position.
                    if (bIc is InterchangeableBoardDetail b) position = b.Slot;
                }

                // When bIc is null (no interchangeable boards), the sensor board becomes the
                // tested board.
                var boardTestProcedure = new BoardTestProcedure {
                    BoardPosition = position,
                    TestedBoardDetails = bIc ?? sensorBoardDetail
                };

                // Per-board test settings are filled in by the board-level initializer, which gets
                // the model, firmware version and equipment.
                BoardTestProcedureTestSettingsInitializer.RefreshBoardTestProcedureTestSettings(boardTestProcedure,
                    deviceModel, bIc ?? sensorBoardDetail, selectedEquipment, instrumentFirmwareVersion);
                viewModel.CurrentCertificate.TestProcedures.BoardTestProcedures.Add(boardTestProcedure);
                count++;
            }
        }

        /// <summary>
        /// Builds one burette procedure per burette: the integrated board's burette first, then
        /// each additional dosing unit.
        /// </summary>
        private static void InitializeBuretteTestProcedures(EquipmentSelectionViewModel viewModel, IntegratedBoardDetail boardDetail,
            IEnumerable<DosingUnit> additionalDosingUnits)
        {
            viewModel.CurrentCertificate.TestProcedures.BuretteTestProcedures.Clear();
            // When the test is disabled, the list is left empty.
            if (!viewModel.CurrentCertificate.TestProcedures.BuretteTestEnabled)
                return;

            var detail = TitratorTestDetails.GetTestDetail(TitratorSettingName.StrokeOfBurette.ToString());
            // Cast throws InvalidCastException if the lookup holds any other point type. Model
            // names are matched case-insensitively against the certificate's device model.
            var details = detail.TestPoints.Cast<RepeatedReadingTestPoint>().Where(t => t.AllowedModels.Any(m => string.Equals(m.ModelName, viewModel.CurrentCertificate.Device.Model, System.StringComparison.InvariantCultureIgnoreCase))).ToList();
            // If no point names this model, the points with no model restriction are used instead.
            if (details.Count == 0) details = detail.TestPoints.Cast<RepeatedReadingTestPoint>().Where(t => !t.AllowedModels.Any()).ToList();
            // Index 0 is the integrated board (possibly null), followed by the dosing units in
            // enumeration order.
            var buretteSerialNumbers = new List<BaseBoardDetails>() { boardDetail };
            buretteSerialNumbers.AddRange(additionalDosingUnits);
            // Example: two dosing units give procedures 1, 2 and 3; procedure 1 uses the board,
            // and 2 and 3 use the units. Each procedure gets freshly built test points. A null
            // tolerance or reference becomes 0, and each point gets NumberOfRepeatedReadings
            // readings numbered from 1 that start at reading 0 with the test value. A negative
            // reading count makes Enumerable.Range throw.
            viewModel.CurrentCertificate.TestProcedures.BuretteTestProcedures = Enumerable.Range(1, additionalDosingUnits.Count() + 1).Select(x => new BuretteTestProcedure(x, buretteSerialNumbers[x - 1])
            {
                TestPoints = details.Select(testDetail => new BuretteReadingsTestPoint(testDetail.Order, testDetail.Tolerance ?? 0,
                    testDetail.ToleranceFormatString, testDetail.ReferenceValue ?? 0, testDetail.ReferenceValueFormatString, testDetail.CalculationsFormatString,
                    Enumerable.Range(1, testDetail.NumberOfRepeatedReadings).Select(
                        point => new TestPoint(point, testDetail.TestValue, testDetail.TestValueFormatString,
                            testDetail.TestValueUnitOfMeasure, new BuretteTestPointReading(0, testDetail.TestValue,
                                testDetail.ReadingFormatString))))).ToList()
            }).ToList();
        }

        /// <summary>
        /// Builds a single carrier gas flow procedure when an air flow meter is among the selected
        /// equipment.
        /// </summary>
        private static void InitializeCarrierGasFlowProcedures(EquipmentSelectionViewModel viewModel, TitratorDevice device, CertificationCaseEquipment equipment)
        {
            viewModel.CurrentCertificate.TestProcedures.CarrierGasFlowTestProcedures?.Clear();
            // Without an AirFlowMeterEquipment in the selected equipment, no procedure is built.
            // The equipment argument is dereferenced here.
            if (equipment.Equipments.Select(eq => eq.Equipment).OfType<PRIRONOR.Certificates.Common.Models.AirFlowMeterEquipment>().FirstOrDefault() == null) return;
            var detail = TitratorTestDetails.GetTestDetail(TitratorSettingName.CarrierGasFlow.ToString());
            // A missing lookup entry is reported as an ArgumentNullException named "config".
            if (detail == null)
                throw new System.ArgumentNullException("config");
            if (equipment == null)
                throw new System.ArgumentNullException(nameof(equipment));

            // This test always uses one procedure, numbered 1.
            var procedure = new CarrierGasFlowTestProcedure(1);
            procedure.TestPoints.Clear();
            // OfType silently skips lookup points of other types. Only the test value and limit of
            // error get values; display, flow and difference get only their format strings.
            procedure.TestPoints.AddRange(detail.TestPoints.OfType<LookupFiles.CarrierGasFlowTestPoint>().Select(tp =>
                {
                    var testPoint = new PRIRONOR.Certificates.Titrator.Models.CarrierGasFlow.CarrierGasFlowTestPoint { TestPointOrder = tp.Order };
                    testPoint.TestValue.ActualValue = tp.TestValue;
                    testPoint.TestValue.Format = tp.TestValueFormatString;
                    testPoint.DisplayValue.Format = tp.DisplayValueFormatString;
                    testPoint.FlowValue.Format = tp.FlowValueFormatString;
                    testPoint.Difference.Format = tp.DifferenceFormatString;
                    testPoint.LimitOfError.ActualValue = tp.LimitOfError;
                    testPoint.LimitOfError.Format = tp.LimitOfErrorFormatString;
                    return testPoint;
                }
            ));

            // If the certificate has no collection, the procedure is built but not attached.
            viewModel.CurrentCertificate.TestProcedures.CarrierGasFlowTestProcedures?.Add(procedure);
        }

        /// <summary>
        /// Builds a single measured oven temperature procedure from the lookup points allowed for
        /// this device model.
        /// </summary>
        private static void InitializeMeasuredOvenTemperaturesTestProcedures(EquipmentSelectionViewModel viewModel, TitratorDevice device, CertificationCaseEquipment equipment)
        {
            viewModel.CurrentCertificate.TestProcedures.MeasuredOvenTemperaturesTestProcedures?.Clear();
            if (!viewModel.CurrentCertificate.TestProcedures.IsMeasuredOvenTemperatureTestEnabled) return;
            var detail = TitratorTestDetails.GetTestDetail(TitratorSettingName.MeasuredOvenTemperature.ToString());
            if (detail == null) throw new System.ArgumentNullException("config");

            if (device == null) throw new System.ArgumentNullException(nameof(device));

            var procedure = new MeasuredOvenTemperaturesTestProcedure(1);
            procedure.TestPoints.Clear();
            // Unlike the burette test, there is no fallback to unrestricted points: a model listed
            // on no point yields a procedure with zero test points, which is still added.
            procedure.TestPoints.AddRange(detail.TestPoints.OfType<LookupFiles.MeasuredOvenTemperaturesTestPoint>().Where(tp => tp.AllowedModels.Any(m => string.Equals(m.ModelName, device.Model, System.StringComparison.InvariantCultureIgnoreCase))).Select(tp =>
            {
                var testPoint = new PRIRONOR.Certificates.Titrator.Models.MeasuredOvenTemperatures.MeasuredOvenTemperaturesTestPoint { TestPointOrder = tp.Order };
                testPoint.TestValue.ActualValue = tp.TestValue;
                testPoint.TestValue.Format = tp.TestValueFormatString;
                testPoint.DisplayValue.Format = tp.DisplayValueFormatString;
                testPoint.ActualValue.Format = tp.ActualValueFormatString;
                testPoint.Difference.Format = tp.DifferenceFormatString;
                testPoint.LimitOfError.ActualValue = tp.LimitOfError;
                testPoint.LimitOfError.Format = tp.LimitOfErrorFormatString;
                return testPoint;
            }
            ));
            viewModel.CurrentCertificate.TestProcedures.MeasuredOvenTemperaturesTestProcedures?.Add(procedure);
        }

        /// <summary>
        /// Builds a single measured value procedure whose points are chosen by the device's
        /// serial-number-on-glass setting.
        /// </summary>
        private static void InitializeMeasuredValueTestProcedures(EquipmentSelectionViewModel viewModel,
            TitratorDevice device, CertificationCaseEquipment equipment)
        {
            viewModel.CurrentCertificate.TestProcedures.MeasuredValueTestProcedures?.Clear();
            if (!viewModel.CurrentCertificate.TestProcedures.IsMeasuredValueTestEnabled)
                return;

            // The as cast gives null both when the entry is missing and when it is not a
            // MeasuredValueTestDetail, and both cases throw.
            var detail = TitratorTestDetails.GetTestDetail(TitratorSettingName.MeasuredValue.ToString()) as MeasuredValueTestDetail;
            if (detail == null) throw new System.ArgumentNullException("config");

            // The nested initializer sets Format on the procedure's existing Uncertainty object
            // rather than replacing it.
            var procedure = new MeasuredValueTestProcedure(1) { Uncertainty = { Format = detail.UncertaintyFormatString } };
            procedure.TestPoints.Clear();
            var isSerialNoOnGlass = device.IsSerialNoOnGlass;
            // A point is kept if its condition has the Always flag, or the flag matching the
            // device's glass setting. Example: with serial on glass, Always and IsSerialNoOnGlass
            // points stay and NotIsSerialNoOnGlass points are dropped. Cast throws if a point is
            // another type.
            procedure.TestPoints.AddRange(detail.TestPoints.Cast<RepeatedMeasuredValueTestPoint>().Where(tp => tp.TestPointCondition.HasFlag(MeasuredValueCondition.Always) || (tp.TestPointCondition.HasFlag(MeasuredValueCondition.IsSerialNoOnGlass) & isSerialNoOnGlass) || (tp.TestPointCondition.HasFlag(MeasuredValueCondition.NotIsSerialNoOnGlass) && !isSerialNoOnGlass)).Select(tp =>
            {
                var testPoint = new MeasuredValueReadingsTestPoint { TestPointOrder = tp.Order };
                testPoint.Weight.ActualValue = tp.WeightValue;
                testPoint.Weight.Format = tp.WeightValueFormatString;
                // readings is the same object as testPoint, not a copy.
                var readings = testPoint;
                readings.Readings.Clear();
                // Each repeated reading gets the same reference and series formats for both its
                // as-found and as-left halves.
                readings.Readings.AddRange(Enumerable.Range(1, tp.NumberOfRepeatedReadings).Select(i =>
                {
                    var reading = new MeasuredValueTestPoint();
                    reading.AsFoundReading.ReferenceValue.Format = reading.AsLeftReading.ReferenceValue.Format = tp.ReferenceValueFormatString;
                    reading.AsFoundReading.SeriesValue.Format = reading.AsLeftReading.SeriesValue.Format = tp.SeriesValueFormatString;
                    return reading;
                }));
                // The as-found and as-left summaries share every format string from the lookup
                // summary.
                readings.AsFoundSummary.ReferenceAverage.Format = readings.AsLeftSummary.ReferenceAverage.Format = tp.Summary.ReferenceAverageFormatString;
                readings.AsFoundSummary.ReferenceStandardDeviation.Format = readings.AsLeftSummary.ReferenceStandardDeviation.Format = tp.Summary.ReferenceStandardDeviationFormatString;
                readings.AsFoundSummary.SeriesAverage.Format = readings.AsLeftSummary.SeriesAverage.Format = tp.Summary.SeriesAverageFormatString;
                readings.AsFoundSummary.SeriesStandardDeviation.Format = readings.AsLeftSummary.SeriesStandardDeviation.Format = tp.Summary.SeriesStandardDeviationFormatString;
                readings.AsFoundSummary.VolumeTested.Format = readings.AsLeftSummary.VolumeTested.Format = tp.Summary.VolumeTestedFormatString;
                readings.AsFoundSummary.AbsoluteVolume.Format = readings.AsLeftSummary.AbsoluteVolume.Format = tp.Summary.AbsoluteVolumeFormatString;
                readings.AsFoundSummary.AbsoluteDeviation.Format = readings.AsLeftSummary.AbsoluteDeviation.Format = tp.Summary.AbsoluteDeviationFormatString;
                readings.AsFoundSummary.StandardDeviation.Format = readings.AsLeftSummary.StandardDeviation.Format = tp.Summary.StandardDeviationFormatString;

                return testPoint;
            }
            ));
            viewModel.CurrentCertificate.TestProcedures.MeasuredValueTestProcedures?.Add(procedure);
        }

        /// <summary>
        /// Builds a single temperature stability procedure from the lookup points allowed for this
        /// device model.
        /// </summary>
        private static void InitializeTemperatureStabilityProcedures(EquipmentSelectionViewModel viewModel, TitratorDevice device, CertificationCaseEquipment equipment)
        {
            viewModel.CurrentCertificate.TestProcedures.TemperatureStabilityTestProcedures?.Clear();
            if (!viewModel.CurrentCertificate.TestProcedures.IsTemperatureStabilityTestEnabled) return;
            // Reads the same lookup entry as the oven temperature test, and only points of the
            // stability type are taken from it.
            var detail = TitratorTestDetails.GetTestDetail(TitratorSettingName.MeasuredOvenTemperature.ToString());
            if (detail == null) throw new System.ArgumentNullException("config");

            if (device == null) throw new System.ArgumentNullException(nameof(device));

            var procedure = new TemperatureStabilityTestProcedure(1);
            procedure.TestPoints.Clear();
            // Matching is by case-insensitive model name with no fallback, so an unlisted model
            // gets an empty procedure.
            procedure.TestPoints.AddRange(detail.TestPoints.OfType<LookupFiles.TemperatureStabilityTestPoint>().Where(tp => tp.AllowedModels.Any(m => string.Equals(m.ModelName, device.Model, System.StringComparison.InvariantCultureIgnoreCase))).Select(tp =>
                {
                    var testPoint = new PRIRONOR.Certificates.Titrator.Models.MeasuredOvenTemperatures.TemperatureStabilityTestPoint { TestPointOrder = tp.Order };
                    testPoint.TestValue.ActualValue = tp.TestValue;
                    testPoint.TestValue.Format = tp.TestValueFormatString;
                    testPoint.DisplayValue.Format = tp.DisplayValueFormatString;
                    testPoint.DisplayValueAfterTime.Format = tp.DisplayValueAfterTimeFormatString;
                    testPoint.Difference.Format = tp.DifferenceFormatString;
                    testPoint.LimitOfError.ActualValue = tp.LimitOfError;
                    testPoint.LimitOfError.Format = tp.LimitOfErrorFormatString;
                    return testPoint;
                }
            ));
            // As with the other single-procedure tests, nothing is attached when the certificate's
            // collection is null.
            viewModel.CurrentCertificate.TestProcedures.TemperatureStabilityTestProcedures?.Add(procedure);
        }

        #endregion
    }
}
