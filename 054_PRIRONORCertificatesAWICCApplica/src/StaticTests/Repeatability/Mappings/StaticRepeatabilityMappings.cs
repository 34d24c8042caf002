/*
 * AutoMapper profile that converts static repeatability tests between domain objects and DTOs in
 * both directions. Going out, the test aggregate, its value objects and its indication entities
 * become DTOs; the composite Id is split into a progress-state DTO plus a range number. Coming in,
 * DTOs become domain candidate objects, and the Id's conveyor and lane numbers and the range
 * number are copied back onto the candidate. Nested members such as Setup, Execution, Results,
 * TestLoad and Indications are converted by the other maps in this profile, so each nested type
 * needs its own map here. Result enums go out through ToEnum and come back through ToString.
 */
using AutoMapper;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Mappings
{
    /// <summary>
    /// All maps are registered in the constructor. Mpe on the setup DTO is ignored, so it keeps its
    /// default after mapping. The two indication maps build their targets by hand and ignore every
    /// other member, so AutoMapper assigns nothing beyond what the constructor lambda sets.
    /// </summary>
    public class StaticRepeatabilityMappings : Profile
    {
        // Constructor
        public StaticRepeatabilityMappings()
        {
            //Map StaticRepeatabilityTest entity to StaticRepeatabilityDto
            CreateMap<StaticRepeatabilityTest, StaticRepeatabilityDto>()
                .ForMember(d => d.Id, o => o.MapFrom(src => new StaticTestProgressStateDto(
                    src.Id.Stage.Name,
                    src.Id.LaneNumber,
                    src.Id.ConveyorNumber)))
                .ForMember(d => d.RangeNumber, o => o.MapFrom(src => src.Id.RangeNo))
                .ForMember(d => d.Execution, o => o.MapFrom(src => src.Execution))
                .ForMember(d => d.Setup, o => o.MapFrom(src => src.Setup))
                .ForMember(d => d.Results, o => o.MapFrom(src => src.Results))
                .ForMember(d => d.IsCompleted, o => o.MapFrom(src => src.IsCompleted));

            //Map AwiccTestLoad value object to TestLoadDto
            CreateMap<AwiccTestLoad, TestLoadDto>()
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => s.Value))
                .ForMember(d => d.UsedWeights, o => o.MapFrom(s => s.WeightIds));

            //Map StaticRepeatabilityTestSetup value object to StaticRepeatabilityTestSetupDto
            CreateMap<StaticRepeatabilityTestSetup, StaticRepeatabilityTestSetupDto>()
                .ForMember(d => d.Mpe, o => o.Ignore())
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => s.TestLoad));

            //Map StaticRepeatabilityTestResult value object to StaticRepeatabilityTestResultDto
            CreateMap<StaticRepeatabilityTestResult, StaticRepeatabilityTestResultDto>()
                .ForMember(d => d.Result, opt => opt.MapFrom(src => src.Result.ToEnum()));

            //Map StaticRepeatabilityTestExecution value object to StaticRepeatabilityTestExecutionDto
            CreateMap<StaticRepeatabilityTestExecution, StaticRepeatabilityTestExecutionDto>()
                .ForMember(d => d.Indications, o => o.MapFrom(s => s.Indications));

            //Map StaticRepeatabilityTestResultDto to Domain candidate
            CreateMap<StaticRepeatabilityTestResultDto, StaticRepeatabilityTestResultCandidate>();

            //Map StaticRepeatabilityTestSetupDto to Domain candidate
            CreateMap<StaticRepeatabilityTestSetupDto, StaticRepeatabilityTestSetupCandidate>();

            //Map StaticRepeatabilityTestExecutionDto to Domain candidate
            CreateMap<StaticRepeatabilityTestExecutionDto, StaticRepeatabilityTestExecutionCandidate>();

            //Map StaticRepeatabilityDto to Domain candidate
            CreateMap<StaticRepeatabilityDto, StaticRepeatabilityCandidate>()
                .ForMember(d => d.ConveyorNumber, o => o.MapFrom(s => s.Id.ConveyorNumber))
                .ForMember(d => d.LaneNumber, o => o.MapFrom(s => s.Id.LaneNumber))
                .ForMember(d => d.RangeNo, o => o.MapFrom(s => s.RangeNumber));

            //Map StaticRepeatabilityIndication entity to StaticRepeatabilityIndicationSummaryDto
            CreateMap<StaticRepeatabilityIndication, StaticRepeatabilityIndicationSummaryDto>()
                .ConstructUsing(s =>
                    new StaticRepeatabilityIndicationSummaryDto(
                        new IndicationSummaryDto(
                            new IndicationDto(s.Id.Id, s.Value, s.Position),
                            new IndicationStateDto(
                                true,
                                new IndicationConfirmationStateDto(s.Confirmed, s.Timestamp),
                                new IndicationRangeSwitchStateDto(s.CanUseNextRange, s.CanUsePreviousRange))),
                        s.ErrorFromLoad,
                        s.Result.ToEnum())
                )
                .ForAllOtherMembers(o => o.Ignore());

            //Map StaticRepeatabilityIndicationSummaryDto to TestIndicationCandidate (Domain)
            CreateMap<StaticRepeatabilityIndicationSummaryDto, StaticRepeatabilityTestIndicationCandidate>()
                .ConstructUsing((s, _) =>
                {
                    // The summary DTO holds the indication under Value and the confirmation under
                    // State.ConfirmationState. Those nested paths do not line up with the
                    // candidate's flat property names, so each field is copied explicitly.
                    var c = new StaticRepeatabilityTestIndicationCandidate();

                    c.ErrorFromLoad = s.ErrorFromLoad;
                    // The enum is stored as its member name, the reverse of the ToEnum call in the
                    // outbound indication map.
                    c.Result = s.Result.ToString();
                    // Only the confirmation flag and timestamp come back from State. The
                    // range-switch flags, and the flag the outbound map always sets to true, are
                    // dropped.
                    c.Confirmed = s.State.ConfirmationState.Confirmed;
                    // The Id comes from Value.Id, which the outbound map filled from the entity's
                    // s.Id.Id.
                    c.Id = s.Value.Id;
                    c.Position = s.Value.Position;
                    c.Timestamp = s.State.ConfirmationState.Timestamp;
                    // The explicit cast converts the DTO's value to decimal. If that value is
                    // floating point, NaN or a value outside decimal's range throws
                    // OverflowException here.
                    c.Value = (decimal)s.Value.Value;

                    // The fully built candidate is returned. Because ForAllOtherMembers ignores
                    // every other member, AutoMapper does not overwrite these fields afterwards.
                    return c;
                })
                .ForAllOtherMembers(o => o.Ignore());
        }
    }
}
