/*
 * Restarts a linearity or sensitivity test, passing on the reason carried by the audited candidate
 * in the command. The stage's tests model is loaded and the linearity test is checked before the
 * sensitivity test. Whichever test has the command's test id is restarted, and no match throws a
 * DomainModelException.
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
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Commands.Handlers
{
    /// <summary>
    /// Handles only the auditable candidate form of the generic restart command.
    /// </summary>
    public class RestartLinearityTestCommandHandler: 
        IRequestHandler<RestartLinearityTestCommand<AuditableRestartLinearityTestCandidate>, Result<Unit, IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;

        public RestartLinearityTestCommandHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(RestartLinearityTestCommand<AuditableRestartLinearityTestCandidate> request, CancellationToken cancellationToken)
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
                // Unlike finishing, no state is checked here first. Restart is called on every
                // matching request, with the reason handed through unchanged.
                testsModel.Linearity.Restart(request.Test.Reason);

                return ValidationStateBuilder.Pure();
            }

            // Checked only if the linearity branch did not return. The sensitivity test is matched
            // by test id alone here.
            if (testsModel.Sensitivity != null && testsModel.Sensitivity.TestId == request.Test.TestId)
            {
                testsModel.Sensitivity.Restart(request.Test.Reason);

                return ValidationStateBuilder.Pure();
            }

            throw new DomainModelException($"Incorrect linearity/sensitivity test id {request.Test.TestId}");
        }
    }
}
