using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Entities
{
    /// <summary>
    /// The automatic weighing device the certificate is made for, as the registry describes it and
    /// as the technician completes it (belt direction, correction factor type, display mode,
    /// high resolutions, location, temperature range).
    /// </summary>
    public sealed class CertificateDevice
    {
        private CertificateDevice() { }

        public DeviceId Id { get; private set; }
        public string SerialNumber { get; private set; }
        public string ModelName { get; private set; }
        public string Manufacturer { get; private set; }
        public string AssetNumber { get; private set; }
        public string AlternateAssetId { get; private set; }
        public string AlternateModelName { get; private set; }
        public DeviceType DeviceType { get; private set; }
        public AutomaticWeighingType AutomaticWeighingType { get; private set; }
        public string Class { get; private set; }
        public BeltDirection BeltDirection { get; private set; }
        public CorrectionFactorType CorrectionFactorType { get; private set; }
        public DeviceDisplayMode DisplayMode { get; private set; }
        public bool IsBidirectional { get; private set; }
        public bool IsBiDirectionalCatchWeigher { get; private set; }
        public decimal LaneWidth { get; private set; }
        public decimal MaxBeltSpeed { get; private set; }
        public int NumberOfLanes { get; private set; }
        public bool SkipAsFound { get; private set; }
        public bool ConfiguredSpeedNotInSpeedUnits { get; private set; }
        public decimal? HighResolution { get; private set; }
        public bool HighResolutionByRange { get; private set; }
        public bool UseHighResolutionForStaticTests { get; private set; }
        public bool UseHighResolutionForDynamicTests { get; private set; }
        public bool UseHighResolutionForPackageCalibrationTests { get; private set; }
        public InitialDeviceLocation Location { get; private set; }
        public UnitsOfMeasure UnitsOfMeasure { get; private set; }
        public TemperatureRange TemperatureRange { get; private set; }
        public ConveyorsList Conveyors { get; private set; }

        /// <summary>
        /// Every value the candidate gives must be valid; unset technician values take their
        /// defaults (belt direction not specified, global correction factor, normal display).
        /// </summary>
        public static Result<CertificateDevice, IValidationState> Create(DeviceCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return ValidateUpdate(candidate)
                .Bind(() => ValidationStateBuilder.Combine(DeviceId.Create(checked((int)candidate.Id)),
                    AutomaticWeighingType.Create(candidate.AutomaticWeighingType), ValidationStateBuilder.Flatten))
                .Combine(UnitsOfMeasure.Create(candidate.MassUnitOfMeasure, candidate.SpeedUnitOfMeasure, candidate.LengthUnitOfMeasure),
                    ValidationStateBuilder.Flatten)
                .Map(x => new CertificateDevice
                {
                    Id = x.Item1,
                    AutomaticWeighingType = x.Item2,
                    UnitsOfMeasure = x.Item3,
                    SerialNumber = candidate.SerialNumber,
                    ModelName = candidate.ModelName,
                    Manufacturer = candidate.Manufacturer,
                    AssetNumber = candidate.AssetNumber,
                    AlternateAssetId = candidate.AlternateAssetId,
                    AlternateModelName = candidate.AlternateModelName,
                    DeviceType = string.IsNullOrEmpty(candidate.DeviceType) ? null : DeviceType.Create(candidate.DeviceType).GetValueOrDefault(),
                    Class = candidate.ClassName,
                    IsBidirectional = candidate.IsBidirectional,
                    LaneWidth = candidate.LaneWidth,
                    MaxBeltSpeed = candidate.MaxBeltSpeed,
                    NumberOfLanes = candidate.NumberOfLanes,
                    HighResolutionByRange = candidate.HighResolutionByRange,
                    UseHighResolutionForStaticTests = candidate.UseHighResolutionForStaticTests,
                    UseHighResolutionForDynamicTests = candidate.UseHighResolutionForDynamicTests,
                    UseHighResolutionForPackageCalibrationTests = candidate.UseHighResolutionForPackageCalibrationTests
                })
                .Tap(device => device.Apply(candidate));
        }

        /// <summary>
        /// The values a technician may change: belt direction, correction factor type, display
        /// mode, high resolution, temperature range and conveyors.
        /// </summary>
        public static Result<Unit, IValidationState> ValidateUpdate(DeviceCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return ValidationStateBuilder.Pure()
                .Combine(Optional(candidate.BeltDirection, BeltDirection.Create), ValidationStateBuilder.Ignore)
                .Combine(Optional(candidate.CorrectionFactorType, CorrectionFactorType.Create), ValidationStateBuilder.Ignore)
                .Combine(Optional(candidate.DisplayMode, DeviceDisplayMode.Create), ValidationStateBuilder.Ignore)
                .Combine(candidate.TemperatureRange == null
                    ? ValidationStateBuilder.Pure()
                    : TemperatureRange.Create(candidate.TemperatureRange).AsUnit(), ValidationStateBuilder.Ignore)
                .Combine(ConveyorsList.Create(candidate.Conveyors, candidate.HighResolutionByRange), ValidationStateBuilder.Ignore)
                .Combine(ValidateHighResolution(candidate.HighResolution, candidate.Conveyors?.SelectMany(c => c.Ranges ?? Enumerable.Empty<RangeCandidate>()).Min(r => r.D),
                    candidate.DisplayMode, candidate.HighResolutionByRange), ValidationStateBuilder.Ignore);
        }

        /// <summary>
        /// Takes the technician's values of the candidate (after <see cref="ValidateUpdate"/>).
        /// </summary>
        internal Result<Unit, IValidationState> Update(DeviceCandidate candidate) =>
            ValidateUpdate(candidate).Tap(() => Apply(candidate));

        private void Apply(DeviceCandidate candidate)
        {
            BeltDirection = Optional(candidate.BeltDirection, BeltDirection.Create).Value ?? BeltDirection ?? BeltDirection.NoSpecified;
            CorrectionFactorType = Optional(candidate.CorrectionFactorType, CorrectionFactorType.Create).Value
                                   ?? CorrectionFactorType ?? CorrectionFactorType.Global;
            DisplayMode = Optional(candidate.DisplayMode, DeviceDisplayMode.Create).Value ?? DisplayMode ?? DeviceDisplayMode.Normal;
            SkipAsFound = candidate.SkipAsFound;
            ConfiguredSpeedNotInSpeedUnits = candidate.ConfiguredSpeedNotInSpeedUnits;
            IsBiDirectionalCatchWeigher = candidate.IsBiDirectionalCatchWeigher;
            HighResolution = candidate.HighResolution ?? HighResolution;
            if (candidate.Location != null) Location = InitialDeviceLocation.Create(candidate.Location);
            Location ??= InitialDeviceLocation.Create(null);
            if (candidate.TemperatureRange != null) TemperatureRange = TemperatureRange.Create(candidate.TemperatureRange).Value;
            if (candidate.Conveyors != null) Conveyors = ConveyorsList.Create(candidate.Conveyors, candidate.HighResolutionByRange).Value;
        }

        private static Result<T, IValidationState> Optional<T>(string value, Func<string, Result<T, IValidationState>> create)
            where T : class =>
            string.IsNullOrEmpty(value) ? ValidationStateBuilder.Pure<T>(null) : create(value);

        internal Result<Unit, IValidationState> SetBeltDirection(string value) =>
            BeltDirection.Create(value).Tap(v => BeltDirection = v).AsUnit();

        internal Result<Unit, IValidationState> SetCorrectionFactorType(string value) =>
            CorrectionFactorType.Create(value).Tap(v => CorrectionFactorType = v).AsUnit();

        /// <summary>
        /// With a control instrument other than the AWI the device shows its normal display.
        /// </summary>
        internal Result<Unit, IValidationState> SetDisplayMode(string value, bool useNonAWIControlInstrument) =>
            DeviceDisplayMode.Create(value)
                .Tap(v => DisplayMode = useNonAWIControlInstrument ? DeviceDisplayMode.Normal : v)
                .AsUnit();

        /// <summary>
        /// The AWI as control instrument reads its high resolution display; another instrument
        /// leaves the AWI on its normal display.
        /// </summary>
        internal void SetDisplayModeDefaultValues(bool useNonAWIControlInstrument) =>
            DisplayMode = useNonAWIControlInstrument ? DeviceDisplayMode.Normal : DeviceDisplayMode.HighResolution;

        internal void SetSkipAsFound(bool value) => SkipAsFound = value;

        internal void SetConfiguredSpeedNotInSpeedUnits(bool value) => ConfiguredSpeedNotInSpeedUnits = value;

        internal void SetLocation(DeviceLocationCandidate candidate) => Location = InitialDeviceLocation.Create(candidate);

        internal Result<Unit, IValidationState> SetTemperatureRange(TemperatureRangeCandidate candidate) =>
            TemperatureRange.Create(candidate).Tap(v => TemperatureRange = v).AsUnit();

        internal Result<Unit, IValidationState> SetHighResolution(decimal? value) =>
            ValidateHighResolution(value, Conveyors?.SelectMany(c => c.Ranges).Min(r => (decimal?)r.D), DisplayMode?.Name, HighResolutionByRange)
                .Tap(() => HighResolution = value);

        internal void SetHighResolutionForStaticTests(bool value) => UseHighResolutionForStaticTests = value;

        internal void SetHighResolutionForDynamicTests(bool value) => UseHighResolutionForDynamicTests = value;

        internal void SetHighResolutionForPackageCalibrationTests(bool value) => UseHighResolutionForPackageCalibrationTests = value;

        /// <summary>
        /// High resolutions given per range instead of one for the device: the ranges are checked
        /// again under the new rule.
        /// </summary>
        internal Result<Unit, IValidationState> SetHighResolutionByRange(bool value) =>
            ConveyorsList.Create(ConveyorCandidates(null, null, null), value)
                .Tap(conveyors =>
                {
                    Conveyors = conveyors;
                    HighResolutionByRange = value;
                })
                .AsUnit();

        /// <summary>
        /// The high resolution of the range with this number, on the conveyor with this number.
        /// </summary>
        internal Result<Unit, IValidationState> SetHighResolutionByRangeValue(decimal? value, int rangeNumber, int conveyorNumber) =>
            ConveyorsList.Create(ConveyorCandidates(rangeNumber, value, conveyorNumber), HighResolutionByRange)
                .Tap(conveyors => Conveyors = conveyors)
                .AsUnit();

        private IEnumerable<ConveyorCandidate> ConveyorCandidates(int? rangeNumber, decimal? highResolution, int? conveyorNumber) =>
            (Conveyors ?? Enumerable.Empty<Conveyor>()).Select(c => new ConveyorCandidate
            {
                Number = c.Number,
                Length = c.Length,
                InstrumentType = c.InstrumentType.Name,
                SumScale = c.SumScale,
                Ranges = c.Ranges.Select(r => new RangeCandidate
                {
                    Number = r.Id.Value,
                    Capacity = r.Capacity,
                    D = r.D,
                    E = r.E,
                    HighResolutionValue = c.Number == conveyorNumber && r.Id.Value == rangeNumber ? highResolution : r.HighResolutionValue
                }).ToList()
            }).ToList();
    
        /// <summary>
        /// A device that shows its high resolution display with one value for all ranges needs that
        /// value: given, positive and finer than the finest d. With values per range, or on the
        /// normal display, there is nothing to check here.
        /// </summary>
        public static Result<Unit, IValidationState> ValidateHighResolution(decimal? highResolution, decimal? finestD,
            string displayMode, bool useHighResolutionByRange)
        {
            if (useHighResolutionByRange || displayMode != DeviceDisplayMode.HighResolution.Name)
                return ValidationStateBuilder.Pure();
            return ValidationStateBuilder.Pure()
                .AppendErrorIf(highResolution is null, ValidationMessages.DeviceErrors.RangeHighResolutionNotNullError(nameof(HighResolution)))
                .AppendErrorIf(highResolution <= 0, ValidationMessages.DeviceErrors.RangeHighResolutionGreaterThanZeroError(nameof(HighResolution), highResolution.GetValueOrDefault()))
                .AppendErrorIf(highResolution > 0 && highResolution >= finestD,
                    Common.ValidationMessages.GeneralErrors.RangeHighResolutionFinerThanDError(nameof(HighResolution), highResolution.GetValueOrDefault()));
        }
}
}
