/*
 * Domain event record carrying the new MPE as a ranged numeric value.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Events;

public sealed record MpeValueChanged(RangedNumeric Mpe) : DomainEvent;
