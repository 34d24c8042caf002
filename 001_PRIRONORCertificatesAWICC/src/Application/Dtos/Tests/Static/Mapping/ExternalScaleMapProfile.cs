/*
 * AutoMapper profile that registers a one-way map from the domain external-scale model to
 * ExternalScaleDto, copying each of the four properties by name.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static;

namespace PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Static.Mapping
{
    public class ExternalScaleMapProfile : Profile
    {
        public ExternalScaleMapProfile()
        {
            // A DTO property added later is filled only if the model has a property of the same
            // name or a ForMember line is added here.
            CreateMap<ExternalScaleModel, ExternalScaleDto>()
                .ForMember(t => t.Manufacturer, cfg => cfg.MapFrom(s => s.Manufacturer))
                .ForMember(t => t.LastCalibrationDate, cfg => cfg.MapFrom(s => s.LastCalibrationDate))
                .ForMember(t => t.SerialNumber, cfg => cfg.MapFrom(s => s.SerialNumber))
                .ForMember(t => t.Readability, cfg => cfg.MapFrom(s => s.Readability))
                ;
        }
    }
}
