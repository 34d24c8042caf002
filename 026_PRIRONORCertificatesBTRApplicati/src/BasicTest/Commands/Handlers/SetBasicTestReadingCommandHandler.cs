/*
 * Handles SetBasicTestReadingCommand by recording an indication reading on a point of a device
 * test. It then publishes the point's new percent error and, when the reading is confirmed, a
 * confirmation event carrying the reading id and timestamp. The test is updated first, and then
 * the point is looked up through the aggregate's indexer. Events are dispatched synchronously.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.BTR.Domain.BasicTest.Events;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Commands.Handlers;

public class SetBasicTestReadingCommandHandler : IRequestHandler<SetBasicTestReadingCommand, Result<Unit, IValidationState>>
{
	private readonly IDeviceTestsRepository _testsRepository;
	private readonly IApplicationEventDispatcher _eventDispatcher;

	public SetBasicTestReadingCommandHandler (IDeviceTestsRepository testsRepository, IApplicationEventDispatcher eventDispatcher)
	{
		_testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
		_eventDispatcher = eventDispatcher ?? throw new ArgumentNullException(nameof(eventDispatcher));
	}

	public async Task<Result<Unit, IValidationState>> Handle (SetBasicTestReadingCommand request, CancellationToken cancellationToken)
	{
		if (request == null) throw new ArgumentNullException(nameof(request));

		// Combine pairs the updated test with the point found by the reading's PointId so that Map
		// receives both. A failed lookup ends the pipeline before any dispatch, with
		// ValidationStateBuilder.Flatten supplied for the error side.
		return (await _testsRepository.GetDeviceTest(request.Reading.DeviceId, cancellationToken).ConfigureAwait(false))
			.Bind(test => test.SetTestPointIndication(request.Reading)
							.Map(_ => test))
			.Combine(test => test[request.Reading.ReadingId.PointId],
				ValidationStateBuilder.Flatten)
			.Map((test, point) =>
			{
				_eventDispatcher.Dispatch(new BasicTestPointPercentErrorChangedEvent()
				{
					DeviceId = test.Id,
					PointId = point.Id,
					PercentError = point.PercentError
				});

				// The percent-error event is sent on every success, but the confirmation event
				// only when the stored indication is marked Confirmed.
				if (point.Indication.Confirmed)
				{
					_eventDispatcher.Dispatch(new BasicTestReadingConfirmedEvent()
					{
						DeviceId = test.Id,
						ReadingId = point.Indication.Id,
						TimeStamp = point.Indication.Timestamp
					});
				}

				return Unit.Value;
			});
	}
}
