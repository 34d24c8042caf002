/*
 * Handles a request to set one indication value on a dynamic reproducibility test, returning
 * either Unit or a validation state. The request's test id parts are turned into a
 * CertificateTestId, the matching test is loaded from the repository, the value is set on it, and
 * the test is then saved. Each step is chained through Bind or Check, so a failing step ends the
 * chain with its validation state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.SetValue
{
    public class SetValueCommandHandler : IRequestHandler<SetValueCommand, Result<Unit, IValidationState>>
    {
        private readonly IDynamicReproducibilityTestRepository _reproducibilityTestRepository;
        private readonly IAWIIndicationService _indicationService;

        public SetValueCommandHandler(IDynamicReproducibilityTestRepository reproducibilityTestRepository,
            IAWIIndicationService indicationService)
        {
            // Missing dependencies fail here at construction instead of later inside Handle.
            _reproducibilityTestRepository =
                reproducibilityTestRepository ?? throw new ArgumentNullException(nameof(reproducibilityTestRepository));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetValueCommand request,
            CancellationToken cancellationToken)
        {
            // A null request throws instead of becoming a validation failure. An invalid id stops
            // the chain before GetAsync runs. The conveyor number is passed to SetValue as well as
            // used in the id. AsUnit drops the loaded test, leaving only success or failure.
            return await ValidationStateBuilder.AsUnit<DynamicReproducibilityTest>(
                    ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
                .Bind(req =>
                CertificateTestId.Create(
                        req.TestId.Stage,
                        req.TestId.ArticleId,
                        req.TestId.LaneNumber,
                        req.TestId.ConveyorNumber).Bind(certId =>
                        _reproducibilityTestRepository.GetAsync(certId, cancellationToken))
                    .Check(c => c.SetValue(request.IndicationId, request.Value, request.TestId.ConveyorNumber, _indicationService))
                    .Check(c => _reproducibilityTestRepository.AddOrUpdateElementAsync(c, cancellationToken, false))))
                .ConfigureAwait(false);
        }
    }
}
