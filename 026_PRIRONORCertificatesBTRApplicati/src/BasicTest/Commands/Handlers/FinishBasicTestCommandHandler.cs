/*
 * Handles FinishBasicTestCommand by loading the device-test aggregate for the device named in the
 * finish data, applying the finish to it, and then publishing BasicTestFinishedEvent. A failure
 * from the lookup or from FinishTest flows out as the IValidationState error, and no event is
 * sent.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.BTR.Application.BasicTest.Events;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Commands.Handlers;

public class FinishBasicTestCommandHandler : IRequestHandler<FinishBasicTestCommand, Result<Unit, IValidationState>>
{
	private readonly IDeviceTestsRepository _testsRepository;
	private readonly IApplicationEventDispatcher _eventDispatcher;

	public FinishBasicTestCommandHandler (IDeviceTestsRepository testsRepository, IApplicationEventDispatcher eventDispatcher)
	{
		_testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
		_eventDispatcher = eventDispatcher ?? throw new ArgumentNullException(nameof(eventDispatcher));
	}

	public async Task<Result<Unit, IValidationState>> Handle (FinishBasicTestCommand request, CancellationToken cancellationToken)
	{
		if (request == null) throw new ArgumentNullException(nameof(request));

		// Map restores the aggregate after FinishTest so Tap can read its state. The outer await
		// resolves the pipeline, which holds an async Tap.
		return await (await _testsRepository.GetDeviceTest(request.Finish.DeviceId, cancellationToken).ConfigureAwait(false))
			.Bind(test => test.FinishTest(request.Finish)
							.Map(_ => test))
			.Tap(async (DeviceTestsAggregate test) =>
			{
				// A successful FinishTest is not enough on its own: the event goes out only when
				// the aggregate then reports IsFinished, so a call that leaves the test unfinished
				// stays silent.
				if (test.IsFinished)
				{
					await _eventDispatcher.DispatchAsync(new BasicTestFinishedEvent() { DeviceId = request.Finish.DeviceId }, cancellationToken).ConfigureAwait(false);
				}
			})
			.AsUnit()
			.ConfigureAwait(false);
	}
}
