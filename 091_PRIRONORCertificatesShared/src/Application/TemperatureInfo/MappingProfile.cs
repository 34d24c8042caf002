/*
 * Registers AutoMapper conversions so that temperature data flows from a candidate into the domain
 * model, and from that model into the set event.
 */
using AutoMapper;
using PRIRONOR.Certificates.Shared.Application.TemperatureInfo.Events;
using PRIRONOR.Certificates.Shared.Domain.AWICC.TemperatureInfoData;
using PRIRONOR.Certificates.Shared.Domain.TemperatureInfo.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.TemperatureInfo;
public class MappingProfile : Profile
{
  public MappingProfile()
  {
    // Members with matching names map to each other by AutoMapper convention.
    CreateMap<TemperatureInfoModel, TemperatureInfoSetEvent>();
    CreateMap<TemperatureInfoCandidate, TemperatureInfoModel>();
  }
}
