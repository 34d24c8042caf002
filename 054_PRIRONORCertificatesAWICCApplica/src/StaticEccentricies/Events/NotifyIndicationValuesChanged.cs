/*
 * Declares the two application events that the static eccentricity notification handlers dispatch.
 * One carries the combined indication value change result, and the other carries the new MPE as a
 * ranged numeric.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Entities;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects;
using PRIRONOR.Certificates.Shared.Types;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Events
{
    public sealed record NotifyIndicationValuesChanged(StaticEccentricityIndicationValuesChangeResultDto Dto) : IApplicationEvent;

    public sealed record NotifyMpeValueChanged(RangedNumeric Mpe) : IApplicationEvent;
}
