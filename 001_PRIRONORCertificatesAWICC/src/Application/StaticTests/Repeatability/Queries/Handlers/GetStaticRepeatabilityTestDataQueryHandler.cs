/*
 * Returns the stored test load of a static repeatability test. The test entity is read inside a
 * unit of work, and its test load is passed through the test-load mapper to build the data object.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Mapping;
using PRIRONOR.Certificates.AWICC.Domain.DeviceData;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Repeatability;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.StaticTests.Repeatability.Queries.Handlers;

public class GetStaticRepeatabilityTestDataQueryHandler
    : IRequestHandler<GetStaticRepeatabilityTestDataQuery, StaticRepeatabilityTestData>
    {
    private readonly IUoWManager _uowManager;
    private readonly IEntityRepository<RepeatabilityTestModel, StaticTestId> _testEntityRepository;
    private readonly ITestLoadToDtoMapper _dtoMapper;

    public GetStaticRepeatabilityTestDataQueryHandler(
        IUoWManager uowManager,
        IEntityRepository<RepeatabilityTestModel, StaticTestId> testEntityRepository,
        ITestLoadToDtoMapper dtoMapper)
        {
        _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
        _testEntityRepository = testEntityRepository ?? throw new ArgumentNullException(nameof(testEntityRepository));
        _dtoMapper = dtoMapper ?? throw new ArgumentNullException(nameof(dtoMapper));
        }

    public async Task<StaticRepeatabilityTestData> Handle(GetStaticRepeatabilityTestDataQuery request, CancellationToken cancellationToken)
        {
        if (request == null)
            {
            throw new ArgumentNullException(nameof(request));
            }

        // The unit of work lives until Handle returns, which covers both the repository read and
        // the awaited mapping.
        using var unit = _uowManager.CreateUnitOfWork();
        var model = await _testEntityRepository.GetFromRepository(request.TestId, cancellationToken).ConfigureAwait(true);

        // Only the test load goes into the result; the model's value, which the configuration
        // handler treats as possibly null, is passed to the mapper unchanged and its awaited
        // output is returned.
        return new StaticRepeatabilityTestData
            {
                TestLoad = await _dtoMapper.MapAsync(model.TestLoad, cancellationToken).ConfigureAwait(true)
            };
        }
    }
