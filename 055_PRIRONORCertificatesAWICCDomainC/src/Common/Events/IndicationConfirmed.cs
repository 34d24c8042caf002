/*
 * Domain event raised by AwiccIndication.Confirm with the indication's id and the moment of
 * confirmation.
 */
using System;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;

public record IndicationConfirmed
    (IndicationId IndicationId, DateTimeOffset ConfirmTimestamp) : DomainEvent();
