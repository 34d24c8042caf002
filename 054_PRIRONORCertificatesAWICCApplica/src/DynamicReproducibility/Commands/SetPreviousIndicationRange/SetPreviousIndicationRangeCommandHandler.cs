/*
 * Moves a stored dynamic reproducibility test to its previous indication range. The handler builds
 * a certificate test id from the DTO fields, loads that test, has it change its range using the
 * indication service, then saves it through the same repository.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.SetPreviousIndicationRange;

using Domain.Context.Common.Services;
using Domain.Context.Common.ValueObjects;
using Domain.Context.DynamicReproducibility.Aggregates;
using Domain.Context.DynamicReproducibility.Contracts;

public sealed record SetPreviousIndicationRangeCommandHandler : IRequestHandler<SetPreviousIndicationRangeCommand, Result<Unit, IValidationState>>
{
	private readonly IDynamicReproducibilityTestRepository _dynamicReproducibilityTestRepository;
	private readonly IAWIIndicationService                 _indicationService;

	public SetPreviousIndicationRangeCommandHandler(IDynamicReproducibilityTestRepository dynamicReproducibilityTestRepository, IAWIIndicationService indicationService)
	{
		// A missing dependency fails at construction, not at the first request.
		_dynamicReproducibilityTestRepository = dynamicReproducibilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicReproducibilityTestRepository));
		_indicationService                    = indicationService                    ?? throw new ArgumentNullException(nameof(indicationService));
	}

	/// <summary>
	/// A null request throws; failures from the chained steps come back inside the result.
	/// </summary>
	public async Task<Result<Unit, IValidationState>> Handle(SetPreviousIndicationRangeCommand request, CancellationToken cancellationToken) =>
		await ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
		                            .Bind(req => CertificateTestId.Create(req.TestId.Stage, req.TestId.ArticleId, req.TestId.LaneNumber, req.TestId.ConveyorNumber).Bind(certId => _dynamicReproducibilityTestRepository.GetAsync(certId, cancellationToken))
		                                                          .Check(c => c.SetPreviousIndicationRange(request.IndicationId, _indicationService))
		                                                          .Check(c => _dynamicReproducibilityTestRepository.AddOrUpdateElementAsync(c, cancellationToken)))
		                            .AsUnit()
		                            .ConfigureAwait(false);
}
