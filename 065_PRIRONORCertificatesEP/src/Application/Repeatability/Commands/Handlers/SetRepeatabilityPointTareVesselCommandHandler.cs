/*
 * Assigns or clears the tare vessel of a repeatability test's point. The tests model is loaded
 * first for the stage in the test id, and the test is then selected by that id.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;
using PRIRONOR.Certificates.EP.Domain;

namespace PRIRONOR.Certificates.EP.Application.Repeatability.Commands.Handlers;

public class SetRepeatabilityPointTareVesselCommandHandler
    : IRequestHandler<SetRepeatabilityTestTareVesselCommand, Result<Unit, IValidationState>>
{
    private readonly ITestsRepository _testsRepository;

    public SetRepeatabilityPointTareVesselCommandHandler(
        ITestsRepository testsRepository)
    {
        _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
    }

    public async Task<Result<Unit, IValidationState>> Handle(
        SetRepeatabilityTestTareVesselCommand request,
        CancellationToken cancellationToken)
    {
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        var testsCalibrationModel =
            await _testsRepository.GetTestsModel(request.TareVessel.TestId.Stage, cancellationToken).ConfigureAwait(false);

        // A null, empty or whitespace-only vessel id clears the vessel by passing null, and the
        // description is then ignored. Any other id, such as "TV-1", becomes a new TareVesselModel
        // built from that id and the request's description.
        testsCalibrationModel.RepeatabilityTests[request.TareVessel.TestId]
            .Point
            .SetTareVessel(string.IsNullOrWhiteSpace(request.TareVessel.TareVesselId) ? null : new TareVesselModel(request.TareVessel.TareVesselId, request.TareVessel.Description));

        return ValidationStateBuilder.Pure();
    }
}
