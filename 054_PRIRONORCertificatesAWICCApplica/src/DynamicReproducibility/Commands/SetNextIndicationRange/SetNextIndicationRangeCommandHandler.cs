/*
 * Sets the next indication range of a dynamic reproducibility test, chosen by the request's
 * indication ID with the help of the indication service. It rebuilds the domain test ID from the
 * DTO, loads the test, applies the change and saves it. The steps form one result chain, so the
 * first failing step ends it and becomes the returned validation state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.SetNextIndicationRange;

public sealed record SetNextIndicationRangeCommandHandler : IRequestHandler<SetNextIndicationRangeCommand, Result<Unit, IValidationState>>
{
    private readonly IDynamicReproducibilityTestRepository _dynamicReproducibilityTestRepository;
    private readonly IAWIIndicationService _indicationService;

    public SetNextIndicationRangeCommandHandler(
        IDynamicReproducibilityTestRepository dynamicReproducibilityTestRepository,
        IAWIIndicationService indicationService)
    {
        // A missing dependency fails here, at construction, rather than on first use.
        _dynamicReproducibilityTestRepository = dynamicReproducibilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicReproducibilityTestRepository));
        _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
    }

    public async Task<Result<Unit, IValidationState>> Handle(SetNextIndicationRangeCommand request, CancellationToken cancellationToken)
    {
        // A null request throws instead of becoming a validation failure. An invalid ID from
        // CertificateTestId.Create stops the chain before the repository is touched.
        return await ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
            .Bind(req => CertificateTestId.Create(req.TestId.Stage, req.TestId.ArticleId, req.TestId.LaneNumber, req.TestId.ConveyorNumber))
            .Bind(certId => _dynamicReproducibilityTestRepository.GetAsync(certId, cancellationToken))
            .Check(c => c.SetNextIndicationRange(request.IndicationId, _indicationService))
            .Check(c => _dynamicReproducibilityTestRepository.AddOrUpdateElementAsync(c, cancellationToken, true))
            .AsUnit()
            .ConfigureAwait(false);
    }
}
