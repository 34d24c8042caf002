/*
 * Declares the validator that pairs temperature DTOs with TemperatureCandidate. All of its
 * behaviour comes from the DataValidator base, which receives the specification and type-mapper
 * factories unchanged.
 */
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Validators
{
    public class TemperatureValidator : DataValidator<TemperatureDto, TemperatureCandidate>
    {
        public TemperatureValidator(ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory) : base(specificationFactory, typeMapperFactory)
        {
        }
    }
}
