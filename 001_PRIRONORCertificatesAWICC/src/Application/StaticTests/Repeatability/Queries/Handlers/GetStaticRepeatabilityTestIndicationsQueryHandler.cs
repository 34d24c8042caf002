/*
 * Lists the readings recorded for a static repeatability test. The test entity is loaded inside a
 * unit of work and its indications are fetched asynchronously. Each indication is mapped to a
 * reading object, and the resulting array is ordered by reading number.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Repeatability;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.StaticTests.Repeatability.Queries.Handlers;

public class GetStaticRepeatabilityTestIndicationsQueryHandler
    : IRequestHandler<GetStaticRepeatabilityTestIndicationsQuery, StaticRepeatabilityTestIndications>
{
    private readonly IUoWManager _uowManager;
    private readonly IEntityRepository<RepeatabilityTestModel, StaticTestId> _testEntityRepository;
    private readonly ITypeMapper<RepeatabilityTestIndicationModel, RepeatabilityTestReadingDto> _typeMapper;

    public GetStaticRepeatabilityTestIndicationsQueryHandler(IUoWManager uowManager,
        IEntityRepository<RepeatabilityTestModel, StaticTestId> testEntityRepository,
        ITypeMapper<RepeatabilityTestIndicationModel, RepeatabilityTestReadingDto> typeMapper)
    {
        _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
        _testEntityRepository = testEntityRepository ?? throw new ArgumentNullException(nameof(testEntityRepository));
        _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
    }

    public async Task<StaticRepeatabilityTestIndications> Handle(GetStaticRepeatabilityTestIndicationsQuery request, CancellationToken cancellationToken)
    {
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        // Disposed when Handle returns, so the repository read and the indication fetch share this
        // unit of work.
        using var unit = _uowManager.CreateUnitOfWork();

        var model = await _testEntityRepository.GetFromRepository(request.TestId, cancellationToken).ConfigureAwait(true);
        // Indications come from the model through an awaited call rather than a property, so the
        // model must be loaded first.
        var indications = await model.GetIndications().ConfigureAwait(true);

        // Sorting happens after mapping, on the mapped reading number, so readings stored as 3, 1,
        // 2 come back as 1, 2, 3; an empty set gives an empty array.
        return new StaticRepeatabilityTestIndications
            {
                Indications = indications
                    .Select(ind=> _typeMapper.Map(ind))
                    .OrderBy(ind => ind.ReadingId.ReadingNo)
                    .ToArray()
            };
    }
}
