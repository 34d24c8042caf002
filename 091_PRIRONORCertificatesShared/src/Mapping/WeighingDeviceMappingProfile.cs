/*
 * Registers AutoMapper maps that turn weighing device models into DTOs. The device map renames
 * several members and flattens its terminal and location parts into top-level fields. It maps its
 * ranges through the second map, the range map, which AutoMapper looks up when converting the
 * Ranges collection.
 */
namespace PRIRONOR.Certificates.Shared.Mapping
{
    using System;
    using System.Linq.Expressions;
    using AutoMapper;
    using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
    using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
    
    /// <summary>
    /// Маппинг типа весов
    /// </summary>
    public class WeighingDeviceMappingProfile : Profile
    {
        /// <inheritdoc />
        public WeighingDeviceMappingProfile()
        {
            // Terminal and location fields each fall back to null when their parent part is
            // absent, so a device without one still maps. Class reaches the DTO as its ToString
            // text, and members not configured here are left to AutoMapper's matching by name.
            this.CreateMap<WeighingDeviceModel, WeighingDeviceDto>()
                .ForMember(t => t.DeviceId, o => o.MapFrom(s => s.DeviceId))
                .ForMember(t => t.DeviceType, o => o.MapFrom(s => s.Type))
                .ForMember(t => t.InstrumentType, o => o.MapFrom(s => s.InstrumentType))
                .ForMember(t => t.ModelName, o => o.MapFrom(s => s.Model))
                .ForMember(t => t.SerialNumber, o => o.MapFrom(s => s.SerialNumber))
                .ForMember(t => t.UnitOfMeasure, o => o.MapFrom(s => s.WeighingUnitOfMeasure))
                .ForMember(t => t.AlternateModelName, o => o.MapFrom(s => s.AlternateModel))
                .ForMember(t => t.DeviceClass, o => o.MapFrom(s => s.Class.ToString()))
                .ForMember(t => t.Manufacturer, o => o.MapFrom(s => s.Manufacturer))
                .ForMember(t => t.AssetNumber, o => o.MapFrom(s => s.AssetNumber))
                .ForMember(t => t.AlternateAssetNumber, o => o.MapFrom(s => s.AlternateAssetNumber))
                .ForMember(t => t.TerminalAssetNumber, o => o.MapFrom(s => s.Terminal == null ? null : s.Terminal.TerminalAssetNumber))
                .ForMember(t => t.TerminalModel, o => o.MapFrom(s => s.Terminal == null ? null : s.Terminal.TerminalModel))
                .ForMember(t => t.TerminalSerialNumber, o => o.MapFrom(s => s.Terminal == null ? null : s.Terminal.TerminalSerialNumber))
                .ForMember(t => t.Building, o => o.MapFrom(s => s.Location == null ? null : s.Location.Building))
                .ForMember(t => t.Floor, o => o.MapFrom(s => s.Location == null ? null : s.Location.Floor))
                .ForMember(t => t.Room, o => o.MapFrom(s => s.Location == null ? null : s.Location.Room))
                .ForMember(t => t.Ranges, o => o.MapFrom(s => s.Ranges));

            // The Ranges member above depends on this map: Readability becomes DValue and
            // Verification becomes EValue.
            this.CreateMap<WeighingDeviceRangeModel, WeighingRangeDto>()
                .ForMember(t => t.DValue, o => o.MapFrom(s => s.Readability))
                .ForMember(t => t.EValue, o => o.MapFrom(s => s.Verification));
        }
    }
}
