/*
 * Returns an article's calibration as a DTO, whether or not it has been accepted yet. The handler
 * first uses the calibration already attached to the loaded test article, which is set by the
 * accept handler. If there is none, it falls back to the pending calibration held in the
 * calibration entity repository under the article id, which is placed there by the create handler.
 * If neither exists, it throws DomainValidationException.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;
using PRIRONOR.Certificates.AWICC.Domain.DeviceData;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;
using PRIRONOR.TD.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article;

namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Queries.Handlers;

public class GetDynamicTestArticleCalibrationQueryHandler : IRequestHandler<GetDynamicTestArticleCalibrationQuery, ArticleCalibrationDto>
{
    private readonly IUoWManager _uowManager;
    private readonly IArticlesRepository _articlesRepository;
    private readonly IEntityRepository<TestArticleCalibration, Guid> _tmpRepository;
    private readonly ITypeMapper<TestArticleCalibration, ArticleCalibrationDto> _mapper;

    public GetDynamicTestArticleCalibrationQueryHandler(IUoWManager uowManager,
        IArticlesRepository articlesRepository,
        ITypeMapper<TestArticleCalibration, ArticleCalibrationDto> mapper,
        IEntityRepository<TestArticleCalibration, Guid> tmpRepository)
    {
        _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
        _articlesRepository = articlesRepository ?? throw new ArgumentNullException(nameof(articlesRepository));
        _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        _tmpRepository = tmpRepository ?? throw new ArgumentNullException(nameof(tmpRepository));
    }

    public async Task<ArticleCalibrationDto> Handle(GetDynamicTestArticleCalibrationQuery request, CancellationToken cancellationToken)
    {
        if (request is null)
            throw new ArgumentNullException(nameof(request));

        using IUnitOfWork uow = _uowManager.CreateUnitOfWork();

        var article = await _articlesRepository.GetTestArticle(request.ArticleId, cancellationToken).ConfigureAwait(true);

        var calibration = article.Calibration;
        // Case by case: an accepted article has Calibration set and the fallback is skipped. A
        // created but unaccepted one has null here and is found in the repository. A cancelled or
        // never-started one reaches the throw.
        if (calibration == null)
        {
            // On success, the out argument overwrites the null local, so the mapping below
            // receives the pending calibration.
            if (!await _tmpRepository.TryGetFromRepository(request.ArticleId, out calibration, cancellationToken).ConfigureAwait(true))
                throw new DomainValidationException($"No calibration for article {request.ArticleId} found");
        }

        // Both sources yield a TestArticleCalibration, so one mapper covers the attached case and
        // the pending case.
        return _mapper.Map(calibration);
    }
}
