/*
 * Pairs WeighingComponentsDto with WeighingComponentsCandidate under DataValidator. Only a
 * constructor is declared here, so every check it performs is inherited from the base class.
 */
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using Dto = PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos.WeighingComponentsDto;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Validators
{
    public class WeighingComponentsValidator : DataValidator<Dto, WeighingComponentsCandidate>
    {
        /// <summary>
        /// Hands its two injected factories straight to the base class constructor.
        /// </summary>
        public WeighingComponentsValidator(ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory) : base(specificationFactory, typeMapperFactory) { }
    }
}
