/*
 * An application event carrying only the new UseCmv flag value.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;

namespace PRIRONOR.Certificates.Shared.Application.WeightSets.Events;

public record UseCmvChangedEvent : IApplicationEvent
{
    public bool UseCmv { get; init; }

}
