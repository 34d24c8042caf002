/*
 * Handles a command to restart an eccentricity test. It loads the tests model for the stage
 * carried in the requested test id, checks that the model's eccentricity test has that id, and
 * then calls Restart with the request's reason.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Commands.Handlers
{
    public class RestartEccentricityTestCommandHandler : IRequestHandler<RestartEccentricityTestCommand<AuditableRestartEccentricityTestCandidate>, Result<Unit, IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;

        public RestartEccentricityTestCommandHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(
            RestartEccentricityTestCommand<AuditableRestartEccentricityTestCandidate> request,
            CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The stage part of the id picks which tests model is loaded, so a test id from
            // another stage reaches a different model.
            TestsModel testsModel = await _testsRepository.GetTestsModel(request.Test.TestId.Stage, cancellationToken)
                .ConfigureAwait(false);

            // A missing model or a missing eccentricity test gives null here, which never equals
            // the requested id, so those cases throw just as a mismatched id does.
            if (testsModel?.Eccentricity?.TestId != request.Test.TestId)
            {
                throw new DomainModelException($"There is no eccentricity test with id {request.Test.TestId}");
            }

            testsModel.Eccentricity.Restart(request.Test.Reason);

            // Errors in this handler come out as exceptions, not through the returned Result.
            return ValidationStateBuilder.Pure();
        }
    }
}
