/*
 * Validates DSens calibration input candidates, with one IsSatisfiedBy for each candidate type.
 * Each method returns a Result that carries the collected errors in an IValidationState. Every
 * method first guards the candidate itself, then appends field errors through
 * ValidationStateBuilder, so several problems are reported together instead of stopping at the
 * first. Test results get the strictest check: exactly three polarizations, in the order 2000, 0,
 * -2000. A single polarization value is limited to those same three numbers.
 */
using System;
using CSharpFunctionalExtensions;
using System.Linq;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ErrorCodes;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Specifications
{
   /// <summary>
   /// One class is the specification for five candidate types, and the static type of the argument
   /// decides which check runs.
   /// </summary>
   public class DSensSpecifications : ISpecification<DSensTestResultsCandidate>,
      ISpecification<PolarizationValueCandidate>, ISpecification<DSensPolarizationCandidate>,
      ISpecification<DSensCalibrationCandidate>, ISpecification<DSensMeasurementsCandidate>
   {
      /// <summary>
      /// Checks run in order: presence, then count, then position. The count check runs only when
      /// Polarizations is non-null, and the position checks run only when the count is exactly 3,
      /// so ElementAt never reads a missing item. For example, 2000, -2000, 0 passes the count but
      /// reports the second and third position error codes. A list of four reports only
      /// IncorrectNumberOfPolarizations.
      /// </summary>
      public CSharpFunctionalExtensions.Result<MediatR.Unit, IValidationState>
         IsSatisfiedBy(DSensTestResultsCandidate candidate) =>
          ValidationStateBuilder.Pure(candidate.ThrowIfNull(nameof(candidate))).Ignore()
          .AppendErrors(candidate.Polarizations.AutoRequireArgument(nameof(candidate.Polarizations)).NotNull().Errors)
          .AppendErrorsIf(candidate.Polarizations != null, _ =>
             candidate.Polarizations.AutoRequireArgument(nameof(candidate.Polarizations))
                .Must(polarizations => polarizations.Count == 3, null, nameof(DSensValidationErrorCodes.IncorrectNumberOfPolarizations)).Errors)
          .CheckIf(candidate.Polarizations?.Count == 3, _ =>
             ValidationStateBuilder.Pure().AppendErrors(
                    candidate.Polarizations.AutoRequireArgument(nameof(candidate.Polarizations))
                        .Must(polarizations => polarizations.ElementAt(0).PolarizationValue == 2000, null,
                              nameof(DSensValidationErrorCodes.FirstPolarizationDoesNotHaveAValidValueErrorCode)).Errors)
                .AppendErrors(
                    candidate.Polarizations.AutoRequireArgument(nameof(candidate.Polarizations))
                        .Must(polarizations => polarizations.ElementAt(1).PolarizationValue == 0, null,
                              nameof(DSensValidationErrorCodes.SecondPolarizationDoesNotHaveAValidValueErrorCode)).Errors)
                .AppendErrors(
                    candidate.Polarizations.AutoRequireArgument(nameof(candidate.Polarizations))
                        .Must(polarizations => polarizations.ElementAt(2).PolarizationValue == - 2000, null,
                              nameof(DSensValidationErrorCodes.ThirdPolarizationDoesNotHaveAValidValueErrorCode)).Errors));
         

      /// <summary>
      /// Measurements, its Polarizations and TestSetup must all be present. The nested
      /// Polarizations check is skipped when Measurements is null, so a missing Measurements gives
      /// one error instead of a null dereference.
      /// </summary>
      public CSharpFunctionalExtensions.Result<MediatR.Unit, IValidationState>
         IsSatisfiedBy(DSensCalibrationCandidate candidate) =>
         ValidationStateBuilder.Pure(candidate.ThrowIfNull(nameof(candidate))).Ignore()
         .AppendErrors(candidate.Measurements.AutoRequireArgument(nameof(candidate.Measurements)).NotNull().Errors)
         .AppendErrorsIf(candidate?.Measurements != null, _ =>
             candidate.Measurements.Polarizations.AutoRequireArgument(nameof(candidate.Measurements.Polarizations)).NotNull().Errors)
         .AppendErrors(candidate.TestSetup.AutoRequireArgument(nameof(candidate.TestSetup)).NotNull().Errors);

      /// <summary>
      /// Only checks that the polarization value and both measurement collections are present. The
      /// value's range is not checked here, and no count or emptiness is enforced.
      /// </summary>
      public CSharpFunctionalExtensions.Result<MediatR.Unit, IValidationState>
         IsSatisfiedBy(DSensPolarizationCandidate candidate) =>
            ValidationStateBuilder.Pure(candidate.ThrowIfNull(nameof(candidate))).Ignore()
            .AppendErrors(candidate.PolarizationValue.AutoRequireArgument(nameof(candidate.PolarizationValue)).NotNull().Errors)
            .AppendErrors(candidate.DmmMeasurements.AutoRequireArgument(nameof(candidate.DmmMeasurements)).NotNull().Errors)
            .AppendErrors(candidate.SensorMeasurements.AutoRequireArgument(nameof(candidate.SensorMeasurements)).NotNull().Errors);

        /// <summary>
        /// Throws ArgumentNullException for a null candidate, then requires Polarizations to be
        /// present. Count and order are checked only by the test-results overload.
        /// </summary>
        public CSharpFunctionalExtensions.Result<MediatR.Unit, IValidationState>
         IsSatisfiedBy(DSensMeasurementsCandidate candidate) =>
            ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate))).Ignore()
            .AppendErrors(candidate.Polarizations.AutoRequireArgument(nameof(candidate.Polarizations)).NotNull().Errors);

        /// <summary>
        /// Value must equal 2000, 0 or -2000, otherwise WrongPolarizationValue is reported, so 1000
        /// fails. These are the same three polarizations the rounding rules switch on.
        /// </summary>
        public CSharpFunctionalExtensions.Result<MediatR.Unit, IValidationState>
         IsSatisfiedBy(PolarizationValueCandidate candidate) =>
            ValidationStateBuilder.Pure(candidate.ThrowIfNull(nameof(candidate))).Ignore()
            .AppendErrors(candidate.Value.AutoRequireArgument(nameof(candidate.Value))
            .In(nameof(DSensValidationErrorCodes.WrongPolarizationValue), new decimal[] { 2000, 0, -2000 })
            .Errors);

      
   }
}
