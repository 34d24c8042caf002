using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using System;
using System.Threading;
using System.Threading.Tasks;

using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetNextRange;

/// <summary>
/// <exception cref="ArgumentNullException">Is thrown when seccRepository is null</exception>
/// <exception cref="ArgumentNullException">Is thrown when indicationService is null</exception>
/// </summary>
/// <param name="seccRepository"></param>
/// <param name="indicationService"></param>
public class SetNextStaticEccentricityIndicationRangeCommandHandler(
	IStaticEccentricityRepository seccRepository,
	IAWIIndicationService indicationService
	) : IRequestHandler<SetNextStaticEccentricityIndicationRangeCommand, Result<Unit, IValidationState>>
{
	/// <summary>
	/// Fails when the handler is built, so a missing dependency surfaces at resolution rather than
	/// halfway through a command.
	/// </summary>
	private IStaticEccentricityRepository _seccRepository = seccRepository ?? throw new ArgumentNullException(nameof(seccRepository));
	private IAWIIndicationService _indicationsService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));

	/// <summary>
	/// Handles the request to move the indication of a static eccentricity test to the next range.
	/// </summary>
	/// <param name="request">
	/// The request containing the test state and the indication to change.
	/// Cannot be null.
	/// </param>
	/// <returns>
	/// A result that fails if the certificate stage, the StaticTestId, the loading of the test, the range change or
	/// the saving fails; otherwise a successful unit result.
	/// </returns>
	/// <exception cref="ArgumentNullException">
	/// Thrown when the request parameter is null.
	/// </exception>
	public Task<Result<Unit, IValidationState>> Handle(SetNextStaticEccentricityIndicationRangeCommand request, CancellationToken cancellationToken)
	{
		// Thrown rather than returned as a failed result, because a null request is a caller
		// error, not a validation failure.
		if (request == null)
		{
			throw new ArgumentNullException(nameof(request));
		}

		// Order matters: the range change is checked before saving, so a rejected change never
		// reaches AddOrUpdateElementAsync and the stored test stays unchanged.
		return NorreRo.Common.Domain.Common.ValueObjects.CertificateStage.Create(request.State.Stage)
			.Bind(stage => StaticTestId.Create(stage, request.State.LaneNumber, request.State.ConveyorNumber))
			.Bind(testId => ValidationStateBuilder.AsUnit(_seccRepository.GetAsync(testId, cancellationToken)
				.EnsureNotNull(ValidationStateBuilder.Zero().Error)
				.Check(test => test.SetNextIndicationRange(
					indicationId: request.IndicationId,
					indicationService: _indicationsService)
			).Check(
					test => _seccRepository.AddOrUpdateElementAsync(test, cancellationToken, true)
				)));
	}
}
