/*
 * Binds the generic DataValidator to the static repeatability DTO and candidate types, adding no
 * rules of its own.
 */
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Candidates;
using NorreRo.Common.Application;
using TMapperFactory = PRIRONOR.TypeMapping.ITypeMapperFactory;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Validators
{
	public class StaticRepeatabilityValidator : DataValidator<StaticRepeatabilityDto, StaticRepeatabilityCandidate>
	{
		/// <summary>
		/// Both factories are handed unchanged to the base constructor; this class keeps no fields.
		/// </summary>
		public StaticRepeatabilityValidator(ISpecificationFactory specificationFactory,
		                                    TMapperFactory typeMapperFactory)
			: base(specificationFactory, typeMapperFactory) { }
	}
}
