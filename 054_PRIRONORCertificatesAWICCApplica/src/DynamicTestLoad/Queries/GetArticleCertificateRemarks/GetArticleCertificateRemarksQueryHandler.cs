/*
 * Answers the article certificate remarks query by loading the remarks aggregate from the
 * repository and mapping it to ArticleCertificateRemarksDto with the type mapper. A failure from
 * the repository passes through unchanged, and only a success value is mapped.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetArticleCertificateRemarks
{
    using CSharpFunctionalExtensions;
    using DDD.Core.Domain.Validation;
    using Domain.Context.DynamicTestLoad.Contracts;
    using Dtos;
    using MediatR;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public class GetArticleCertificateRemarksQueryHandler 
        : IRequestHandler<GetArticleCertificateRemarksQuery, Result<ArticleCertificateRemarksDto, IValidationState>>
    {
        private readonly IArticleCertificateRemarksRepository _repository;
        private readonly TypeMapping.ITypeMapper _typeMapper;

        public GetArticleCertificateRemarksQueryHandler(
            IArticleCertificateRemarksRepository repository,
            TypeMapping.ITypeMapper typeMapper)
        {
            // Both dependencies are required, so a missing registration fails at construction
            // rather than on the first query.
            _repository = repository ??
                throw new ArgumentNullException(nameof(repository));
            _typeMapper = typeMapper ??
                throw new ArgumentNullException(nameof(typeMapper));
        }

        public async Task<Result<ArticleCertificateRemarksDto, IValidationState>> Handle(
            GetArticleCertificateRemarksQuery request,
            CancellationToken cancellationToken)
        {
            // The request is only checked for null, and none of its contents are read.
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // Map runs only on a successful repository result. A failure keeps its
            // IValidationState error and skips the mapper.
            return await _repository
                .GetAsync(cancellationToken)
                .Map(remarks => _typeMapper.Map<Domain.Context.DynamicTestLoad.Aggregate.ArticleCertificateRemarks,
                    ArticleCertificateRemarksDto>(remarks))
                .ConfigureAwait(false);
        }
    }
}
