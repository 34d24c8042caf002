/*
 * Handles the clone request by loading the tests model for the stage carried in the test id, then
 * asking its repeatability test collection to clone that test, with the cancellation token passed
 * through. Nothing is returned, a null request throws ArgumentNullException, and any failure from
 * the repository or from CloneTest reaches the caller.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Repositories;

namespace PRIRONOR.Certificates.EP.Application.Repeatability.Commands.Handlers;

public class CloneRepeatabilityTestCommandHandler : AsyncRequestHandler<CloneRepeatabilityTestCommand>
{
    private readonly ITestsRepository _testsRepository;

    public CloneRepeatabilityTestCommandHandler(ITestsRepository testsRepository)
    {
        _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
    }

    /// <inheritdoc />
    protected override async Task Handle(CloneRepeatabilityTestCommand request, CancellationToken cancellationToken)
    {
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        var model =
            await _testsRepository.GetTestsModel(request.Id.Stage, cancellationToken).ConfigureAwait(false);

        await model.RepeatabilityTests.CloneTest(request.Id, cancellationToken).ConfigureAwait(false);
    }
}
