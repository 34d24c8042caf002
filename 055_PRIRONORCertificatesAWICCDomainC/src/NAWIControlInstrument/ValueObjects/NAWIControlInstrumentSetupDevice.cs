/*
 * Holds a setup device's five identifying text values and optional last calibration date as a
 * value object. Create and Update both run Validate first and copy the candidate through SetValues
 * only on success, so a rejected candidate yields no new instance and leaves an existing one
 * untouched. Equality compares all six stored values.
 */
using System;
using System.Collections.Generic;

using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.ValueObjects
{
    public class NAWIControlInstrumentSetupDevice : ValueObject
    {
        /// <summary>
        /// Upper limit applied to each of the five text fields; LastCalibrationDate has no limit or
        /// presence check.
        /// </summary>
        internal const int MaxTextLength = 50;

        public string SerialNumber { get; private set; }
        public string Manufacturer { get; private set; }
        public string Model { get; private set; }
        public string TerminalManufacturer { get; private set; }
        public string TerminalModel { get; private set; }
        public DateTime? LastCalibrationDate { get; private set; }

        private NAWIControlInstrumentSetupDevice()
        { }

        private NAWIControlInstrumentSetupDevice(NAWIControlInstrumentSetupDeviceCandidate candidate)
        {
            SetValues(candidate);
        }

        /// <summary>
        /// Map calls the constructor only when Validate succeeded; on failure the validation state
        /// is returned unchanged and no instance exists.
        /// </summary>
        public static Result<NAWIControlInstrumentSetupDevice, IValidationState> Create(NAWIControlInstrumentSetupDeviceCandidate candidate) => Validate(candidate).Map(_ => new NAWIControlInstrumentSetupDevice(candidate));

        /// <summary>
        /// A null candidate throws instead of becoming a validation error. Each text field is
        /// checked for being non-empty and at most MaxTextLength characters, and every field's
        /// errors are appended to the same state. For example, a 51-character SerialNumber together
        /// with an empty Model yields errors for both fields. LastCalibrationDate is not checked,
        /// so null is accepted.
        /// </summary>
        public static Result<Unit, IValidationState> Validate(NAWIControlInstrumentSetupDeviceCandidate candidate) =>
            ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
                                  .AppendErrors(candidate.SerialNumber.RequireArgument(nameof(candidate.SerialNumber), false).NotNullOrEmpty().NotLongerThan(MaxTextLength).Errors)
                                  .AppendErrors(candidate.Manufacturer.RequireArgument(nameof(candidate.Manufacturer), false).NotNullOrEmpty().NotLongerThan(MaxTextLength).Errors)
                                  .AppendErrors(candidate.Model.RequireArgument(nameof(candidate.Model), false).NotNullOrEmpty().NotLongerThan(MaxTextLength).Errors)
                                  .AppendErrors(candidate.TerminalManufacturer.RequireArgument(nameof(candidate.TerminalManufacturer), false).NotNullOrEmpty().NotLongerThan(MaxTextLength).Errors)
                                  .AppendErrors(candidate.TerminalModel.RequireArgument(nameof(candidate.TerminalModel), false).NotNullOrEmpty().NotLongerThan(MaxTextLength).Errors)
                                  .AsUnit();

        /// <summary>
        /// Changes this instance in place: Tap runs SetValues only after validation passes, so a
        /// failing candidate changes nothing.
        /// </summary>
        internal Result<Unit, IValidationState> Update(NAWIControlInstrumentSetupDeviceCandidate candidate) => Validate(candidate).Tap(_ => SetValues(candidate));


        private void SetValues(NAWIControlInstrumentSetupDeviceCandidate candidate)
        {
            SerialNumber = candidate.SerialNumber;
            Manufacturer = candidate.Manufacturer;
            Model = candidate.Model;
            TerminalManufacturer = candidate.TerminalManufacturer;
            TerminalModel = candidate.TerminalModel;
            LastCalibrationDate = candidate.LastCalibrationDate;
        }

        /// <summary>
        /// Includes the nullable calibration date, so two devices that differ only in that date
        /// compare as unequal.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return SerialNumber;
            yield return Manufacturer;
            yield return Model;
            yield return TerminalModel;
            yield return TerminalManufacturer;
            yield return LastCalibrationDate;
        }
    }
}
