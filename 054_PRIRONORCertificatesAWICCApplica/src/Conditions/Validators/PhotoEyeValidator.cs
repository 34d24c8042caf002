/*
 * Binds the inherited DataValidator to PhotoEyesDto and PhotoEyesCandidate, handing both factories
 * unchanged to the base class, which performs all of the validation.
 */
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Validators
{
    public class PhotoEyeValidator : DataValidator<PhotoEyesDto, PhotoEyesCandidate>
    {
        public PhotoEyeValidator(ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory) : base(specificationFactory, typeMapperFactory)
        {
        }
    }
}
