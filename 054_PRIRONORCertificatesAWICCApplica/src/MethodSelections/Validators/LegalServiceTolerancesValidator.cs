/*
 * Binds the generic DataValidator to LegalServicesTolerancesValidationDto and
 * LegalServicesTolerancesSpecificationCandidate. It adds no members, so all validation behaviour
 * comes from the base class.
 */
using NorreRo.Common.Application;
using NorreRo.Common.Domain;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Validators
{
    public sealed class LegalServiceTolerancesValidator 
        : DataValidator<LegalServicesTolerancesValidationDto, LegalServicesTolerancesSpecificationCandidate>
    {
        /// <summary>
        /// Both factories pass straight to the base; the class is sealed, so it cannot be extended.
        /// </summary>
        public LegalServiceTolerancesValidator(ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory)
            : base(specificationFactory, typeMapperFactory)
        {
        }
    }
}
