/*
 * Builds a TestStatusDto for one certificate stage from the AWICC model. Inside a unit of work it
 * loads the model and picks the static and dynamic lane test collections and their overall
 * statuses for the As Found or As Left stage. It then maps each static and dynamic lane through
 * the injected type mappers into arrays. The dynamic-articles-calibrated flag is copied from the
 * dynamic tests whatever the stage.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.AWICC.Domain.TestsData;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Services;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Tests.Queries.Handlers
{
    public class TestsStatusQueryHandler : IRequestHandler<GetTestsStatusQuery, TestStatusDto>
    {
        private readonly IUoWManager _uowManager;
        private readonly IAwiccRepository _awiccRepository;
        private readonly ITypeMapper<LaneDynamicTests, DynamicLaneTestStatus> _dynamicLanesMapper;
        private readonly ITypeMapper<LaneStaticTests, StaticLaneTestStatus> _staticLanesMapper;

        /// <summary>
        /// Only the unit-of-work manager and the repository are null-checked here; the two lane
        /// mappers are stored as given.
        /// </summary>
        public TestsStatusQueryHandler(IUoWManager uowManager, IAwiccRepository awiccRepository,
            ITypeMapper<LaneDynamicTests, DynamicLaneTestStatus> dynamicLanesMapper,
            ITypeMapper<LaneStaticTests, StaticLaneTestStatus> staticLanesMapper)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _awiccRepository = awiccRepository ?? throw new ArgumentNullException(nameof(awiccRepository));
            _dynamicLanesMapper = dynamicLanesMapper;
            _staticLanesMapper = staticLanesMapper;
        }

        public async Task<TestStatusDto> Handle(GetTestsStatusQuery request, CancellationToken cancellationToken)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            using (_uowManager.CreateUnitOfWork())
            {
                var model = await _awiccRepository.GetAwiccModel(cancellationToken).ConfigureAwait(true);
                // The tuple switch keeps the four stage-dependent values together, so the static
                // and dynamic lanes and statuses always come from the same stage. Any stage other
                // than AsFound or AsLeft throws NotSupportedException with a message of the form
                // "Stage=" followed by the value.
                var (staticTestsResult, dynamicTestsResult, staticTestStatus, dynamicTestStatus) = request.Stage switch
                    {
                        CertificateStage.AsFound => (model.Tests.StaticTests.AsFound, model.Tests.DynamicTests.AsFound,
                            model.Tests.StaticTests.AsFoundTestsStatus, model.Tests.DynamicTests.AsFoundTestsStatus),
                        CertificateStage.AsLeft => (model.Tests.StaticTests.AsLeft, model.Tests.DynamicTests.AsLeft,
                            model.Tests.StaticTests.AsLefTestStatus,
                            model.Tests.DynamicTests.AsLeftTestsStatus),
                        _ => throw new NotSupportedException(nameof(request.Stage) + "=" + request.Stage)
                    }
                    ;
                // ToArray runs both mappers while the unit of work is still open, so the returned
                // DTO holds finished arrays rather than deferred queries over the model.
                return new TestStatusDto
                {
                    StaticTestStatus = staticTestStatus,
                    DynamicTestStatus = dynamicTestStatus,
                    DynamicArticlesCalibrated = model.Tests.DynamicTests.DynamicArticlesCalibrated,
                    StaticLanesStatuses = staticTestsResult.Select(x => _staticLanesMapper.Map(x))
                        .ToArray(),
                    DynamicLanesStatuses = dynamicTestsResult.Select(x => _dynamicLanesMapper.Map(x)).ToArray()
                };
            }
        }
    }
}
