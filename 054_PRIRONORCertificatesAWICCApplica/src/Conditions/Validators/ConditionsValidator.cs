/*
 * Binds the inherited DataValidator to ConditionsDto and ConditionCandidate, passing its
 * specification and type-mapper factories straight to the base class, where all the validation
 * work itself is done.
 */
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Validators
{
    public class ConditionsValidator : DataValidator<ConditionsDto, ConditionCandidate>
    {
        public ConditionsValidator(ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory) : base(specificationFactory, typeMapperFactory)
        {
        }
    }
}
