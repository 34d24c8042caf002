/*
 * Sets the smallest net weight on the point of one repeatability test. The tests model is loaded
 * by the stage part of the test id, and the test is picked from its repeatability collection by
 * the whole id. The value from the request is then handed unchanged to SetSmallestNetWeight on the
 * test's point.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;

namespace PRIRONOR.Certificates.EP.Application.Repeatability.Commands.Handlers;

public class SetRepeatabilityPointSmallestNetWeightCommandHandler
    : IRequestHandler<SetRepeatabilityTestSmallestNetWeightCommand, Result<Unit, IValidationState>>
{
    private readonly ITestsRepository _testsRepository;

    public SetRepeatabilityPointSmallestNetWeightCommandHandler(
        ITestsRepository testsRepository)
    {
        _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
    }

    public async Task<Result<Unit, IValidationState>> Handle(
        SetRepeatabilityTestSmallestNetWeightCommand request,
        CancellationToken cancellationToken)
    {
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        var testsCalibrationModel = await _testsRepository.GetTestsModel(request.SmallestNetWeight.TestId.Stage, cancellationToken)
            .ConfigureAwait(false);

        testsCalibrationModel.RepeatabilityTests[request.SmallestNetWeight.TestId]
            .Point
            .SetSmallestNetWeight(request.SmallestNetWeight.SmallestNetWeight);

        // The handler does no checks of its own; every path that does not throw returns
        // ValidationStateBuilder.Pure().
        return ValidationStateBuilder.Pure();
    }
}
