/*
 * Finishes a repeatability test: the tests model is loaded for the stage in the test id, and the
 * test is found in its repeatability collection by that id.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.EP.Application.Repeatability.Commands.Handlers;

public class FinishRepeatabilityTestCommandHandler : IRequestHandler<FinishRepeatabilityTestCommand, Result<Unit, IValidationState>>
{
    private readonly ITestsRepository _testsRepository;

    public FinishRepeatabilityTestCommandHandler(ITestsRepository testsRepository)
    {
        _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
    }

    public async Task<Result<Unit, IValidationState>> Handle(FinishRepeatabilityTestCommand request, CancellationToken cancellationToken)
    {
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        var model = await _testsRepository.GetTestsModel(request.Test.TestId.Stage, cancellationToken)
            .ConfigureAwait(false);

        // Finish is called only on a test that is not yet finished, so sending the command twice
        // leaves an already finished test untouched and still returns the same result.
        if (!model.RepeatabilityTests[request.Test.TestId].IsFinished)
        {
            model.RepeatabilityTests[request.Test.TestId].Finish();
        }

        return ValidationStateBuilder.Pure();
    }
}
