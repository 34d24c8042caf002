/*
 * Validates a CertificateSummaryDto against the CertificateSummaryCandidate domain type. All
 * checking comes from DataValidator; this class only fixes the two type arguments and passes its
 * factories on.
 */
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Validators;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Specifications;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Validators
{
    public class CertificateSummaryValidator : DataValidator<CertificateSummaryDto, CertificateSummaryCandidate>
    {
        /// <summary>
        /// Both factories go unchanged to the DataValidator constructor, and this class adds no
        /// rules of its own.
        /// </summary>
        public CertificateSummaryValidator(ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory) : base(specificationFactory, typeMapperFactory)
        {
        }
    }
}
