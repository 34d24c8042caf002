/*
 * Restarts one repeatability test for a MediatR command. The tests model is loaded for the stage
 * embedded in the test id, the test is found by that id, and the request's restart reason is
 * passed to the test itself. A missing collection or unknown test id throws a domain exception;
 * otherwise the handler returns an empty validation state.
 */
namespace PRIRONOR.Certificates.EP.Application.Repeatability.Commands.Handlers
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using CSharpFunctionalExtensions;

    using MediatR;

    using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.EP.Domain.Repeatability;
    using PRIRONOR.Certificates.EP.Repositories;
    using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;
    using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;

    public class RestartRepeatabilityTestCommandHandler : IRequestHandler<RestartRepeatabilityTestCommand<AuditableRestartRepeatabilityTestCandidate>, Result<Unit, IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;

        public RestartRepeatabilityTestCommandHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(RestartRepeatabilityTestCommand<AuditableRestartRepeatabilityTestCandidate> request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var testModel = await _testsRepository.GetTestsModel(request.Test.TestId.Stage, cancellationToken).ConfigureAwait(false);
            // As in the abandon handler, != true treats a null collection the same as a failed
            // lookup.
            if (testModel.RepeatabilityTests?.TryGetValue(request.Test.TestId, out var repeatabilityTestModel) != true)
            {
                throw new DomainModelException($"There is no repeatability test with id {request.Test.TestId}");
            }

            // Restart is called synchronously on the test model, unlike abandon, which goes
            // through the collection and is awaited.
            repeatabilityTestModel.Restart(request.Test.Reason);
            return ValidationStateBuilder.Pure();
        }
    }
}
