using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Entities;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ValueObjects
{
    /// <summary>
    /// The readings of a dynamic repeatability test and the belt speeds measured while it ran.
    /// </summary>
    public sealed class DynamicRepeatabilityTestExecution : ValueObject
    {
        public IReadOnlyCollection<DynamicRepeatabilityTestIndication> Indications { get; private set; } =
            Array.Empty<DynamicRepeatabilityTestIndication>();

        public RangedNumeric? MeasuredBeltSpeed { get; private set; }

        public RangedNumeric? InfeedMeasuredBeltSpeed { get; private set; }

        public RangedNumeric? OutfeedMeasuredBeltSpeed { get; private set; }

        public int NumberOfRepeatingWeighings => Indications.Count;

        private DynamicRepeatabilityTestExecution() { }

        /// <summary>
        /// The readings given, or, where none are, one reading a weighing, each starting at the
        /// reference weight.
        /// </summary>
        public static Result<DynamicRepeatabilityTestExecution, IValidationState> Create(
            DynamicRepeatabilityTestExecutionCandidate candidate, int numberOfRepeatingWeighings, decimal referenceWeight,
            int conveyorNumber, IAWIIndicationService indicationService) =>
            CreateIndications(candidate?.Indications, numberOfRepeatingWeighings, referenceWeight, conveyorNumber, indicationService)
                .Map(indications => new DynamicRepeatabilityTestExecution
                {
                    Indications = indications,
                    MeasuredBeltSpeed = Speed(candidate?.MeasuredBeltSpeed),
                    InfeedMeasuredBeltSpeed = Speed(candidate?.InfeedMeasuredBeltSpeed),
                    OutfeedMeasuredBeltSpeed = Speed(candidate?.OutfeedMeasuredBeltSpeed)
                });

        private static Result<IReadOnlyCollection<DynamicRepeatabilityTestIndication>, IValidationState> CreateIndications(
            IReadOnlyCollection<DynamicRepeatabilityTestIndicationCandidate> candidates, int numberOfRepeatingWeighings,
            decimal referenceWeight, int conveyorNumber, IAWIIndicationService indicationService)
        {
            var list = candidates != null && candidates.Count > 0
                ? candidates
                : Enumerable.Range(1, numberOfRepeatingWeighings)
                    .Select(position => new DynamicRepeatabilityTestIndicationCandidate
                    {
                        Id = Guid.NewGuid(),
                        Position = position,
                        Value = referenceWeight
                    })
                    .ToList();

            var created = new List<DynamicRepeatabilityTestIndication>();
            foreach (var indicationCandidate in list.OrderBy(c => c.Position))
            {
                var indication = DynamicRepeatabilityTestIndication.Create(indicationCandidate, conveyorNumber, indicationService);
                if (indication.IsFailure)
                    return Result.Failure<IReadOnlyCollection<DynamicRepeatabilityTestIndication>, IValidationState>(indication.Error);
                created.Add(indication.Value);
            }

            return created;
        }

        internal Result<Unit, IValidationState> RecreateIndications(int numberOfRepeatingWeighings,
            decimal referenceWeight, int conveyorNumber, IAWIIndicationService indicationService) =>
            CreateIndications(null, numberOfRepeatingWeighings, referenceWeight, conveyorNumber, indicationService)
                .Tap(indications => Indications = indications)
                .Map(_ => Unit.Value);

        internal void SetMeasuredBeltSpeed(decimal? value) => MeasuredBeltSpeed = Speed(value);

        internal void SetInfeedMeasuredBeltSpeed(decimal? value) => InfeedMeasuredBeltSpeed = Speed(value);

        internal void SetOutfeedMeasuredBeltSpeed(decimal? value) => OutfeedMeasuredBeltSpeed = Speed(value);

        private static RangedNumeric? Speed(decimal? value) =>
            value.HasValue ? new RangedNumeric(value.Value, value.Value.GetLastSignificantFractionalDigitPosition()) : null;

        protected override IEnumerable<object> GetEqualityComponents()
        {
            foreach (var indication in Indications)
                yield return indication;
            yield return MeasuredBeltSpeed;
            yield return InfeedMeasuredBeltSpeed;
            yield return OutfeedMeasuredBeltSpeed;
        }
    }
}
