using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Devices
{
    /// <summary>
    /// One weighing range of a device: its capacity, readability (d) and verification interval (e).
    /// </summary>
    public class WeighingDeviceRangeEntity
    {
        private WeighingDeviceRangeEntity(WeighingRangeId id, WeighingDeviceRangeCandidate candidate)
        {
            Id = id;
            Capacity = candidate.Capacity;
            Readability = candidate.Readability;
            Verification = candidate.Verification;
        }

        public WeighingRangeId Id { get; }
        public Numeric Capacity { get; }
        public Numeric Readability { get; }
        public Numeric? Verification { get; }

        internal static Result<WeighingDeviceRangeEntity, IValidationState> Create(WeighingDeviceRangeCandidate candidate) =>
            ValidationStateBuilder.Pure()
                .AppendErrors(candidate.Capacity.OriginalValue.AutoRequireArgument("Capacity")
                    .Must(c => c > 0, "Range capacity must be above zero").Errors)
                .AppendErrors(candidate.Readability.OriginalValue.AutoRequireArgument("Readability")
                    .Must(d => d > 0, "Range readability must be above zero").Errors)
                .Bind(_ => WeighingRangeId.Create(candidate.RangeNumber))
                .Map(id => new WeighingDeviceRangeEntity(id, candidate));
    }
}
