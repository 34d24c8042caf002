/*
 * Moves a static repeatability test to its next indication range and saves the test. Handle
 * validates the stage from the request state and combines it with the lane, conveyor and range
 * numbers into a test id. It then loads that test, asks it to step on from the given indication
 * using the indication service, and writes it back. The chain stops at the first failed step and
 * returns that failure.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetNextIndicationRange
{
	public class SetNextStaticRepeatabilityIndicationRangeCommandHandler : IRequestHandler<SetNextStaticRepeatabilityIndicationRangeCommand, Result<Unit, IValidationState>>
	{
		private IStaticRepeatabilityRepository _testRepository;
		private IAWIIndicationService _indicationsService;

		public SetNextStaticRepeatabilityIndicationRangeCommandHandler(IStaticRepeatabilityRepository testRepository, IAWIIndicationService indicationService)
		{
			_testRepository = testRepository ?? throw new ArgumentNullException(nameof(testRepository));
			_indicationsService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
		}

		public Task<Result<Unit, IValidationState>> Handle(SetNextStaticRepeatabilityIndicationRangeCommand request, CancellationToken cancellationToken)
		{
			// A null request throws. Bad stage or id values are returned as a failed Result.
			if (request == null)
			{
				throw new ArgumentNullException(nameof(request));
			}

			// If the stage or the id cannot be created, the repository is never touched. A null
			// test is turned into the EnsureNotNull error before any domain call.
			return
				CertificateStage.Create(request.State.Stage)
				.Bind(stage => StaticRepeatabilityTestId.Create(stage, request.State.LaneNumber, request.State.ConveyorNumber, request.RangeNo))
				.Bind(testId => _testRepository.GetAsync(testId, cancellationToken)
					.EnsureNotNull(ValidationStateBuilder.Zero().Error)
					.Check(test => test.SetNextIndicationRange(request.IndicationId, _indicationsService))
					.Check(test => _testRepository.AddOrUpdateElementAsync(test, cancellationToken, updateStorage: true))
					.AsUnit()
				);
		}
	}
}
