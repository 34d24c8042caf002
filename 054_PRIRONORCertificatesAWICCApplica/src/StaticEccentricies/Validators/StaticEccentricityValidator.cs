/*
 * Binds the generic DataValidator to the static eccentricity DTO and its candidate type. The class
 * adds no rules of its own, so its behaviour comes from the base, built with the given factories.
 */
using CSharpFunctionalExtensions;
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Validators
{
    public sealed class StaticEccentricityValidator : DataValidator<StaticEccentricityDto, StaticEccentricityCandidate>
    {
        /// <summary>
        /// Both factories are passed to the base unchanged; nothing is checked or stored here.
        /// </summary>
        public StaticEccentricityValidator( ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory ) : base( specificationFactory, typeMapperFactory )
        {
        }


    }
}
