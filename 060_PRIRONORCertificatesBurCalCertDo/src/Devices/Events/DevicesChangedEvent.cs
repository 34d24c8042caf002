/*
 * Domain event with no payload, signalling only that devices changed.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.Events;

public sealed record DevicesChangedEvent() : DomainEvent;
