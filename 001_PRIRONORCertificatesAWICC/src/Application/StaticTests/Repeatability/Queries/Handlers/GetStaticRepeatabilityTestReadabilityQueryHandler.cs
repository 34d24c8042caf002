/*
 * Supplies the readability values, as capacity and d pairs, for a static repeatability test. A
 * readability given in the request is returned unchanged; otherwise the device's ranges around the
 * tested range are gathered into a new collection.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;

namespace PRIRONOR.Certificates.AWICC.Application.StaticTests.Repeatability.Queries.Handlers;

/// <summary>
/// Static repeatability test readability query handler.
/// </summary>
public class GetStaticRepeatabilityTestReadabilityQueryHandler
    : IRequestHandler<GetStaticRepeatabilityTestReadabilityQuery, StaticRepeatabilityTestReadability>
    {
    private readonly IUoWManager _uowManager;
    private readonly IAwiccDeviceRepository _awiccDeviceRepository;

    public GetStaticRepeatabilityTestReadabilityQueryHandler(
        IUoWManager uowManager,
        IAwiccDeviceRepository awiccDeviceRepository)
        {
        _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
        _awiccDeviceRepository = awiccDeviceRepository ?? throw new ArgumentNullException(nameof(awiccDeviceRepository));
        }

    public async Task<StaticRepeatabilityTestReadability> Handle(GetStaticRepeatabilityTestReadabilityQuery request, CancellationToken cancellationToken)
        {
        if (request == null)
            {
            throw new ArgumentNullException(nameof(request));
            }

        using var unit = _uowManager.CreateUnitOfWork();

        var device = await _awiccDeviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);

        // Lane and conveyor numbers are 1-based, hence the minus one; the filter keeps zero-based
        // indexes RangeNo-2 to RangeNo, that is the range below, the tested range and the range
        // above, so range 1 yields ranges 1 and 2, and range 3 of four yields ranges 2, 3 and 4.
        var ranges = device.Lanes[request.TestId.RangeId.LaneNo - 1].Conveyors[request.TestId.RangeId.ConveyorNo - 1].Ranges
            .Where((r, i) => i >= request.TestId.RangeId.RangeNo - 2 && i <= request.TestId.RangeId.RangeNo);

        // A readability supplied in the request takes precedence over the device ranges.
        return new StaticRepeatabilityTestReadability
            {
                Readability = request.CurrentReadability ?? new ReadabilityCollection(ranges
                    .Select(r => (r.Capacity, r.DValue)))
            };
        }
    }
