/*
 * AutoMapper profile mapping the temperature read model and essence to TemperatureDto by matching
 * member names, and the DTO back to a TemperatureCandidate.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.ValueObjects;
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Candidates;

namespace PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Mappings;

public class TemperatureMappings : Profile
{
   public TemperatureMappings()
   {
      CreateMap<TemperatureReadModel, TemperatureDto>();

      // The essence holds a unit object while the DTO holds a string, so the unit's DisplayName is
      // copied explicitly.
      CreateMap<TemperatureEssence, TemperatureDto>()
         .ForMember(d => d.UnitOfMeasure, o => o.MapFrom(s => s.UnitOfMeasure.DisplayName));

      CreateMap<TemperatureDto, TemperatureCandidate>();
   }
}
