/*
 * Registers AutoMapper maps that turn weighing device, range, terminal and display-mode models
 * into event objects. Each map names its source members explicitly, which matters where names
 * differ, for example Class to DeviceClass or Readability to DValue. WeighingDeviceRangeModel is
 * the source of two maps, so callers choose the result by the destination type they request.
 */
using AutoMapper;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Events;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceData;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Mapping;

public class WeighingDeviceMappingProfile : Profile
{
    /// <summary>
    /// AutoMapper reads these maps when the profile is added to a mapper configuration, so every
    /// map must be registered here in the constructor.
    /// </summary>
    public WeighingDeviceMappingProfile()
    {
        CreateMap<WeighingDeviceModel, WeighingDeviceCreatedEvent>()
           .ForMember(t => t.DeviceId, c => c.MapFrom(s => s.DeviceId))
           .ForMember(t => t.InstrumentType, c => c.MapFrom(s => s.InstrumentType))
           .ForMember(t => t.AlternateAssetId, c => c.MapFrom(s => s.AlternateAssetNumber))
           .ForMember(t => t.AlternateModelName, c => c.MapFrom(s => s.AlternateModel))
           .ForMember(t => t.AssetNumber, c => c.MapFrom(s => s.AssetNumber))
           .ForMember(t => t.DeviceClass, c => c.MapFrom(s => s.Class))
           .ForMember(t => t.DeviceType, c => c.MapFrom(s => s.Type))
           .ForMember(t => t.Manufacturer, c => c.MapFrom(s => s.Manufacturer))
           .ForMember(t => t.ModelName, c => c.MapFrom(s => s.Model))
           .ForMember(t => t.SerialNumber, c => c.MapFrom(s => s.SerialNumber))
           .ForMember(t => t.UnitOfMeasure, c => c.MapFrom(s => s.WeighingUnitOfMeasure))
           .ForMember(t => t.Ranges, c => c.MapFrom(s => s.Ranges));

        // Readability becomes DValue and Verification becomes EValue; Capacity keeps its name.
        CreateMap<WeighingDeviceRangeModel, RangeNotifyInfo>()
            .ForMember(t => t.Capacity, c => c.MapFrom(s => s.Capacity))
            .ForMember(t => t.DValue, c => c.MapFrom(s => s.Readability))
            .ForMember(t => t.EValue, c => c.MapFrom(s => s.Verification));
        CreateMap<TerminalDataModel, TerminalDataSetEvent>()
             .ForMember(dest => dest.TerminalAssetNo, opts => opts.MapFrom(src => src.TerminalAssetNumber))
             .ForMember(dest => dest.TerminalModel, opts => opts.MapFrom(src => src.TerminalModel))
             .ForMember(dest => dest.TerminalSerialNo, opts => opts.MapFrom(src => src.TerminalSerialNumber));
        // Only RangeId and Verification are mapped explicitly from the range model for this event.
        CreateMap<WeighingDeviceRangeModel, WeighingRangeVerificationChangedEvent>()
            .ForMember(dest => dest.RangeId, opts => opts.MapFrom(src => src.RangeId))
            .ForMember(dest => dest.Verification, opts => opts.MapFrom(src => src.Verification));
        // The source's Mode feeds DisplayMode, while HighResolutionValue carries across under the
        // same name.
        CreateMap<WeighingDeviceDisplayModeModel, WeighingDisplayModeChangedEvent>()
            .ForMember(dest => dest.DisplayMode, opts => opts.MapFrom(src => src.Mode))
            .ForMember(dest => dest.HighResolutionValue, opts => opts.MapFrom(src => src.HighResolutionValue));
    }
}
