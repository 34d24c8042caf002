/*
 * Validates the motor and VFD manufacturer and model strings of a MotorCandidate and, if all pass,
 * copies them into an immutable motor value. Validate builds a ValidationErrorCollection field by
 * field, so every failure is reported together, then wraps it in a Pure state. Create maps a
 * success to the private constructor. Equality uses only the motor manufacturer and model.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using static CSharpFunctionalExtensions.ResultExtensions;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.ValueObjects
{
    public class Motor : ValueObject
    {
        public string MotorManufacturer { get; init; }
        public string MotorModel { get; init; }

        public string VFDManufacturer { get; init; }
        public string VFDModel { get; init; }

        private Motor()
        {
        }

        private Motor(MotorCandidate motorCandidate)
        {
            MotorModel = motorCandidate.Model;
            MotorManufacturer = motorCandidate.Manufacturer;
            VFDManufacturer = motorCandidate.VFDManufacturer;
            VFDModel = motorCandidate.VFDModel;
        }

        /// <summary>
        /// Throws on a null candidate before Validate runs, so Map's closure never receives null.
        /// </summary>
        internal static Result<Motor, IValidationState> Create(MotorCandidate motorCandidate) =>
            Validate(motorCandidate ?? throw new ArgumentNullException(nameof(motorCandidate)))
                .Map(() => new Motor(motorCandidate));

        /// <summary>
        /// Each of the four strings must be non-empty and at most 255 characters. nameof on the
        /// candidate's VFD properties yields VFDManufacturer and VFDModel, the same names as this
        /// class's properties.
        /// </summary>
        internal static Result<Unit, IValidationState> Validate(MotorCandidate motorCandidate)
        {
            // Validate is internal and can be called on its own, so it checks for null as well.
            if (motorCandidate == null)
                throw new ArgumentNullException(nameof(motorCandidate));
            var validationErrorCollection = ValidationErrorCollection.Empty;
            validationErrorCollection = validationErrorCollection.WithErrors(
                motorCandidate.Manufacturer.RequireArgument(nameof(MotorManufacturer), false).NotNullOrEmpty()
                    .NotLongerThan(255).Errors);
            validationErrorCollection = validationErrorCollection.WithErrors(
                motorCandidate.Model.RequireArgument(nameof(MotorModel), false).NotNullOrEmpty().NotLongerThan(255)
                    .Errors);
            validationErrorCollection = validationErrorCollection.WithErrors(
                motorCandidate.VFDManufacturer.RequireArgument(nameof(motorCandidate.VFDManufacturer), false).NotNullOrEmpty()
                    .NotLongerThan(255).Errors);
            validationErrorCollection = validationErrorCollection.WithErrors(
                motorCandidate.VFDModel.RequireArgument(nameof(motorCandidate.VFDModel), false).NotNullOrEmpty()
                    .NotLongerThan(255).Errors);
            return Pure().AppendErrors(validationErrorCollection);
        }

        /// <summary>
        /// VFDManufacturer and VFDModel are not yielded, so two motors that differ only in VFD data
        /// compare equal and hash alike.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return MotorManufacturer;
            yield return MotorModel;
        }
    }
}
