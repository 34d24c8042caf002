/*
 * Registers the AutoMapper maps that turn incoming commands and DTOs into domain candidate
 * objects, and turn read models into query DTOs or straight into candidates. Parent maps rely on
 * child maps for nested members: a DeviceDto uses the DeviceLocationDto and ConveyorDto maps, and
 * a ConveyorDto uses the RangeDto map for each range. AutoMapper resolves these child maps when it
 * builds its configuration, so the order of the CreateMap calls does not matter. Every pair needed
 * at runtime has to be registered somewhere, including the convention-only ones.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.UpdateDevice;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceHeaderInfo;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceInfo;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using CustomerLocationCandidate = PRIRONOR.Certificates.OBNEFEN.Domain.Context.CertificatesInitialization.Candidates.CustomerLocationCandidate;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Mappings
{
    /// <summary>
    /// AutoMapper profile; all of its maps are declared in the constructor.
    /// </summary>
    public class InitialCertificateProfile : Profile
    {
        public InitialCertificateProfile()
        {
            // Members not named here are still filled by AutoMapper's same-name convention. The
            // explicit MapFrom lines map to the same names and do not change that result.
            CreateMap<AddInitialCertificateDataCommand, CertificateCandidate>()
                .ForMember(dest => dest.CertificateCode, x => x.MapFrom(src => src.CertificateCode))
                .ForMember(dest => dest.CertificateId, x => x.MapFrom(src => src.CertificateId))
                .ForMember(dest => dest.ServiceProvider, x => x.MapFrom(src => src.ServiceProvider))
                .ForMember(dest => dest.AssignmentContactData, x => x.MapFrom(src => src.AssignmentContactData));

            // Id is renamed to CustomerId, and the nested Location is flattened into four fields
            // on the candidate. AutoMapper evaluates expression chains such as src.Location.City
            // null-safely, so a null Location leaves those four fields at their defaults instead
            // of throwing.
            CreateMap<CustomerDto, CustomerCandidate>()
                .ForMember(dest => dest.CustomerId, x => x.MapFrom(src => src.Id))
                .ForMember(dest => dest.Names, x => x.MapFrom(src => src.Names))
                .ForMember(dest => dest.Addresses, x => x.MapFrom(src => src.Addresses))
                .ForMember(dest => dest.City, x => x.MapFrom(src => src.Location.City))
                .ForMember(dest => dest.Country, x => x.MapFrom(src => src.Location.Country))
                .ForMember(dest => dest.StateProvince, x => x.MapFrom(src => src.Location.StateProvince))
                .ForMember(dest => dest.PostalCode, x => x.MapFrom(src => src.Location.PostalCode));

            // ContactName is the only renamed member; the others map to fields of the same name.
            CreateMap<CustomerContactDto, CustomerContactCandidate>()
                .ForMember(dest => dest.Name, x => x.MapFrom(src => src.ContactName))
                .ForMember(dest => dest.Email, x => x.MapFrom(src => src.Email))
                .ForMember(dest => dest.Phone, x => x.MapFrom(src => src.Phone))
                .ForMember(dest => dest.ServiceOrderNo, x => x.MapFrom(src => src.ServiceOrderNo));

            // The target is the CustomerLocationCandidate alias from the using list, not a
            // candidate type in this module's own namespaces.
            CreateMap<CustomerLocationDto, CustomerLocationCandidate>()
                .ForMember(dest => dest.StateProvince, x => x.MapFrom(src => src.StateProvince))
                .ForMember(dest => dest.PostalCode, x => x.MapFrom(src => src.PostalCode))
                .ForMember(dest => dest.City, x => x.MapFrom(src => src.City))
                .ForMember(dest => dest.Country, x => x.MapFrom(src => src.Country));

            // Used as the child map when DeviceDto.Location is mapped.
            CreateMap<DeviceLocationDto, DeviceLocationCandidate>()
                .ForMember(dest => dest.Building, x => x.MapFrom(src => src.Building))
                .ForMember(dest => dest.Floor, x => x.MapFrom(src => src.Floor))
                .ForMember(dest => dest.LocationNotes, x => x.MapFrom(src => src.LocationNotes))
                .ForMember(dest => dest.Room, x => x.MapFrom(src => src.Room));

            // Used once per element when ConveyorDto.Ranges is mapped.
            CreateMap<RangeDto, RangeCandidate>()
                .ForMember(dest => dest.E, x => x.MapFrom(src => src.E))
                .ForMember(dest => dest.D, x => x.MapFrom(src => src.D))
                .ForMember(dest => dest.Capacity, x => x.MapFrom(src => src.Capacity));

            // Ranges is mapped element by element through the RangeDto map. The destination
            // collection is built by AutoMapper, not copied from the source.
            CreateMap<ConveyorDto, ConveyorCandidate>()
                .ForMember(dest => dest.Number, x => x.MapFrom(src => src.Number))
                .ForMember(dest => dest.SumScale, x => x.MapFrom(src => src.SumScale))
                .ForMember(dest => dest.InstrumentType, x => x.MapFrom(src => src.InstrumentType))
                .ForMember(dest => dest.Length, x => x.MapFrom(src => src.Length))
                .ForMember(dest => dest.Ranges, x => x.MapFrom(src => src.Ranges));

            // This map relies entirely on name matching. Any member whose name differs between the
            // two types is left at its default.
            CreateMap<ConveyorInfoDto, ConveyorCandidate>();

            // Convention-only map, so that the range collections inside ConveyorInfoDto can be
            // converted when a ConveyorInfoDto becomes a ConveyorCandidate.
            CreateMap<RangeInfoDto, RangeCandidate>();

            // Class is renamed to ClassName. Location and Conveyors depend on the
            // DeviceLocationDto and ConveyorDto maps declared above.
            CreateMap<DeviceDto, DeviceCandidate>()
                .ForMember(dest => dest.Id, x => x.MapFrom(src => src.Id))
                .ForMember(dest => dest.AlternateAssetId, x => x.MapFrom(src => src.AlternateAssetId))
                .ForMember(dest => dest.AlternateModelName, x => x.MapFrom(src => src.AlternateModelName))
                .ForMember(dest => dest.AssetNumber, x => x.MapFrom(src => src.AssetNumber))
                .ForMember(dest => dest.AutomaticWeighingType, x => x.MapFrom(src => src.AutomaticWeighingType))
                .ForMember(dest => dest.ClassName, x => x.MapFrom(src => src.Class))
                .ForMember(dest => dest.DeviceType, x => x.MapFrom(src => src.DeviceType))
                .ForMember(dest => dest.IsBidirectional, x => x.MapFrom(src => src.IsBidirectional))
                .ForMember(dest => dest.LaneWidth, x => x.MapFrom(src => src.LaneWidth))
                .ForMember(dest => dest.Manufacturer, x => x.MapFrom(src => src.Manufacturer))
                .ForMember(dest => dest.ModelName, x => x.MapFrom(src => src.ModelName))
                .ForMember(dest => dest.SerialNumber, x => x.MapFrom(src => src.SerialNumber))
                .ForMember(dest => dest.LengthUnitOfMeasure, x => x.MapFrom(src => src.LengthUnitOfMeasure))
                .ForMember(dest => dest.SpeedUnitOfMeasure, x => x.MapFrom(src => src.SpeedUnitOfMeasure))
                .ForMember(dest => dest.MassUnitOfMeasure, x => x.MapFrom(src => src.MassUnitOfMeasure))
                .ForMember(dest => dest.MaxBeltSpeed, x => x.MapFrom(src => src.MaxBeltSpeed))
                .ForMember(dest => dest.NumberOfLanes, x => x.MapFrom(src => src.NumberOfLanes))
                .ForMember(dest => dest.Location, x => x.MapFrom(src => src.Location))
                .ForMember(dest => dest.Conveyors, x => x.MapFrom(src => src.Conveyors))
                .ForMember(dest => dest.SkipAsFound, x => x.MapFrom(src => src.SkipAsFound));

            // DeviceLocation is renamed to Location. Conveyors and TemperatureRange need maps from
            // the command's element types, and other DeviceCandidate members fall back to name
            // matching.
            CreateMap<UpdateDeviceCommand, DeviceCandidate>()
                .ForMember(dest => dest.Id, x => x.MapFrom(src => src.Id))
                .ForMember(dest => dest.BeltDirection, x => x.MapFrom(src => src.BeltDirection))
                .ForMember(dest => dest.CorrectionFactorType, x => x.MapFrom(src => src.CorrectionFactorType))
                .ForMember(dest => dest.SkipAsFound, x => x.MapFrom(src => src.SkipAsFound))
                .ForMember(dest => dest.HighResolution, x => x.MapFrom(src => src.HighResolution))
                .ForMember(dest => dest.Location, x => x.MapFrom(src => src.DeviceLocation))
                .ForMember(dest => dest.TemperatureRange, x => x.MapFrom(src => src.TemperatureRange))
                .ForMember(dest => dest.Conveyors, x => x.MapFrom(src => src.Conveyors))
                .ForMember(dest => dest.IsBiDirectionalCatchWeigher, x => x.MapFrom(src => src.IsBiDirectionalCatchWeigher));
            
            // Read model to query DTO maps for the header, unit-of-measure and range views. They
            // rely on name matching.
            CreateMap<DeviceHeaderInfoReadModel, DeviceHeaderInfoDto>();
            CreateMap<DeviceUnitOfMeasuresReadModel, UnitOfMeasuresDto>();
            CreateMap<RangeReadModel, RangeInfoDto>();
                
            // Needed so that each ConveyorReadModel becomes a ConveyorInfoDto; its ranges go
            // through the RangeReadModel to RangeInfoDto map.
            CreateMap<ConveyorReadModel,ConveyorInfoDto>();

            // TemperatureRangeOnSite is not copied as is. It is wrapped by calling
            // RangedNumeric.Create with the read-model value as the first argument and null for
            // the other four. The (src, _) resolver form runs as a function rather than as a
            // member-access expression.
            CreateMap<TemperatureRangeReadModel, TemperatureRangeDto>()
                .ForMember(dest => dest.TemperatureRangeOnSite, x => x.MapFrom((src, _) => Shared.Types.RangedNumeric.Create(src.TemperatureRangeOnSite, null, null, null, null)));
            // Carries a TemperatureRangeDto on into the domain candidate by matching names.
            CreateMap<TemperatureRangeDto, TemperatureRangeCandidate>();

            // Location read model to LocationInfoDto, used for DeviceInfoDto.Location in the next
            // map.
            CreateMap<DeviceLocationReadModel, LocationInfoDto>();

            // DeviceLocation is renamed to Location. That member goes through the
            // DeviceLocationReadModel to LocationInfoDto map above, and the remaining members
            // match by name.
            CreateMap<DeviceReadModel, DeviceInfoDto>()
                .ForMember(dest => dest.Location, x => x.MapFrom(src => src.DeviceLocation));
            
            // The maps from here on go straight from read models to candidates, skipping the DTO
            // layer.
            CreateMap<RangeReadModel, RangeCandidate>();
            
            // Its ranges are converted by the RangeReadModel to RangeCandidate map just above.
            CreateMap<ConveyorReadModel,ConveyorCandidate>();

            // Unlike the DTO map, TemperatureRangeOnSite is copied by name here without being
            // wrapped by RangedNumeric.Create.
            CreateMap<TemperatureRangeReadModel, TemperatureRangeCandidate>();

            // Child map used by the DeviceReadModel to DeviceCandidate map below.
            CreateMap<DeviceLocationReadModel, DeviceLocationCandidate>();

            // DeviceLocation is renamed to Location through the map above, and the conveyors go
            // through the ConveyorReadModel map. Any candidate member with no matching read-model
            // name stays at its default.
            CreateMap<DeviceReadModel, DeviceCandidate>()
                .ForMember(dest => dest.Location, x => x.MapFrom(src => src.DeviceLocation));
        }
    }   
}
