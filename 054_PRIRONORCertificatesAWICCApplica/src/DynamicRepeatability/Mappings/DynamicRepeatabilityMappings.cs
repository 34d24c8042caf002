/*
 * Registers AutoMapper maps for the dynamic repeatability test, in both directions. Domain
 * aggregates, entities and read models become DTOs. DTOs and read models become the candidate
 * types, and each candidate type is also mapped onto itself. The constructor calls MapForCommands
 * and then MapForQueries. Nested members such as Setup, Results, Execution and Indications are
 * resolved through the other maps registered here, so a missing inner map surfaces only when the
 * outer type is mapped.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatability;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using System;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.TD.Contracts.Devices;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Mappings
{
    public class DynamicRepeatabilityMappings : Profile
    {
        /// <summary>
        /// Every CreateMap must run while the profile is being constructed, because a Profile's
        /// maps are collected at that point; a map added in a later call to either public method
        /// would not be part of the configuration.
        /// </summary>
        public DynamicRepeatabilityMappings()
        {
            MapForCommands();
            MapForQueries();
        }

        /// <summary>
        /// Maps read models and domain objects to DTOs, and DTOs back to candidates.
        /// </summary>
        public void MapForQueries()
        {
            //READMODELS
            CreateMap<DynamicRepeatabilityReadModel, DynamicRepeatabilityDto>()
                .ForMember(dest => dest.Setup, x => x.MapFrom(src => src.Setup))
                .ForMember(dest => dest.Results, x => x.MapFrom(src => src.Results))
                .ForMember(dest => dest.Execution, x => x.MapFrom(src => src.Execution))
                ;
            // Only TestId needs an explicit source (the aggregate's Id); Setup, Results, Execution
            // and other members fall back to AutoMapper's same-name convention.
            CreateMap<PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates.DynamicRepeatabilityTest, DynamicRepeatabilityDto>()
            .ForMember(d => d.TestId, o => o.MapFrom(src => src.Id));

            // -- Test Setup
            CreateMap<DynamicRepeatabilityTestSetup, DynamicRepeatabilityTestSetupDto>()
                .ForMember(d => d.MPESystematicError, o => o.Ignore())
                .ForMember(d => d.MPEStandardDeviation, o => o.Ignore());


            CreateMap<DynamicRepeatabilityTestExecution, DynamicRepeatabilityTestExecutionDto>();

            // Each result value object is converted with ToEnum, so every result field on the DTO
            // holds an enum rather than the domain type.
            CreateMap<DynamicRepeatabilityTestResult, DynamicRepeatabilityTestResultDto>()
                .ForMember(dest => dest.Result, opt => opt.MapFrom(src => src.Result.ToEnum()))
                .ForMember(dest => dest.MIDResult, opt => opt.MapFrom(src => src.MIDResult.ToEnum()))
                .ForMember(dest => dest.BeltSpeedDeviationResult, opt => opt.MapFrom(src => src.BeltSpeedDeviationResult.ToEnum()))
                .ForMember(dest => dest.InfeedBeltSpeedDeviationResult, opt => opt.MapFrom(src => src.InfeedBeltSpeedDeviationResult.ToEnum()))
                .ForMember(dest => dest.OutfeedBeltSpeedDeviationResult, opt => opt.MapFrom(src => src.OutfeedBeltSpeedDeviationResult.ToEnum()))
                .ForMember(dest => dest.SystematicErrorResult, opt => opt.MapFrom(src => src.SystematicErrorResult.ToEnum()))
                .ForMember(dest => dest.StandardDeviationResult, opt => opt.MapFrom(src => src.StandardDeviationResult.ToEnum()))
                ;


            // ConstructUsing builds the whole summary through its constructors, and
            // ForAllOtherMembers Ignore stops AutoMapper from overwriting or validating its
            // members afterwards. The first IndicationStateDto argument is always true. The
            // confirmation state is taken from Confirmed and Timestamp, and the range-switch state
            // from CanUseNextRange and CanUsePreviousRange.
            CreateMap<DynamicRepeatabilityTestIndication, DynamicRepeatabilityIndicationSummaryDto>()
                .ConstructUsing(s => new DynamicRepeatabilityIndicationSummaryDto(
                    new DynamicRepeatabilityTestIndicationDto(
                      s.Id.Id
                    , s.Value
                    , s.Position
                    , s.Error
                    , s.Result.ToEnum()
                    , s.MIDResult.ToEnum()
                    ),
                    new Common.Dto.IndicationStateDto(true, new Common.Dto.IndicationConfirmationStateDto(s.Confirmed, s.Timestamp), new Common.Dto.IndicationRangeSwitchStateDto(s.CanUseNextRange, s.CanUsePreviousRange))
                    )
                ).ForAllOtherMembers(o => o.Ignore());

            // The namespace-qualified name ties this map to the device contract Range rather than
            // any other Range type in scope.
            CreateMap<TD.Contracts.Devices.Range, RangeDto>()
                .ForMember(dest => dest.E, x => x.MapFrom(src => src.E))
                .ForMember(dest => dest.Capacity, x => x.MapFrom(src => src.Capacity))
                .ForMember(dest => dest.D, x => x.MapFrom(src => src.D));

            // Both members are listed explicitly, though they share names with their sources.
            CreateMap<DynamicRepeatabilityTestMethodInfoReadModel, DynamicRepeatabilityTestMethodInfoDto>()
                .ForMember(dest => dest.IndicationCollectMethod, x => x.MapFrom(src => src.IndicationCollectMethod))
                .ForMember(dest => dest.StandardTolerance, x => x.MapFrom(src => src.StandardTolerance));

            // Indications are mapped element by element through the indication maps defined in
            // this profile.
            CreateMap<DynamicRepeatabilityTestExecutionReadModel, DynamicRepeatabilityTestExecutionDto>()
                .ForMember(dest => dest.Indications, x => x.MapFrom(src => src.Indications))
                .ForMember(dest => dest.MeasuredBeltSpeed, x => x.MapFrom(src => src.MeasuredBeltSpeed))
                .ForMember(dest => dest.InfeedMeasuredBeltSpeed, x => x.MapFrom(src => src.InfeedMeasuredBeltSpeed))
                .ForMember(dest => dest.OutfeedMeasuredBeltSpeed, x => x.MapFrom(src => src.OutfeedMeasuredBeltSpeed));

            // Both initial-setup maps rely only on matching member names, so a renamed member on
            // either side silently stays at its default.
            CreateMap<DynamicTestInitialSetupDataReadModel, DynamicRepeatabilityTestSetupCandidate>();
            CreateMap<DynamicTestInitialSetupDataReadModel, DynamicRepeatabilityTestSetupDto>();

            // The MPE members are ignored here as well, for the same reason as in the entity setup
            // map.
            CreateMap<DynamicRepeatabilityTestSetupReadModel, DynamicRepeatabilityTestSetupDto>()
                 .ForMember(dest => dest.MPESystematicError, o => o.Ignore())
                .ForMember(dest => dest.MPEStandardDeviation, o => o.Ignore()) 
                 .ForMember(dest => dest.ReferenceGrossWeight, x => x.MapFrom(src => src.ReferenceGrossWeight))
                 .ForMember(dest => dest.ReferenceNetWeight, x => x.MapFrom(src => src.ReferenceNetWeight))
                .ForMember(dest => dest.NumberOfRepeatingWeighings, x => x.MapFrom(src => src.NumberOfRepeatingWeighings))
            ;
            // Unlike the entity result map, these values are copied across directly, with no
            // ToEnum call.
            CreateMap<DynamicRepeatabilityTestResultReadModel, DynamicRepeatabilityTestResultDto>()
                .ForMember(dest => dest.BeltSpeedDeviation, x => x.MapFrom(src => src.BeltSpeedDeviation))
                .ForMember(dest => dest.Mean, x => x.MapFrom(src => src.Mean))
                .ForMember(dest => dest.Result, x => x.MapFrom(src => src.Result))
                .ForMember(dest => dest.MIDResult, x => x.MapFrom(src => src.MIDResult))
                .ForMember(dest => dest.StandardDeviationResult, x => x.MapFrom(src => src.StandardDeviationResult))
                .ForMember(dest => dest.SystematicErrorResult, x => x.MapFrom(src => src.SystematicErrorResult))
                .ForMember(dest => dest.StandardDeviation, x => x.MapFrom(src => src.StandardDeviation))
                .ForMember(dest => dest.SystematicError, x => x.MapFrom(src => src.SystematicError))
                ;


            CreateMap<RangeReadModel, RangeDto>();

            // The plural Results on the DTO feeds the singular Result on the candidate; all other
            // members match by name.
            CreateMap<DynamicRepeatabilityDto, DynamicRepeatabilityTestCandidate>()
                .ForMember(d => d.Result, opt => opt.MapFrom(src => src.Results));

            CreateMap<DynamicRepeatabilityTestSetupDto, DynamicRepeatabilityTestSetupCandidate>();

            CreateMap<DynamicRepeatabilityTestExecutionDto, DynamicRepeatabilityTestExecutionCandidate>();

            CreateMap<DynamicRepeatabilityTestResultDto, DynamicRepeatabilityTestResultsCandidate>();

            // Flattens the summary's nested Value and State into the flat candidate. Result and
            // MIDResult are turned into strings through ToString. Value takes OriginalValue from
            // the indication's value object rather than the object itself.
            CreateMap<DynamicRepeatabilityIndicationSummaryDto, DynamicRepeatabilityTestIndicationCandidate>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Value.Id))
                .ForMember(dest => dest.Confirmed, opt => opt.MapFrom(src => src.State.ConfirmationState.Confirmed))
                .ForMember(dest => dest.Error, opt => opt.MapFrom(src => src.Value.Error))
                .ForMember(dest => dest.Position, opt => opt.MapFrom(src => src.Value.Position))
                .ForMember(dest => dest.Result, opt => opt.MapFrom(src => src.Value.Result.ToString()))
                .ForMember(dest => dest.MIDResult, opt => opt.MapFrom(src => src.Value.MIDResult.ToString()))
                .ForMember(dest => dest.Timestamp, opt => opt.MapFrom(src => src.State.ConfirmationState.Timestamp))
                .ForMember(dest => dest.Value, opt => opt.MapFrom(src => src.Value.Value.OriginalValue));

        }

        //COMMANDS
        public void MapForCommands()
        {
            // Self-maps let a candidate be copied into a new instance or mapped onto an existing
            // one; nested candidates are copied through their own self-maps.
            CreateMap<DynamicRepeatabilityTestResultsCandidate, DynamicRepeatabilityTestResultsCandidate>();

            CreateMap<DynamicRepeatabilityTestIndicationCandidate, DynamicRepeatabilityTestIndicationCandidate>();

            CreateMap<DynamicRepeatabilityTestSetupCandidate, DynamicRepeatabilityTestSetupCandidate>();

            // Indications are copied through the indication self-map; other members are still
            // copied by name.
            CreateMap<DynamicRepeatabilityTestExecutionCandidate, DynamicRepeatabilityTestExecutionCandidate>()
                .ForMember(dest => dest.Indications, x => x.MapFrom(src => src.Indications))
                .ForMember(dest => dest.MeasuredBeltSpeed, x => x.MapFrom(src => src.MeasuredBeltSpeed));

            CreateMap<DynamicRepeatabilityTestCandidate, DynamicRepeatabilityTestCandidate>();

            // ObservedError.Value is a pair: Item1 becomes MinError and Item2 becomes MaxError, so
            // a pair of (-2, 3) yields MinError -2 and MaxError 3. MinMaxResult stores the Name of
            // ObservedError's result rather than the result object.
            CreateMap<DynamicRepeatabilityTestResultReadModel, DynamicRepeatabilityTestResultsCandidate>()
                .ForMember(d => d.MinError, o => o.MapFrom(s => s.ObservedError.Value.Item1))
                .ForMember(d => d.MaxError, o => o.MapFrom(s => s.ObservedError.Value.Item2))
                .ForMember(d => d.MIDResult, o => o.MapFrom(s => s.MIDResult))
                .ForMember(d => d.Result, o => o.MapFrom(s => s.Result))
                .ForMember(d => d.MinMaxResult, o => o.MapFrom(s => s.ObservedError.Result.Name))
                 ;

            // No explicit members, so every candidate member is filled by name only.
            CreateMap<DynamicRepeatabilityTestIndicationReadModel, DynamicRepeatabilityTestIndicationCandidate>()
                ;

            // The MPE members are unwrapped through .Value. MIDMPE uses GetValueOrDefault, so a
            // missing value becomes its type's default (zero for a numeric type). The standard
            // tolerance, weighing type and weighing class are ignored and keep their default
            // values in the result.
            CreateMap<DynamicRepeatabilityTestSetupReadModel, DynamicRepeatabilityTestSetupCandidate>()
                .ForMember(dest => dest.ConfiguredBeltSpeed, x => x.MapFrom(src => src.ConfiguredBeltSpeed))
                .ForMember(dest => dest.MPESystematicError, x => x.MapFrom(src => src.MPESystematicError.Value))
                .ForMember(dest => dest.MPEStandardDeviation, x => x.MapFrom(src => src.MPEStandardDeviation.Value))
                .ForMember(dest => dest.MIDMPE, x => x.MapFrom(src => src.MIDMPE.GetValueOrDefault()))
                .ForMember(dest => dest.NumberOfRepeatingWeighings, x => x.MapFrom(src => src.NumberOfRepeatingWeighings))
                .ForMember(dest => dest.AwiccStandardTolerance, x => x.Ignore())
                .ForMember(dest => dest.AutomaticWeighingType, x => x.Ignore())
                .ForMember(dest => dest.AutomaticWeighingClass, x => x.Ignore())
                ;

            // This map carries the infeed and outfeed belt speeds explicitly, in addition to
            // MeasuredBeltSpeed and Indications.
            CreateMap<DynamicRepeatabilityTestExecutionReadModel, DynamicRepeatabilityTestExecutionCandidate>()
                .ForMember(dest => dest.Indications, x => x.MapFrom(src => src.Indications))
                .ForMember(dest => dest.MeasuredBeltSpeed, x => x.MapFrom(src => src.MeasuredBeltSpeed))
                .ForMember(dest => dest.InfeedMeasuredBeltSpeed, x => x.MapFrom(src => src.InfeedMeasuredBeltSpeed))
                .ForMember(dest => dest.OutfeedMeasuredBeltSpeed, x => x.MapFrom(src => src.OutfeedMeasuredBeltSpeed));

            // TestId is ignored, so the resulting candidate holds its default TestId after
            // mapping. Results is redirected to the singular Result, as in the DTO-to-candidate
            // map.
            CreateMap<DynamicRepeatabilityReadModel, DynamicRepeatabilityTestCandidate>()
                .ForMember(dest => dest.TestId, o => o.Ignore())
                .ForMember(dest => dest.Setup, x => x.MapFrom(src => src.Setup))
                .ForMember(dest => dest.Result, x => x.MapFrom(src => src.Results))
                .ForMember(dest => dest.Execution, x => x.MapFrom(src => src.Execution));


            // Fills the article part of a setup DTO. Most members are renamed: Height becomes
            // ArticleHeight, NominalTareWeight becomes TareWeight and CorrectionFactor becomes
            // CurrentCorrectionFactor. DTO members that have no article counterpart are left for
            // other sources to fill.
            CreateMap<ArticleReadModel, DynamicRepeatabilityTestSetupDto>()
                .ForMember(dest => dest.ArticleHeight, s => s.MapFrom(src => src.Height))
                .ForMember(dest => dest.ArticleLength, s => s.MapFrom(src => src.Length))
                .ForMember(dest => dest.ArticleName, s => s.MapFrom(src => src.Name))
                .ForMember(dest => dest.ArticleWidth, s => s.MapFrom(src => src.Width))
                .ForMember(dest => dest.NominalGrossWeight, s => s.MapFrom(src => src.NominalGrossWeight))
                .ForMember(dest => dest.NominalNetWeight, s => s.MapFrom(src => src.NominalNetWeight))
                .ForMember(dest => dest.TareWeight, s => s.MapFrom(src => src.NominalTareWeight))
                .ForMember(dest => dest.CurrentCorrectionFactor, s => s.MapFrom(src => src.CorrectionFactor))
                ;
        }
    }
}
