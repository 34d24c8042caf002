/*
 * Works out weighing tolerances for automatic weighing devices from three fixed tables:
 * division-number rows keyed by tolerance standard, device type and class; weight bands in grams
 * for two standards; and a multiplier per class. The device type, class and unit come from
 * IDeviceSettingsService on each call, while the division table is built once per instance in the
 * constructor. A scale division count is a weight divided by the range's e value, and a table
 * tolerance counted in divisions becomes a weight when multiplied back by e. GetTolerance picks
 * one row for a single weight. GetConvertedConfigurationList turns the rows into weight bands for
 * each conveyor range. CheckIfToleranceFitsOnDevice reports whether any row exists for the
 * device's type and class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Services
{
    /// <summary>
    /// Holds no state that changes after construction: every method reads the device settings
    /// afresh and looks values up in the static lists or in ConfigurationList.
    /// </summary>
    public class AwiccToleranceService : IAwiccToleranceService
    {
        /// <summary>
        /// Rounds results using named profiles in GetTolerance and NumericMpeFromValue.
        /// </summary>
        private readonly IRoundingService _rounding;
        /// <summary>
        /// Source of the device type, class, mass unit and conveyor ranges that every lookup is
        /// filtered by.
        /// </summary>
        private IDeviceSettingsService _deviceSettingsService;
        /// <summary>
        /// Converts between the device's mass unit and grams, because the standard deviation bands
        /// are written in grams.
        /// </summary>
        private readonly IWeightUnitConversion _weightUnitConversion;

        /// <summary>
        /// All three dependencies are required and checked for null before ConfigurationList is
        /// built, so the table exists before any method can run.
        /// </summary>
        public AwiccToleranceService(IRoundingService rounding, IDeviceSettingsService deviceSettingsService, IWeightUnitConversion weightUnitConversion)
        {
            _rounding = rounding ?? throw new ArgumentNullException(nameof(rounding));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _weightUnitConversion = weightUnitConversion ?? throw new ArgumentNullException(nameof(weightUnitConversion));
            ConfigurationList = GenerateConfigurationList();
        }

        /// <summary>
        /// Returns null, not an error, when the device is not a Checkweigher, when the standard is
        /// not OimlInitial or OimlInService, or when the device class has no entry in FactorList.
        /// The result is in the device's own mass unit in both branches.
        /// </summary>
        public async Task<decimal?> GetStandardDeviationTolerance(decimal nominalNetWeight, string awiccstandardTolerance, CancellationToken cancellationToken)
        {
            var deviceData = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);

            if (deviceData.AutomaticDeviceType != AutomaticWeighingType.Checkweigher.Name)
            {
                return null;
            }

            // Only these two standards have rows in StandardDeviationConfigurationList, so any
            // other name would make the Single lookup below throw.
            if (awiccstandardTolerance != AwiccTolerance.OimlInitial.Name && awiccstandardTolerance != AwiccTolerance.OimlInService.Name)
            {
                return null;
            }

            // The class is compared as a string with the device settings' class name. Classes such
            // as III or YI have no factor here, so they end the method with null.
            var classDesignatorFactor = FactorList.FirstOrDefault(d => d.AutomaticWeighingClass == deviceData.AutomaticWeighingClass)?.Factor;

            if (classDesignatorFactor is null)
            {
                return null;
            }

            // The band is chosen in grams, but the percentage branch still multiplies the
            // unconverted nominal weight, so that result stays in the device unit.
            var weightInGrams = _weightUnitConversion.Convert(nominalNetWeight, deviceData.MassUnitOfMeasure, MassUnitOfMeasure.Gram.DisplayName);

            // Bands are half-open, from MinimumWeight up to but not including MaximumWeight, so
            // 100 g falls in the 100–200 band. Single throws when no band matches, for example for
            // a negative weight.
            var toleranceConfiguration =
                StandardDeviationConfigurationList.Single(d => d.MinimumWeight <= weightInGrams && d.MaximumWeight > weightInGrams && d.AwiccTolerance.Name == awiccstandardTolerance);

            // Example: a nominal 120 g on class XIII_1 (factor 1) with OimlInitial falls in the
            // 100–200 percentage band with value 0.24, giving 120 × 0.24 × 1 / 100 = 0.288.
            if (toleranceConfiguration.IsPercentageUnit)
            {
                return new Numeric(nominalNetWeight * toleranceConfiguration.Value * classDesignatorFactor.Value / 100, 4);
            }

            // Here the value is in grams. Example: 70 g on class XII_0_2 (factor 0.2) with
            // OimlInService falls in the 50–100 band with 0.3, giving 0.06 g, which is then
            // converted back to the device unit.
            return new Numeric(_weightUnitConversion.Convert(toleranceConfiguration.Value * classDesignatorFactor.Value, MassUnitOfMeasure.Gram.DisplayName, deviceData.MassUnitOfMeasure), 4);
        }

        /// <summary>
        /// Passes without error for a null name, CustomTolerance or None, and for a standard that
        /// has at least one row for the device's class and type. Otherwise it returns a validation
        /// error.
        /// </summary>
        public Result<Unit, IValidationState> CheckIfToleranceFitsOnDevice(string awiccstandardTolerance)
        {
            if (awiccstandardTolerance != null && awiccstandardTolerance != AwiccTolerance.CustomTolerance.Name && awiccstandardTolerance != AwiccTolerance.None.Name)
            {
                // Waits synchronously on the asynchronous settings call, because this method is
                // not async.
                var deviceData = _deviceSettingsService.GetDeviceSettings(CancellationToken.None).GetAwaiter().GetResult();

                // Only the existence of a row matters here, so no division number or e value is
                // checked.
                var tolerancesFitingOnDevice = ConfigurationList.Where(d => d.AwiccStandardTolerance.Name == awiccstandardTolerance &&
                                                                            d.AutomaticWeighingClass.Name == deviceData.AutomaticWeighingClass &&
                                                                            d.AutomaticWeighingType.Name == deviceData.AutomaticDeviceType);

                if (!tolerancesFitingOnDevice.Any())
                {
                    // The error is keyed by the tolerance name and carries the code looked up in
                    // ToleranceValidationErrorList. Single throws for a name outside the four
                    // standards listed there.
                    return ValidationStateBuilder
                        .Pure()
                        .AppendError(ValidationError.Error(awiccstandardTolerance, null, ToleranceValidationErrorList.Single(d => d.AwiccTolerance.Name == awiccstandardTolerance).ToleranceError));
                }

                return ValidationStateBuilder.Pure();
            }

            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// Expands the table rows of one chosen standard into weight bands for each conveyor range:
        /// a minimum, a maximum capped at the range capacity, and a tolerance in weight. Returns an
        /// empty list when CustomTolerance or None is set, and an error when any range lacks an e
        /// value.
        /// </summary>
        public async Task<Result<IEnumerable<RangeToleranceReadModel>, IValidationState>> GetConvertedConfigurationList(TolerancesToApplyReadModel tolerancesToApply, CancellationToken cancellationToken)
        {
            if (tolerancesToApply == null)
            {
                throw new ArgumentNullException(nameof(tolerancesToApply));
            }

            var devType = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);

            // Only the first entry whose flag is true is used below. If no flag is set, the key is
            // null, no row matches, and the result is empty.
            var tolerances = new Dictionary<AwiccTolerance, bool>
            {
                [AwiccTolerance.OimlInitial] = tolerancesToApply.OimlInitial,
                [AwiccTolerance.OimlInService] = tolerancesToApply.OimlInService,
                [AwiccTolerance.NistAcceptance] = tolerancesToApply.NistAcceptance,
                [AwiccTolerance.NistMaintenance] = tolerancesToApply.NistMaintenance
            };

            var result = new List<RangeToleranceReadModel>();
            // The flags for CustomTolerance and None take priority over the four standard flags.
            if (!tolerancesToApply.CustomTolerance && !tolerancesToApply.None)
            {
                var conveyorList = await _deviceSettingsService.GetConveyors(cancellationToken).ConfigureAwait(false);

                // The check covers every range of every conveyor before any band is built, so one
                // range without e fails the whole request.
                if (!conveyorList.Any(x => x.Ranges.Any(c => !c.EValue.HasValue)))
                {
                    // The rows keep their table order, which rises by division number within each
                    // group. The index walk and LastOrDefault below both rely on that order.
                    var selectedTolerancesFromSelectedDevType = ConfigurationList.Where(d =>
                        d.AwiccStandardTolerance == tolerances.FirstOrDefault(c => c.Value).Key &&
                        d.AutomaticWeighingType.Name == devType.AutomaticDeviceType! &&
                        d.AutomaticWeighingClass.Name == devType.AutomaticWeighingClass!).ToList();

                    // Every range of every conveyor is expanded, and all bands go into one flat
                    // list tagged with conveyor and range numbers.
                    foreach (var conveyor in conveyorList)
                    {
                        foreach (var range in conveyor.Ranges)
                        {
                            // An index is used instead of foreach so that the continuation step
                            // below can move the position forward.
                            for (int i = 0; i < selectedTolerancesFromSelectedDevType.Count; i++)
                            {
                                var currentTolerance = selectedTolerancesFromSelectedDevType.ElementAt(i);

                                // e is known to be present here because of the check above, so the
                                // fallback of 0 is not used.
                                decimal weightMinimum = currentTolerance.MinimumDivisionNumber * (range.EValue ?? 0);

                                // A zero minimum marks the table's first row. On the first range
                                // of a conveyor it is kept. On later ranges of that conveyor it is
                                // replaced, so the new range continues from where the previous one
                                // ended.
                                if (weightMinimum == 0 && result.Any(x => x.ConveyorNumber == conveyor.Number))
                                {
                                    // Reads the last band already emitted for this conveyor, which
                                    // comes from the previous range.
                                    decimal previousRangeDivision = result.Last(x => x.ConveyorNumber == conveyor.Number).MaximumDivisionNumber ?? 0;

                                    weightMinimum = previousRangeDivision + (range.EValue ?? 0);

                                    // Example: if the last band reported MaximumDivisionNumber
                                    // 3000 and the new range has e 2, the minimum becomes 3002 and
                                    // the division count 1501.
                                    var scaleDivisions = weightMinimum / (range.EValue ?? 0);

                                    // Picks the highest row whose minimum does not exceed that
                                    // count. For class III NistAcceptance checkweigher rows, 1501
                                    // selects the 501–2000 row.
                                    currentTolerance = selectedTolerancesFromSelectedDevType.LastOrDefault(x => x.MinimumDivisionNumber <= scaleDivisions);
                                    // Moving the index makes the loop go on from the row after the
                                    // one just chosen, so rows below it are skipped for this
                                    // range.
                                    i = selectedTolerancesFromSelectedDevType.IndexOf(currentTolerance);
                                }

                                // Open-ended rows keep int.MaxValue unscaled instead of
                                // multiplying it by e. Other rows become a weight, for example
                                // 2000 × 2 = 4000.
                                var maximumDivisionNumber = currentTolerance.MaximumDivisionNumber switch
                                {
                                    null or int.MaxValue => int.MaxValue,
                                    _ => currentTolerance.MaximumDivisionNumber * (range.EValue)
                                };

                                // A band never goes past the range capacity, so the last band
                                // emitted for a range ends exactly at capacity.
                                decimal weightMaximum = Math.Min(range.Capacity, maximumDivisionNumber ?? decimal.MaxValue);

                                // The table tolerance is counted in divisions, so multiplying by e
                                // gives a weight. For example, 1.5 divisions with e 2 gives 3.
                                // Rows with no tolerance give null.
                                decimal? tolerance = currentTolerance.Tolerance * (range.EValue);

                                result.Add(new RangeToleranceReadModel(conveyor.Number, range.Number, weightMinimum, weightMaximum, tolerance));

                                // Stops at the first row that reaches capacity. For a capacity of
                                // 3000 with e 1, the 2001–4000 row is the last one emitted.
                                if (maximumDivisionNumber >= range.Capacity)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The failure still carries an empty list as its value alongside the error.
                    return ValidationStateBuilder
                        .Pure(Enumerable.Empty<RangeToleranceReadModel>())
                        .AppendError(ValidationError.Error("Tolerance", "No tolerance exists for this device, return to the Method screen and select Custom Tolerance or No Tolerance", "ToleranceNotFoundError"));
                }
            }

            // Holds every band built above, or an empty list when CustomTolerance or None was
            // chosen.
            return ValidationStateBuilder.Pure(result.AsEnumerable());
        }

        /// <summary>
        /// Returns a rounded tolerance in weight for one row of the table, or null without error
        /// for CustomTolerance, None, or a row with no tolerance value. It returns an error when no
        /// row matches or e is missing.
        /// </summary>
        public Result<decimal?, IValidationState> GetTolerance(string automaticWeighingClass, string awiccStandardTolerance, string automaticWeighingType, decimal nominalNetWeight, decimal nominalGrossWeight,
            decimal? eValue)
        {
            if (awiccStandardTolerance == AwiccTolerance.CustomTolerance.Name)
            {
                return ValidationStateBuilder.Pure<decimal?>(null);
            }

            if (awiccStandardTolerance == AwiccTolerance.None.Name)
            {
                return ValidationStateBuilder.Pure<decimal?>(null);
            }

            // The division count comes from gross weight for Catchweigher and from net weight for
            // every other type. A missing e gives a null quotient, which becomes 0.
            int divisionNumber = 0;

            if (automaticWeighingType == AutomaticWeighingType.Catchweigher.Name)
            {
                var grossWeight = nominalGrossWeight / eValue;
                // The cast truncates toward zero. Example: 1000.9 ÷ 2 = 500.45 gives 500, which
                // falls in the 0–500 row and not the 501 row. A range without e has no tolerance.
                divisionNumber = (int) grossWeight.GetValueOrDefault();
            }
            else
            {
                // Example: net 1500 with e 0.5 gives 3000 divisions. An explicit decimal-to-int
                // cast throws OverflowException when the quotient exceeds the int range.
                var netWeight = nominalNetWeight / eValue;
                divisionNumber = (int) netWeight.GetValueOrDefault();
            }

            // Unlike the bands in GetConvertedConfigurationList, both bounds are inclusive here.
            // Whole-number counts therefore fit the adjacent ranges 0–500 and 501–2000 with no
            // gap. Counts above a group's last maximum, such as 1001 for IIIs, match nothing.
            var config = ConfigurationList.FirstOrDefault(d =>
                d.AutomaticWeighingClass.Name == automaticWeighingClass &&
                d.AwiccStandardTolerance.Name == awiccStandardTolerance &&
                d.AutomaticWeighingType.Name == automaticWeighingType &&
                divisionNumber >= d.MinimumDivisionNumber &&
                divisionNumber <= d.MaximumDivisionNumber);

            // Because a missing e gives 0 divisions, it could still match a 0-based row, so e is
            // checked here as well.
            if (config == null || !eValue.HasValue)
            {
                return ValidationStateBuilder.Pure<decimal?>(null).AppendError(ValidationError.Error("Tolerance", "No tolerance exists for this device, return to the Method screen and select Custom Tolerance or No Tolerance", "ToleranceNotFoundError"));
            }

            // NistMaintenance rows for Checkweigher class II have no tolerance, so they yield null
            // without an error.
            if (!config.Tolerance.HasValue)
            {
                return ValidationStateBuilder.Pure<decimal?>(null);
            }

            // Example: class III NistAcceptance Checkweigher at 3000 divisions matches the
            // 2001–4000 row, giving 1.5 × 0.5 = 0.75 before rounding.
            var tol = config.Tolerance.Value * eValue.Value;

            // The profile name selects the rounding rule in IRoundingService, and only its
            // formatted text is used afterwards.
            var roundedTolerance = _rounding.RoundValue(tol, "COMMON-DecimalsPointFourSigFigRounding");
            // Parsing uses the current culture, so the formatted value must use that culture's
            // decimal separator or the parse throws.
            return decimal.Parse(roundedTolerance.FormattedValue, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A null value still gets a rounding pass on 0, so the returned placeholder carries the
        /// same step sizes as a rounded zero.
        /// </summary>
        public RangedNumeric NumericMpeFromValue(decimal? value)
        {
            var rounded = _rounding.RoundValue(value ?? 0, "COMMON-KeepReadabilityWithDecimalsPointFourRounding");

            // For null, only the step deltas from the rounded zero are kept, while the value
            // itself is a fresh Numeric of 0 with 1 as its second argument.
            return value is null ? RangedNumeric.Create(new Numeric(0, 1), incrementDeltaStep: rounded.IncrementDeltaStep, decrementDeltaStep: rounded.DecrementDeltaStep) : rounded;
        }

        /// <summary>
        /// A new list is built on each access. It maps the four standard tolerances to the error
        /// codes used by CheckIfToleranceFitsOnDevice.
        /// </summary>
        private static List<(AwiccTolerance AwiccTolerance, string ToleranceError)> ToleranceValidationErrorList =>
            new List<(AwiccTolerance AwiccTolerance, string ToleranceError)>
            {
                (AwiccTolerance.NistAcceptance, NistAcceptanceDeviceError),
                (AwiccTolerance.NistMaintenance, NistMaintenanceDeviceError),
                (AwiccTolerance.OimlInService, OimlInServiceDeviceError),
                (AwiccTolerance.OimlInitial, OimlInitialDeviceError)
            };

        /// <summary>
        /// Bands are in grams and hold one row each for OimlInitial and OimlInService. Value is a
        /// percentage of the nominal weight where the flag is true, and grams where it is false.
        /// The last band has no upper limit.
        /// </summary>
        private static List<StandardDeviationConfiguration> StandardDeviationConfigurationList = new()
        {
            new StandardDeviationConfiguration(0M, 50M, true, AwiccTolerance.OimlInitial, 0.48M),
            new StandardDeviationConfiguration(0M, 50M, true, AwiccTolerance.OimlInService, 0.6M),
            new StandardDeviationConfiguration(50M, 100M, false,AwiccTolerance.OimlInitial, 0.24M),
            new StandardDeviationConfiguration(50M, 100M, false,AwiccTolerance.OimlInService, 0.3M),
            new StandardDeviationConfiguration(100M, 200M, true ,AwiccTolerance.OimlInitial, 0.24M),
            new StandardDeviationConfiguration(100M, 200M, true ,AwiccTolerance.OimlInService, 0.3M),
            new StandardDeviationConfiguration(200M, 300M, false ,AwiccTolerance.OimlInitial, 0.48M),
            new StandardDeviationConfiguration(200M, 300M, false,AwiccTolerance.OimlInService, 0.6M),
            new StandardDeviationConfiguration(300M, 500M, true,AwiccTolerance.OimlInitial, 0.16M),
            new StandardDeviationConfiguration(300M, 500M, true,AwiccTolerance.OimlInService, 0.2M),
            new StandardDeviationConfiguration(500M, 1000M, false,AwiccTolerance.OimlInitial, 0.8M),
            new StandardDeviationConfiguration(500M, 1000M, false ,AwiccTolerance.OimlInService, 1M),
            new StandardDeviationConfiguration(1000M, 10000M, true ,AwiccTolerance.OimlInitial, 0.08M),
            new StandardDeviationConfiguration(1000M, 10000M, true ,AwiccTolerance.OimlInService, 0.1M),
            new StandardDeviationConfiguration(10000M, 15000M, false ,AwiccTolerance.OimlInitial, 8M),
            new StandardDeviationConfiguration(10000M, 15000M, false ,AwiccTolerance.OimlInService, 10M),
            new StandardDeviationConfiguration(15000M, decimal.MaxValue, true ,AwiccTolerance.OimlInitial, 0.053M),
            new StandardDeviationConfiguration(15000M, decimal.MaxValue, true ,AwiccTolerance.OimlInService, 0.067M)
        };
        
        /// <summary>
        /// Multiplier per class name, applied to the band value in GetStandardDeviationTolerance. A
        /// class missing here makes that method return null.
        /// </summary>
        private static List<DesignatorFactorConfiguration> FactorList = new()
        {
            new DesignatorFactorConfiguration(AutomaticWeighingClass.XIII_1.Name, 1),
            new DesignatorFactorConfiguration(AutomaticWeighingClass.XI_0_1.Name, 0.1M),
            new DesignatorFactorConfiguration(AutomaticWeighingClass.XIIII_2.Name, 2),
            new DesignatorFactorConfiguration(AutomaticWeighingClass.XII_0_2.Name, 0.2M),
            new DesignatorFactorConfiguration(AutomaticWeighingClass.XI_0_2.Name, 0.2M),
            new DesignatorFactorConfiguration(AutomaticWeighingClass.XII_0_5.Name, 0.5M),
            new DesignatorFactorConfiguration(AutomaticWeighingClass.XI_0_5.Name, 0.5M)
        };

        /// <summary>
        /// Set once in the constructor and only read afterwards.
        /// </summary>
        private List<AwiccToleranceConfiguration> ConfigurationList { get; }

        /// <summary>
        /// Each group of rows (standard, type, class) lists adjacent whole-number division ranges
        /// in ascending order, and each tolerance is in divisions. GetConvertedConfigurationList
        /// depends on this ordering when it walks rows by index.
        /// </summary>
        private List<AwiccToleranceConfiguration> GenerateConfigurationList()
        {
            const int one = 1;
            const int two = 2;
            const int three = 3;
            const int five = 5;
            const int four = 4;

            return new List<AwiccToleranceConfiguration>
            {
                new AwiccToleranceConfiguration(AwiccTolerance.NistAcceptance, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.III, 0, 500, one),
                new AwiccToleranceConfiguration(AwiccTolerance.NistAcceptance, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.III, 501, 2000, two),
                new AwiccToleranceConfiguration(AwiccTolerance.NistAcceptance, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.III, 2001, 4000, three),
                new AwiccToleranceConfiguration(AwiccTolerance.NistAcceptance, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.III, 4001, int.MaxValue, five),
                new AwiccToleranceConfiguration(AwiccTolerance.NistAcceptance, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.IIIs, 0, 50, 1.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.NistAcceptance, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.IIIs, 51, 200, two),
                new AwiccToleranceConfiguration(AwiccTolerance.NistAcceptance, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.IIIs, 201, 1000, 2.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.NistAcceptance, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.II, 0, 5000, 0.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.NistAcceptance, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.II, 5001, 20000, one),
                new AwiccToleranceConfiguration(AwiccTolerance.NistAcceptance, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.II, 20001, int.MaxValue, 1.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.NistAcceptance, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.III, 0, 500, 0.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.NistAcceptance, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.III, 501, 2000, one),
                new AwiccToleranceConfiguration(AwiccTolerance.NistAcceptance, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.III, 2001, 4000, 1.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.NistAcceptance, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.III, 4001, int.MaxValue, 2.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.NistMaintenance, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.III, 0, 500, one),
                new AwiccToleranceConfiguration(AwiccTolerance.NistMaintenance, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.III, 501, 2000, two),
                new AwiccToleranceConfiguration(AwiccTolerance.NistMaintenance, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.III, 2001, 4000, three),
                new AwiccToleranceConfiguration(AwiccTolerance.NistMaintenance, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.III, 4001, int.MaxValue, five),
                new AwiccToleranceConfiguration(AwiccTolerance.NistMaintenance, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.IIIs, 0, 50, two),
                new AwiccToleranceConfiguration(AwiccTolerance.NistMaintenance, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.IIIs, 51, 200, three),
                new AwiccToleranceConfiguration(AwiccTolerance.NistMaintenance, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.IIIs, 201, 1000, four),
                new AwiccToleranceConfiguration(AwiccTolerance.NistMaintenance, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.II, 0, 5000, null),
                new AwiccToleranceConfiguration(AwiccTolerance.NistMaintenance, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.II, 5001, 20000, null),
                new AwiccToleranceConfiguration(AwiccTolerance.NistMaintenance, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.II, 20001, int.MaxValue, null),
                new AwiccToleranceConfiguration(AwiccTolerance.NistMaintenance, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.III, 0, 500, one),
                new AwiccToleranceConfiguration(AwiccTolerance.NistMaintenance, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.III, 501, 2000, two),
                new AwiccToleranceConfiguration(AwiccTolerance.NistMaintenance, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.III, 2001, 4000, three),
                new AwiccToleranceConfiguration(AwiccTolerance.NistMaintenance, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.III, 4001, int.MaxValue, five),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.YI, 0, 50000, one),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.YI, 50001, 200000, 1.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.YI, 200001, int.MaxValue, two),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.YI, 0, 50000, 1.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.YI, 50001, 200000, 2.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.YI, 200001, int.MaxValue, 3.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.YII, 0, 5000, one),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.YII, 5001, 20000, 1.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.YII, 20001, 100000, two),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.YII, 0, 5000, 1.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.YII, 5001, 20000, 2.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.YII, 20001, 100000, 3.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.Ya, 0, 500, one),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.Ya, 501, 2000, 1.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.Ya, 2001, 10000, two),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.Ya, 0, 500, 1.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.Ya, 501, 2000, 2.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.Ya, 2001, 10000, 3.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.Yb, 0, 50, one),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.Yb, 51, 200, 1.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.Yb, 201, 1000, two),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.Yb, 0, 50, 1.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.Yb, 51, 200, 2.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Catchweigher, AutomaticWeighingClass.Yb, 201, 1000, 3.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XI_0_1, 0, 50000, 0.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XI_0_1, 50001, 200000, one),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XI_0_1, 200001, int.MaxValue, 1.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XI_0_1, 0, 50000, one),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XI_0_1, 50001, 200000, two),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XI_0_1, 200001, int.MaxValue, three),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XI_0_2, 0, 50000, 0.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XI_0_2, 50001, 200000, one),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XI_0_2, 200001, int.MaxValue, 1.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XI_0_2, 0, 50000, one),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XI_0_2, 50001, 200000, two),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XI_0_2, 200001, int.MaxValue, three),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XI_0_5, 0, 50000, 0.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XI_0_5, 50001, 200000, one),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XI_0_5, 200001, int.MaxValue, 1.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XI_0_5, 0, 50000, one),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XI_0_5, 50001, 200000, two),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XI_0_5, 200001, int.MaxValue, three),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XII_0_2, 0, 5000, 0.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XII_0_2, 5001, 20000, one),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XII_0_2, 20001, 100000, 1.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XII_0_2, 0, 5000, one),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XII_0_2, 5001, 20000, two),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XII_0_2, 20001, 100000, three),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XII_0_5, 0, 5000, 0.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XII_0_5, 5001, 20000, one),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XII_0_5, 20001, 100000, 1.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XII_0_5, 0, 5000, one),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XII_0_5, 5001, 20000, two),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XII_0_5, 20001, 100000, three),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XIII_1, 0, 500, 0.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XIII_1, 501, 2000, one),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XIII_1, 2001, 10000, 1.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XIII_1, 0, 500, one),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XIII_1, 501, 2000, two),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XIII_1, 2001, 10000, three),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XIIII_2, 0, 50, 0.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XIIII_2, 51, 200, one),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XIIII_2, 201, 1000, 1.5M),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XIIII_2, 0, 50, one),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XIIII_2, 51, 200, two),
                new AwiccToleranceConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, AutomaticWeighingClass.XIIII_2, 201, 1000, three)
            };
        }

        /// <summary>
        /// One table row: the division count range for a standard, type and class, and the
        /// tolerance in divisions.
        /// </summary>
        private record AwiccToleranceConfiguration
        {
            public AwiccToleranceConfiguration(AwiccTolerance awiccStandardTolerance, AutomaticWeighingType automaticWeighingType,
                AutomaticWeighingClass automaticWeighingClass, int minimumDivisionNumber, int maximumDivisionNumber, decimal? tolerance)
            {
                AutomaticWeighingClass = automaticWeighingClass;
                AwiccStandardTolerance = awiccStandardTolerance;
                AutomaticWeighingType = automaticWeighingType;
                MaximumDivisionNumber = maximumDivisionNumber;
                MinimumDivisionNumber = minimumDivisionNumber;
                Tolerance = tolerance;
            }

            public AutomaticWeighingClass AutomaticWeighingClass { get; }

            public AwiccTolerance AwiccStandardTolerance { get; }

            public AutomaticWeighingType AutomaticWeighingType { get; }

            /// <summary>
            /// The constructor takes a plain int, so rows built here always have a value.
            /// </summary>
            public int? MaximumDivisionNumber { get; }

            public int MinimumDivisionNumber { get; }

            /// <summary>
            /// Null means the row gives no tolerance. GetTolerance then returns null without an
            /// error.
            /// </summary>
            public decimal? Tolerance { get; }
        }

        /// <summary>
        /// MinimumWeight is inclusive and MaximumWeight exclusive, both in grams.
        /// </summary>
        private record StandardDeviationConfiguration(decimal MinimumWeight, decimal MaximumWeight, bool IsPercentageUnit, 
            AwiccTolerance AwiccTolerance, decimal Value);

        /// <summary>
        /// The class is held as a name string so it can be compared with the class string in the
        /// device settings.
        /// </summary>
        private record DesignatorFactorConfiguration(string AutomaticWeighingClass, decimal Factor);
        /// <summary>
        /// Each error code is the text of its own property name.
        /// </summary>
        private static string NistAcceptanceDeviceError => nameof(NistAcceptanceDeviceError);

        private static string NistMaintenanceDeviceError => nameof(NistMaintenanceDeviceError);

        private static string OimlInServiceDeviceError => nameof(OimlInServiceDeviceError);

        private static string OimlInitialDeviceError => nameof(OimlInitialDeviceError);
    }
}
