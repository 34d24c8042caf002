/*
 * Domain event whose payload is the read-only collection of device test identifiers for as-left
 * tests to remove.
 */
using System.Collections.Generic;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace NorreRo.Common.Domain.Titrators.TestProgress.Events;

public record AsLeftTestsRemovedEvent(IReadOnlyCollection<DeviceTestId> AsLeftTestsToRemove) : DomainEvent;
