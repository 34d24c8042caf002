using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Aggregates;
using System;
using System.Linq;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValueObjects;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Extensions;

/// <summary>
/// Provides extension methods for handling domain events in TestLoadCalibration aggregates.
/// </summary>
public static class DomainEventsDispatchingExtensions
{
    /// <summary>
    /// Collects and dispatches all domain events associated with indications in the test load calibration.
    /// </summary>
    public static void DispatchDomainEvents(this TestLoadCalibration calibration, IDomainEventDispatcher dispatcher)
    {
        if (calibration == null) throw new ArgumentNullException(nameof(calibration));
        if (dispatcher == null) throw new ArgumentNullException(nameof(dispatcher));

        // Events are copied before clearing so that clearing does not empty the list about to be
        // dispatched.
        var allEvents = calibration.Indications
            .SelectMany(x => x.DomainEvents)
            .ToList();

        // Clearing happens before dispatch, so events raised by handlers during dispatch are kept
        // for a later round rather than wiped. If a dispatch throws, the remaining events are
        // lost.
        calibration.Indications.ForEach(x => x.ClearDomainEvents());

        foreach (var domainEvent in allEvents)
        {
            ((IEventDispatcher<DomainEvent>)dispatcher).Dispatch(domainEvent);
        }
    }
}
