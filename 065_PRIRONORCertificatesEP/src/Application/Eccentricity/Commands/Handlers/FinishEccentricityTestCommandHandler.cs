/*
 * Closes the eccentricity test of one stage. The handler loads the stage's tests model and checks
 * that its eccentricity test exists and carries the requested test id. It then finishes the test
 * if that has not happened yet and returns success. A mismatch ends in a DomainModelException
 * rather than a failed result.
 */
using System;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Domain.Eccentricity;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Commands.Handlers
{
    public class FinishEccentricityTestCommandHandler : IRequestHandler<FinishEccentricityTestCommand, Result<Unit, IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;

        public FinishEccentricityTestCommandHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(FinishEccentricityTestCommand request, System.Threading.CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var testsModel = await _testsRepository.GetTestsModel(request.Test.TestId.Stage, cancellationToken)
                                                   .ConfigureAwait(false);

            // A missing eccentricity test, or one with a different test id, falls through to the
            // exception below.
            if (testsModel.Eccentricity != null && testsModel.Eccentricity?.TestId == request.Test.TestId)
            {
                var eccentricityModel = testsModel.Eccentricity;

                // A repeated request for an already finished test skips Finish and still reports
                // success.
                if (!eccentricityModel.IsFinished)
                {
                    eccentricityModel.Finish();
                }
                return ValidationStateBuilder.Pure();
            }

            throw new DomainModelException($"Incorrect Eccentricity test id {request.Test.TestId}");

        }
    }
}
