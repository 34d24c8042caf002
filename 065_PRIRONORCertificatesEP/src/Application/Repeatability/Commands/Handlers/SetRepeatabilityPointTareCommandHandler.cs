/*
 * Updates the tare of a repeatability test's point. The tests model is loaded for the stage in the
 * test id, the test is taken from its repeatability collection by that id, and UpdateTare is
 * called on its point.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Repeatability.Commands.Handlers;

public class SetRepeatabilityPointTareCommandHandler
    : IRequestHandler<SetRepeatabilityTestTareCommand, Result<Unit, IValidationState>>
{
    private readonly ITestsRepository _testsRepository;

    public SetRepeatabilityPointTareCommandHandler(
        ITestsRepository testsRepository)
    {
        _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
    }

    public async Task<Result<Unit, IValidationState>> Handle(
        SetRepeatabilityTestTareCommand request,
        CancellationToken cancellationToken)
    {
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        var testsCalibrationModel = await _testsRepository.GetTestsModel(
                request.Tare.TestId.Stage,
                cancellationToken)
            .ConfigureAwait(false);

        // The raw tare from the request is wrapped with Numeric.Create before it reaches the
        // point, so the point receives a Numeric rather than the request's own value.
        testsCalibrationModel
            .RepeatabilityTests[request.Tare.TestId]
            .Point
            .UpdateTare(Numeric.Create(request.Tare.Tare));

        return ValidationStateBuilder.Pure();
    }
}
