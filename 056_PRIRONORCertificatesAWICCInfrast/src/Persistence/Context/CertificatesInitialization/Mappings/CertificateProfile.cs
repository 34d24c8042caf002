/*
 * Sets up AutoMapper conversions for certificate initialization, in two sets. One set runs between
 * the domain model and the persistence data models it is saved as and loaded from: the initial
 * certificate aggregate, its device, conveyors, ranges, customer and value objects. The other set
 * flattens the same domain objects into read models and DTOs. Value objects are written out as
 * plain text or numbers, such as names, display names and id numbers. Several are rebuilt on load
 * through their Create factories, taking .Value from each result. Nested members are handled by
 * the other maps in this profile. The maps take effect once AutoMapper builds a configuration that
 * includes this profile.
 */
using AutoMapper;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetConveyorHeaderInfo;
using PRIRONOR.Certificates.AWICC.Application.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.Common.Mappings;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Customer;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Device;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Range = PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects.Range;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.CertificatesInitialization.Mappings
{
    /// <summary>
    /// AutoMapper profile holding every certificate-initialization map. A nested map such as a
    /// certificate's device or a device's conveyors resolves to another map declared here.
    /// </summary>
    public class CertificateProfile : Profile
    {
        /// <summary>
        /// Registers the read-model maps and the domain-model maps into this one profile. Both sets
        /// only describe conversions; nothing is mapped until a mapper built from the configuration
        /// is called.
        /// </summary>
        public CertificateProfile()
        {
            RegisterReadModels();
            RegisterDomainModels();
        }

        /// <summary>
        /// Maps between domain objects and the persistence data models. Most pairs get both
        /// directions; value-object members are stored as text and rebuilt from that text when
        /// read.
        /// </summary>
        private void RegisterDomainModels()
        {

            // Both directions by matching member names, so a member renamed on only one side stops
            // being copied.
            CreateMap<CustomerLocation, CustomerLocationDataModel>()
                .ReverseMap();

            // Saving stores the instrument type by its Name; ReverseMap generates the load
            // direction from this configuration.
            CreateMap<Conveyor, ConveyorDataModel>()
                .ForMember(dest => dest.InstrumentType, x => x.MapFrom(c => c.InstrumentType.Name))
                .ReverseMap();

            // Storage keeps the range identity as the plain number inside its id value object.
            CreateMap<Range, RangeDataModel>()
                .ForMember(dest => dest.Number, x => x.MapFrom(c => c.Id.Value));

            // The load direction is declared separately because the id must be rebuilt as a
            // WeighingRangeId from the stored number. .Value is taken without a check, so a number
            // that Create rejects makes the mapping fail.
            CreateMap<RangeDataModel, Range>()
                .ForMember(dest => dest.Id, x => x.MapFrom(c => WeighingRangeId.Create(c.Number).Value));

            // Both directions by matching member names.
            CreateMap<InitialDeviceLocation, DeviceLocationDataModel>()
            .ReverseMap();

            // Saving writes the contact's address as the text inside its Email value object.
            CreateMap<CustomerContact, CustomerContactDataModel>()
                .ForMember(dest => dest.Email, x => x.MapFrom(c => c.Email.Value));
            // The e-mail is read back through the string map: none gives none.
            CreateMap<CustomerContactDataModel, CustomerContact>()
                .ForMember(dest => dest.Email, x => x.MapFrom(c => c.Email));

            // Spreads the customer's address and name lists over fixed columns. ElementAtOrDefault
            // gives null for a missing position, so two addresses fill Address1 and Address2 and
            // leave Address3 to Address5 null. Only the first five addresses and the first four
            // names are written.
            CreateMap<CertCustomer, CustomerDataModel>()
                .ForMember(dest => dest.Address1, opt => opt.MapFrom(src => src.Addresses.ElementAtOrDefault(0)))
                .ForMember(dest => dest.Address2, opt => opt.MapFrom(src => src.Addresses.ElementAtOrDefault(1)))
                .ForMember(dest => dest.Address3, opt => opt.MapFrom(src => src.Addresses.ElementAtOrDefault(2)))
                .ForMember(dest => dest.Address4, opt => opt.MapFrom(src => src.Addresses.ElementAtOrDefault(3)))
                .ForMember(dest => dest.Address5, opt => opt.MapFrom(src => src.Addresses.ElementAtOrDefault(4)))
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.Names.ElementAtOrDefault(0)))
                .ForMember(dest => dest.Name2, opt => opt.MapFrom(src => src.Names.ElementAtOrDefault(1)))
                .ForMember(dest => dest.Name3, opt => opt.MapFrom(src => src.Names.ElementAtOrDefault(2)))
                .ForMember(dest => dest.Name4, opt => opt.MapFrom(src => src.Names.ElementAtOrDefault(3)));

            // Loading always builds a five-entry address list and a four-entry name list,
            // including empty columns as null entries. A customer saved with two addresses
            // therefore reads back with five entries, three of them null.
            CreateMap<CustomerDataModel, CertCustomer>()
            .ForMember(dest => dest.Addresses, opt => opt.MapFrom(src =>
                    new List<string> { src.Address1, src.Address2, src.Address3, src.Address4, src.Address5 }.AsReadOnly()))
            .ForMember(dest => dest.Names, opt => opt.MapFrom(src =>
                new List<string> { src.Name, src.Name2, src.Name3, src.Name4 }.AsReadOnly()));

            // A conveyor list cannot be mapped member by member; it is built through
            // ConveyorsList.Create from candidates carrying raw values, so the list's own rules
            // apply when records are loaded. Taking .Value without a check means records the list
            // rejects make the mapping fail. A range keeps its stored high resolution (stored only per range), and d,
            // the capacity and the length their stored places.
            CreateMap<IEnumerable<ConveyorDataModel>, ConveyorsList>()
                .ConstructUsing((c, _) => ConveyorsList.Create(c.Select(x => new ConveyorCandidate
                {
                    InstrumentType = x.InstrumentType.ToString(),
                    Length = CommonProfile.Stored(x.Length.OriginalValue, x.Length.Precision),
                    Number = x.Number,
                    Ranges = x.Ranges.Select(r => new RangeCandidate
                    {
                        Capacity = CommonProfile.Stored(r.Capacity.OriginalValue, r.Capacity.Precision),
                        D = CommonProfile.Stored(r.D.OriginalValue, r.D.Precision),
                        E = r?.E?.OriginalValue,
                        Number = r.Number,
                        HighResolutionValue = r.HighResolutionValue?.OriginalValue
                    }),
                    SumScale = x.SumScale
                }), true).Value);

            // Copies a stored conveyor into a ConveyorCandidate by matching member names.
            CreateMap<ConveyorDataModel, ConveyorCandidate>();
            
            // Value Object Mappers ------------------------------------
            CreateMap<string, AutomaticWeighingType>()
                .ForMember(dest => dest.Name, m => m.MapFrom(v => v))
                .ReverseMap();
            // Like the weighing-type map above it, a bare string is mapped into the Name member of
            // the value object, and ReverseMap adds the other direction. The correction factor
            // type, display mode and device type maps below follow the same pattern.
            CreateMap<string, BeltDirection>()
                .ForMember(dest => dest.Name, m => m.MapFrom(v => v))
                .ReverseMap();
            CreateMap<string, CorrectionFactorType>()
                .ForMember(dest => dest.Name, m => m.MapFrom(v => v))
                .ReverseMap();
            // The stored long is cast to int before DeviceId.Create checks it. In C#'s default
            // unchecked context a value above int.MaxValue wraps, for example 2147483648 becomes
            // -2147483648. Writing back takes the id's Value.
            CreateMap<long, DeviceId>()
                .ConstructUsing(v => DeviceId.Create((int)v).Value)
                .ReverseMap().ConstructUsing(v => v.Value);
            CreateMap<string, DeviceDisplayMode>()
                .ForMember(dest => dest.Name, m => m.MapFrom(v => v))
                .ReverseMap();
            CreateMap<string, DeviceType>()
                .ForMember(dest => dest.Name, m => m.MapFrom(v => v))
                .ReverseMap();
            // One-way only: storage keeps the address text, and the contact maps read Email.Value
            // when saving. The text is read back as the contact creates it: none gives none.
            CreateMap<string, Email>()
                .ConvertUsing(v => string.IsNullOrEmpty(v) ? null : Email.Create(v).Value);
            // The length unit is stored by display name and read back as the unit of that name.
            CreateMap<DimensionUnitOfMeasure, DimensionUnitOfMeasureDataModel>()
                .ForMember(dest => dest.IncrementValue, opt => opt.MapFrom(src => src.IncrementDecrementValue))
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.DisplayName))
                .ForMember(dest => dest.DecimalPlaces, opt => opt.MapFrom(src => src.DecimalPlaces))
                .ReverseMap()
                .ConvertUsing(src => src == null ? null : DimensionUnitOfMeasure.Create(src.Name).Value);

            // Aggregate Root Mappers -------------------------------------------
            CreateMap<CertificateDevice, DeviceDataModel>()
                .ForMember(dest => dest.BeltDirection, m => m.MapFrom(v => v.BeltDirection.Name))
                .ForMember(dest => dest.CorrectionFactorType, m => m.MapFrom(v => v.CorrectionFactorType.Name))
                .ForMember(dest => dest.DisplayMode, m => m.MapFrom(v => v.DisplayMode.Name))
                .ForMember(dest => dest.DeviceType, m => m.MapFrom(v => v.DeviceType.Name))
                .ForMember(dest => dest.AutomaticWeighingType, m => m.MapFrom(v => v.AutomaticWeighingType.Name))
                .ForMember(dest => dest.ClassName, m => m.MapFrom(v => v.Class))
                .ForMember(dest => dest.DeviceLocation, m => m.MapFrom(v => v.Location))
                .ForMember(dest => dest.LengthUnitOfMeasure, m => m.MapFrom(v => v.UnitsOfMeasure.LengthUnitOfMeasure))
                .ForMember(dest => dest.MassUnitOfMeasure, m => m.MapFrom(v => v.UnitsOfMeasure.MassUnitOfMeasure))
                .ForMember(dest => dest.SpeedUnitOfMeasure, m => m.MapFrom(v => v.UnitsOfMeasure.SpeedUnitOfMeasure)).ReverseMap();

            // Both directions by matching member names.
            CreateMap<FormNumbers, FormNumbersDataModel>().ReverseMap();

            // Saves the aggregate as one certificate row graph. The memo keeps only the
            // InternalMemo's Text. CurrentStage and Device go through the mapper held by the
            // resolution context, so they use whatever string map this configuration has for the
            // stage and the device map above. On load, ReverseMap mirrors the plain members, but
            // Stages is rebuilt as a ReloadFromStageTransitions from the single stored stage name.
            // A name that CertificateStage.Create rejects makes the map fail, because .Value is
            // taken unchecked.
            CreateMap<InitialCertificate, CertificateDataModel>()
                .ForMember(d => d.ServiceProvider, x => x.MapFrom(v => v.ServiceProvider))
                .ForMember(d => d.Memo, x => x.MapFrom(v => v.InternalMemo.Text))
                .ForMember(d => d.AssignmentContactData, x => x.MapFrom(v => v.AssignmentContactData))
                .ForMember(d => d.Customer, x => x.MapFrom(v => v.Customer))
                .ForMember(d => d.CertificateCode, x => x.MapFrom(v => v.CertificateCode))
                .ForMember(d => d.Id, x => x.MapFrom(v => v.Id))
                .ForMember(d => d.CurrentStage, x => x.MapFrom((s, _, _, c) => c.Mapper.Map<string>(s.Stages.Current)))
                .ForMember(d => d.Device, x => x.MapFrom((s, _, _, c) => c.Mapper.Map<DeviceDataModel>(s.Device)))
                .ForMember(d => d.FormNumbers, x => x.MapFrom(c => c.FormNumbers))
                .ForMember(d => d.CorrectionFactorsInitialized, x => x.MapFrom(c => c.CorrectionFactorsInitialized))
                .ReverseMap()
                .ForMember(d => d.Stages, o => o.MapFrom(s => new ReloadFromStageTransitions(CertificateStage.Create(s.CurrentStage).Value)));
        }

        /// <summary>
        /// Turns a decimal into the stored numeric shape. A whole number is truncated first so its
        /// trailing zeros go: 5.00m % 1 is 0, so Numeric receives 5 with no decimal places, while
        /// 2.50m keeps its scale. The resulting Numeric's original, formatted and rounded values,
        /// format and precision are then copied into a new NumericDataModel.
        /// </summary>
        private static NumericDataModel CreateNumeric(decimal value)
        {
            Numeric formValue = Numeric.Create(value % 1 == 0 ? decimal.Truncate(value) : value);
            return new NumericDataModel
            {
                OriginalValue = formValue.OriginalValue,
                FormattedValue = formValue.FormattedValue,
                Format = formValue.Format,
                Precision = formValue.Precision,
                RoundedValue = formValue.RoundedValue
            };
        }

        /// <summary>
        /// One-way maps from domain objects to the read models and DTOs that queries return. Value
        /// objects are flattened to a Name or DisplayName. Range defaults, range DTOs and the
        /// temperature range also get a way back.
        /// </summary>
        private void RegisterReadModels()
        {
            // Each unit is read as its DisplayName, so the read model carries display text rather
            // than the unit objects.
            CreateMap<UnitsOfMeasure, DeviceUnitOfMeasuresReadModel>()
                .MapRecordMember(dest => dest.MassUnitOfMeasure, src => src.MassUnitOfMeasure.DisplayName)
                .MapRecordMember(dest => dest.SpeedUnitOfMeasure, src => src.SpeedUnitOfMeasure.DisplayName)
                .MapRecordMember(dest => dest.LengthUnitOfMeasure, src => src.LengthUnitOfMeasure.DisplayName);

            // Ranges and the other members map by convention; each range goes through the Range to
            // RangeReadModel map that follows.
            CreateMap<Conveyor, ConveyorReadModel>()
                           .ForMember(d => d.InstrumentType, x => x.MapFrom(c => c.InstrumentType.Name));
            // The range number is the plain value inside its id.
            CreateMap<Range, RangeReadModel>().ForMember(dest => dest.Number, opt => opt.MapFrom(src => src.Id.Value));
            // Unlike the data-model map, the customer's address and name lists are not spread over
            // columns here; members copy by matching names.
            CreateMap<CertCustomer, CustomerReadModel>();
            // Read models carry the e-mail as the text inside the Email value object.
            CreateMap<CustomerContact, CustomerContactReadModel>().ForMember(dest => dest.Email, s => s.MapFrom(src => src.Email.Value));
            CreateMap<CustomerLocation, CustomerLocationReadModel>();
            // The unit is exposed by its DisplayName; coefficient and on-site range copy as they
            // are.
            CreateMap<TemperatureRange, TemperatureRangeReadModel>().ForMember(dest => dest.TemperatureCoefficient, s => s.MapFrom(src => src.TemperatureCoefficient)).
                ForMember(dest => dest.TemperatureRangeOnSite, s => s.MapFrom(src => src.TemperatureRangeOnSite)).
                ForMember(dest => dest.TemperatureUnitOfMeasure, s => s.MapFrom(src => src.UnitOfMeasure.DisplayName));

            // Flattens the device for reading. Type-like value objects become their Name, and
            // Class becomes ClassName. Location, UnitsOfMeasure, TemperatureRange and Conveyors
            // are mapped through the location, units, temperature and conveyor read-model maps in
            // this method.
            CreateMap<CertificateDevice, DeviceReadModel>()
                           .ForMember(dest => dest.Manufacturer, s => s.MapFrom(src => src.Manufacturer))
                           .ForMember(dest => dest.Id, s => s.MapFrom(src => src.Id))
                           .ForMember(dest => dest.SerialNumber, s => s.MapFrom(src => src.SerialNumber))
                           .ForMember(dest => dest.ModelName, s => s.MapFrom(src => src.ModelName))
                           .ForMember(dest => dest.AutomaticWeighingType, s => s.MapFrom(src => src.AutomaticWeighingType.Name))
                           .ForMember(dest => dest.AlternateAssetId, s => s.MapFrom(src => src.AlternateAssetId))
                           .ForMember(dest => dest.ClassName, s => s.MapFrom(src => src.Class))
                           .ForMember(dest => dest.AssetNumber, s => s.MapFrom(src => src.AssetNumber))
                           .ForMember(dest => dest.AlternateModelName, s => s.MapFrom(src => src.AlternateModelName))
                           .ForMember(dest => dest.IsBidirectional, s => s.MapFrom(src => src.IsBidirectional))
                           .ForMember(dest => dest.MaxBeltSpeed, s => s.MapFrom(src => src.MaxBeltSpeed))
                           .ForMember(dest => dest.NumberOfLanes, s => s.MapFrom(src => src.NumberOfLanes))
                           .ForMember(dest => dest.SkipAsFound, s => s.MapFrom(src => src.SkipAsFound))
                           .ForMember(dest => dest.HighResolution, s => s.MapFrom(src => src.HighResolution))
                           .ForMember(dest => dest.DisplayMode, s => s.MapFrom(src => src.DisplayMode.Name))
                           .ForMember(dest => dest.DeviceLocation, x => x.MapFrom(src => src.Location))
                           .ForMember(dest => dest.LaneWidth, x => x.MapFrom(src => src.LaneWidth))
                           .ForMember(dest => dest.BeltDirection, s => s.MapFrom(src => src.BeltDirection.Name))
                           .ForMember(dest => dest.CorrectionFactorType, s => s.MapFrom(src => src.CorrectionFactorType.Name))
                           .ForMember(dest => dest.DeviceType, s => s.MapFrom(src => src.DeviceType.Name))
                           .ForMember(dest => dest.UnitsOfMeasures, s => s.MapFrom(src => src.UnitsOfMeasure))
                           .ForMember(dest => dest.TemperatureRange, s => s.MapFrom(src => src.TemperatureRange))
                           .ForMember(dest => dest.Conveyors, s => s.MapFrom(src => src.Conveyors));

            // Builds the certificate read model. Device goes through the DeviceReadModel map, Memo
            // takes only the memo text, and CurrentStage maps Stages.Current directly. The
            // data-model map, by contrast, passes the stage through the mapper as a string.
            CreateMap<InitialCertificate, CertificateReadModel>()
                .ForMember(d => d.AssignmentContactData, x => x.MapFrom(c => c.AssignmentContactData))
                .ForMember(d => d.CertificateCode, x => x.MapFrom(c => c.CertificateCode))
                .ForMember(d => d.Id, x => x.MapFrom(c => c.Id))
                .ForMember(d => d.ServiceProvider, x => x.MapFrom(c => c.ServiceProvider))
                .ForMember(d => d.Device, x => x.MapFrom(c => c.Device))
                .ForMember(d => d.CurrentStage, x => x.MapFrom(c => c.Stages.Current))
                .ForMember(d => d.Memo, x => x.MapFrom(c => c.InternalMemo.Text))
                .ForMember(d => d.Id, x => x.MapFrom(c => c.Id))
                .ForMember(d => d.Customer, x => x.MapFrom(c => c.Customer));

            // Reads a stored contact straight into the read model. The e-mail stays the stored
            // text, and no Email value object is created on this path.
            CreateMap<CustomerContactDataModel, CustomerContactReadModel>()
               .ForMember(d => d.ServiceOrderNo, x => x.MapFrom(c => c.ServiceOrderNo))
               .ForMember(d => d.Email, x => x.MapFrom(c => c.Email))
               .ForMember(d => d.Phone, x => x.MapFrom(c => c.Phone))
               .ForMember(d => d.Name, x => x.MapFrom(c => c.Name));
            // Copies the stored location's state or province, postal code, city and country into
            // the read model.
            CreateMap<CustomerLocationDataModel, CustomerLocationReadModel>()
                .ForMember(d => d.StateProvince, x => x.MapFrom(c => c.StateProvince))
                .ForMember(d => d.PostalCode, x => x.MapFrom(c => c.PostalCode))
                .ForMember(d => d.City, x => x.MapFrom(c => c.City))
                .ForMember(d => d.Country, x => x.MapFrom(c => c.Country));

            // Header summary of a device. NumberOfConveyors counts the device's conveyors with
            // LINQ Count, and the mass unit is shown by its DisplayName.
            CreateMap<CertificateDevice, DeviceHeaderInfoReadModel>()
                .ForMember(dest => dest.SerialNumber, s => s.MapFrom(src => src.SerialNumber))
                .ForMember(dest => dest.Class, s => s.MapFrom(src => src.Class))
                .ForMember(dest => dest.MassUnitOfMeasure, s => s.MapFrom(src => src.UnitsOfMeasure.MassUnitOfMeasure.DisplayName))
                .ForMember(dest => dest.BeltDirection, s => s.MapFrom(src => src.BeltDirection.Name))
                .ForMember(dest => dest.CorrectionFactorType, s => s.MapFrom(src => src.CorrectionFactorType.Name))
                .ForMember(dest => dest.AlternateModelName, s => s.MapFrom(src => src.AlternateModelName))
                .ForMember(dest => dest.IsBidirectional, s => s.MapFrom(src => src.IsBidirectional))
                .ForMember(dest => dest.AutomaticWeighingType, s => s.MapFrom(src => src.AutomaticWeighingType.Name))
                .ForMember(dest => dest.ModelName, s => s.MapFrom(src => src.ModelName))
                .ForMember(dest => dest.NumberOfConveyors, s => s.MapFrom(src => src.Conveyors.Count()))
                .ForMember(dest => dest.NumberOfLanes, s => s.MapFrom(src => src.NumberOfLanes));

            // Both sides map by matching member names; the device read-model map uses this for its
            // DeviceLocation.
            CreateMap<InitialDeviceLocation, DeviceLocationReadModel>();
            // Conveyor defaults expose the instrument type by Name; each range goes through the
            // RangeDefaultsReadModel map that follows.
            CreateMap<Conveyor, ConveyorDefaultsReadModel>()
                .ForMember(dest => dest.InstrumentType, s => s.MapFrom(src => src.InstrumentType.Name))
                .ForMember(dest => dest.SumScale, s => s.MapFrom(src => src.SumScale))
                .ForMember(dest => dest.Length, s => s.MapFrom(src => src.Length))
                .ForMember(dest => dest.Ranges, s => s.MapFrom(src => src.Ranges));

            // Range defaults rename D and E to DValue and EValue and take the number from the
            // range id. ReverseMap adds the way back from the defaults model to a Range.
            CreateMap<Range, RangeDefaultsReadModel>()
                .ForMember(dest => dest.Number, s => s.MapFrom(src => src.Id.Value))
                .ForMember(dest => dest.DValue, s => s.MapFrom(src => src.D))
                .ForMember(dest => dest.DValue, s => s.MapFrom(src => src.D))
                .ForMember(dest => dest.EValue, s => s.MapFrom(src => src.E)).ReverseMap();

            // Range DTO with number, D, E, high-resolution value and capacity, plus a ReverseMap
            // back to Range.
            CreateMap<Range, RangeDto>()
              .ForMember(dest => dest.Number, s => s.MapFrom(src => src.Id.Value))
              .ForMember(dest => dest.D, s => s.MapFrom(src => src.D))
              .ForMember(dest => dest.E, s => s.MapFrom(src => src.E))
              .ForMember(dest => dest.HighResolutionValue, s => s.MapFrom(src => src.HighResolutionValue))
              .ForMember(dest => dest.Capacity, s => s.MapFrom(src => src.Capacity))
              .ReverseMap();

            // The defaults view keeps both Name and DisplayName of a length unit, together with
            // its step value and decimal places. Storage, by contrast, keeps only the display
            // name.
            CreateMap<DimensionUnitOfMeasure, DimensionUomDefaultsReadModel>()
                .ForMember(dest => dest.Name, s => s.MapFrom(src => src.Name))
                .ForMember(dest => dest.DisplayName, s => s.MapFrom(src => src.DisplayName))
                .ForMember(dest => dest.IncrementDecrementValue, s => s.MapFrom(src => src.IncrementDecrementValue))
                .ForMember(dest => dest.DecimalPlaces, s => s.MapFrom(src => src.DecimalPlaces));
            // Device settings show mass and speed units as display names. The length unit is
            // handed over as the whole DimensionUnitOfMeasure, so AutoMapper maps it by the
            // destination member's type. AutomaticDeviceType and AutomaticWeighingClass take the
            // weighing type's Name and the device Class.
            CreateMap<CertificateDevice, DeviceSettingsReadModel>()
                .ForMember(dest => dest.MassUnitOfMeasure, s => s.MapFrom(src => src.UnitsOfMeasure.MassUnitOfMeasure.DisplayName))
                .ForMember(dest => dest.SpeedUnitOfMeasure, s => s.MapFrom(src => src.UnitsOfMeasure.SpeedUnitOfMeasure.DisplayName))
                .ForMember(dest => dest.DimensionUnitOfMeasure, s => s.MapFrom(src => src.UnitsOfMeasure.LengthUnitOfMeasure))
                .ForMember(dest => dest.Conveyors, s => s.MapFrom(src => src.Conveyors))
                .ForMember(dest => dest.AutomaticDeviceType, s => s.MapFrom(src => src.AutomaticWeighingType.Name))
                .ForMember(dest => dest.AutomaticWeighingClass, s => s.MapFrom(src => src.Class))
                .ForMember(dest => dest.IsBidirectional, s => s.MapFrom(src => src.IsBidirectional))
                .ForMember(dest => dest.MaxBeltSpeed, s => s.MapFrom(src => src.MaxBeltSpeed))
                .ForMember(dest => dest.LaneWidth, s => s.MapFrom(src => src.LaneWidth))
                .ForMember(dest => dest.BeltDirection, s => s.MapFrom(src => src.BeltDirection.Name))
                .ForMember(dest => dest.CorrectionFactorType, s => s.MapFrom(src => src.CorrectionFactorType.Name))
                .ForMember(dest => dest.NumberOfLanes, s => s.MapFrom(src => src.NumberOfLanes));

            // The temperature unit is stored by display name only; the range is read back as it was
            // created, its unit found by that name (none stored reads back as none).
            CreateMap<TemperatureRange, TemperatureRangeDataModel>()
                .ForMember(dest => dest.TemperatureUnitOfMeasure, opt => opt.MapFrom(src => src.UnitOfMeasure.DisplayName));
            // Building through TemperatureRange.Create applies the range's own checks on load.
            // Because .Value is taken unchecked, a stored row that Create rejects makes the map
            // fail, just as with the conveyor list.
            CreateMap<TemperatureRangeDataModel, TemperatureRange>()
                .ConvertUsing(src => src == null ? null : TemperatureRange.Create(new TemperatureRangeCandidate
                {
                    TemperatureCoefficient = src.TemperatureCoefficient,
                    TemperatureRangeOnSite = src.TemperatureRangeOnSite,
                    TemperatureUnitOfMeasure = src.TemperatureUnitOfMeasure
                }).Value);

            // Header configuration read models pass into DTOs by matching member names.
            CreateMap<ConveyorHeaderConfigurationReadModel, ConveyorHeaderConfigurationDto>();
            // Header range info maps the same way, member by member by name.
            CreateMap<ConveyorHeaderRangeInfoReadModel, ConveyorHeaderRangeInfoDto>();
        }
    }
}
