/*
 * Sets the test load of a repeatability test's point. The tests model is loaded for the stage in
 * the test id, and the test is selected from its repeatability collection by that id.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;

namespace PRIRONOR.Certificates.EP.Application.Repeatability.Commands.Handlers;

public class SetRepeatabilityTestLoadCommandHandler : IRequestHandler<
    SetRepeatabilityTestLoadCommand<AuditableRepeatabilityTestLoadCandidate>, Result<Unit, IValidationState>>
{
    private readonly ITestsRepository _testsRepository;

    public SetRepeatabilityTestLoadCommandHandler(ITestsRepository testsRepository)
    {
        _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
    }

    public async Task<Result<Unit, IValidationState>> Handle(
        SetRepeatabilityTestLoadCommand<AuditableRepeatabilityTestLoadCandidate> request,
        CancellationToken cancellationToken)
    {
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        var testsCalibrationModel = await _testsRepository.GetTestsModel(request.TestLoad.TestId.Stage, cancellationToken)
            .ConfigureAwait(false);

        // Only the load's original value is passed, together with the used weights and the reason
        // from the auditable candidate. The nested TestLoad.TestLoad.TestLoad path reaches the
        // load inside the candidate inside the command.
        testsCalibrationModel.RepeatabilityTests[request.TestLoad.TestId]
            .Point
            .UpdateLoad(
                request.TestLoad.TestLoad.TestLoad.OriginalValue,
                request.TestLoad.TestLoad.UsedWeights,
                request.TestLoad.Reason);

        return ValidationStateBuilder.Pure();
    }
}
