/*
 * Registers AutoMapper maps that move MID option data between persistence data models, the domain
 * aggregate and its entities and value objects, application DTOs and candidates, and external spec
 * data models. Incoming DTOs become domain candidates. The aggregate is stored inside a
 * certificate data model and read back from it. The conformity entity is flattened for storage:
 * each value object becomes its Name string, and each decimal is wrapped by the helper at the end
 * into a numeric data model. Spec data maps into DTOs, and the domain types map out to spec data.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.ValueObjects;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using PRIRONOR.Certificates.AWICC.Persistence.Models.MID;

using MID_Aggregate = PRIRONOR.Certificates.AWICC.Domain.Context.MID.Aggregates.MIDOptions;
using MID_VO = PRIRONOR.Certificates.AWICC.Domain.Context.MID.ValueObjects;
using MID_Entity = PRIRONOR.Certificates.AWICC.Domain.Context.MID.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Entities;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.MID.Mappings
{
    public class MidOptionsMappings : Profile
    {
        /// <summary>
        /// All maps are registered here, so nested members resolve only if their type pair also has
        /// a map in this constructor.
        /// </summary>
        public MidOptionsMappings()
        {
            #region Mapping MidDataModel to MidCandidate

            // Returns the certificate's own MIDOptions reference rather than building a new
            // object, and yields null when the certificate has none.
            CreateMap<CertificateDataModel, MIDOptionsDataModel>()
                .ConvertUsing(c => c.MIDOptions);

            // Members are matched by name only, with no per-member rules.
            CreateMap<MIDOptionsDto, PRIRONOR.Certificates.AWICC.Domain.Context.MID.Candidates.MIDOptionsCandidate>();
            CreateMap<MiDConformityDto, PRIRONOR.Certificates.AWICC.Domain.Context.MID.Candidates.MIDConformityCandidate>();
            CreateMap<MIDOptionsVerificationsDto, PRIRONOR.Certificates.AWICC.Domain.Context.MID.Candidates.MidVerificationsCandidate>();
            CreateMap<MIDSoftwareDto, PRIRONOR.Certificates.AWICC.Domain.Context.MID.Candidates.MidSoftwareCandidate>();

            #endregion

            #region Mapping MID_Aggregate to MidDataModel

            // MapFrom(s => s) sends the whole aggregate into the MIDOptions member, which then
            // uses the aggregate-to-options map below. ReverseMap adds the
            // certificate-to-aggregate direction.
            CreateMap<MID_Aggregate, CertificateDataModel>()
                .ForMember(d => d.MIDOptions, o => o.MapFrom(s => s))
                .ReverseMap();

            CreateMap<MID_Aggregate, MIDOptionsDataModel>().ReverseMap();

            // The data model's BeltSpeed and PlatformDimension feed the Ok-suffixed value object
            // members. ReverseMap adds the opposite direction.
            CreateMap<MIDOptionsVerificationsDataModel, MID_VO.MidOptionsVerifications>()
               .ForMember(d => d.BeltSpeedOk, opt => opt.MapFrom(s => s.BeltSpeed))
               .ForMember(d => d.PlatformDimensionOk, opt => opt.MapFrom(s => s.PlatformDimension))
               .ReverseMap();

            // Value objects are stored as their Name strings. AutoMapper evaluates expressions
            // such as s.ApprovalNumber.Name with null checks, so a missing value object stores
            // null instead of throwing.
            CreateMap<MID_Entity.MIDOptionsConformity, MidOptionsConformityDataModel>()
               .ForMember(d => d.ApprovalNumber, o => o.MapFrom(s => s.ApprovalNumber.Name))
               .ForMember(d => d.MIDType, o => o.MapFrom(s => s.MIDType))
               .ForMember(d => d.PowerSupply, o => o.MapFrom(s => s.PowerSupply.Name))
               .ForMember(d => d.WeighCell, o => o.MapFrom(s => s.WeighCell))
               .ForMember(d => d.Frequency, o => o.MapFrom(s => s.Frequency.Name))
               .ForMember(d => d.TemperatureLimits, o => o.MapFrom(s => s.TemperatureLimit.Name))
               .ForMember(d => d.TareValue, o => o.MapFrom(
                   (x, _) =>
                   {
                       // Tare is optional, so a missing tare is stored as null rather than as an
                       // empty numeric model.
                       if (x.TareValue.HasValue)
                       {
                           return CreateNumericDataModel(x.TareValue);
                       }

                       return null;
                   }))
               .ForMember(d => d.MaximumWeight,
                   o =>
                       o.MapFrom(
                           x => CreateNumericDataModel(x.MaximumWeight)))
               .ForMember(d => d.MinimumWeight,
                   o =>
                       o.MapFrom(
                           x => CreateNumericDataModel(x.MinimumWeight)))
               .ForMember(d => d.MinWeighingCell,
                   o =>
                       o.MapFrom(
                           x => CreateNumericDataModel(x.MinWeighingCell)))
               .ReverseMap();

            // These maps are used when the reverse conformity map turns stored strings back into
            // value objects.
            CreateMap<string, ApprovalNumber>();
            CreateMap<string, PowerSupply>();
            CreateMap<string, Frequency>();
            CreateMap<string, TemperatureLimit>();

            // Storage and domain names differ, so each of the five versions and five ids is paired
            // by hand. ReverseMap adds the storage direction.
            CreateMap<MIDOptionsSoftwareDataModel, MIDOptionsSoftware>()
               .ForMember(d => d.SortwareVersionHMI, o => o.MapFrom(s => s.HMIVersion))
               .ForMember(d => d.SortwareVersionLoadcell, o => o.MapFrom(s => s.LoadcellVersion))
               .ForMember(d => d.SortwareVersionXRTCCore, o => o.MapFrom(s => s.XRTCCCore4Version))
               .ForMember(d => d.SortwareVersionXupdater, o => o.MapFrom(s => s.XUpdaterVersion))
               .ForMember(d => d.SortwareVersionOctoCSM, o => o.MapFrom(s => s.OctoCSMVersion))

               .ForMember(d => d.SortwareIdHMI, o => o.MapFrom(s => s.HMIId))
               .ForMember(d => d.SortwareIdLoadcell, o => o.MapFrom(s => s.LoadcellId))
               .ForMember(d => d.SortwareIdXRTCCore, o => o.MapFrom(s => s.XRTCCCore4Id))
               .ForMember(d => d.SortwareIdXupdater, o => o.MapFrom(s => s.XUpdaterId))
               .ForMember(d => d.SortwareIdOctoCSM, o => o.MapFrom(s => s.OctoCSMId))
               .ReverseMap();

            // The stored enum value is put into Name. The reverse map parses Name back into the
            // enum, and a null or unknown name falls back to the enum's default value instead of
            // failing.
            CreateMap<MIDVerificationsResultDataModel, VerificationsResult>()
                .ForMember(o => o.Name, opt => opt.MapFrom(s => s))
                .ReverseMap()
                .ConstructUsing((d, _) => Enum.TryParse<MIDVerificationsResultDataModel>(d.Name, out var name) ? name : default(MIDVerificationsResultDataModel));

            #endregion


            #region Mapping MID_External_Specification_Models to Dto
            // Spec data models map into DTOs by matching member names.
            CreateMap<PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models.MIDOptionsSpecData, MIDOptionsDto>();
            CreateMap<PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models.MIDOptionsConformitySpecData, MiDConformityDto>();
            CreateMap<PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models.MIDOptionsSoftwareSpecData, MIDSoftwareDto>();

            // Only the domain-to-spec-data direction is registered here.
            CreateMap<PRIRONOR.Certificates.AWICC.Domain.Context.MID.Aggregates.MIDOptions, PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models.MIDOptionsSpecData >();
            // Flattens value objects to their Name strings, as the storage map above does. The
            // target member here is TemperatureLimit.
            CreateMap<MID_Entity.MIDOptionsConformity, PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models.MIDOptionsConformitySpecData>()
               .ForMember(d => d.ApprovalNumber, o => o.MapFrom(s => s.ApprovalNumber.Name))
               .ForMember(d => d.MIDType, o => o.MapFrom(s => s.MIDType))
               .ForMember(d => d.PowerSupply, o => o.MapFrom(s => s.PowerSupply.Name))
               .ForMember(d => d.WeighCell, o => o.MapFrom(s => s.WeighCell))
               .ForMember(d => d.Frequency, o => o.MapFrom(s => s.Frequency.Name))
               .ForMember(d => d.TemperatureLimit, o => o.MapFrom(s => s.TemperatureLimit.Name));
            CreateMap<MID_VO.MIDOptionsSoftware, PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models.MIDOptionsSoftwareSpecData>();
            #endregion
        }

        #region HELPERS
        /// <summary>
        /// A value left empty is stored as none, and reads back empty.
        /// </summary>
        private static NumericDataModel CreateNumericDataModel(decimal? value)
        {
            // An empty input gives null, so no numeric model is built from a missing value.
            if (!value.HasValue)
                return null;
            // Numeric.Create derives the formatted, rounded and precision values, and all five
            // results are copied onto the data model.
            var numeric = Shared.Types.Numeric.Create(value.GetValueOrDefault());
            return new NumericDataModel
            {
                OriginalValue = numeric.OriginalValue,
                FormattedValue = numeric.FormattedValue,
                Format = numeric.Format,
                Precision = numeric.Precision,
                RoundedValue = numeric.RoundedValue
            };
        }

        #endregion
    }
}
