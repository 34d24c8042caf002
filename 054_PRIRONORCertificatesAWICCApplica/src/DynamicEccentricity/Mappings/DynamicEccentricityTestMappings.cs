/*
 * Converts dynamic eccentricity test data between domain objects, DTOs and candidate objects using
 * AutoMapper. Domain aggregates and entities map to DTOs; DTOs and a shared setup read model map
 * to candidates. Result values become enums through ToEnum on the way to DTOs and strings through
 * ToString on the way to candidates. An indication is packed into a nested summary DTO by an
 * explicit constructor, and the candidate map flattens that nesting back out field by field.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Aggregates;
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.ValueObjects;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Mappings
{
    public class DynamicEccentricityTestMappings : Profile
    {
        public DynamicEccentricityTestMappings()
        {
            //To Dto's
            CreateMap<DynamicEccentricityTest, DynamicEccentricityTestDto>().ForMember(d => d.TestId,
                o => o.MapFrom(src => src.Id));

            CreateMap<DynamicEccentricityTestSetup, DynamicEccentricityTestSetupDto>();

            CreateMap<DynamicEccentricityTestExecution, DynamicEccentricityTestExecutionDto>();

            // Each of the four pass/fail results is converted with ToEnum. EccentricityError is
            // filled from ObservedError because the names differ.
            CreateMap<DynamicEccentricityTestResults, DynamicEccentricityTestResultsDto>()
                .ForMember(d => d.LeftStandardDeviationResult, o => o.MapFrom(src => src.LeftStandardDeviationResult.ToEnum()))
                .ForMember(d => d.RightStandardDeviationResult, o => o.MapFrom(src => src.RightStandardDeviationResult.ToEnum()))
                .ForMember(d => d.RightSystematicErrorResult, o => o.MapFrom(src => src.RightSystematicErrorResult.ToEnum()))
                .ForMember(d => d.LeftSystematicErrorResult, o => o.MapFrom(src => src.LeftSystematicErrorResult.ToEnum()))
                .ForMember(d => d.EccentricityError, o => o.MapFrom(s => s.ObservedError));

            // The whole summary is built in ConstructUsing. The ignore rule below stops AutoMapper
            // from filling or checking any remaining destination member after construction. The
            // range-switch state comes from CanUseNextRange and CanUsePreviousRange.
            CreateMap<DynamicEccentricityTestIndication, DynamicEccentricityIndicationSummaryDto>()
                .ConstructUsing(s =>

                   new DynamicEccentricityIndicationSummaryDto(
                       new DynamicEccentricityTestIndicationDto(s.Id.Id, s.Value, s.Position, s.Error, s.Result.ToEnum()),
                       new IndicationStateDto(
                           true,
                           new IndicationConfirmationStateDto(s.Confirmed, s.Timestamp),
                           new IndicationRangeSwitchStateDto(s.CanUseNextRange, s.CanUsePreviousRange))))
                .ForAllOtherMembers(o => o.Ignore());

            // IncludeBase reuses the member rules already configured for the base observed-error
            // map.
            CreateMap<DynamicEccentricityObservedError, DynamicTestObservedErrorDto>().IncludeBase<DynamicTestObservedError, DynamicTestObservedErrorDto>();

           //Dtos To Data Models
            CreateMap<DynamicEccentricityTestDto, DynamicEccentricityTestCandidate>();

            CreateMap<DynamicEccentricityTestSetupDto, DynamicEccentricityTestSetupCandidate>();

            CreateMap<DynamicEccentricityTestExecutionDto, DynamicEccentricityTestExecutionCandidate>();

            CreateMap<DynamicEccentricityTestResultsDto, DynamicEccentricityTestResultsCandidate>();

            // Flattens the summary's nested Value and State.ConfirmationState into the candidate.
            // The range-switch flags are not carried into the candidate by this map. The enum
            // result goes back to a string, and Value takes the indication value's OriginalValue.
            CreateMap<DynamicEccentricityIndicationSummaryDto, DynamicEccentricityTestIndicationCandidate>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Value.Id))
                .ForMember(dest => dest.Confirmed, opt => opt.MapFrom(src => src.State.ConfirmationState.Confirmed))
                .ForMember(dest => dest.Error, opt => opt.MapFrom(src => src.Value.Error))
                .ForMember(dest => dest.Position, opt => opt.MapFrom(src => src.Value.Position))
                .ForMember(dest => dest.Result, opt => opt.MapFrom(src => src.Value.Result.ToString()))
                .ForMember(dest => dest.Timestamp, opt => opt.MapFrom(src => src.State.ConfirmationState.Timestamp))
                .ForMember(dest => dest.Value, opt => opt.MapFrom(src => src.Value.Value.OriginalValue));

            // The same initial setup read model seeds both the setup candidate and the setup DTO
            // (next map) by name matching.
            CreateMap<DynamicTestInitialSetupDataReadModel, DynamicEccentricityTestSetupCandidate>();

            CreateMap<DynamicTestInitialSetupDataReadModel, DynamicEccentricityTestSetupDto>();
        }
    }
}
