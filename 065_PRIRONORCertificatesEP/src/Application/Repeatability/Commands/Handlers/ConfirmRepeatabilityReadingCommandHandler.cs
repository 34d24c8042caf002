/*
 * Marks a single repeatability reading as confirmed. The handler gets the test point through the
 * point accessor, using the point id embedded in the reading id. It then looks the reading up in
 * that point's readings by the full reading id and calls Confirm on it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Services;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;

namespace PRIRONOR.Certificates.EP.Application.Repeatability.Commands.Handlers;

public class ConfirmRepeatabilityReadingCommandHandler
    : IRequestHandler<ConfirmRepeatabilityTestReadingCommand, Result<Unit, IValidationState>>

{
    private readonly IRepeatabilityPointAccessor _repeatabilityPointQuery;

    public ConfirmRepeatabilityReadingCommandHandler(IRepeatabilityPointAccessor repeatabilityPointQuery)
    {
        _repeatabilityPointQuery = repeatabilityPointQuery ?? throw new ArgumentNullException(nameof(repeatabilityPointQuery));
    }

    public async Task<Result<Unit, IValidationState>> Handle(
        ConfirmRepeatabilityTestReadingCommand request,
        CancellationToken cancellationToken)
    {
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        var testPoint = await _repeatabilityPointQuery
            .GetTestPoint(request.Reading.ReadingId.PointId, cancellationToken)
            .ConfigureAwait(false);

        testPoint.Readings[request.Reading.ReadingId].Confirm();

        // No validation is done here; every path that does not throw returns
        // ValidationStateBuilder.Pure().
        return ValidationStateBuilder.Pure();
    }
}
