/*
 * Validates MID options DTOs against the MIDOptionsCandidate type. All of its behaviour comes from
 * DataValidator, which receives the specification and type-mapper factories.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain;
using NorreRo.Common.Application;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MID.Validators
{
    public class MIDOptionsValidator : DataValidator<MIDOptionsDto, MIDOptionsCandidate>
    {
        public MIDOptionsValidator(ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory) : base(specificationFactory, typeMapperFactory)
        {
        }
    }
}
