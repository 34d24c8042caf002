/*
 * AutoMapper profile that converts static eccentricity tests between three shapes: domain objects,
 * their DTOs, and the flat candidate objects. Domain aggregate, setup, execution, results and
 * indications map to DTOs. In the other direction, test DTOs and indication summary DTOs map to
 * candidates, and two indication record DTOs map to LMDC indication candidates. All maps are
 * declared in the constructor and take effect once AutoMapper builds a configuration from this
 * profile.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Mappings
{
    public sealed class StaticEccentricityMappings : Profile
    {
        public StaticEccentricityMappings()
        {
            // Flattens the DTO's nested Setup, Execution, Results and TestId groups onto the
            // single-level candidate. Mpe becomes null when the setup's Mpe value object reports
            // IsEmpty, and its RoundedValue otherwise, so the candidate can tell an absent Mpe
            // from a number. Destination members not listed here fall back to AutoMapper's
            // same-name matching.
            CreateMap<StaticEccentricityDto, StaticEccentricityCandidate>()
            .ForMember(
                d => d.TestLoad,
                o => o.MapFrom((s, _) => s.Setup.TestLoad)
            )
            .ForMember(
                d => d.Mpe,
                o => o.MapFrom(s => s.Setup.Mpe.IsEmpty ? null : (decimal?)s.Setup.Mpe.RoundedValue)
            )
            .ForMember(
                d => d.MpeMaintenance,
                o => o.MapFrom((s, _) => s.Results.MpeMaintenance)
            )
            .ForMember(
                d => d.Indications,
                o => o.MapFrom((s, _) => s.Execution.Indications)
            )
            .ForMember(
                d => d.MaximumDeviation,
                o => o.MapFrom((s, _) => s.Results.MaximumDeviation)
            )
            .ForMember(
                d => d.RangeOfErrorFromLoad,
                o => o.MapFrom((s, _) => s.Results.RangeOfErrorFromLoad)
            )
            .ForMember(
                d => d.RangeResult,
                o => o.MapFrom((s, _) => s.Results.RangeResult)
            )
            .ForMember(
                d => d.ConveyorNumber,
                o => o.MapFrom((s, _) => s.TestId.ConveyorNumber)
            )
            .ForMember(
                d => d.LaneNumber,
                o => o.MapFrom((s, _) => s.TestId.LaneNumber)
            )
            .ForMember(
                d => d.Result,
                o => o.MapFrom((s, _) => s.Results.Result)
            );

            // Result is written as its name string via ToString(), not as an enum. Value takes the
            // OriginalValue of the DTO's value object rather than a rounded form.
            CreateMap<StaticEccentricityIndicationSummaryDto, StaticEccentricityIndicationCandidate>()
            .ForMember(
                d => d.Id,
                opt => opt.MapFrom(src => src.Id)
            )
            .ForMember(
                d => d.Confirmed,
                opt => opt.MapFrom(src => src.Confirmed)
            )
            .ForMember(
                dest => dest.ErrorFromLoad,
                opt => opt.MapFrom(src => src.ErrorFromLoad)
            )
            .ForMember(
                dest => dest.Position,
                opt => opt.MapFrom(src => src.Position)
            )
            .ForMember(
                dest => dest.Result,
                opt => opt.MapFrom(src => src.Result.ToString())
            )
            .ForMember(
                dest => dest.DeviationFromCenter,
                opt => opt.MapFrom(src => src.DeviationFromCenter)
            )
            .ForMember(
                dest => dest.Timestamp,
                opt => opt.MapFrom(src => src.Timestamp)
            )
            .ForMember(
                dest => dest.Value,
                opt => opt.MapFrom(src => src.Value.OriginalValue)
            );

            // Neither of these two maps configures any member, so only properties whose names
            // match between source and LMDCIndicationCandidate are copied.
            CreateMap<WeighingIndicationRecordDto, LMDCIndicationCandidate>();
            CreateMap<IndicationUSBDataDto, LMDCIndicationCandidate>();

            // The aggregate's Id becomes TestId, and two execution flags are lifted to the top
            // level of the DTO. Setup, Execution and Results are handled by the nested maps
            // declared below, which AutoMapper applies because the member names match.
            CreateMap<StaticEccentricityTest, StaticEccentricityDto>()
                .ForMember(
                    d => d.TestId,
                    o => o.MapFrom(src => src.Id)
                )
                .ForMember(
                    d => d.TestResultsCollected,
                    o => o.MapFrom(src => src.Execution.TestResultsCollected)
                )
                .ForMember(
                    d => d.TestSentToAWI,
                    o => o.MapFrom(src => src.Execution.TestSentToAWI)
                );

            // Mpe is ignored, so this map never writes the DTO's Mpe, and it keeps whatever value
            // the DTO already holds. The map at the top of the constructor later reads Setup.Mpe
            // from such DTOs.
            CreateMap<StaticEccentricityTestSetup, StaticEccentricityTestSetupDto>()
                .ForMember(
                    d => d.Mpe,
                    opt => opt.Ignore()
                );

            CreateMap<StaticEccentricityTestExecution, StaticEccentricityTestExecutionDto>();

            // Result and RangeResult go through ToEnum() to turn the domain values into enum
            // values for the DTO. The other three members are copied under their own names.
            CreateMap<StaticEccentricityTestResults, StaticEccentricityTestResultsDto>()
                .ForMember(
                    dest => dest.Result,
                    opt => opt.MapFrom(src => src.Result.ToEnum())
                )
                .ForMember(
                    dest => dest.MaximumDeviation,
                    opt => opt.MapFrom(src => src.MaximumDeviation)
                )
                .ForMember(
                    dest => dest.MpeMaintenance,
                    opt => opt.MapFrom(src => src.MpeMaintenance)
                )
                .ForMember(
                    dest => dest.RangeOfErrorFromLoad,
                    opt => opt.MapFrom(src => src.RangeOfErrorFromLoad)
                )
                .ForMember(
                    dest => dest.RangeResult,
                    opt => opt.MapFrom(src => src.RangeResult.ToEnum())
                );

            // The summary DTO is built only through its constructor. Id is unwrapped from Id.Id,
            // Result is converted with ToEnum(), and Value is passed as the whole value object.
            // ForAllOtherMembers with Ignore stops AutoMapper from setting any property after
            // construction, so every value comes from the constructor arguments. The reverse map
            // above reads Value.OriginalValue back out.
            CreateMap<StaticEccentricityIndication, StaticEccentricityIndicationSummaryDto>()
                .ConstructUsing(s =>
                  new StaticEccentricityIndicationSummaryDto(
                      s.Id.Id,
                      s.Value,
                      s.Position,
                      s.Confirmed,
                      s.Timestamp,
                      s.CanUseNextRange,
                      s.CanUsePreviousRange,
                      s.DeviationFromCenter,
                      s.ErrorFromLoad,
                      s.Result.ToEnum()))
                .ForAllOtherMembers(o => o.Ignore());
        }
    }
}
