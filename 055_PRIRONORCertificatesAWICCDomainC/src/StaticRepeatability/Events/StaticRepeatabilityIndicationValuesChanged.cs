/*
 * Domain event record for a static repeatability indication, keyed by conveyor number, carrying
 * the changed indication and the validation errors collected for it.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Events;

public sealed record StaticRepeatabilityIndicationValuesChanged(
    int ConveyorNumber,
    StaticRepeatabilityIndication Indication,
    ValidationErrorCollection Messages
) : DomainEvent;
