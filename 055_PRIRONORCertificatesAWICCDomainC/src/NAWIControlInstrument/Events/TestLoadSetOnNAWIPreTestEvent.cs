/*
 * Domain event record carrying a single AwiccTestLoad value, exposed through its AwiicTestLoad
 * property.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Events;

public record TestLoadSetOnNAWIPreTestEvent(AwiccTestLoad AwiicTestLoad) : DomainEvent;
