/*
 * Marks a linearity or sensitivity test as finished for the stage named in the command's test id.
 * The stage's tests model is loaded, the linearity test is matched first and the sensitivity test
 * second, and an unknown id throws a DomainModelException.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Domain.Linearity;
using PRIRONOR.Certificates.EP.Domain.Sensitivity;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Linearity.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Commands.Handlers
{
    public class FinishLinearityTestCommandHandler:
        IRequestHandler<FinishLinearityTestCommand, Result<Unit, IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;

        public FinishLinearityTestCommandHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(FinishLinearityTestCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var testsModel = await _testsRepository
                .GetTestsModel(request.Test.TestId.Stage, cancellationToken)
                .ConfigureAwait(false);

            if (testsModel.Linearity != null && testsModel.Linearity.TestId == request.Test.TestId)
            {
                // Finishing is idempotent here. A test that is already finished is left untouched
                // and the command still succeeds, so a repeated request never calls Finish twice.
                if (!testsModel.Linearity.IsFinished)
                {
                    testsModel.Linearity.Finish();
                }

                return ValidationStateBuilder.Pure();
            }

            // Reached only when the linearity test is absent or carries another id.
            if (testsModel.Sensitivity != null && testsModel.Sensitivity.TestId == request.Test.TestId)
            {
                if (!testsModel.Sensitivity.IsFinished)
                {
                    testsModel.Sensitivity.Finish();
                }

                return ValidationStateBuilder.Pure();
            }

            // This is thrown, not returned as a validation failure, so the caller sees an
            // exception instead of a failed Result.
            throw new DomainModelException($"Incorrect linearity/sensitivity test id {request.Test.TestId}"); 
        }
    }
}
