/*
 * Moves a static repeatability test back to its previous indication range and saves the test.
 * Handle validates the stage from the request state, then builds a test id from that stage plus
 * the lane, conveyor and range numbers. It loads the matching test, asks it to step back from the
 * given indication through the indication service, and stores it. Any failed step ends the chain
 * and becomes the returned Result.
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

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetPreviousIndicationRange
{
	public class SetPreviousStaticRepeatabilityIndicationRangeCommandHandler : IRequestHandler<SetPreviousStaticRepeatabilityIndicationRangeCommand, Result<Unit, IValidationState>>
	{
		private IStaticRepeatabilityRepository _testRepository;
		private IAWIIndicationService _indicationsService;

		public SetPreviousStaticRepeatabilityIndicationRangeCommandHandler(IStaticRepeatabilityRepository testRepository, IAWIIndicationService indicationService)
		{
			_testRepository = testRepository ?? throw new ArgumentNullException(nameof(testRepository));
			_indicationsService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
		}

		public Task<Result<Unit, IValidationState>> Handle(SetPreviousStaticRepeatabilityIndicationRangeCommand request, CancellationToken cancellationToken)
		{
			// A null request throws. Invalid stage or id data is reported as a failed Result.
			if (request == null)
			{
				throw new ArgumentNullException(nameof(request));
			}

			// Creating the stage and the id comes first, so invalid request data never reaches the
			// repository. A null test yields the EnsureNotNull error.
			return
				CertificateStage.Create(request.State.Stage)
				.Bind(stage => StaticRepeatabilityTestId.Create(stage, request.State.LaneNumber, request.State.ConveyorNumber, request.RangeNo))
				.Bind(testId => _testRepository.GetAsync(testId, cancellationToken)
					.EnsureNotNull(ValidationStateBuilder.Zero().Error)
					.Check(test => test.SetPreviousIndicationRange(request.IndicationId, _indicationsService))
					.Check(test => _testRepository.AddOrUpdateElementAsync(test, cancellationToken, updateStorage: true))
					.AsUnit()
				);
		}
	}
}
