/*
 * Reverts one indication of a static test identified by the request's stage, lane and conveyor
 * numbers. The stage and test id are built and validated, and then the test is loaded. The
 * indication named by IndicationId is reverted through the indication service, and the test is
 * saved only if the revert succeeded. The first failure is returned unchanged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.RevertIndication
{
    public class RevertSEOIIndicationCommandHandler : IRequestHandler<RevertSEOIIndicationCommand, Result<Unit, IValidationState>>
    {
        private ISEOITestRepository _sEOITestRepository;
        private IAWIIndicationService _indicationService;

        /// <summary>
        /// Both dependencies are mandatory, so a null one throws at construction.
        /// </summary>
        public RevertSEOIIndicationCommandHandler(ISEOITestRepository sEOITestRepository, IAWIIndicationService indicationsService)
        {
            _sEOITestRepository = sEOITestRepository ?? throw new ArgumentNullException(nameof(sEOITestRepository));
            _indicationService = indicationsService ?? throw new ArgumentNullException(nameof(indicationsService));
        }

        public async Task<Result<Unit, IValidationState>> Handle(RevertSEOIIndicationCommand request, CancellationToken cancellationToken)
        {
            // A null request throws instead of becoming a failed Result.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // ConfigureAwait(false) means the continuation does not need the caller's
            // synchronization context. The result is reduced to Unit, leaving only success or the
            // validation failure.
            return await CertificateStage.Create(request.State.Stage)
                .Bind(stage => StaticTestId.Create(stage, request.State.LaneNumber, request.State.ConveyorNumber))
                .Bind(testId => _sEOITestRepository
                .GetAsync(testId, cancellationToken)
                .Check(test => test.RevertValue(request.IndicationId, _indicationService, request.State.ConveyorNumber))
                .Check(test => _sEOITestRepository.AddOrUpdateElementAsync(test, cancellationToken, true))
                .AsUnit())
                .ConfigureAwait(false);
        }

    }
}
