/*
 * Applies a partial update to one article's calibration record inside a unit of work. It loads the
 * calibration, applies each value the command supplies and skips those left null, then publishes
 * the mapped calibration in an ArticleCalibrationModifiedEvent, and only after that commits.
 * Pre-weight and test load follow a lock flag: when pre-weight is locked, only the test load may
 * change.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;
using PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Events;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Commands.Handlers
{
    public class ModifyArticleCalibrationCommandHandler : AsyncRequestHandler<ModifyArticleCalibrationCommand>
    {
        private readonly IUoWManager _uowManager;
        private readonly IMediator _mediator;
        private readonly ITypeMapper<TestArticleCalibration, ArticleCalibrationDto> _typeMapper;
        private readonly IEntityRepository<TestArticleCalibration, Guid> _entityRepository;
        private readonly ITestLoadFactory _testLoadFactory;

        /// <summary>
        /// Every dependency is required, so a null one fails at construction rather than on first
        /// use.
        /// </summary>
        public ModifyArticleCalibrationCommandHandler(IUoWManager uowManager, 
            IMediator mediator, 
            ITypeMapper<TestArticleCalibration, ArticleCalibrationDto> typeMapper,
            IEntityRepository<TestArticleCalibration, Guid> entityRepository,
            ITestLoadFactory testLoadFactory)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _testLoadFactory = testLoadFactory ?? throw new ArgumentNullException(nameof(testLoadFactory));
            _entityRepository = entityRepository ?? throw new ArgumentNullException(nameof(entityRepository));
        }
        protected override async Task Handle(ModifyArticleCalibrationCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            using (var uow = _uowManager.CreateUnitOfWork())
            {
                // The calibration is loaded by the command's ArticleId, which
                // ModifyArticleCalibrationCommandValidator requires to be non-empty.
                var calibration = await _entityRepository.GetFromRepository(request.ArticleId, cancellationToken).ConfigureAwait(true);

                // A null field in the command means "leave unchanged", and each setter below runs
                // only when its value is present.
                if (request.CorrectionFactor.HasValue)
                {
                    calibration.SetCorrectionFactor(request.CorrectionFactor.Value);
                }

                TestLoadDto testLoadDto = request.TestLoad;
                Shared.Domain.TestLoadData.ITestLoad testLoad = null;

                // The test load is built from the weight sets listed in the DTO, and the Value of
                // the factory's result becomes the new load.
                if (!(testLoadDto is null))
                {
                    var testLoadResult = await _testLoadFactory.CreateTestLoadFromWeightSets(testLoadDto.TestLoad, testLoadDto.UsedWeights, null, false, cancellationToken).ConfigureAwait(true);
                    testLoad = testLoadResult.Value;
                }

                // When pre-weight is locked, request.PreWeight is ignored and only a newly built
                // test load is applied.
                if (calibration.PreWeightLocked)
                {
                    if (!(testLoad is null))
                    {
                        await calibration.SetTestLoad(testLoad).ConfigureAwait(true);
                    }
                }
                else
                {
                    // When pre-weight is unlocked, pre-weight and test load are set together, and
                    // only if a pre-weight is given. For example, a null PreWeight with a TestLoad
                    // leaves the load unchanged, while a PreWeight without a TestLoad passes a
                    // null testLoad.
                    if (!(request.PreWeight is null))
                    {
                        await calibration.SetPreWeightAndTestLoad(request.PreWeight.Value, testLoad).ConfigureAwait(true);
                    }
                }

                // The four readings are applied in a fixed order, static before dynamic, and each
                // setter is awaited before the next.
                if (request.StaticReading1.HasValue)
                {
                    await calibration.SetStaticReading1(request.StaticReading1.Value).ConfigureAwait(true);
                }

                if (request.StaticReading2.HasValue)
                {
                    await calibration.SetStaticReading2(request.StaticReading2.Value).ConfigureAwait(true);
                }

                if (request.DynamicReading1.HasValue)
                {
                    await calibration.SetDynamicReading1(request.DynamicReading1.Value).ConfigureAwait(true);
                }

                if (request.DynamicReading2.HasValue)
                {
                    await calibration.SetDynamicReading2(request.DynamicReading2.Value).ConfigureAwait(true);
                }

                // The event is published while the unit of work is still open and before
                // AcceptChanges, so if a handler throws, the commit is never reached.
                await _mediator.Publish(new ArticleCalibrationModifiedEvent
                {
                    ArticleId = request.ArticleId,
                    ModifiedCalibration = _typeMapper.Map(calibration)
                }, cancellationToken).ConfigureAwait(true);

                await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
            }
        }
    }
}
