/*
 * An application event reporting the current weight-set selection together with the UseCmv flag,
 * with the selected sets carried as read-only WeightSetDto values.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;

using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;

namespace PRIRONOR.Certificates.Shared.Application.WeightSets.Events;

public record SelectedWeightSetsChangedEvent:IApplicationEvent
{
    public bool UseCmv { get; init; }

    public IReadOnlyCollection<WeightSetDto> SelectedWeightSets { get; init; }

}
