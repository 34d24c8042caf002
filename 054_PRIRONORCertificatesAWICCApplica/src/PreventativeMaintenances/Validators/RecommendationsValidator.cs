/*
 * Binds RecommendationsDto to RecommendationsCandidate as a DataValidator. It declares only a
 * constructor, so all of its validation is inherited from the base class.
 */
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using Dto = PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos.RecommendationsDto;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Validators
{
    public class RecommendationsValidator : DataValidator<Dto, RecommendationsCandidate>
    {
        /// <summary>
        /// Its only job is to pass both factories to the base class constructor.
        /// </summary>
        public RecommendationsValidator(ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory) : base(specificationFactory, typeMapperFactory) { }
    }
}
