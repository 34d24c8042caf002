/*
 * Rounds an article mass to the device's finest readability and reports how many decimal digits
 * that readability uses. The handler loads the device inside a unit of work and takes its finest
 * range via GetDeviceFinestRange(false). The range's DValue serves both as the rounding step and
 * as the source of the digit count, so the value and its display precision always come from the
 * same range.
 */
using System;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared;
using NorreRo.Common.Domain.Services;
using static PRIRONOR.Certificates.Common.Utils.RoundingMath;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.TD.Contracts;

namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Queries.Handlers;

public class GetRoundedArticleMassQueryHandler : IRequestHandler<GetRoundedArticleMassQuery, RoundedArticleMassResponse>
{
    private readonly IUoWManager _uowManager;
    private readonly IAwiccDeviceRepository _awiccDeviceRepository;
    private readonly IRoundMathService<decimal> _roundMathService;

    public GetRoundedArticleMassQueryHandler(IUoWManager uowManager, IAwiccDeviceRepository awiccDeviceRepository,
        IRoundMathService<decimal> roundMathService)
    {
        _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
        _awiccDeviceRepository = awiccDeviceRepository;
        _roundMathService = roundMathService;
    }

    public async Task<RoundedArticleMassResponse> Handle(GetRoundedArticleMassQuery request, CancellationToken cancellationToken)
    {
        if (request is null)
            throw new ArgumentNullException(nameof(request));

        using IUnitOfWork uow = _uowManager.CreateUnitOfWork();

        var device = await _awiccDeviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);
        // DValue from this range is reused twice below, once as the rounding step and once for the
        // digit count.
        var finestRange = device.GetDeviceFinestRange(false);

        return new RoundedArticleMassResponse
        {
            Value = _roundMathService.RoundToReadability(request.ArticleMass,
                finestRange.DValue,
                RoundingMode.ToEven),
            DecimalDigits = finestRange.DValue.GetLastSignificantFractionalDigitPosition()
        };
    }
}
