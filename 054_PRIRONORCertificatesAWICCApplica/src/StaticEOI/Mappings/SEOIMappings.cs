/*
 * Defines the AutoMapper mappings between static EOI test domain objects and their DTOs in both
 * directions: domain entities are flattened into DTOs for output, and DTOs are mapped onto
 * candidate objects that feed back into the domain. A test's composite identifier becomes a single
 * progress-state DTO on the way out and is split back into stage, lane and conveyor members on the
 * way in. Indication results travel as enums outward and as strings inward.
 */
using System.Linq;
using AutoMapper;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Enities;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.ValueObjects;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using EnumerableExtensions = PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.EnumerableExtensions;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Mappings
{
    public class SEOIMappings : Profile
    {
        public SEOIMappings()
        {
            // TestId is assembled from the identifier's stage name, lane number and conveyor
            // number; the other members map by matching names.
            CreateMap<SEOITest, SEOITestDto>()
                .ForMember(d => d.TestId, o => o.MapFrom(src
                    => new StaticTestProgressStateDto(
                            src.Id.Stage.Name
                            , src.Id.LaneNumber
                            , src.Id.ConveyorNumber)));

            CreateMap<SEOITestSetup, SEOITestSetupDto>();
            CreateMap<SEOITestExecution, SEOITestExecutionDto>();
            CreateMap<SEOITestLoad, SEOITestLoadDto>();
            // ToEnum turns the domain result into the enum the DTO exposes.
            CreateMap<SEOITestResults, SEOITestResultsDto>()
                .ForMember(dest => dest.Result
                    , opt => opt.MapFrom(src => src.Result.ToEnum()));

            // The whole summary is built in its constructor, with the state flag set to true and
            // the confirmation and range-switch flags grouped into nested state DTOs.
            CreateMap<SEOITestIndication, SEOIIndicationSummaryDto>()
                .ConstructUsing(s =>
                    new SEOIIndicationSummaryDto(
                        new SEOIIndicationDto(s.Id.Id
                            , s.Value
                            , s.Position
                            , s.Error
                            , s.MPE
                            , s.Result.ToEnum())
                        , new IndicationStateDto(
                            true
                            , new IndicationConfirmationStateDto(s.Confirmed, s.Timestamp)
                            , new IndicationRangeSwitchStateDto(s.CanUseNextRange, s.CanUsePreviousRange)))
                )
                .ForAllOtherMembers(o =>
                    {
                        // Ignoring every remaining member stops AutoMapper from overwriting the
                        // constructed values by name matching after construction.
                        o.Ignore();
                    }
                );

            // Reverses the TestId mapping by copying the stage, conveyor and lane out of the
            // nested identifier into flat members.
            CreateMap<SEOITestDto, SEOITestCandidate>()
                .ForMember(dest => dest.Stage, opt => opt.MapFrom(src => src.TestId.Stage))
                .ForMember(dest => dest.ConveyorNumber, opt => opt.MapFrom(src => src.TestId.ConveyorNumber))
                .ForMember(dest => dest.LaneNumber, opt => opt.MapFrom(src => src.TestId.LaneNumber));


            // Value and WeightIds are wrapped in a TestLoadDto; when WeightIds is null, the ?.
            // operator leaves UsedWeights null instead of throwing.
            CreateMap<SEOITestLoadDto, SEOITestLoadCandidate>()
                .ForMember(dest => dest.TestLoad
                    , opt => opt.MapFrom((src, _) => new TestLoadDto
                    {
                        TestLoad = src.Value,
                        UsedWeights = src.WeightIds?.ToArray()
                    }));

            CreateMap<SEOITestExecutionDto, SEOITestExecutionCandidate>();
            CreateMap<SEOITestSetupDto, SEOITestSetupCandidate>();
            // Flattens the nested summary: Result becomes its enum name through ToString, and
            // Value takes OriginalValue from the nested value object.
            CreateMap<SEOIIndicationSummaryDto, SEOITestIndicationCandidate>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Value.Id))
                .ForMember(dest => dest.Confirmed, opt => opt.MapFrom(src => src.State.ConfirmationState.Confirmed))
                .ForMember(dest => dest.Error, opt => opt.MapFrom(src => src.Value.Error))
                .ForMember(dest => dest.Position, opt => opt.MapFrom(src => src.Value.Position))
                .ForMember(dest => dest.Result, opt => opt.MapFrom(src => src.Value.Result.ToString()))
                .ForMember(dest => dest.Timestamp, opt => opt.MapFrom(src => src.State.ConfirmationState.Timestamp))
                .ForMember(dest => dest.Value, opt => opt.MapFrom(src => src.Value.Value.OriginalValue));
        }
    }
}
