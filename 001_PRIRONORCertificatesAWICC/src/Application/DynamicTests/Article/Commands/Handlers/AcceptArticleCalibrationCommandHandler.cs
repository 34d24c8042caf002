/*
 * Attaches a pending calibration to its test article and commits the change. The handler reads the
 * calibration from the calibration entity repository under the article id, which is the key the
 * create handler stored it under. It then loads the test article and passes the calibration to the
 * article's SetCalibration. Both reads, the attach and the commit all happen inside one unit of
 * work opened at the start of Handle.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TD.Contracts;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article;

namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Commands.Handlers;

public class AcceptArticleCalibrationCommandHandler : AsyncRequestHandler<AcceptArticleCalibrationCommand>
{
    private readonly IEntityRepository<TestArticleCalibration, Guid> _entityRepository;
    private readonly IArticlesRepository _articlesRepository;
    private readonly ITypeMapper<TestArticleCalibration, ArticleCalibrationDto> _calibrationMapper;
    private readonly IUoWManager _uowManager;

    public AcceptArticleCalibrationCommandHandler(IEntityRepository<TestArticleCalibration, Guid> entityRepository, IArticlesRepository articlesRepository, IUoWManager uowManager, ITypeMapper<TestArticleCalibration, ArticleCalibrationDto> calibrationMapper)
    {
        _entityRepository = entityRepository ?? throw new ArgumentNullException(nameof(entityRepository));
        _articlesRepository = articlesRepository ?? throw new ArgumentNullException(nameof(articlesRepository));
        _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
        _calibrationMapper = calibrationMapper ?? throw new ArgumentNullException(nameof(calibrationMapper));
    }

    protected override async Task Handle(AcceptArticleCalibrationCommand request, CancellationToken cancellationToken)
    {
        if (request is null)
            throw new ArgumentNullException(nameof(request));

        // The unit of work is disposed when Handle returns, after AcceptChanges has run.
        using var uow = _uowManager.CreateUnitOfWork();
        // This lookup uses request.ArticleId as its key. It must equal the calibration.ArticleId
        // that the create handler used in AddToRepository.
        var calibration = await _entityRepository.GetFromRepository(request.ArticleId, cancellationToken).ConfigureAwait(true);
        var articleData = await _articlesRepository.GetTestArticle(request.ArticleId, cancellationToken).ConfigureAwait(true);
        await articleData
            .SetCalibration(calibration, cancellationToken).ConfigureAwait(true);

        // This is the only commit. If either read or SetCalibration throws, this line is not
        // reached.
        await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
    }
}
