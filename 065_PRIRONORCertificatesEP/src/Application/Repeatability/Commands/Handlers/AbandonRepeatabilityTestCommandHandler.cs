/*
 * Abandons one repeatability test for a MediatR command. The tests model is loaded for the stage
 * embedded in the test id, and the test is looked up by that id. The abandon is then delegated to
 * the repeatability test collection. A missing test raises an exception rather than a validation
 * failure, and success returns an empty validation state.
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
    using PRIRONOR.Certificates.EP.Repositories;
    using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;
    using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;
    public class AbandonRepeatabilityTestCommandHandler : IRequestHandler<AbandonRepeatabilityTestCommand<AuditableAbandonRepeatabilityTestCandidate>, Result<Unit,IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;

        public AbandonRepeatabilityTestCommandHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(AbandonRepeatabilityTestCommand<AuditableAbandonRepeatabilityTestCandidate> request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var testsModel = await _testsRepository.GetTestsModel(request.Test.TestId.Stage, cancellationToken).ConfigureAwait(false);

            // The != true comparison covers both a null collection, where the null-conditional
            // yields null, and a failed lookup, so either case throws.
            if (testsModel.RepeatabilityTests?.TryGetValue(request.Test.TestId, out var repeatabilityTest) != true)
            {
                throw new DomainModelException($"There is no repeatability test with id {request.Test.TestId}");
            }

            // The abandon goes through the collection rather than the test itself, and it is
            // awaited before success is returned.
            await testsModel.RepeatabilityTests.AbandonTest(repeatabilityTest, cancellationToken).ConfigureAwait(false);
            return ValidationStateBuilder.Pure();
        }
    }
}
