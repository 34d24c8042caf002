/*
 * Declares the validator for article certificate remarks by pairing ArticleCertificateRemarksDto
 * with ArticleCertificateRemarksCandidate in DataValidator. It adds no logic of its own: all
 * behaviour comes from the base class, which receives both injected factories unchanged.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates;
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Validators
{
    public class ArticleCertificateRemarksValidator : DataValidator<ArticleCertificateRemarksDto, ArticleCertificateRemarksCandidate>
    {
        public ArticleCertificateRemarksValidator(ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory)
            : base(specificationFactory, typeMapperFactory)
        {
        }
    }
}
