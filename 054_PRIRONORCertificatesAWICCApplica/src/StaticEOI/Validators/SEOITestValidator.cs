using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Validators
{
    /// <summary>
    /// Validador para el DTO de SEOITest que mapea a SEOITestCandidate
    /// Sigue el patrón DataValidator con mapeo DTO → Candidate
    /// </summary>
    public class SEOITestValidator : DataValidator<SEOITestDto, SEOITestCandidate>
    {
        /// <summary>
        /// Constructor que inyecta las dependencias necesarias
        /// </summary>
        /// <param name="specificationFactory">Factory para crear especificaciones de validación</param>
        /// <param name="typeMapperFactory">Factory para crear mapeadores de tipos (DTO → Candidate)</param>
        public SEOITestValidator(ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory)
            : base(specificationFactory, typeMapperFactory)
        {
        }
    }
}
