/*
 * Builds the per-board test plan for a titrator board certification. It decides which sensor test
 * groups are enabled for the device model and interchangeable board type, then fills each enabled
 * group with test points and expected readings. Those values come from lookup test details and,
 * where needed, from certified values of the selected calibration equipment.
 * RefreshBoardTestProcedureTestSettings sets the seven enabled flags first; each initializer then
 * reads its own flag, clears its test to null and returns early when the flag is off, so a refresh
 * leaves no points from an earlier run. The conductivity initializer also switches its flag off
 * when no calibration kit is selected. One service-located resistance converter is shared by every
 * method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models;

using CommonServiceLocator;
using NorreRo.Titrator.LookupFiles;
using PRIRONOR.Certificates.Common;
using TestPoint = PRIRONOR.Certificates.Titrator.Models.TestPoint;
using LookupTestPoint = NorreRo.Titrator.LookupFiles.TestPoint;

namespace NorreRo.Titrator.Processes
{
    /// <summary>
    /// Stateless apart from the shared converter, so every result depends only on the arguments and
    /// the lookup data.
    /// </summary>
    public static class BoardTestProcedureTestSettingsInitializer
    {
        /// <summary>
        /// Resolved once, when the class is first initialized; ServiceLocator.Current must be
        /// configured before then, otherwise the static initializer fails and the class is
        /// unusable.
        /// </summary>
        private static readonly IElectricalResistanceConversion ResistanceConversion =
            ServiceLocator.Current.GetInstance<IElectricalResistanceConversion>();

        /// <summary>
        /// Entry point: a board detail that is not an InterchangeableBoardDetail, or has no board
        /// type, makes selectedInterchangeableBoard null, and that null is passed to every setting
        /// check and to the pH initializer.
        /// </summary>
        public static void RefreshBoardTestProcedureTestSettings(BoardTestProcedure boardTestProcedure,
            string deviceModel, BaseBoardDetails boardDetail, CertificationCaseEquipment selectedEquipment, string instrumentFirmwareVersion)
        {
            var interchangeableBoard = boardDetail as InterchangeableBoardDetail;
            var selectedInterchangeableBoard = interchangeableBoard != null && interchangeableBoard.InterchangeableBoardType.HasValue
                ? interchangeableBoard.InterchangeableBoardType.Value.ToString()
                : null;

            // All flags must be written before InitializeBoardTestProcedureTest runs, because each
            // initializer uses its flag to decide whether to build anything.
            boardTestProcedure.ConductivitySensorInputTestEnabled =
                TitratorSettings.IsSettingEnabled(TitratorSettingName.ConductivitySensorInput, deviceModel, selectedInterchangeableBoard);
            boardTestProcedure.PhSensorInputTestEnabled =
                TitratorSettings.IsSettingEnabled(TitratorSettingName.phSensorInput, deviceModel, selectedInterchangeableBoard);
            boardTestProcedure.PolarizedVoltameterSensorTestEnabled =
                TitratorSettings.IsSettingEnabled(TitratorSettingName.PolarizedVoltametricSensor, deviceModel, selectedInterchangeableBoard);
            boardTestProcedure.PolarizedAmperometricSensorTestEnabled =
                TitratorSettings.IsSettingEnabled(TitratorSettingName.PolarizedAmperometricSensor, deviceModel, selectedInterchangeableBoard);
            boardTestProcedure.Pt1000TemperatureTestEnabled =
                TitratorSettings.IsSettingEnabled(TitratorSettingName.Pt1000TemperetureSensorInput, deviceModel, selectedInterchangeableBoard);
            boardTestProcedure.NtcTemperatureTestEnabled =
                TitratorSettings.IsSettingEnabled(TitratorSettingName.NtcTemperatureSensor, deviceModel, selectedInterchangeableBoard);
            boardTestProcedure.GeneratorCurrentTestEnabled =
                TitratorSettings.IsSettingEnabled(TitratorSettingName.GeneratorCurrent, deviceModel, selectedInterchangeableBoard);

            InitializeBoardTestProcedureTest(boardTestProcedure, selectedEquipment, selectedInterchangeableBoard, instrumentFirmwareVersion, deviceModel);
        }

        /// <summary>
        /// Each initializer writes only its own test property, plus, for conductivity, its own
        /// flag.
        /// </summary>
        private static void InitializeBoardTestProcedureTest(BoardTestProcedure boardTestProcedure,
            CertificationCaseEquipment selectedEquipment,
            string selectedInterchangeableBoard, 
            string instrumentFirmwareVersion, 
            string deviceModel)
        {
            InitializeConductivityTests(boardTestProcedure, selectedEquipment);
            InitializePhSensorInputTests(boardTestProcedure, deviceModel, selectedInterchangeableBoard, instrumentFirmwareVersion);
            InitializePolarizedVoltametricSensorTests(boardTestProcedure, selectedEquipment);
            InitializePolarizedAmperometricSensorTests(boardTestProcedure, selectedEquipment);
            InitializePt1000TemperatureTests(boardTestProcedure);
            InitializeNtcTemperatureTests(boardTestProcedure);
            InitializeGeneratorCurrentTest(boardTestProcedure, deviceModel, selectedEquipment);
        }

        /// <summary>
        /// Builds one conductivity point per detail of every selected conductivity calibration kit,
        /// with the expected reading equal to the certified resistance in ohms.
        /// </summary>
        private static void InitializeConductivityTests(BoardTestProcedure boardTestProcedure, CertificationCaseEquipment selectedEquipment)
        {
            boardTestProcedure.ConductivityTest = null;
            if (!boardTestProcedure.ConductivitySensorInputTestEnabled)
                return;

            // Numbering counter mutated inside the Select lambda; the List constructor enumerates
            // the sequence once, so kits with 2 and 3 details give orders 0 to 4 in
            // kit-then-detail order.
            var testPoint = 0;

            var tolerance = TitratorTestDetails.GetTestDetail(TitratorSettingName.ConductivitySensorInput.ToString());
            var conductivityCalibrationKits = selectedEquipment.GetEquipment(EquipmentType.TxConductivityCalibrationKit).ToList();
            // With no kit there is nothing to measure against, so the group is switched off
            // instead of being built empty, and ConductivityTest stays null.
            if (!conductivityCalibrationKits.Any())
            {
                boardTestProcedure.ConductivitySensorInputTestEnabled = false;
                return;
            }

            // Every equipment returned for this type must be a
            // TxConductivityCalibrationKitEquipment, or Cast throws InvalidCastException during
            // enumeration.
            var kitEquipments = conductivityCalibrationKits.Cast<TxConductivityCalibrationKitEquipment>().SelectMany(x => x.Details);

            // Nominal and certified values are both converted to ohms, shown with F0 and F4; the
            // reading tolerance is the lookup percentage, 0 when absent. Every kit detail needs a
            // certified value, since CertifiedValue.Value throws InvalidOperationException when it
            // is null.
            var conductivityTestPoints = new List<TestPoint>(
                kitEquipments.Select(x => 
                    new ConductivityTestPoint(testPoint++,
                        ResistanceConversion.Convert(x.NominalValue, x.NominalUnitOfMeasure, ElectricResistanceUnit.Ohm), "F0",
                        ResistanceConversion.Convert(x.CertifiedValue.Value, x.CertifiedUnitOfMeasure, ElectricResistanceUnit.Ohm), "F4", x.CertifiedUnitOfMeasure,
                        new TestPointReading(
                            ResistanceConversion.Convert(x.CertifiedValue.Value, x.CertifiedUnitOfMeasure, ElectricResistanceUnit.Ohm), "F4", tolerance.PercentageTolerance.GetValueOrDefault(), "F2",
                            IndicationResult.Na))));

            // The procedure receives Clone results rather than the instances built above.
            boardTestProcedure.ConductivityTest = new TestProcedure<TestPoint>(boardTestProcedure.BoardPosition)
            {
                TestPoints = new List<TestPoint>(
                    conductivityTestPoints.Select(x => x.Clone() as TestPoint))
            };
                
        }

        /// <summary>
        /// Builds generator current points from lookup data, scaling each expected reading by the
        /// certified value of the matching KF resistor.
        /// </summary>
        private static void InitializeGeneratorCurrentTest(BoardTestProcedure boardTestProcedure, string deviceModel, CertificationCaseEquipment selectedEquipment)
        {
            boardTestProcedure.GeneratorCurrentTest = null;
            if (!boardTestProcedure.GeneratorCurrentTestEnabled)
                return;

            var testDetails = TitratorTestDetails.GetTestDetail(TitratorSettingName.GeneratorCurrent.ToString());

            // Plain test points are always kept. An OptionalTestPoint is kept only when its
            // allowed-model list is empty or names deviceModel exactly. The resistor is looked up
            // by ReferenceValue, with 0 used when that is null. The expected value is TestValue
            // times the certified resistor value: test value 2 with certified 1.002 gives 2.004,
            // while a missing resistor unit gives factor 1 and a matched detail without a
            // certified value makes the product null.
            IEnumerable<GeneratorCurrentTestPoint> testPoints = testDetails.TestPoints
                .Cast<LookupTestPoint>()
                .Select(testPoint => new
                {
                    testPoint,
                    typed = testPoint as OptionalTestPoint
                })
                .Where(d => d.typed == null || !d.typed.AllowedModels.Any() || d.typed.AllowedModels.Select(m => m.ModelName).Contains(deviceModel)) // Check whether the test point is not available on any model or available on provided model.
                .Select(d => new
                {
                    d,
                    certifiedResitorValue = GetKfResistorCertifiedValue(d.testPoint.ReferenceValue.GetValueOrDefault(), selectedEquipment)
                })
                .Select(d => new GeneratorCurrentTestPoint(d.d.testPoint.Order, d.d.testPoint is OptionalTestPoint,
                    d.d.testPoint.TestValue, d.d.testPoint.TestValueFormatString, d.d.testPoint.TestValueUnitOfMeasure, d.certifiedResitorValue,
                    new GeneratorCurrentTestPointReading(d.d.testPoint.TestValue, d.d.testPoint.TestValue * d.certifiedResitorValue, d.d.testPoint.ReadingFormatString, d.d.testPoint.Tolerance, d.d.testPoint.ToleranceFormatString,
                        IndicationResult.Na, null, d.d.testPoint.ToleranceFormatString,
                        null, d.d.testPoint.ToleranceFormatString)));

            // Points are cloned into the procedure, so later edits to the procedure do not reach
            // the query results.
            boardTestProcedure.GeneratorCurrentTest = new GeneratorCurrentTestProcedure(boardTestProcedure.BoardPosition)
            {
                TestPoints = new List<TestPoint>(testPoints.Select(x => x.Clone() as TestPoint))
            };
        }

        /// <summary>
        /// Returns the scaling factor for generator current readings, with three outcomes: 1 when
        /// no KF resistor unit is selected or no detail matches, the certified value of the first
        /// matching detail, or null when that detail has no certified value.
        /// </summary>
        private static double? GetKfResistorCertifiedValue(double referenceResistorValue, CertificationCaseEquipment selectedEquipment)
        {
            var resistorUnitEquipment = selectedEquipment.GetEquipment(EquipmentType.KfResistorUnit).FirstOrDefault() as KfResistorUnitEquipment;

            // A factor of 1 leaves the expected reading equal to the test value.
            double? certifiedValue = 1; // default value, means 1.
            if (resistorUnitEquipment == null)
                return certifiedValue;

            // Nominal values are compared with AlmostEqual rather than ==, so small floating-point
            // differences still match; only the first KF resistor unit is searched.
            var resistorDetail = resistorUnitEquipment.Details.FirstOrDefault(x => x.NominalValue.AlmostEqual(referenceResistorValue));

            if (resistorDetail != null)
            {
                if(resistorDetail.CertifiedValue.HasValue)
                    certifiedValue = resistorDetail.CertifiedValue.Value;
                else
                    certifiedValue = null;
            }

            return certifiedValue;
        }

        /// <summary>
        /// NTC points copy order, value, formats and tolerance straight from lookup data; the
        /// expected reading is the test value itself.
        /// </summary>
        private static void InitializeNtcTemperatureTests(BoardTestProcedure boardTestProcedure)
        {
            boardTestProcedure.NtcTemperatureTest = null;
            if (!boardTestProcedure.NtcTemperatureTestEnabled)
                return;

            var testDetail = TitratorTestDetails.GetTestDetail(TitratorSettingName.NtcTemperatureSensor.ToString());

            var testPoints = testDetail.TestPoints.Cast<LookupTestPoint>().Select(x => new TestPoint(x.Order, x.TestValue, x.TestValueFormatString, x.TestValueUnitOfMeasure,
                new TestPointReading(x.TestValue,
                    x.ReadingFormatString, x.Tolerance,
                    x.ToleranceFormatString,
                    IndicationResult.Na))).ToList();

            boardTestProcedure.NtcTemperatureTest = new TestProcedure<TestPoint>(boardTestProcedure.BoardPosition)
            {
                TestPoints = new List<TestPoint>(testPoints.Select(x => x.Clone() as TestPoint))
            };
        }

        /// <summary>
        /// Builds the pH input points and one impedance point, with a second reading slot per point
        /// when the board type needs a two-sensor test.
        /// </summary>
        private static void InitializePhSensorInputTests(BoardTestProcedure boardTestProcedure, string deviceModel,
            string selectedInterchangeableBoardType, string instrumentFirmwareVersion)
        {
            boardTestProcedure.PhSensorTest = null;
            if (!boardTestProcedure.PhSensorInputTestEnabled)
                return;

            var testDetail = TitratorTestDetails.GetTestDetail(TitratorSettingName.phSensorInput.ToString()) as PhSensorInputTestDetail;

            var twoSensorInputTestConditions = testDetail.TwoSensorInputTestConditions;

            // Two-test mode is on only when the selected board type appears in
            // TwoSensorInputTestConditions; with no board type the intersection is empty and the
            // mode is off.
            var twoTestsEnabled = twoSensorInputTestConditions.Intersect(selectedInterchangeableBoardType == null ? 
                                                                                        Enumerable.Empty<string>() : 
                                                                                        new[] { selectedInterchangeableBoardType}).Any();

            // A blank or null firmware string gives a null version, which disables every
            // version-checked impedance candidate below.
            Version firmwareVersion = string.IsNullOrWhiteSpace(instrumentFirmwareVersion) ? null : instrumentFirmwareVersion.TryParseToVersion();

            // Picks the first impedance candidate available for the model that either skips the
            // version check or accepts the firmware major number at both its minimum and maximum
            // condition. For firmware "3.1" only the major 3 is compared. With no firmware, only
            // OmitVersionCheck candidates qualify, and First throws InvalidOperationException when
            // none does.
            var impedanceTest = testDetail.ImpedanceTests.Where(x => x.IsAvailableForModel(deviceModel))
                .First(x => x.OmitVersionCheck == true || 
                firmwareVersion != null && x.IsMinConditionValid(firmwareVersion.Major) && x.IsMaxConditionValid(firmwareVersion.Major));

            // Each lookup point gets an expected reading equal to its test value, in a fixed mV
            // unit.
            var testPoints = testDetail.TestPoints.Cast<LookupTestPoint>()
                .Select(x =>
                {
                    var reading = new PhSensorInputPointReading(x.TestValue, x.TestValue, x.ReadingFormatString,
                        x.Tolerance, x.ToleranceFormatString, IndicationResult.Na, 0, x.TestValueFormatString);
                    PhSensorInputPointReading readingAt25 = null;
                    // The second slot, used in two-test mode, receives its own Clone of the
                    // reading rather than sharing the instance with the first slot.
                    if (twoTestsEnabled) readingAt25 = reading.Clone() as PhSensorInputPointReading;
                    return new PhSensorInputTestPoint(x.Order, x.TestValue, x.TestValueFormatString, "mV",
                        reading.Clone() as PhSensorInputPointReading, readingAt25);
                }).ToList();

            // The impedance reading passes ReadingFormatString for both of its format arguments,
            // where the lookup points use TestValueFormatString for the second.
            var impedanceReading = new PhSensorInputPointReading(impedanceTest.TestValue, impedanceTest.TestValue, 
                impedanceTest.ReadingFormatString, impedanceTest.Tolerance, 
                impedanceTest.ToleranceFormatString, IndicationResult.Na, 0, 
                impedanceTest.ReadingFormatString);

            PhSensorInputPointReading readingAt25nominal = null; 
            if (twoTestsEnabled) readingAt25nominal = impedanceReading.Clone() as PhSensorInputPointReading;

            // The impedance point always takes order 0 and is kept apart from TestPoints in its
            // own property.
            var impedancePhSensorInputTest = new PhSensorInputTestPoint(0, impedanceTest.TestValue, impedanceTest.TestValueFormatString, "mV",
                impedanceReading.Clone() as PhSensorInputPointReading, readingAt25nominal);

            boardTestProcedure.PhSensorTest = new PhSensorInputTestProcedure(boardTestProcedure.BoardPosition, twoTestsEnabled)
            {
                ImpedancePhSensorInputTest = impedancePhSensorInputTest.Clone() as PhSensorInputTestPoint,
                TestPoints = new List<TestPoint>(testPoints.Select(x => x.Clone() as TestPoint))
            };

        }

        /// <summary>
        /// Splits the amperometric lookup points into voltage-source points and sensor-input
        /// points, each resolved against a certified reference resistor.
        /// </summary>
        private static void InitializePolarizedAmperometricSensorTests(BoardTestProcedure boardTestProcedure,
            CertificationCaseEquipment selectedEquipment)
        {
            boardTestProcedure.PolarizedAmperometricSensorInputTest = null;
            if (!boardTestProcedure.PolarizedAmperometricSensorTestEnabled)
                return;

            var tolerance = TitratorTestDetails.GetTestDetail(TitratorSettingName.PolarizedAmperometricSensor.ToString());

            // Voltage-source points use 10 as the reference nominal when ReferenceValue is null.
            // The nominal is shown with F0 next to the certified value, and the expected reading
            // is the test value unchanged.
            var sourceTestPoints = tolerance.TestPoints.Cast<PolarizedSensorInput>().Where(x => x.SensorInput == SensorInputType.VoltageSource)
                .Select(x =>
                {
                    var referenceResistorValue = (double)(x.ReferenceValue ?? 10);
                    var referenceResistorCertifiedValue = GetReferenceResistorCertifiedValueTestsForPolarizedSensor(referenceResistorValue, selectedEquipment);
                    return new SourceInputTestPoint(x.Order, x.TestValue, x.ReadingFormatString,
                        x.TestValueUnitOfMeasure,
                        referenceResistorCertifiedValue, 
                        referenceResistorCertifiedValue.GetFullFormatString(),
                        referenceResistorValue.ToString("F0"),
                        new SourceInputTestPointReading(x.TestValue,
                            x.ReadingFormatString,
                            x.Tolerance, x.ToleranceFormatString));
                }).ToList();

            // Expected current equals the test voltage in base units divided by the certified
            // resistance, expressed in uA. If GetDenominatorValue gives 0.001 for mV and 0.000001
            // for uA, then 100 mV over 10000 Ω gives 10 uA. A certified value of 0 makes the
            // double division yield infinity rather than throw.
            var testPoints = tolerance.TestPoints.Cast<PolarizedSensorInput>().Where(x => x.SensorInput == SensorInputType.SensorInput)
                .Select(x =>
                {
                    var referenceResistorCertifiedValue = GetReferenceResistorCertifiedValueTestsForPolarizedSensor((double)(x.ReferenceValue ?? 10), selectedEquipment);
                    var voltage = x.TestValue * ResistanceConversion.GetDenominatorValue(x.TestValueUnitOfMeasure) / referenceResistorCertifiedValue 
                        / ResistanceConversion.GetDenominatorValue("uA"); 
                    return new TestPoint(x.Order, x.TestValue, x.TestValueFormatString, x.TestValueUnitOfMeasure,
                        new SensorInputTestPointReading(voltage, x.ReadingFormatString,
                            x.Tolerance, x.ToleranceFormatString));
                }).ToList();

            // Both lists are cloned into the procedure; source points and sensor points stay in
            // separate properties.
            boardTestProcedure.PolarizedAmperometricSensorInputTest = new SensorInputTestProcedure(boardTestProcedure.BoardPosition)
            {
                SourceTestPoints = new List<SourceInputTestPoint>(sourceTestPoints.Select(x => x.Clone() as SourceInputTestPoint)),
                TestPoints = new List<TestPoint>(testPoints.Select(x => x.Clone() as TestPoint))
            };
        }


        /// <summary>
        /// Builds the voltametric points from current-source and sensor-input lookup entries, each
        /// expected reading being a voltage across a certified reference resistor.
        /// </summary>
        private static void InitializePolarizedVoltametricSensorTests(BoardTestProcedure boardTestProcedure, 
            CertificationCaseEquipment selectedEquipment)
        {
            boardTestProcedure.PolarizedVoltametricSensorInputTest = null;
            if (!boardTestProcedure.PolarizedVoltameterSensorTestEnabled)
                return;

            var tolerance = TitratorTestDetails.GetTestDetail(TitratorSettingName.PolarizedVoltametricSensor.ToString());

            // Source points here are current sources, unlike the amperometric group, and carry a
            // computed expected voltage instead of the raw test value.
            var sourceTestPoints = tolerance.TestPoints.Cast<PolarizedSensorInput>().Where(x => x.SensorInput == SensorInputType.CurrentSource)
                .Select(x =>
                {
                    var referenceResistorValue = (double)(x.ReferenceValue ?? 10);
                    var referenceResistorCertifiedValue = GetReferenceResistorCertifiedValueTestsForPolarizedSensor(referenceResistorValue, selectedEquipment);
                    // Ohm's law: the certified resistance times the current in base units,
                    // expressed in mV. If uA maps to 0.000001 and mV to 0.001, then 10 uA through
                    // 10000 Ω gives 100 mV.
                    var voltage = referenceResistorCertifiedValue * x.TestValue * ResistanceConversion.GetDenominatorValue(x.TestValueUnitOfMeasure) 
                        / ResistanceConversion.GetDenominatorValue("mV"); 
                    return new SourceInputTestPoint(x.Order, x.TestValue, x.ReadingFormatString,
                        x.TestValueUnitOfMeasure,
                        referenceResistorCertifiedValue,
                        referenceResistorCertifiedValue.GetFullFormatString(),
                        referenceResistorValue.ToString("F0"),
                        new SourceInputTestPointReading(voltage, x.ReadingFormatString,
                            x.Tolerance, x.ToleranceFormatString));
                }).ToList();

            // Sensor-input points use the same voltage formula as the source points; only the
            // point type and the reading class differ.
            var testPoints = tolerance.TestPoints.Cast<PolarizedSensorInput>().Where(x=>x.SensorInput == SensorInputType.SensorInput)
                .Select(x =>
                {
                    var referenceResistorCertifiedValue = GetReferenceResistorCertifiedValueTestsForPolarizedSensor((double) (x.ReferenceValue ?? 10), selectedEquipment);
                    var voltage = referenceResistorCertifiedValue * x.TestValue 
                        * ResistanceConversion.GetDenominatorValue(x.TestValueUnitOfMeasure)
                        / ResistanceConversion.GetDenominatorValue("mV");
                    return new TestPoint(x.Order, x.TestValue, x.TestValueFormatString, x.TestValueUnitOfMeasure,
                        new SensorInputTestPointReading(voltage, x.ReadingFormatString,
                            x.Tolerance, x.ToleranceFormatString));
                }).ToList();

            boardTestProcedure.PolarizedVoltametricSensorInputTest = new SensorInputTestProcedure(boardTestProcedure.BoardPosition)
            {
                SourceTestPoints = new List<SourceInputTestPoint>(sourceTestPoints.Select(x => x.Clone() as SourceInputTestPoint)),
                TestPoints = new List<TestPoint>(testPoints.Select(x => x.Clone() as TestPoint))
            };
        }

        /// <summary>
        /// Returns a certified reference resistance in ohms. A selected trimming resistor takes
        /// precedence and its value is used whatever referenceResistorValue is asked for. Otherwise
        /// the KF resistor unit detail whose nominal matches is used. An ArgumentException is
        /// thrown when neither equipment type is selected.
        /// </summary>
        private static double GetReferenceResistorCertifiedValueTestsForPolarizedSensor(double referenceResistorValue,
            CertificationCaseEquipment selectedEquipment)
        {
            var resistorsUnionEquipment = selectedEquipment.GetEquipment(EquipmentType.TrimmingResistor);

            bool useResistorUnit = false;
            if (!resistorsUnionEquipment.Any())
            {
                useResistorUnit = true;
                resistorsUnionEquipment = selectedEquipment.GetEquipment(EquipmentType.KfResistorUnit);
            }

            if (!resistorsUnionEquipment.Any())
            {
                throw new ArgumentException("Unable to collect TrimmingResistor nor KfResistorUnit equipment type");
            }

            double certifiedValue = 0;
            if (!useResistorUnit)
            {
                // Only the first trimming resistor is read; a missing certified value becomes 0.
                certifiedValue = ((TrimmingResistorEquipment) resistorsUnionEquipment.First()).TrimmingResistorCertifiedValue ?? 0;
            }
            else
            {
                // First throws InvalidOperationException when no detail's nominal is AlmostEqual
                // to the requested reference value.
                var resistorDetail =
                    ((KfResistorUnitEquipment) resistorsUnionEquipment.First()).Details.First(
                        x => x.NominalValue.AlmostEqual(referenceResistorValue));

                // The multiplier converts the certified value from its own unit to ohms; a detail
                // without a certified value leaves the result at 0.
                var multiplier = ResistanceConversion.GetDenominatorValue(resistorDetail.CertifiedUnitOfMeasure);
                if (resistorDetail.CertifiedValue != null)
                    certifiedValue = resistorDetail.CertifiedValue.Value * multiplier; // By default value in Ohm
            }
            return certifiedValue;
        }

        /// <summary>
        /// Pt1000 points are built exactly like the NTC points: lookup values copied, with the
        /// expected reading equal to the test value.
        /// </summary>
        private static void InitializePt1000TemperatureTests(BoardTestProcedure boardTestProcedure)
        {
            boardTestProcedure.Pt1000TemperatureTest = null;
            if (!boardTestProcedure.Pt1000TemperatureTestEnabled)
                return;

            var testDetail = TitratorTestDetails.GetTestDetail(TitratorSettingName.Pt1000TemperetureSensorInput.ToString());

            var testPoints = testDetail.TestPoints.Cast<LookupTestPoint>().Select(x => new TestPoint(x.Order, x.TestValue, x.TestValueFormatString, x.TestValueUnitOfMeasure,
                new TestPointReading(x.TestValue,
                x.ReadingFormatString, x.Tolerance,
                x.ToleranceFormatString,
                IndicationResult.Na))).ToList();
            
            boardTestProcedure.Pt1000TemperatureTest = new TestProcedure<TestPoint>(boardTestProcedure.BoardPosition)
            {
                TestPoints = new List<TestPoint>(testPoints.Select(x => x.Clone() as TestPoint))
            };
        }
    }
}
