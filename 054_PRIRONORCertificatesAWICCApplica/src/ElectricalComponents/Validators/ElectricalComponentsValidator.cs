/*
 * Validates the electrical component DTO against ElectricalComponentCandidate. All behaviour comes
 * from the DataValidator base class, which gets the specification and type mapper factories.
 */
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Validators
{
    public class ElectricalComponentsValidator : DataValidator<ElectricalComponentDto, ElectricalComponentCandidate>
    {
        public ElectricalComponentsValidator(ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory) : base(specificationFactory, typeMapperFactory)
        {
        }
    }
}
