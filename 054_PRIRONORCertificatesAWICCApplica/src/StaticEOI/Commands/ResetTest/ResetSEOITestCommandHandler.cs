/*
 * Resets the indications of a static test and records the reset for audit. Handle builds a test id
 * from the request's stage, lane and conveyor numbers and loads the current method selection. It
 * then loads the test and restarts its indications with the method's tolerance name, its legal
 * certification and verification values, the injected services and the audit reason. The test is
 * saved only if the restart succeeds. Its reset events are dispatched and cleared only after a
 * successful save. Any failure in the chain short-circuits and comes back as the validation state.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Events;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.ResetTest
{
    public class ResetSEOITestCommandHandler : IRequestHandler<ResetSEOITestCommand, Result<Unit, IValidationState>>
    {       
        ISEOITestRepository _seoiRepository;
        IAwiccStaticToleranceService _toleranceService;
        IMethodSelectionRepository _methodSelectionRepository;
        IDeviceSettingsService _deviceSettingService;
        IAWIIndicationService _indicationsService;
        IDomainEventDispatcher _domainEventDispatcher;


        /// <summary>
        /// Each dependency is mandatory, so a null one throws at construction rather than on the
        /// first request.
        /// </summary>
        public ResetSEOITestCommandHandler(ISEOITestRepository sEOITestRepository, IAwiccStaticToleranceService toleranceService, IDomainEventDispatcher domainEventDispatcher,
            IMethodSelectionRepository methodSelectionRepository, IDeviceSettingsService deviceSettingsService, IAWIIndicationService indicationsService)
        {
            _seoiRepository = sEOITestRepository ?? throw new ArgumentNullException(nameof(sEOITestRepository));
            _toleranceService = toleranceService ?? throw new ArgumentNullException(nameof(toleranceService));
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
            _deviceSettingService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _indicationsService = indicationsService ?? throw new ArgumentNullException(nameof(indicationsService));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
        }

        public Task<Result<Unit, IValidationState>> Handle(ResetSEOITestCommand request, CancellationToken cancellationToken)
        {
            // A null request throws, while problems with its content come back as a failed Result
            // from the chain below.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Stage and test id must each pass creation. The method selection is loaded before the
            // test so that its tolerances and legal services are at hand for the restart. Saving
            // and auditing sit inside the test-id lambda and run in that order.
            return CertificateStage.Create(request.State.Stage)
                .Bind(stage => StaticTestId.Create(stage, request.State.LaneNumber, request.State.ConveyorNumber))
                .Bind(testId => _methodSelectionRepository.GetAsync(cancellationToken)
                  .Bind(method => _seoiRepository.GetAsync(testId, cancellationToken)
                    .Check(test => test.RestartIndications(method.TolerancesToApply.Value.ToAwiccTolerance().Name,
                                                      method.LegalServices.Value.LegalCertification,
                                                      method.LegalServices.Value.LegalVerification,
                                                      _toleranceService,
                                                      _deviceSettingService,
                                                      _indicationsService,
                                                      request.AuditReason)))
             .Check(test => _seoiRepository.AddOrUpdateElementAsync(test, cancellationToken, true))
             .Tap(test => {
                 CreateAudit(test);
             })).AsUnit();
        }
        /// <summary>
        /// Dispatches only the SEOIIndicationsResetEvent entries on the test, and any other domain
        /// events stay on it.
        /// </summary>
        private void CreateAudit(PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates.SEOITest test)
        {
            // ToList takes a snapshot, so events can be removed from the test's DomainEvents
            // inside the loop without disturbing the enumeration.
            foreach (var auditableEvent in test.DomainEvents.OfType<SEOIIndicationsResetEvent>().ToList())
            {
                _domainEventDispatcher.Dispatch(auditableEvent);
                // Because each event is removed after it is dispatched, a second call on the same
                // test finds none of them again.
                test.RemoveDomainEvent(auditableEvent);
            }
        }


    }

}
