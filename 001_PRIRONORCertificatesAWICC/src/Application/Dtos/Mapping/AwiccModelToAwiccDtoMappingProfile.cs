/*
 * Configures AutoMapper to turn an AwiccModel into an AwiccDto. The nested TemperatureInfo and
 * ServicesAndTolerances values are lifted onto top-level DTO members, and every other member is
 * left to AutoMapper's matching by name.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Mapping;
using PRIRONOR.Certificates.AWICC.Domain;

namespace PRIRONOR.Certificates.AWICC.Application.Dtos.Mapping
{
    public class AwiccModelToAwiccDtoMappingProfile : Profile
    {
        public AwiccModelToAwiccDtoMappingProfile()
        {
            // UnitsOfMeasure lands in TemperatureUnitsOfMeasure because the names differ. The
            // other five targets take the nested source property of the same name.
            CreateMap<AwiccModel, AwiccDto>()
                .ForMember(t => t.TemperatureCoefficient, c => c.MapFrom(s => s.TemperatureInfo.TemperatureCoefficient))
                .ForMember(t => t.TemperatureRangeOnSite, c => c.MapFrom(s => s.TemperatureInfo.TemperatureRangeOnSite))
                .ForMember(t => t.TemperatureUnitsOfMeasure, c => c.MapFrom(s => s.TemperatureInfo.UnitsOfMeasure))
                .ForMember(t => t.Services, c => c.MapFrom(s => s.ServicesAndTolerances.Services))
                .ForMember(t => t.StandardTolerance, c => c.MapFrom(s => s.ServicesAndTolerances.StandardTolerance))
                .ForMember(t => t.UseCustomTolerance, c => c.MapFrom(s => s.ServicesAndTolerances.UseCustomTolerance));
        }

    }
}
