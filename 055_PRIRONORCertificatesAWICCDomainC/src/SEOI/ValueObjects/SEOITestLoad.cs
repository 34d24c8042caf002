/*
 * A test load that also carries its position within the test series. Create checks that the
 * rounded value lies inside the value's own minimum and maximum and stores an empty weight list
 * when none is given. Validate runs that same range check on a candidate, then runs the base
 * AwiccTestLoad validation with the conveyor capacity, resolution and specifications. SetValue
 * validates a candidate and then rebuilds Value in place: it keeps any bounds already present,
 * otherwise takes a suggested range for the series implied by the position, and replaces the used
 * weight ids.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;


using static PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects.AwiccTestLoad;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.ValueObjects
{
    public sealed class SEOITestLoad : AwiccTestLoad
    {
        public int Position { get; private set; }

        /// <summary>
        /// For entity framework
        /// </summary>
        private SEOITestLoad() { }

        private SEOITestLoad(RangedNumeric value, IReadOnlyCollection<WeightId> usedWeightIds, int position) : base(value, usedWeightIds) => this.Position = position;

        /// <summary>
        /// Fails with the range errors from ValidateValue; a null weightIds becomes an empty array,
        /// so WeightIds is not null after Create.
        /// </summary>
        public static Result<SEOITestLoad, IValidationState> Create(RangedNumeric value, int position, IReadOnlyCollection<WeightId> weightIds) =>
            ValidationStateBuilder.Pure()
            .AppendErrors(ValidateValue(value))
            .Map(_ => new SEOITestLoad(value, weightIds ?? Array.Empty<WeightId>(), position));

        /// <summary>
        /// Throws on a null candidate rather than returning a validation error.
        /// </summary>
        internal static Result<Unit, IValidationState> Validate(SEOITestLoadCandidate candidate, decimal conveyorMaxCapacity, decimal resolution, ISpecificationFactory specifications) =>
            candidate is null ? throw new ArgumentNullException(nameof(candidate)) :
            ValidationStateBuilder.Pure()
            .AppendErrors(ValidateValue(candidate.TestLoad.TestLoad))
            .Combine(Validate(candidate, specifications, resolution, conveyorMaxCapacity,true,true), ValidationStateBuilder.Fst);

        /// <summary>
        /// Both bound checks report the same error key, so an out-of-range value gives no sign of
        /// which bound it broke.
        /// </summary>
        private static IReadOnlyCollection<ValidationError> ValidateValue(RangedNumeric value) =>
            value.RoundedValue
                 .RequireArgument(nameof(SEOITestLoadCandidate.TestLoad), false)
                 .LessThanOrEqualTo(value.Maximum.GetValueOrDefault(), "TestLoadOutOfSuggestedRangeError")
                 .GreaterOrEqualTo(value.Minimum.GetValueOrDefault(), "TestLoadOutOfSuggestedRangeError")
                 .Errors;

        /// <summary>
        /// The three services and the candidate are checked for null in order, and the first null
        /// one throws before any validation runs.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> SetValue(SEOITestLoadCandidate candidate, decimal conveyorMaxCapacity, decimal resolution, int conveyorNumber, MassUnitOfMeasure massUnitOfMeasure, ITestLoadSeriesService testLoadSeriesService, IDeviceSettingsService deviceSettingsService, ISpecificationFactory specificationFactory) =>
            testLoadSeriesService is null ? throw new ArgumentNullException(nameof(testLoadSeriesService)) :
            deviceSettingsService is null ? throw new ArgumentNullException(nameof(deviceSettingsService)) :
            candidate is null ? throw new ArgumentNullException(nameof(candidate)) :
            await Validate(candidate, conveyorMaxCapacity, resolution, specificationFactory)
                .Tap(async _ =>
                {
                    // The current value is captured before it is overwritten so its existing
                    // bounds can be reused.
                    var initialTestLoad = this.Value;
                    // Positions up to 3 use the Eoi series and higher positions use F; for
                    // example, position 3 gives Eoi and position 4 gives F.
                    var testLoadSeries = candidate.Position <= 3 ? TestLoadSeriesTypes.Eoi : TestLoadSeriesTypes.F;
                    var suggestedValues = await testLoadSeriesService.GetSuggestedTestLoadRange(candidate.TestLoad.TestLoad.RoundedValue, conveyorMaxCapacity, testLoadSeries, massUnitOfMeasure).ConfigureAwait(false);
                    // The numeric keeps the candidate's rounded value, with its precision taken
                    // from that value's last significant non-zero fractional digit.
                    var roundedValue = new Shared.Types.Numeric(candidate.TestLoad.TestLoad.RoundedValue, candidate.TestLoad.TestLoad.RoundedValue.GetLastSignificantNonZeroFractionalDigitPosition());
                    // Each bound is chosen on its own: an existing minimum is kept while a missing
                    // maximum can still come from the suggested range. The resolution is passed
                    // for both of the last two arguments.
                    var value = RangedNumeric.Create(roundedValue,
                                                     min: initialTestLoad.Minimum is not null ? initialTestLoad.Minimum.GetValueOrDefault() : suggestedValues.MinValue,
                                                     initialTestLoad.Maximum is not null ? initialTestLoad.Maximum.GetValueOrDefault() : suggestedValues.MaxValue,
                                                     resolution,
                                                     resolution);
                    this.Value = value;
                    // The weight ids are replaced wholesale by the candidate's used weights, with
                    // no merge with the previous ids.
                    this.WeightIds = candidate.TestLoad.UsedWeights;
                }
                ).ConfigureAwait(false);


    }
}
