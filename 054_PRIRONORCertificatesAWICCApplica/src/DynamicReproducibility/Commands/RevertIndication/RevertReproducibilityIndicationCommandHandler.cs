/*
 * Handles the command that reverts one indication of a dynamic reproducibility test. Handle builds
 * a CertificateTestId from the request and loads the test. It then asks the test to revert the
 * indication named by IndicationId on the request's conveyor, using the indication service, and
 * saves the aggregate. A failure at any step ends the chain with that step's validation state.
 * Unlike the recreate handler, this one dispatches no domain events.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.RevertIndication
{
    public class RevertReproducibilityIndicationCommandHandler : IRequestHandler<RevertReproducibilityIndicationCommand, Result<Unit, IValidationState>>
    {
        private readonly IDynamicReproducibilityTestRepository _reproducibilityTestRepository;
        private readonly IAWIIndicationService _indicationService;

        public RevertReproducibilityIndicationCommandHandler(IDynamicReproducibilityTestRepository reproducibilityTestRepository,
            IAWIIndicationService indicationService)
        {
            _reproducibilityTestRepository = reproducibilityTestRepository
                                             ?? throw new ArgumentNullException(nameof(reproducibilityTestRepository));
            // The service is not used by the handler itself; it is only passed to RevertValue.
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
        }

        public async Task<Result<Unit, IValidationState>> Handle(RevertReproducibilityIndicationCommand request, CancellationToken cancellationToken)
        {
            // A null request throws rather than returning a validation failure. The save runs only
            // if RevertValue succeeded, and the Check steps carry the same loaded aggregate
            // through to it.
            return await ValidationStateBuilder.AsUnit(ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
                        .Bind(req => CertificateTestId.Create(req.TestId.Stage, req.TestId.ArticleId, req.TestId.LaneNumber, req.TestId.ConveyorNumber).Bind(certId =>
                                    _reproducibilityTestRepository.GetAsync(certId, cancellationToken)).Check(test =>
                                test.RevertValue(request.IndicationId, request.TestId.ConveyorNumber, _indicationService)).Check(aggregate =>
                                _reproducibilityTestRepository.AddOrUpdateElementAsync(aggregate, cancellationToken, true))
                        )).ConfigureAwait(false);
        }
    }
}
