/*
 * Records a value for one repeatability reading. The test point is fetched through the point
 * accessor by the point id inside the reading id, and the weighing device model is loaded. The
 * reading is then looked up in the point's readings by its full id before UpdateValue is called on
 * it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.EP.Services;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;

namespace PRIRONOR.Certificates.EP.Application.Repeatability.Commands.Handlers;

public class SetRepeatabilityReadingCommandHandler
    : IRequestHandler<SetRepeatabilityTestReadingCommand<AuditableRepeatabilityTestReadingCandidate>, Result<Unit, IValidationState>>
{
    private readonly IRepeatabilityPointAccessor _repeatabilityPointQuery;

    private readonly IWeighingDeviceRepository _deviceRepository;

    public SetRepeatabilityReadingCommandHandler(
        IRepeatabilityPointAccessor repeatabilityPointQuery,
        IWeighingDeviceRepository deviceRepository)
    {
        _repeatabilityPointQuery = repeatabilityPointQuery
                                   ?? throw new ArgumentNullException(nameof(repeatabilityPointQuery));
        _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
    }

    public async Task<Result<Unit, IValidationState>> Handle(
        SetRepeatabilityTestReadingCommand<AuditableRepeatabilityTestReadingCandidate> request,
        CancellationToken cancellationToken)
    {
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        var testPoint = await _repeatabilityPointQuery
            .GetTestPoint(request.Reading.ReadingId.PointId, cancellationToken)
            .ConfigureAwait(false);

        await _deviceRepository.GetDeviceModel(cancellationToken).ConfigureAwait(false);

        var reading = testPoint.Readings[request.Reading.ReadingId];

        // The request's value must be present: its number is cast to decimal, and its range id,
        // the point's current tare, the source and the reason are passed along, so the tare given
        // is whatever the point holds at this moment.
        reading.UpdateValue(
            (decimal)request.Reading.Value!.Value,
            request.Reading.Value?.RangeId,
            testPoint.Tare,
            request.Reading.Source,
            request.Reading.Reason);

        return ValidationStateBuilder.Pure();
    }

}
