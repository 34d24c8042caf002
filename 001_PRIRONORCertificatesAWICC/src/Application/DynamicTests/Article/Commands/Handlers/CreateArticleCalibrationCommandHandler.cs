/*
 * Starts a calibration session for a test article without changing the article itself. The handler
 * loads the article and rejects it if it is already calibrated. The factory then builds a
 * TestArticleCalibration for the chosen target (external scale or device) and the conveyor. The
 * result is stored in the calibration entity repository keyed by its ArticleId, where the accept,
 * cancel and query handlers look it up. No AcceptChanges is called, so the article is not modified
 * here.
 */
using Castle.Core.Logging;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article;
using PRIRONOR.Certificates.AWICC.Repositories;
using System;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Commands.Handlers;

public class CreateArticleCalibrationCommandHandler : AsyncRequestHandler<CreateArticleCalibrationCommand>
{
    private readonly IEntityRepository<TestArticleCalibration, Guid> _repository;
    private readonly ITestArticleCalibrationFactory _testArticleCalibrationFactory;
    private readonly IArticlesRepository _articlesRepository;
    private readonly IUoWManager _uowManager;

    public CreateArticleCalibrationCommandHandler(IEntityRepository<TestArticleCalibration, Guid> repository, 
        ITestArticleCalibrationFactory testArticleCalibrationFactory, 
        IUoWManager uowManager,
        IArticlesRepository articlesRepository)
    {
        _repository = repository;
        _testArticleCalibrationFactory = testArticleCalibrationFactory;
        _uowManager = uowManager;
        _articlesRepository = articlesRepository;
    }

    protected override async Task Handle(CreateArticleCalibrationCommand request, CancellationToken cancellationToken)
    {
        if (request is null)
            throw new ArgumentNullException(nameof(request));

        using var uow = _uowManager.CreateUnitOfWork();

        var article = await _articlesRepository.GetTestArticle(request.ArticleId, cancellationToken).ConfigureAwait(true);
        // Blocks a second session for an article that already holds a calibration and throws
        // DomainValidationException.
        if (article.Calibrated)
            throw new DomainValidationException("Article already calibrated!");
        // Create a calibration session and store it in store (tmp repo), do not add to domain db yet
        TestArticleCalibration calibration = await _testArticleCalibrationFactory.CreateArticleCalibration(article,
                request.UseExternalScale
                    ? TestArticleCalibrationTarget.ExternalScale
                    : TestArticleCalibrationTarget.Device,
                request.TargetConveyorId,
                cancellationToken)
            .ConfigureAwait(true);
        // The key is calibration.ArticleId as returned by the factory. Later lookups use the
        // request's article id, so the two must match.
        await _repository.AddToRepository(calibration.ArticleId, calibration, cancellationToken).ConfigureAwait(true);
    }
}
