/*
 * Declares the dynamic test load validator by pairing DynamicTestLoadDto with
 * DynamicTestLoadCandidate in DataValidator. It adds no logic, so all behaviour comes from the
 * base class, which gets both injected factories unchanged.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates;
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Validators
{
    public class DynamicTestLoadValidator : DataValidator<DynamicTestLoadDto, DynamicTestLoadCandidate>
    {
        public DynamicTestLoadValidator(ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory)
            : base(specificationFactory, typeMapperFactory)
        {
        }
    }
}
