/*
 * Defines AutoMapper maps that turn weighing device domain models, meaning devices, their ranges,
 * terminal data and display mode, into a device DTO and several change or creation events. The two
 * device-level maps convert each device range through the separate range maps declared here:
 * WeighingRangeDto for the DTO and RangeNotifyInfo for the created event. Members that are not
 * configured explicitly fall back to AutoMapper's same-name matching.
 */
using AutoMapper;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceData;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Events;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.EP.Application.WeighingDevice.Mapping
{
    public class WeighingDeviceMappingProfile : Profile
    {
        /// <summary>
        /// All maps are registered when the profile is constructed. AutoMapper resolves the nested
        /// range maps when it builds the configuration, so the order of these CreateMap calls does
        /// not matter.
        /// </summary>
        public WeighingDeviceMappingProfile()
        {
            // DeviceClass.None becomes an empty string, and any other class becomes its enum
            // member name. If Terminal or Location is null, the terminal and location fields are
            // set to null instead of being read from the missing object. Ranges is mapped element
            // by element using the WeighingDeviceRangeModel to WeighingRangeDto map below.
            CreateMap<WeighingDeviceModel, WeighingDeviceDto>()
                .ForMember(t => t.DeviceId, o => o.MapFrom(s => s.DeviceId))
                .ForMember(t => t.DeviceType, o => o.MapFrom(s => s.Type))
                .ForMember(t => t.InstrumentType, o => o.MapFrom(s => s.InstrumentType))
                .ForMember(t => t.ModelName, o => o.MapFrom(s => s.Model))
                .ForMember(t => t.SerialNumber, o => o.MapFrom(s => s.SerialNumber))
                .ForMember(t => t.UnitOfMeasure, o => o.MapFrom(s => s.WeighingUnitOfMeasure))
                .ForMember(t => t.AlternateModelName, o => o.MapFrom(s => s.AlternateModel))
                .ForMember(t => t.DeviceClass, o => o.MapFrom(s => s.Class == DeviceClass.None ? string.Empty : s.Class.ToString()))
                .ForMember(t => t.Manufacturer, o => o.MapFrom(s => s.Manufacturer))
                .ForMember(t => t.AssetNumber, o => o.MapFrom(s => s.AssetNumber))
                .ForMember(t => t.AlternateAssetNumber, o => o.MapFrom(s => s.AlternateAssetNumber))
                .ForMember(t => t.TerminalAssetNumber, o => o.MapFrom(s => s.Terminal == null ? null : s.Terminal.TerminalAssetNumber))
                .ForMember(t => t.TerminalModel, o => o.MapFrom(s => s.Terminal == null ? null : s.Terminal.TerminalModel))
                .ForMember(t => t.TerminalSerialNumber, o => o.MapFrom(s => s.Terminal == null ? null : s.Terminal.TerminalSerialNumber))
                .ForMember(t => t.Description, o => o.MapFrom(s => s.Description))
                .ForMember(t => t.Building, o => o.MapFrom(s => s.Location == null ? null : s.Location.Building))
                .ForMember(t => t.Floor, o => o.MapFrom(s => s.Location == null ? null : s.Location.Floor))
                .ForMember(t => t.Room, o => o.MapFrom(s => s.Location == null ? null : s.Location.Room))
                .ForMember(t => t.Ranges, o => o.MapFrom(s => s.Ranges));

            // Readability is renamed to DValue and Verification to EValue. Other range members,
            // such as capacity, are copied only when their names match.
            CreateMap<WeighingDeviceRangeModel, WeighingRangeDto>()
                .ForMember(t => t.DValue, o => o.MapFrom(s => s.Readability))
                .ForMember(t => t.EValue, o => o.MapFrom(s => s.Verification));

            // Unlike the DTO map, DeviceClass is passed through without the None-to-empty-string
            // conversion. AlternateAssetNumber goes to AlternateAssetId, and Ranges elements use
            // the RangeNotifyInfo map that follows.
            CreateMap<WeighingDeviceModel, WeighingDeviceCreatedEvent>()
                .ForMember(t => t.DeviceId, o => o.MapFrom(s => s.DeviceId))
                .ForMember(t => t.InstrumentType, o => o.MapFrom(s => s.InstrumentType))
                .ForMember(t => t.AlternateAssetId, o => o.MapFrom(s => s.AlternateAssetNumber))
                .ForMember(t => t.AlternateModelName, o => o.MapFrom(s => s.AlternateModel))
                .ForMember(t => t.AssetNumber, o => o.MapFrom(s => s.AssetNumber))
                .ForMember(t => t.DeviceClass, o => o.MapFrom(s => s.Class))
                .ForMember(t => t.DeviceType, o => o.MapFrom(s => s.Type))
                .ForMember(t => t.Manufacturer, o => o.MapFrom(s => s.Manufacturer))
                .ForMember(t => t.ModelName, o => o.MapFrom(s => s.Model))
                .ForMember(t => t.SerialNumber, o => o.MapFrom(s => s.SerialNumber))
                .ForMember(t => t.UnitOfMeasure, o => o.MapFrom(s => s.WeighingUnitOfMeasure))
                .ForMember(t => t.Ranges, o => o.MapFrom(s => s.Ranges));

            // Map the Device Model Range to a Range Notify Info
            CreateMap<WeighingDeviceRangeModel, RangeNotifyInfo>()
                .ForMember(t => t.Capacity, o => o.MapFrom(s => s.Capacity))
                .ForMember(t => t.DValue, o => o.MapFrom(s => s.Readability))
                .ForMember(t => t.EValue, o => o.MapFrom(s => s.Verification));

            // Only the naming differs: the Number suffix on the source becomes No on the event,
            // and TerminalModel is copied as is.
            CreateMap<TerminalDataModel, TerminalDataSetEvent>()
                .ForMember(dest => dest.TerminalAssetNo, opts => opts.MapFrom(src => src.TerminalAssetNumber))
                .ForMember(dest => dest.TerminalModel, opts => opts.MapFrom(src => src.TerminalModel))
                .ForMember(dest => dest.TerminalSerialNo, opts => opts.MapFrom(src => src.TerminalSerialNumber));

            // Carries the range identity with its new Verification value. Any other event members
            // are filled only by matching names.
            CreateMap<WeighingDeviceRangeModel, WeighingRangeVerificationChangedEvent>()
                .ForMember(dest => dest.RangeId, opts => opts.MapFrom(src => src.RangeId))
                .ForMember(dest => dest.Verification, opts => opts.MapFrom(src => src.Verification));

            // Mode is renamed to DisplayMode, and HighResolutionValue is copied unchanged.
            CreateMap<WeighingDeviceDisplayModeModel, WeighingDisplayModeChangedEvent>()
                .ForMember(dest => dest.DisplayMode, opts => opts.MapFrom(src => src.Mode))
                .ForMember(dest => dest.HighResolutionValue, opts => opts.MapFrom(src => src.HighResolutionValue));
        }
    }
}
