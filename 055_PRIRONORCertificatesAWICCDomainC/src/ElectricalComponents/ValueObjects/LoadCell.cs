/*
 * Validates the five text fields of a LoadCellCandidate and, only when none fail, copies them into
 * an immutable load cell value compared by all five. Validate chains one AppendErrors per field
 * onto a Pure state seeded with the candidate, so errors from every field accumulate before AsUnit
 * reduces the result to Unit. Create then maps a success to the private constructor.
 */
using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using MediatR;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.ValueObjects
{
    public class LoadCell : ValueObject
    {
        public string LoadCellManufacturer { get; init; }
        public string LoadCellModel { get; init; }
        public string LoadCellType { get; init; }
        public string SerialNumber { get; init; }
        public string FirmwareVersion { get; init; }

        private LoadCell()
        {
        }

        /// <summary>
        /// Copies without checks; it is reached only through Create after Validate has passed.
        /// </summary>
        private LoadCell(LoadCellCandidate loadCellCandidate)
        {
            LoadCellManufacturer = loadCellCandidate.Manufacturer;
            LoadCellModel = loadCellCandidate.Model;
            LoadCellType = loadCellCandidate.Type;
            SerialNumber = loadCellCandidate.SerialNumber;
            FirmwareVersion = loadCellCandidate.FirmwareVersion;
        }

        internal static Result<LoadCell, IValidationState> Create(LoadCellCandidate loadCellCandidate) =>
            Validate(loadCellCandidate)
                .Map(() => new LoadCell(loadCellCandidate));

        /// <summary>
        /// Every field must be non-empty and at most 255 characters. A 256-character serial number,
        /// for example, adds one error while the remaining fields are still checked. The null check
        /// throws before any property is read. nameof(loadCellCandidate.SerialNumber) yields
        /// "SerialNumber", and the FirmwareVersion case works the same way, so these error names
        /// match this class's property names.
        /// </summary>
        internal static Result<Unit, IValidationState> Validate(LoadCellCandidate loadCellCandidate) =>
            Pure(loadCellCandidate ?? throw new ArgumentNullException(nameof(loadCellCandidate)))
                .AppendErrors(loadCellCandidate.Manufacturer
                    .RequireArgument(nameof(LoadCellManufacturer), false)
                    .NotNullOrEmpty()
                    .NotLongerThan(255)
                    .Errors)
                .AppendErrors(loadCellCandidate.Model.RequireArgument(nameof(LoadCellModel), false).NotNullOrEmpty()
                    .NotLongerThan(255)
                    .Errors)
                .AppendErrors(loadCellCandidate.Type.RequireArgument(nameof(LoadCellType), false).NotNullOrEmpty()
                    .NotLongerThan(255)
                    .Errors)
                .AppendErrors(loadCellCandidate.SerialNumber
                    .RequireArgument(nameof(loadCellCandidate.SerialNumber), false)
                    .NotNullOrEmpty()
                    .NotLongerThan(255)
                    .Errors)
                .AppendErrors(loadCellCandidate.FirmwareVersion
                    .RequireArgument(nameof(loadCellCandidate.FirmwareVersion), false)
                    .NotNullOrEmpty()
                    .NotLongerThan(255)
                    .Errors)
                .AsUnit();

        /// <summary>
        /// All five values take part in equality, in this order.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return LoadCellManufacturer;
            yield return LoadCellModel;
            yield return LoadCellType;
            yield return SerialNumber;
            yield return FirmwareVersion;
        }
    }
}
