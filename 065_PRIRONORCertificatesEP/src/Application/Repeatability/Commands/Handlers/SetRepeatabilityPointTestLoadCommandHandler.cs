/*
 * Handles the command that changes a repeatability point's test load. It loads the stage's tests
 * model from the repository, finds the repeatability test by the request id, and updates its
 * point's load.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;

namespace PRIRONOR.Certificates.EP.Application.Repeatability.Commands.Handlers;

public class SetRepeatabilityPointTestLoadCommandHandler : MediatR.AsyncRequestHandler<SetRepeatabilityPointTestLoadCommand>
{
    private readonly ITestsRepository _testsRepository;

    public SetRepeatabilityPointTestLoadCommandHandler(ITestsRepository testsRepository)
    {
        _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
    }

    protected override async Task Handle(SetRepeatabilityPointTestLoadCommand request, CancellationToken cancellationToken)
    {
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        // The stage part of the id selects which model is loaded, and the full id then indexes its
        // repeatability tests.
        var model = await _testsRepository.GetTestsModel(request.Id.Stage, cancellationToken)
                                          .ConfigureAwait(false);

        // Only the original value of the test load is passed on, along with the used weights and
        // the reason.
        model.RepeatabilityTests[request.Id]
             .Point
             .UpdateLoad(request.TestLoad.TestLoad.OriginalValue, request.TestLoad.UsedWeights, request.Reason);
    }
}
