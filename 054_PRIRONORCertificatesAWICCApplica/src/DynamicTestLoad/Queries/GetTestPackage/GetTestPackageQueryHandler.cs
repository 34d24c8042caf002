/*
 * Answers a test-package query in two steps. It loads the article reference-weight read model for
 * the request's test load id from the repository, passing the cancellation token through. The type
 * mapper then turns that read model into the returned DTO. Nothing is filtered or computed here,
 * so the DTO's content depends only on the repository and the mapping.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetTestPackage
{
    public class GetTestPackageQueryHandler : IRequestHandler<GetTestPackageQuery, ArticleReferenceWeightDto>
    {
        private readonly IDynamicTestLoadReadModelRepository _repository;
        private readonly ITypeMapper _typeMapper;

        public GetTestPackageQueryHandler(IDynamicTestLoadReadModelRepository repository, ITypeMapper typeMapper)
        {
            // Both dependencies are checked when the handler is built, so a missing registration
            // fails at construction rather than on the first query.
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        public async Task<ArticleReferenceWeightDto> Handle(GetTestPackageQuery request,
            CancellationToken cancellationToken)
        {
            // A null request throws before the repository is called.
            request = request ?? throw new ArgumentNullException(nameof(request));

            return _typeMapper.Map<ArticleReferenceWeightReadModel, ArticleReferenceWeightDto>(
                await _repository.GetArticleReferenceWeightReadModelAsync(request.TestLoadId, cancellationToken)
                    .ConfigureAwait(false));
        }
    }
}
