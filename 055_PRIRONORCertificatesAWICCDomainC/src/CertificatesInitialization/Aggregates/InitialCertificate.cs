using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Events;
using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using NorreRo.Common.Domain.Common.ValueObjects;
using IAwiccProjectSettings = PRIRONOR.Certificates.Common.Models.IAwiccProjectSettings;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates
{
    /// <summary>
    /// The AWICC certificate as it is started: its code, the customer and contact, the device, the
    /// stage, the internal memo, the form numbers and the settings its uncertainty is stated with.
    /// </summary>
    public sealed class InitialCertificate : DomainAggregateRoot<string>
    {
        private InitialCertificate() { }

        public string CertificateCode { get; private set; }
        public string ServiceProvider { get; private set; }
        public string AssignmentContactData { get; private set; }
        public CertCustomer Customer { get; private set; }
        public CertificateDevice Device { get; private set; }
        public CertificateStageTransitions Stages { get; private set; }
        public InternalMemo InternalMemo { get; private set; } = new(null);
        public FormNumbers FormNumbers { get; private set; }
        public bool Cancelled { get; private set; }
        public bool Completed { get; private set; }
        public bool CorrectionFactorsInitialized { get; private set; }
        public bool? TemperatureRangeExceedsAvailableValue { get; private set; }
        public decimal? TemperatureDifferenceInKelvin { get; private set; }
        public string CalibrationProcedureForStaticTest { get; private set; }
        public string CalibrationProcedureForDynamicTest { get; private set; }

        /// <summary>
        /// The device and the contact must be valid; the certificate starts Initial, before its
        /// first stage switch.
        /// </summary>
        public static Result<InitialCertificate, IValidationState> Create(CertificateCandidate candidate,
            IWeightConversionService weightConversionService, IAwiccProjectSettings settings)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            if (settings == null) throw new ArgumentNullException(nameof(settings));

            return ValidationStateBuilder.Combine(
                    CertificateDevice.Create(candidate.DeviceCandidate ?? new DeviceCandidate()),
                    CustomerContact.Create(candidate.CustomerContactCandidate ?? new CustomerContactCandidate()),
                    ValidationStateBuilder.Flatten)
                .Map(x => new InitialCertificate
                {
                    Id = candidate.CertificateId,
                    CertificateCode = candidate.CertificateCode,
                    ServiceProvider = candidate.ServiceProvider,
                    AssignmentContactData = candidate.AssignmentContactData,
                    Device = x.Item1,
                    Customer = CertCustomer.Create(candidate.CustomerCandidate ?? new CustomerCandidate(), x.Item2),
                    InternalMemo = new InternalMemo(candidate.InternalMemo?.InternalMemo),
                    Stages = CertificateStageTransitions.Start()
                });
        }

        /// <summary>
        /// The work instruction and form of the device's kind (checkweigher or catchweigher).
        /// </summary>
        public void AssignFormNumbers(IAwiccProjectSettings settings)
        {
            if (settings == null) throw new ArgumentNullException(nameof(settings));
            FormNumbers = Device.AutomaticWeighingType == AutomaticWeighingType.Catchweigher
                ? new FormNumbers(settings.WorkInstructionNumberCatchweighersNonAccredited, settings.FormNumberCatchweighersNonAccredited, FormNumbers?.MIDWorkInstructionNumber)
                : new FormNumbers(settings.WorkInstructionNumberCheckweighersNonAccredited, settings.FormNumberCheckweighersNonAccredited, FormNumbers?.MIDWorkInstructionNumber);
        }

        /// <summary>
        /// The temperature difference and calibration procedures the uncertainty is stated with.
        /// </summary>
        public void SetUncertaintySettings(IAwiccProjectSettings settings)
        {
            if (settings == null) throw new ArgumentNullException(nameof(settings));
            TemperatureDifferenceInKelvin = settings.TemperatureDifferenceInKelvin;
            CalibrationProcedureForStaticTest = settings.CalibrationProcedureForStaticTest;
            CalibrationProcedureForDynamicTest = settings.CalibrationProcedureForDynamicTest;
        }

        /// <summary>
        /// A MID certificate names the MID work instruction; another names none.
        /// </summary>
        public Result<Unit, IValidationState> SetMIDWorkInstructionNumber(string midWorkInstruction, bool mid)
        {
            FormNumbers = new FormNumbers(FormNumbers?.WorkInstructionNumber, FormNumbers?.FormNumber, mid ? midWorkInstruction : null);
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// The temperature changed during the calibration by more than the deviation allowed in
        /// its unit (none allowed: it never exceeds).
        /// </summary>
        public Result<Unit, IValidationState> SetTemperatureRangeExceedsAvailableValue(TemperatureEssence difference,
            IAwiccProjectSettings settings)
        {
            if (difference == null) throw new ArgumentNullException(nameof(difference));
            if (settings == null) throw new ArgumentNullException(nameof(settings));

            var allowed = difference.UnitOfMeasure == TemperatureUnitOfMeasure.Fahrenheit
                ? settings.AllowedFahrenheitTemperatureDeviation
                : settings.AllowedCelsiusTemperatureDeviation;
            TemperatureRangeExceedsAvailableValue = allowed.HasValue && Math.Abs(difference.Degrees) > allowed.Value;
            return ValidationStateBuilder.Pure();
        }

        public Result<Unit, IValidationState> UpdateCustomerContact(CustomerContactCandidate candidate) =>
            CustomerContact.Create(candidate).Tap(contact => Customer = Customer.WithContact(contact)).AsUnit();

        public Result<Unit, IValidationState> UpdateMemo(MemoCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            InternalMemo = new InternalMemo(candidate.InternalMemo);
            return ValidationStateBuilder.Pure();
        }

        public Result<Unit, IValidationState> UpdateDevice(DeviceCandidate candidate) => Device.Update(candidate);

        /// <summary>
        /// The specification data's values for the device, as a technician would enter them.
        /// </summary>
        public Result<Unit, IValidationState> UpdateDeviceFromSpecData(DeviceCandidate candidate) => Device.Update(candidate);

        public Result<Unit, IValidationState> UpdateConfiguredSpeed(bool configuredSpeedNotInSpeedUnits) =>
            Pure(() =>
            {
                if (Device.ConfiguredSpeedNotInSpeedUnits != configuredSpeedNotInSpeedUnits)
                    AddDomainEvent(new ConfiguredSpeedUnitsChanged(configuredSpeedNotInSpeedUnits));
                Device.SetConfiguredSpeedNotInSpeedUnits(configuredSpeedNotInSpeedUnits);
            });

        public Result<Unit, IValidationState> SetBeltDirection(string beltDirection) => Device.SetBeltDirection(beltDirection);

        public Result<Unit, IValidationState> SetCorrectionFactorType(string correctionFactorType) =>
            Device.SetCorrectionFactorType(correctionFactorType);

        public Result<Unit, IValidationState> SetDisplayMode(string displayMode, bool useNonAWIControlInstrument) =>
            Device.SetDisplayMode(displayMode, useNonAWIControlInstrument);

        public Result<Unit, IValidationState> SetDisplayModeDefaultValues(bool useNonAWIControlInstrument) =>
            Pure(() => Device.SetDisplayModeDefaultValues(useNonAWIControlInstrument));

        /// <summary> The stage the certificate would move to, without moving it (As Found passed over when the device skips it). </summary>
        public Maybe<CertificateStage> PeekAdvance(CertificateStageTransition transition) => Stages.Peek(transition, Device.SkipAsFound);

        /// <summary> Moves the certificate to the next or previous stage; fails past either end. </summary>
        public Result<Unit, IValidationState> Advance(CertificateStageTransition transition) => Stages.Move(transition, Device.SkipAsFound);

        public Result<Unit, IValidationState> SetSkipAsFound(bool skipAsFound) =>
            Pure(() =>
            {
                if (skipAsFound && !Device.SkipAsFound)
                    AddDomainEvent(new SkipAsFoundSelectedEvent());
                Device.SetSkipAsFound(skipAsFound);
            });

        public Result<Unit, IValidationState> SetLocation(DeviceLocationCandidate candidate) =>
            Pure(() => Device.SetLocation(candidate));

        public Result<Unit, IValidationState> SetDeviceTemperature(TemperatureRangeCandidate candidate) =>
            Device.SetTemperatureRange(candidate ?? throw new ArgumentNullException(nameof(candidate)));

        public Result<Unit, IValidationState> SetHighResolutionValue(decimal? highResolution) =>
            Device.SetHighResolution(highResolution);

        public Result<Unit, IValidationState> SetHighResolutionByRange(bool highResolutionByRange) =>
            Device.SetHighResolutionByRange(highResolutionByRange);

        public Result<Unit, IValidationState> SetHighResolutionByRangeValue(decimal? value, int rangeNumber, int conveyorNumber) =>
            Device.SetHighResolutionByRangeValue(value, rangeNumber, conveyorNumber);

        public Result<Unit, IValidationState> SetHighResolutionForStaticTests(bool value) =>
            Pure(() => Device.SetHighResolutionForStaticTests(value));

        public Result<Unit, IValidationState> SetHighResolutionForDynamicTests(bool value) =>
            Pure(() => Device.SetHighResolutionForDynamicTests(value));

        public Result<Unit, IValidationState> SetHighResolutionForPackageCalibrationTests(bool value) =>
            Pure(() => Device.SetHighResolutionForPackageCalibrationTests(value));

        public Result<Unit, IValidationState> Cancel() => Pure(() => Cancelled = true);

        public Result<Unit, IValidationState> Complete() => Pure(() => Completed = true);

        private static Result<Unit, IValidationState> Pure(System.Action action)
        {
            action();
            return ValidationStateBuilder.Pure();
        }
    }
}
