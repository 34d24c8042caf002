/*
 * Registers AutoMapper conversions for the dynamic reproducibility test. Incoming DTOs become
 * domain candidates, the initial setup read model becomes a setup DTO, and stored entities become
 * DTOs for output. For a whole test, TestId is taken from Id. The two flags are always opposites,
 * so a test with no indications can be abandoned (All is true on an empty list) but cannot be
 * restarted.
 */
using System.Linq;
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Mappings
{
    public class DynamicReproducibilityMappings : Profile
    {
        public DynamicReproducibilityMappings()
        {
            // Each candidate map relies on AutoMapper matching property names, so a DTO property
            // is copied only if the candidate has a property with the same name.
            CreateMap<DynamicReproducibilityTestDto, DynamicReproducibilityTestCandidate>();
            CreateMap<DynamicReproducibilityTestSetupDto, DynamicReproducibilityTestSetupCandidate>();
            CreateMap<DynamicReproducibilityTestResultsDto, DynamicReproducibilityTestResultsCandidate>();
            CreateMap<DynamicReproducibilityTestExecutionDto, DynamicReproducibilityTestExecutionCandidate>();
            CreateMap<DynamicReproducibilityTestIndicationDto, DynamicReproducibilityTestIndicationCandidate>();

            // Lets an initial setup read model fill the same setup DTO that a stored setup entity
            // fills below.
            CreateMap<DynamicTestInitialSetupDataReadModel, DynamicReproducibilityTestSetupDto>();

            // The indication's Id is a wrapper, so its inner Id value is copied rather than the
            // wrapper object.
            CreateMap<DynamicReproducibilityTestIndication, DynamicReproducibilityTestIndicationDto>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Id.Id));

            CreateMap<DynamicReproducibilityTestSetup, DynamicReproducibilityTestSetupDto>();
            CreateMap<DynamicReproducibilityTestExecution, DynamicReproducibilityTestExecutionDto>();
            CreateMap<DynamicReproducibilityTestResults, DynamicReproducibilityTestResultsDto>();

            // As dynamic repeatability: abandoned while no reading is confirmed, restarted once one is.
            CreateMap<DynamicReproducibilityTest, DynamicReproducibilityTestDto>()
                .ForMember(dest => dest.TestId, opt => opt.MapFrom(src => src.Id))
                .ForMember(dest => dest.CanBeAbadoned, opt => opt.MapFrom(src => src.Execution.Indications.All(i => !i.Confirmed)))
                .ForMember(dest => dest.CanBeRestarted, opt => opt.MapFrom(src => src.Execution.Indications.Any(i => i.Confirmed)));
        }
    }
}
