/*
 * Registers AutoMapper maps that turn the NAWI control instrument setup and pre-test aggregates,
 * with their entities and value objects, into persistence data models and back. Both aggregates
 * are stored inside one CertificateDataModel under NAWIControlInstrument, so the certificate-level
 * maps read and write those nested members, while the member-level maps handle the parts. Value
 * objects with a Name are stored as plain strings and rebuilt through their Create factories.
 */
using AutoMapper;

using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.ValueObjects;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Device;
using PRIRONOR.Certificates.AWICC.Persistence.Models.NAWIControlInstrument;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.NAWIControlInstrument.Mappings
{
    /// <summary>
    /// Defines mappings of <see cref="NAWIControlInstrumentSetup"/> domain model to a persistence data model and vice versa
    /// </summary>
    public class NAWIControlInstrumentMappings : Profile
    {
        public NAWIControlInstrumentMappings()
        {
            // The null check lets a certificate without any NAWI control instrument data map to a
            // null setup instead of failing on the nested access; the pre-test map below follows
            // the same rule.
            CreateMap<CertificateDataModel, NAWISetupDataModel>()
                .ConvertUsing(c => c.NAWIControlInstrument != null ? c.NAWIControlInstrument.Setup : null);

            CreateMap<CertificateDataModel, NAWIControlInstrumentPreTestDataModel>()
                .ConvertUsing(c => c.NAWIControlInstrument != null ? c.NAWIControlInstrument.PreTest : null);

            // ForPath writes the whole pre-test into the certificate's nested
            // NAWIControlInstrument.PreTest, and ReverseMap adds the certificate-to-domain
            // direction that reads it back from there.
            CreateMap<NAWIControlInstrumentPreTest, CertificateDataModel>()
                .ForPath(dest => dest.NAWIControlInstrument.PreTest, opt => opt.MapFrom(src => src)).ReverseMap();

            // The certificate's Device member is left out of this map, so only the nested Setup is
            // filled from the setup.
            CreateMap<NAWIControlInstrumentSetup, CertificateDataModel>()
                .ForMember(dest => dest.Device, opt => opt.Ignore())
                .ForPath(dest => dest.NAWIControlInstrument.Setup, opt => opt.MapFrom(src => src)).ReverseMap();

            CreateMap<NAWIControlInstrumentSetup, NAWISetupDataModel>().ReverseMap();
            CreateMap<NAWIControlInstrumentSetupDevice, NAWISetupDeviceDataModel>().ReverseMap();
            CreateMap<NAWIControlInstrumentSetupDisplayMode, NAWISetupDisplayModeDataModel>().ReverseMap();

            CreateMap<NAWIControlInstrumentSetupWeighingConfiguration, NAWISetupWeighingConfigurationDataModel>();
            CreateMap<NAWISetupWeighingConfigurationDataModel, NAWIControlInstrumentSetupWeighingConfiguration>();

            CreateMap<NAWIControlInstrumentPreTestDataModel, NAWIControlInstrumentPreTest>().ReverseMap();
            CreateMap<NAWIControlInstrumentPreTestSetup, NAWIControlInstrumentPreTestSetupDataModel>().ReverseMap();
            CreateMap<NAWIControlInstrumentPreTestExecution, NAWIControlInstrumentExecutionDataModel>().ReverseMap();
            // The results change with every confirmed reading: the stored numbers are built anew (the
            // number map builds a data model only where none is stored yet).
            CreateMap<NAWIControlInstrumentPreTestResults, NAWIControlInstrumentResultsDataModel>()
                .BeforeMap((_, d) => d.MeanValue = d.RoundedMeanValue = d.StandardDeviation = null).ReverseMap();
            CreateMap<NAWIIndication, NAWIControlInstrumentIndicationDataModel>().ReverseMap();
            CreateMap<NAWITestLoad, AwiccTestLoadDataModel>().ReverseMap();

            CreateMap<InstrumentType, string>().ConstructUsing(d => d.Name);
            // Create(d).Value throws when Create fails, so a stored name that no InstrumentType
            // accepts makes the mapping itself throw; DeviceDisplayMode below is read back the
            // same way.
            CreateMap<string, InstrumentType>().ConstructUsing(d => InstrumentType.Create(d).Value);
            CreateMap<DeviceDisplayMode, string>().ConstructUsing(d => d.Name);
            CreateMap<string, DeviceDisplayMode>().ConstructUsing(d => DeviceDisplayMode.Create(d).Value);
        }
    }
}
