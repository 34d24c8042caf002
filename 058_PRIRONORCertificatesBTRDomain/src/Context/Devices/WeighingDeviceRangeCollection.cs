using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Devices
{
    /// <summary>
    /// The ranges of a device, ordered by capacity (the finest range first).
    /// </summary>
    public class WeighingDeviceRangeCollection : IReadOnlyCollection<WeighingDeviceRangeEntity>
    {
        private readonly WeighingDeviceRangeEntity[] _ranges;

        public WeighingDeviceRangeCollection(IEnumerable<WeighingDeviceRangeEntity> ranges) =>
            _ranges = ranges.OrderBy(r => r.Capacity.OriginalValue).ToArray();

        public int Count => _ranges.Length;

        public WeighingDeviceRangeEntity this[WeighingRangeId id] => _ranges.Single(r => r.Id == id);

        /// <summary> The smallest range whose capacity holds the value; null above the largest capacity. </summary>
        public WeighingDeviceRangeEntity GetValueRange(decimal value) =>
            _ranges.FirstOrDefault(r => value <= r.Capacity.OriginalValue);

        public WeighingDeviceRangeEntity GetCoarsestRangeByCapacity() => _ranges.LastOrDefault();

        public WeighingDeviceRangeEntity GetFinestRangeByReadability() =>
            _ranges.OrderBy(r => r.Readability.OriginalValue).FirstOrDefault();

        public WeighingDeviceRangeEntity GetNextRange(WeighingRangeId id) =>
            _ranges.SkipWhile(r => r.Id != id).Skip(1).FirstOrDefault();

        public WeighingDeviceRangeEntity GetPreviousRange(WeighingRangeId id) =>
            _ranges.TakeWhile(r => r.Id != id).LastOrDefault();

        public Result<WeighingRangeId, IValidationState> GetNextRangeId(WeighingRangeId id) =>
            ToResult(GetNextRange(id), id, "next");

        public Result<WeighingRangeId, IValidationState> GetPreviousRangeId(WeighingRangeId id) =>
            ToResult(_ranges.Any(r => r.Id == id) ? GetPreviousRange(id) : null, id, "previous");

        private static Result<WeighingRangeId, IValidationState> ToResult(WeighingDeviceRangeEntity range, WeighingRangeId id, string which) =>
            range is null
                ? ValidationStateBuilder.Zero<WeighingRangeId>()
                    .AppendError(ValidationError.Error("RangeId", $"Range {id?.Value} has no {which} range"))
                : ValidationStateBuilder.Pure(range.Id);

        public IEnumerator<WeighingDeviceRangeEntity> GetEnumerator() => ((IEnumerable<WeighingDeviceRangeEntity>)_ranges).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
