using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects
{
    /// <summary>
    /// The weighing ranges of one conveyor, ordered by capacity (the first range is the finest).
    /// </summary>
    public class RangeList : ValueObject, IEnumerable<Range>
    {
        private readonly IReadOnlyList<Range> _ranges;

        private RangeList(IEnumerable<Range> ranges)
        {
            _ranges = ranges.OrderBy(r => r.Capacity).ToList();
        }

        public static RangeList Create(IEnumerable<Range> ranges) => new(ranges);

        /// <summary>
        /// Builds the ranges from candidates; each range's id is the candidate's number, which tags its errors.
        /// </summary>
        public static Result<RangeList, IValidationState> Create(IEnumerable<RangeCandidate> candidates, bool useHighResolutionByRange) =>
            candidates
                .Select(c => WeighingRangeId.Create(c.Number).Bind(id => Range.Create(id, c, useHighResolutionByRange)).WithRangeAttribute(c.Number))
                .Aggregate()
                .Map(ranges => new RangeList(ranges));

        /// <summary>
        /// The smallest range whose capacity holds the value; a value above every capacity falls
        /// in the largest range.
        /// </summary>
        public Range GetValueRange(decimal value) =>
            _ranges.FirstOrDefault(r => r.Capacity >= value) ?? GetMaxCapacityRange();

        public Range GetMaxCapacityRange() => _ranges.LastOrDefault();

        public Range GetFinestDRange() => _ranges.OrderBy(r => r.D).FirstOrDefault();

        public WeighingRangeId GetNextRangeIdValue(WeighingRangeId rangeId) =>
            _ranges.SkipWhile(r => !Equals(r.Id, rangeId)).Skip(1).FirstOrDefault()?.Id;

        public WeighingRangeId GetPreviousRangeIdValue(WeighingRangeId rangeId) =>
            _ranges.TakeWhile(r => !Equals(r.Id, rangeId)).LastOrDefault()?.Id;

        public Result<WeighingRangeId, IValidationState> GetNextRangeId(WeighingRangeId rangeId) =>
            ToResult(GetNextRangeIdValue(rangeId), rangeId);

        public Result<WeighingRangeId, IValidationState> GetPreviousRangeId(WeighingRangeId rangeId) =>
            ToResult(GetPreviousRangeIdValue(rangeId), rangeId);

        private static Result<WeighingRangeId, IValidationState> ToResult(WeighingRangeId found, WeighingRangeId rangeId) =>
            found is null
                ? ValidationStateBuilder.Zero<WeighingRangeId>().AppendError(GeneralErrors.ElementNotFound(rangeId, "RangeId"))
                : ValidationStateBuilder.Pure(found);

        public IEnumerator<Range> GetEnumerator() => _ranges.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        protected override IEnumerable<object> GetEqualityComponents() => _ranges;
    }
}
