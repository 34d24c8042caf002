/*
 * Ties the generic data validator base to correction factor DTOs and candidates, passing both
 * factories straight to the base constructor; it adds no members, so all its behaviour is
 * inherited from DataValidator.
 */
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.TypeMapping;


namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Validators
{
    public class CorrectionFactorValidator : DataValidator<CorrectionFactorDto, CorrectionFactorCandidate>
    {
        public CorrectionFactorValidator(
            ISpecificationFactory specificationFactory,
            ITypeMapperFactory typeMapperFactory)
            : base(specificationFactory, typeMapperFactory) { }
    }
}
