/*
 * Resets the NAWI state linked to the previous setup when ConfirmedSetupInUseChanged arrives. It
 * removes the stored control-instrument pre-test, clears the NAWI audit, then sets the test
 * equipment's weight sets used on NAWI to an empty collection and saves it. The Tap steps run one
 * after another in that order.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWISetup.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Events.Handlers;

public record ConfirmedSetupInUseChangedHandler
    : INotificationHandler<ConfirmedSetupInUseChanged>
{
    private readonly INAWIControlInstrumentPreTestRepository _controlInstrumentPreTestRepository;
    private readonly INAWIAuditService _nAWIAuditService;
    /// <summary>
    /// Unlike the gross-weight handler, this handler also works on test equipment, so that it can
    /// reset the weight sets recorded for NAWI.
    /// </summary>
    private readonly ITestEquipmentRepository _testEquipmentRepository;

    public ConfirmedSetupInUseChangedHandler(INAWIControlInstrumentPreTestRepository controlInstrumentPreTestRepository
        , INAWIAuditService nAWIAuditService
        , ITestEquipmentRepository testEquipmentRepository)
    {
        _controlInstrumentPreTestRepository = controlInstrumentPreTestRepository ?? throw new ArgumentNullException(nameof(controlInstrumentPreTestRepository));
        _nAWIAuditService = nAWIAuditService ?? throw new ArgumentNullException(nameof(nAWIAuditService));
        _testEquipmentRepository = testEquipmentRepository ?? throw new ArgumentNullException(nameof(testEquipmentRepository));
    }

    public async Task Handle(ConfirmedSetupInUseChanged notification, CancellationToken cancellationToken)
    {
        // The event's contents are never read; its arrival alone triggers the reset. For the
        // equipment step, both CheckIf calls repeat the null test. If GetAsync returns no record,
        // the weight sets are neither changed nor saved. If it returns one, the record gets an
        // empty read-only collection and is then written back through AddOrUpdateAsync.
        _ = await Pure(notification ?? throw new ArgumentNullException(nameof(notification)))
            // Delete even if null result otherwise a new Pretest will have the wrong (old) NAWI values in it
            .Tap(() => _controlInstrumentPreTestRepository.RemoveAsync(cancellationToken))
            .Tap(() => _nAWIAuditService.ClearAudit(cancellationToken))
            .Tap(() => _testEquipmentRepository.GetAsync(cancellationToken)
                    .CheckIf(te => te != null, te => te.SetUsedWeightSetsOnNAWI(Enumerable.Empty<string>().ToReadOnlyCollection()))
                    .CheckIf(te => te != null, te => _testEquipmentRepository.AddOrUpdateAsync(te, cancellationToken)))
            .ConfigureAwait(false);
    }
}
