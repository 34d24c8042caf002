/*
 * Domain event pairing a device test identifier with the TestState it changed to.
 */
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.Common.Domain.Titrators.TestProgress.Events;

public record TestStateChangedEvent(DeviceTestId TestId, TestState ChangedState) : DomainEvent;
