/*
 * Handles SetBasicTestPointTestLoadCommand by applying a new test load to one point of a device
 * test and then reporting the recalculated percent error. The aggregate may hold an AsFound set of
 * points and an AsLeft set. Each set that is present gets its own
 * BasicTestPointPercentErrorChangedEvent for the point with the requested PointNo, so one command
 * can produce up to two events.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.BTR.Domain.BasicTest.Events;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Commands.Handlers;

public class SetBasicTestPointTestLoadCommandHandler : IRequestHandler<SetBasicTestPointTestLoadCommand, Result<Unit, IValidationState>>
{
	private readonly IDeviceTestsRepository _testsRepository;
	private readonly IApplicationEventDispatcher _eventDispatcher;

	public SetBasicTestPointTestLoadCommandHandler (IDeviceTestsRepository testsRepository, IApplicationEventDispatcher eventDispatcher)
	{
		_testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
		_eventDispatcher = eventDispatcher ?? throw new ArgumentNullException(nameof(eventDispatcher));
	}

	public async Task<Result<Unit, IValidationState>> Handle (SetBasicTestPointTestLoadCommand request, CancellationToken cancellationToken)
	{
		if (request == null) throw new ArgumentNullException(nameof(request));

		// Dispatch here is synchronous inside Map, so the awaited lookup result is mapped and
		// returned without a second await.
		return (await _testsRepository.GetDeviceTest(request.TestLoad.DeviceId, cancellationToken).ConfigureAwait(false))
			.Bind(test => test.SetTestPoint(request.TestLoad)
							.Map(_ => test))
			.Map(test =>
			{
				if (test.AsFound is not null)
				{
					// Single throws instead of returning a failure if this set has no point with
					// the requested PointNo, or more than one.
					BasicTestPointEntity point = test.AsFound.Points.Values.Single(p => p.Id.PointNo == request.TestLoad.PointNo);

					_eventDispatcher.Dispatch(new BasicTestPointPercentErrorChangedEvent()
					{
						DeviceId = test.Id,
						PointId = point.Id,
						PercentError = point.PercentError
					});
				}

				if (test.AsLeft is not null)
				{
					BasicTestPointEntity point = test.AsLeft.Points.Values.Single(p => p.Id.PointNo == request.TestLoad.PointNo);

					_eventDispatcher.Dispatch(new BasicTestPointPercentErrorChangedEvent()
					{
						DeviceId = test.Id,
						PointId = point.Id,
						PercentError = point.PercentError
					});
				}

				// This is reached only on success; a failed lookup or SetTestPoint skips the whole
				// block, and no event is sent.
				return Unit.Value;
			});
	}
}
