/*
 * AutoMapper maps that move weighing-device data between incoming DTOs, domain candidates, stored
 * entities and outgoing events. On the way in, a flat WeighingDeviceDto becomes a
 * WeighingDeviceCandidate whose location and ranges are built by the nested maps declared beside
 * it. On the way out, an entity is flattened back into a DTO or turned into notification events.
 * Device class crosses as a string in DTOs and as an enum in the domain, so each direction
 * converts it. All maps are declared in the profile constructor and take effect once the profile
 * is added to a mapper configuration.
 */
using System;
using AutoMapper;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices.Candidates;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Events;
using PRIRONOR.Certificates.Shared.Converters;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.BTR.Application.Devices.Mapping
{
    public class WeighingDeviceMappingProfile : Profile
    {
        public WeighingDeviceMappingProfile()
        {
            // Location receives the whole DTO, so AutoMapper resolves it through the
            // DTO-to-DeviceLocationCandidate map below. Ranges are likewise converted element by
            // element through the WeighingRangeDto map. The class string goes through
            // DeviceClassConverter rather than a direct enum parse.
            CreateMap<WeighingDeviceDto, WeighingDeviceCandidate>()
                .ForMember(t => t.DeviceId, o => { o.MapFrom(s => s.DeviceId); })
                .ForMember(t => t.Type, o => { o.MapFrom(s => s.DeviceType); })
                .ForMember(t => t.InstrumentType, o => { o.MapFrom(s => s.InstrumentType); })
                .ForMember(t => t.Model, o => { o.MapFrom(s => s.ModelName); })
                .ForMember(t => t.SerialNumber, o => { o.MapFrom(s => s.SerialNumber); })
                .ForMember(t => t.UnitOfMeasure, o => { o.MapFrom(s => s.UnitOfMeasure); })
                .ForMember(t => t.AlternateModel, o => { o.MapFrom(s => s.AlternateModelName); })
                .ForMember(t => t.Class, o => { o.MapFrom(s => DeviceClassConverter.Instance.ConvertToEnum(s.DeviceClass)); })
                .ForMember(t => t.Manufacturer, o => { o.MapFrom(s => s.Manufacturer); })
                .ForMember(t => t.AssetNumber, o => { o.MapFrom(s => s.AssetNumber); })
                .ForMember(t => t.AlternateAssetNumber, o => { o.MapFrom(s => s.AlternateAssetNumber); })
                .ForMember(t => t.Description, o => { o.MapFrom(s => s.Description); })
                .ForMember(t => t.Location, o => { o.MapFrom(s => s); })
                .ForMember(t => t.Ranges, o => { o.MapFrom(s => s.Ranges); });            
            // DValue becomes Readability and EValue becomes Verification. The entity-to-DTO range
            // map reverses this pairing, so both maps must change together. RangeNumber is taken
            // from RangeId.Value rather than from RangeId itself.
            CreateMap<WeighingRangeDto, WeighingDeviceRangeCandidate>()
                .ForMember(t => t.Capacity, o => { o.MapFrom(s => s.Capacity); })
                .ForMember(t => t.Readability, o => { o.MapFrom(s => s.DValue); })
                .ForMember(t => t.Verification, o => { o.MapFrom(s => s.EValue); })
                .ForMember(t => t.RangeNumber, o => { o.MapFrom(s => s.RangeId.Value); });
            // Turns the flat Building, Floor and Room fields of the device DTO into the nested
            // location candidate. The device map above relies on this map for its Location member.
            CreateMap<WeighingDeviceDto, DeviceLocationCandidate>()
                .ForMember(t => t.Building, o => { o.MapFrom(s => s.Building); })
                .ForMember(t => t.Floor, o => { o.MapFrom(s => s.Floor); })
                .ForMember(t => t.Room, o => { o.MapFrom(s => s.Room); });

            // Device class turns into its enum name, or an empty string when it is NotSet. For
            // example, a class that is not NotSet yields its ToString() text. When Location is
            // null, Building, Floor and Room all come out null, so the DTO never needs a location
            // object.
            CreateMap<WeighingDeviceEntity, WeighingDeviceDto>()
                .ForMember(t => t.DeviceId, o => { o.MapFrom(s => s.Id.Value); })
                .ForMember(t => t.DeviceType, o => { o.MapFrom(s => s.Type); })
                .ForMember(t => t.InstrumentType, o => { o.MapFrom(s => s.InstrumentType); })
                .ForMember(t => t.ModelName, o => { o.MapFrom(s => s.Model); })
                .ForMember(t => t.SerialNumber, o => { o.MapFrom(s => s.SerialNumber); })
                .ForMember(t => t.UnitOfMeasure, o => { o.MapFrom(s => s.UnitOfMeasure); })
                .ForMember(t => t.AlternateModelName, o => { o.MapFrom(s => s.AlternateModel); })
                .ForMember(t => t.DeviceClass, o => { o.MapFrom(s => s.Class != DeviceClass.NotSet ? s.Class.ToString() : string.Empty); })
                .ForMember(t => t.Manufacturer, o => { o.MapFrom(s => s.Manufacturer); })
                .ForMember(t => t.AssetNumber, o => { o.MapFrom(s => s.AssetNumber); })
                .ForMember(t => t.AlternateAssetNumber, o => { o.MapFrom(s => s.AlternateAssetNumber); })
                .ForMember(t => t.Description, o => { o.MapFrom(s => s.Description); })
                .ForMember(t => t.Building, o => { o.MapFrom(s => s.Location != null ? s.Location.Building : default(string)); })
                .ForMember(t => t.Floor, o => { o.MapFrom(s => s.Location != null ? s.Location.Floor : default(string)); })
                .ForMember(t => t.Room, o => { o.MapFrom(s => s.Location != null ? s.Location.Room : default(string)); })
                .ForMember(t => t.Ranges, o => { o.MapFrom(s => s.Ranges); });

            // RangeId copies the entity Id as it is, while the incoming range map reads
            // RangeId.Value. The readability and verification fields go back to the DValue and
            // EValue names.
            CreateMap<WeighingDeviceRangeEntity, WeighingRangeDto>()
                .ForMember(t => t.RangeId, o => { o.MapFrom(s => s.Id); })
                .ForMember(t => t.Capacity, o => { o.MapFrom(s => s.Capacity); })
                .ForMember(t => t.DValue, o => { o.MapFrom(s => s.Readability); })
                .ForMember(t => t.EValue, o => { o.MapFrom(s => s.Verification); });

            // Unlike the DTO map, DeviceClass stays the enum value here, with no NotSet check.
            // AlternateAssetId is filled from AlternateAssetNumber. Location and description are
            // not mapped explicitly.
            CreateMap<WeighingDeviceEntity, WeighingDeviceCreatedEvent>()
                .ForMember(c => c.DeviceId, o => { o.MapFrom(s => s.Id.Value); })
                .ForMember(c => c.InstrumentType, o => { o.MapFrom(s => s.InstrumentType); })
                .ForMember(c => c.AlternateAssetId, o => { o.MapFrom(s => s.AlternateAssetNumber); })
                .ForMember(c => c.AlternateModelName, o => { o.MapFrom(s => s.AlternateModel); })
                .ForMember(c => c.AssetNumber, o => { o.MapFrom(s => s.AssetNumber); })
                .ForMember(c => c.DeviceClass, o => { o.MapFrom(s => s.Class); })
                .ForMember(c => c.DeviceType, o => { o.MapFrom(s => s.Type); })
                .ForMember(c => c.Manufacturer, o => { o.MapFrom(s => s.Manufacturer); })
                .ForMember(c => c.ModelName, o => { o.MapFrom(s => s.Model); })
                .ForMember(c => c.SerialNumber, o => { o.MapFrom(s => s.SerialNumber); })
                .ForMember(c => c.UnitOfMeasure, o => { o.MapFrom(s => s.UnitOfMeasure); })
                .ForMember(c => c.Ranges, o => { o.MapFrom(s => s.Ranges); });

            // Same DValue and EValue pairing as the DTO range map, but without a range id.
            CreateMap<WeighingDeviceRangeEntity, RangeNotifyInfo>()
                .ForMember(t => t.Capacity, o => { o.MapFrom(s => s.Capacity); })
                .ForMember(t => t.DValue, o => { o.MapFrom(s => s.Readability); })
                .ForMember(t => t.EValue, o => { o.MapFrom(s => s.Verification); });

            // Carries only the range id and the verification value, which is all this event holds.
            CreateMap<WeighingDeviceRangeEntity, WeighingRangeVerificationChangedEvent>()
                .ForMember(dest => dest.RangeId, opts => opts.MapFrom(src => src.Id))
                .ForMember(dest => dest.Verification, opts => opts.MapFrom(src => src.Verification));
        }
    }
}
