/*
 * Handles the command that applies SendTestToAWI(true) to a dynamic reproducibility test and saves
 * the result. Handle builds a CertificateTestId from the request, loads the test, calls
 * SendTestToAWI and saves the aggregate. It stops at the first failing step and returns that
 * step's validation state. No domain events are dispatched.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.SendTestToAWI
{
    public class SendDynamicReproducibilityTestToAWICommandHandler : IRequestHandler<SendDynamicReproducibilityTestToAWICommand, Result<Unit, IValidationState>>
    {
        private IDynamicReproducibilityTestRepository _dynamicReproducibilityTestRepository;
        public SendDynamicReproducibilityTestToAWICommandHandler(IDynamicReproducibilityTestRepository dynamicReproducibilityTestRepository)
        {
            // The constructor rejects a null repository, so Handle can rely on it being set.
            _dynamicReproducibilityTestRepository = dynamicReproducibilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicReproducibilityTestRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SendDynamicReproducibilityTestToAWICommand request,
            CancellationToken cancellationToken)
        {        
            // A null request throws instead of giving a validation failure. The repository is
            // written only when SendTestToAWI succeeded, and the result carries nothing beyond
            // success or the validation state.
            return await ValidationStateBuilder.AsUnit(ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
                    .Bind(req => CertificateTestId.Create(req.TestId.Stage, req.TestId.ArticleId, req.TestId.LaneNumber, req.TestId.ConveyorNumber).Bind(certId =>
                                _dynamicReproducibilityTestRepository.GetAsync(certId, cancellationToken))
                        .Check(test =>
                                test.SendTestToAWI(true)
                        )
                        .Check(test =>
                                _dynamicReproducibilityTestRepository.AddOrUpdateElementAsync(test, cancellationToken, true)
                        )
                    )).ConfigureAwait(false);

        }
    }
}
