/*
 * Builds and validates the static eccentricity aggregate from a candidate data set. Create throws
 * on null arguments and looks up the test-load resolution. It then runs Validate, which checks the
 * stage and then runs the test-load and Mpe rules in ValidateThis. Next it builds the test load,
 * each indication against the device ranges, and both test results, and combines them before
 * calling the private constructor. ValidateEntire applies the same checks plus indication checks
 * without building anything, taking capacity from the largest range. The Mpe rules are split into
 * a presence check and a range and precision check, both tied to CustomMpeMinimum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using AwiccTestLoad = PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects.AwiccTestLoad;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates
{
    public sealed partial class StaticEccentricity : StaticEccentricityEssence
    {
        /// <summary>
        ///     <para>
        ///         Please notice:
        ///         all mapping should be carefully invoked from an automatically assigned information in both DTO and instance
        ///         provided. The mapping validation cannot be validated through FluentValidation since I conceived general DTOs
        ///         to be reused as input providers for all tests.
        ///     </para>
        /// </summary>
        private StaticEccentricity(StaticTestId id
            , AwiccTestLoad testLoad
            , IReadOnlyCollection<StaticEccentricityIndication> indications
            , decimal? mpe
            , decimal? mpeMaintenance
            , decimal maximumDeviation
            , decimal rangeOfErrorFromLoad
            , TestResult rangeResult
            , TestResult result
            , bool completed) : base(id, testLoad, indications)
        {
            // Values are stored exactly as given, with no checks here; they are expected to have
            // already passed the validation run by Create.
            MaximumDeviation = maximumDeviation;
            RangeOfErrorFromLoad = rangeOfErrorFromLoad;
            RangeResult = rangeResult;
            Result = result;
            Mpe = mpe;
            MpeMaintenance = mpeMaintenance;
            Completed = completed;
        }

        /// <summary>
        ///     Factory method to create Static Eccentricity class
        /// </summary>
        /// <param name="id">Composed id for Static Test</param>
        /// <param name="candidate"><see cref="StaticEccentricity" /> data set</param>
        /// <param name="conveyorMaxCapacity">Maximum capacity of the conveyor</param>
        /// <param name="deviceDescriptor">WCM Device associated to the test</param>
        /// <param name="specifications">Domain specifications to assert values with PRIRONOR rules </param>
        /// <param name="highResolutionService">
        ///     <see cref="IAwiccHighResolutionService" /> needed to assert applied loads according to high
        ///     resolution
        /// </param>
        /// <returns> <see cref="StaticEccentricity" /> </returns>
        public static Result<StaticEccentricity, IValidationState> Create(StaticTestId id
            , StaticEccentricityCandidate candidate
            , decimal conveyorMaxCapacity
            , DeviceDescriptor deviceDescriptor
            , ISpecificationFactory specifications
            , IAwiccHighResolutionService highResolutionService)
        {
            // Null arguments throw immediately instead of being reported through the returned
            // validation state.
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            if (deviceDescriptor == null) throw new ArgumentNullException(nameof(deviceDescriptor));
            if (id == null) throw new ArgumentNullException(nameof(id));
            if (highResolutionService == null) throw new ArgumentNullException(nameof(highResolutionService));

            // The resolution depends on the rounded test load value, the conveyor and the Static
            // test type; a null answer falls back to its type's default before reaching
            // AwiccTestLoad.Create.
            var testLoadResolution = highResolutionService
                .GetResolution(candidate.TestLoad.TestLoad.TestLoad.RoundedValue, id.ConveyorNumber
                    , AwiccTestType.Static);

            // Validate runs first and Bind only continues on success. The test load, the
            // aggregated indications and the two TestResults are then combined with Flatten into
            // one tuple. The second Map unpacks that tuple into the constructor with the remaining
            // candidate fields.
            return Validate(id, candidate, conveyorMaxCapacity, highResolutionService, specifications)
                .Bind(_ => AwiccTestLoad.Create(candidate.TestLoad, testLoadResolution ?? default, conveyorMaxCapacity
                    , false, specifications))
                .Combine(candidate.Indications
                    .Select(x => StaticEccentricityIndication.Create(x, deviceDescriptor.Ranges)).Aggregate(), Flatten)
                .Combine(TestResult.Create(candidate.RangeResult), Flatten)
                .Combine(TestResult.Create(candidate.Result), Flatten)
                .Map(x => (x.Item1, x.Item2, x.Item3, x.Item4))
                .Map(x => new StaticEccentricity(id
                    , x.Item1
                    , x.Item2.ToArray()
                    , candidate.Mpe.Value
                    , candidate.MpeMaintenance
                    , candidate.MaximumDeviation
                    , candidate.RangeOfErrorFromLoad
                    , x.Item3, x.Item4
                    , candidate.Completed));
        }

        /// <summary>
        /// The stage must be AsFound or AsLeft. The candidate-level checks in ValidateThis are then
        /// added through Check, so stage errors and candidate errors end up in one validation
        /// state.
        /// </summary>
        private static Result<Unit, IValidationState> Validate(StaticTestId id, StaticEccentricityCandidate candidate
            , decimal maxCapacity, IAwiccHighResolutionService highResolutionService
            , ISpecificationFactory specifications)
        {
            if (id == null) throw new ArgumentNullException(nameof(id));
            if (highResolutionService == null) throw new ArgumentNullException(nameof(highResolutionService));

            // Pure() starts from an empty, successful state so that the stage errors can be
            // appended to it.
            return Pure().AppendErrors(
                    id.Stage.RequireArgument("Id")
                        .In("InvalidStageProvided",
                            NorreRo.Common.Domain.Common.ValueObjects.CertificateStage.AsFound,
                            NorreRo.Common.Domain.Common.ValueObjects.CertificateStage.AsLeft)
                        .Errors)
                .Check(_ => ValidateThis(candidate, maxCapacity, id.ConveyorNumber, highResolutionService,
                    specifications));
        }

        /// <summary>
        ///     Mpe custom assertions for <see cref="StaticEccentricity" />
        /// </summary>
        /// <see cref="ValidateMpeValue" />
        private const decimal CustomMpeMinimum = 0.0001M;

        /// <summary>
        /// Lazy evaluation computes this precision once, from CustomMpeMinimum itself. Changing the
        /// minimum therefore also changes how many decimal places ValidateMpeRange accepts.
        /// </summary>
        private static readonly Lazy<int> CustomMpeAllowedDecimalPlaces =
            new Lazy<int>(() => CustomMpeMinimum.GetLastSignificantFractionalDigitPosition());

        /// <summary>
        /// The resolution is looked up the same way as in Create, so that both the test-load
        /// validation here and the test-load creation there use the same resolution for a given
        /// load and conveyor.
        /// </summary>
        private static Result<Unit, IValidationState> ValidateThis(StaticEccentricityCandidate candidate
            , decimal maxCapacity, int conveyorNumber, IAwiccHighResolutionService highResolutionService
            , ISpecificationFactory specifications)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            if (highResolutionService == null) throw new ArgumentNullException(nameof(highResolutionService));

            var resolution = highResolutionService.GetResolution(candidate.TestLoad.TestLoad.TestLoad.RoundedValue,
                conveyorNumber, AwiccTestType.Static);

            // Test-load errors and Mpe value errors are gathered together, so one call reports
            // both instead of stopping at the first failure.
            return AwiccTestLoad.Validate(candidate.TestLoad, specifications, resolution ?? default, maxCapacity, false)
                .AppendErrors(ValidateMpeValue(candidate.Mpe));
        }

        /// <summary>
        /// This validates a candidate against a device's RangeList without building an aggregate.
        /// Max capacity is taken from the range with the highest capacity. Each indication is
        /// checked against the ranges, and Ignore discards the combined values so that only errors
        /// remain.
        /// </summary>
        internal static Result<Unit, IValidationState> ValidateEntire(StaticEccentricityCandidate candidate
            , int conveyorNumber, RangeList ranges, IAwiccHighResolutionService highResolutionService,
            ISpecificationFactory specifications)
        {
            return ValidateThis(candidate, ranges.GetMaxCapacityRange().Capacity, conveyorNumber, highResolutionService,
                    specifications)
                .Combine(candidate.Indications
                    .Select(x => AwiccIndication.Validate(x, ranges)).Aggregate(), Ignore);
        }

        /// <summary>
        /// An Mpe with no value fails with "ValueRequired", reported under the argument name "Mpe"
        /// with ValidateMpeValue as its source.
        /// </summary>
        internal static IReadOnlyCollection<ValidationError> ValidateMpeRequired(StaticEccentricityMpeCandidate candidate)
        {
            return candidate.Value.RequireArgument("Mpe", false, nameof(ValidateMpeValue))
                .NotNull("ValueRequired")
                .Errors;
        }

        /// <summary>
        /// GetValueOrDefault turns a missing value into 0, which fails the minimum rule, so the
        /// presence check above is what reports a missing Mpe distinctly. A value below 0.0001
        /// fails "ValueGreaterOrEqualTo". A value with a significant digit past the minimum's
        /// precision, such as 0.00015, fails "MaximumNumberOfDecimalPlaces". A value like 0.0002
        /// passes both rules.
        /// </summary>
        internal static IReadOnlyCollection<ValidationError> ValidateMpeRange(StaticEccentricityMpeCandidate candidate)
        {
            return candidate.Value.GetValueOrDefault().RequireArgument("Mpe", false, nameof(ValidateMpeValue))
                .GreaterOrEqualTo(CustomMpeMinimum, "ValueGreaterOrEqualTo")
                .MustNot(x => x.GetLastSignificantFractionalDigitPosition() > CustomMpeAllowedDecimalPlaces.Value
                    , string.Empty, "MaximumNumberOfDecimalPlaces", CustomMpeAllowedDecimalPlaces)
                .Errors;
        }
    }
}
