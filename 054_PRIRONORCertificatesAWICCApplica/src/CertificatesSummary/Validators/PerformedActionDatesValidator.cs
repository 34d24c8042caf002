/*
 * Validates a PerformedActionsDatesDto against the PerformedActionsDatesCandidate domain type. It
 * inherits all behaviour from DataValidator and only supplies the type arguments and the two
 * factories.
 */
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Queries.GetPerformedActionsDates;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Validators;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Validators
{
    public class PerformedActionDatesValidator : DataValidator<PerformedActionsDatesDto, PerformedActionsDatesCandidate>
    {
        /// <summary>
        /// Adds no logic and forwards both factories unchanged to the base constructor.
        /// </summary>
        public PerformedActionDatesValidator(ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory) : base(specificationFactory, typeMapperFactory)
        {
        }
    }
}
