/*
 * Registers AutoMapper maps for NAWI control instrument pre-tests, setups and test loads. The maps
 * cover three paths: domain entities and read models to DTOs, DTOs to candidate objects, and the
 * value objects InstrumentType and DeviceDisplayMode to and from their string names. Every rule
 * lives in the constructor, and members not configured here are matched by name. When a parent
 * type is mapped, AutoMapper uses the child maps in this profile for its nested members.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Candidates;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Mappings
{
    using AutoMapper;

    public class NAWIControlInstrumentMapping : Profile
    {
        /// <summary>
        /// The maps take effect only once this profile is added to a mapper configuration.
        /// </summary>
        public NAWIControlInstrumentMapping()
        {
            // Maps the pre-test entity graph (setup, results, indications, execution) to DTOs for
            // output.
            CreateMap<NAWIControlInstrumentPreTest, NAWIControlInstrumentPreTestDto>();
            CreateMap<NAWIControlInstrumentPreTestSetup, NAWIControlInstrumentPreTestSetupDto>();
            CreateMap<NAWIControlInstrumentPreTestResults, NAWIControlInstrumentPreTestResultsDto>();
            CreateMap<NAWIIndication, NAWIControlInstrumentPreTestIndicationDto>();
            CreateMap<NAWIControlInstrumentPreTestExecution, NAWIControlInstrumentPreTestExecutionDto>();

            CreateMap<NAWIControlInstrumentSetup, NAWIControlInstrumentSetupDto>();
            CreateMap<NAWIControlInstrumentSetupDevice, NAWIControlInstrumentSetupDeviceDto>();
            CreateMap<NAWIControlInstrumentSetupDisplayMode, NAWIControlInstrumentSetupDisplayModeDto>();
            // Flattens the UnitOfMeasure object to its Name, so the DTO carries a plain name.
            CreateMap<NAWIControlInstrumentSetupWeighingConfiguration, NAWIControlInstrumentSetupWeighingConfigurationDto>()
                .ForMember(d => d.UnitOfMeasure, opt => opt.MapFrom(src => src.UnitOfMeasure.Name));

            // Together with the reverse map, a value object is written out by its Name. A string
            // is turned back into a value object by taking Value from the result of
            // InstrumentType.Create.
            CreateMap<InstrumentType, string>().ConstructUsing(d => d.Name);
            CreateMap<string, InstrumentType>().ConstructUsing(d => InstrumentType.Create(d).Value);
            
            CreateMap<DeviceDisplayMode, string>().ConstructUsing(d => d.Name);
            CreateMap<string, DeviceDisplayMode>().ConstructUsing(d => DeviceDisplayMode.Create(d).Value);

            // Read models reach the same DTOs as the entities, so both sources share one output
            // shape.
            CreateMap<NAWIControlInstrumentSetupReadModel, NAWIControlInstrumentSetupDto>();
            CreateMap<NAWIControlInstrumentSetupDeviceReadModel, NAWIControlInstrumentSetupDeviceDto>();
            CreateMap<NAWIControlInstrumentSetupDisplayModeReadModel, NAWIControlInstrumentSetupDisplayModeDto>();
            CreateMap<NAWIControlInstrumentSetupWeighingConfigurationReadModel, NAWIControlInstrumentSetupWeighingConfigurationDto>();
            
            // Incoming setup DTOs become candidates purely by member-name matching.
            CreateMap<NAWIControlInstrumentSetupDto, NAWIControlInstrumentSetupCandidate>();
            CreateMap<NAWIControlInstrumentSetupDeviceDto, NAWIControlInstrumentSetupDeviceCandidate>();
            CreateMap<NAWIControlInstrumentSetupDisplayModeDto, NAWIControlInstrumentSetupDisplayModeCandidate>();
            CreateMap<NAWIControlInstrumentSetupWeighingConfigurationDto, NAWIControlInstrumentSetupWeighingConfigurationCandidate>();
            
            // NominalGrossWeight is taken from the rounded test load value two levels down.
            // ReverseMap also adds the candidate-to-DTO direction.
            CreateMap<NAWIControlInstrumentPreTestSetupDto, NAWIControlInstrumentPreTestSetupCandidate>()
                .ForMember(dest => dest.NominalGrossWeight, opt => opt.MapFrom(src => src.TestLoad.TestLoad.RoundedValue))
                .ReverseMap();

            CreateMap<NAWIControlInstrumentPreTestResultsDto, NAWIControlInstrumentPreTestResultsCandidate>()
                .ReverseMap();
            
            CreateMap<NAWIControlInstrumentPreTestDto, NAWIControlInstrumentPreTestCandidate>();

            // The candidate's TestLoad is a new TestLoadDto holding only the source's TestLoad and
            // UsedWeights.
            CreateMap<TestLoadDto, SEOITestLoadCandidate>()
                .ForMember(dest => dest.TestLoad, opt => opt.MapFrom(src => new TestLoadDto
                {
                    TestLoad = src.TestLoad,
                    UsedWeights = src.UsedWeights
                }));

            CreateMap<NAWITestLoadDto, NAWITestLoadCandidate>()
                .ReverseMap();
            
                // NAWITestLoadCandidate can come from either NAWITestLoadDto or TestLoadDto. The
                // reverse maps let it map back to either type, and the caller's destination type
                // picks which one is used.
                CreateMap<TestLoadDto, NAWITestLoadCandidate>()
                .ForMember(d => d.TestLoad, opt => opt.MapFrom(src => src.TestLoad))
                .ForMember(d => d.UsedWeights, opt => opt.MapFrom(src => src.UsedWeights))
                .ReverseMap();
        }
    }
}
