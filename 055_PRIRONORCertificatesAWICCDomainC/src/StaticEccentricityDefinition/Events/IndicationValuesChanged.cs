/*
 * Domain event record carrying a static test id, the static eccentricity indication whose values
 * changed, and the validation errors gathered for it.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Entities;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Events;

public sealed record IndicationValuesChanged(
    StaticTestId TestId,
    StaticEccentricityIndicationEssence Indication,
    ValidationErrorCollection Messages
): DomainEvent;
