/*
 * Models one lane's photo eyes, keyed by lane number, with entry and exit presence flags and an
 * optional entry measurement. Create and Update both run the shared Validate step first: Create
 * builds the entity, and Update writes the new values only when validation succeeds, so a failed
 * update leaves the entity unchanged. Validate chains four rule checks, each returning success
 * when its condition doesn't apply, and each failure is retagged with the lane number. The
 * isCompleted flag switches off the two rules that demand data.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ValidationErrors;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Entities
{
    public class PhotoEye : CSharpFunctionalExtensions.Entity<int>
    {
        public bool HasEntryPhotoEye { get; private set; }
        public bool HasExitPhotoEye { get; private set; }
        public decimal? EntryEyeMeasurement { get; private set; }

        private PhotoEye() { }
        private PhotoEye(PhotoEyeCandidate eyeCandidate)
        {
            // The lane number becomes the entity id, so Update never changes it; there the
            // candidate's lane number only tags errors.
            Id = eyeCandidate.LaneNumber;
            HasEntryPhotoEye = eyeCandidate.HasEntryPhotoEye;
            HasExitPhotoEye = eyeCandidate.HasExitPhotoEye;
            EntryEyeMeasurement = eyeCandidate.EntryEyeMeasurement;
        }

        /// <summary>
        /// Map builds the entity only from a successful validation; a failure returns the
        /// validation state and no entity.
        /// </summary>
        public static Result<PhotoEye, IValidationState> Create(PhotoEyeCandidate photoEyeCandidate, bool isCompleted, string dimensionUnitOfMeasure) =>
            Validate(photoEyeCandidate, isCompleted, dimensionUnitOfMeasure).Map(_ =>
                new PhotoEye(photoEyeCandidate));

        public Result<Unit, IValidationState> Update(PhotoEyeCandidate photoEyeCandidate, bool isCompleted, string dimensionUnitOfMeasure) =>
            Validate(photoEyeCandidate, isCompleted, dimensionUnitOfMeasure).Tap(_ =>
            {
                HasEntryPhotoEye = photoEyeCandidate.HasEntryPhotoEye;
                HasExitPhotoEye = photoEyeCandidate.HasExitPhotoEye;
                EntryEyeMeasurement = photoEyeCandidate.EntryEyeMeasurement;
            });

        /// <summary>
        /// A null candidate throws before any rule runs; the four rule results are then folded into
        /// one result through Combine, ignoring their values.
        /// </summary>
        internal static Result<Unit, IValidationState> Validate(PhotoEyeCandidate photoEyeCandidate, bool isCompleted, string dimensionUnitOfMeasure) => ValidationStateBuilder
            .Pure(photoEyeCandidate ?? throw new ArgumentNullException(nameof(photoEyeCandidate)))
            .Combine(ValidateRequiredEntryPhotoEye(photoEyeCandidate, isCompleted), ValidationStateBuilder.Ignore)
            .Combine(ValidateEntryEyeMeasurementMaxValue(photoEyeCandidate), ValidationStateBuilder.Ignore)
            .Combine(ValidateEntryEyeMeasurementRequired(photoEyeCandidate, isCompleted), ValidationStateBuilder.Ignore)
            .Combine(ValidateEntryEyeMeasurementDimensions(photoEyeCandidate, dimensionUnitOfMeasure), ValidationStateBuilder.Ignore);

        private static Result<Unit, IValidationState> ValidateRequiredEntryPhotoEye(PhotoEyeCandidate candidate, bool isCompleted)
        {
            // Applies only while the stage isn't completed and the lane has neither eye;
            // HasEntryPhotoEye is then false, so the Must check always fails with
            // EntryPhotoEyeRequired. For example, entry false, exit false and isCompleted false
            // gives the error, while any eye present or isCompleted true passes.
            if (!candidate.HasEntryPhotoEye && !candidate.HasExitPhotoEye && !isCompleted)
                return ValidationStateBuilder
                    .Pure()
                    .AppendErrors(candidate.HasEntryPhotoEye
                        .RequireArgument(nameof(candidate.HasEntryPhotoEye))
                        .Must(d => d, ConditionsValidationMessages.EntryPhotoEyeRequired).Errors)
                    .MapError(state => ValidationStateBuilder.Zero().AppendErrors(state.ToErrors().WithIdAttribute(candidate.LaneNumber)).Error);

            return ValidationStateBuilder.Pure();
        }

        private static Result<Unit, IValidationState> ValidateEntryEyeMeasurementMaxValue(PhotoEyeCandidate candidate)
        {
            // Runs only when a measurement is present, whatever isCompleted is; the value must be
            // strictly below 1,000,000, so 999999.9 passes and 1000000 fails.
            if (candidate.EntryEyeMeasurement.HasValue)
                return ValidationStateBuilder
                    .Pure()
                    .AppendErrors(candidate.EntryEyeMeasurement
                        .RequireArgument(nameof(candidate.EntryEyeMeasurement))
                        .Must(d => d < 1000000, ConditionsValidationMessages.EntryPhotoEyeMeasurementMaxValue).Errors)
                    .MapError(state => ValidationStateBuilder.Zero().AppendErrors(state.ToErrors().WithIdAttribute(candidate.LaneNumber)).Error);

            return ValidationStateBuilder.Pure();
        }

        private static Result<Unit, IValidationState> ValidateEntryEyeMeasurementRequired(PhotoEyeCandidate candidate, bool isCompleted)
        {
            // Applies to an entry-only lane in an unfinished stage; GetValueOrDefault reads null
            // as 0, so both null and 0 fail with EntryPhotoEyeMeasurementRequired while 12.5
            // passes. A lane with an exit eye needs no measurement.
            if (candidate.HasEntryPhotoEye && !candidate.HasExitPhotoEye && !isCompleted)
                return ValidationStateBuilder
                    .Pure()
                    .AppendErrors(candidate.EntryEyeMeasurement
                        .RequireArgument(nameof(candidate.EntryEyeMeasurement))
                        .Must(d => d.GetValueOrDefault() != default(decimal), ConditionsValidationMessages.EntryPhotoEyeMeasurementRequired).Errors)
                    .MapError(state => ValidationStateBuilder.Zero().AppendErrors(state.ToErrors().WithIdAttribute(candidate.LaneNumber)).Error);

            return ValidationStateBuilder.Pure();
        }

        private static Result<Unit, IValidationState> ValidateEntryEyeMeasurementDimensions(PhotoEyeCandidate candidate, string dimensionUnitOfMeasure)
        {
            // A present measurement is checked against the given unit of measure; the errors are
            // retagged with the lane number, and AsUnit drops the success value.
            if (candidate.EntryEyeMeasurement.HasValue)
                return DimensionUnitOfMeasure.Validate(dimensionUnitOfMeasure, candidate.EntryEyeMeasurement, nameof(candidate.EntryEyeMeasurement))
                    .MapError(error => ValidationStateBuilder.Zero().AppendErrors(error.ToErrors().WithIdAttribute(candidate.LaneNumber)).Error)
                    .AsUnit();

            return ValidationStateBuilder.Pure();
        }
    }
}
