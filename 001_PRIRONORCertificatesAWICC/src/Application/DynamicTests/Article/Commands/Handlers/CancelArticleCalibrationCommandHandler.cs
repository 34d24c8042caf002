/*
 * Discards an article's pending calibration by removing the repository entry keyed by the article
 * id. This is the same key the create handler stores it under. A unit of work is opened here, but
 * AcceptChanges is not called on it.
 */
using Castle.Core.Logging;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Commands.Handlers;

public class CancelArticleCalibrationCommandHandler : AsyncRequestHandler<CancelArticleCalibrationCommand>
{
    private readonly IEntityRepository<TestArticleCalibration, Guid> _repository;
    private readonly IUoWManager _uowManager;

    public CancelArticleCalibrationCommandHandler(IEntityRepository<TestArticleCalibration, Guid> repository, IUoWManager uowManager)
    {
        _repository = repository;
        _uowManager = uowManager;
    }

    /// <summary>
    /// After this removal, the accept handler and the calibration query's fallback lookup can no
    /// longer find this article's pending calibration.
    /// </summary>
    protected override async Task Handle(CancelArticleCalibrationCommand request, CancellationToken cancellationToken)
    {
        if (request is null)
            throw new ArgumentNullException(nameof(request));

        using var uow = _uowManager.CreateUnitOfWork();

        // Remove the calibration from the repository without storing in domain database
        await _repository.RemoveFromRepository(request.ArticleId, cancellationToken).ConfigureAwait(true);
    }
}
