/*
 * Registers AutoMapper maps in two directions for method selections. Domain essences and
 * aggregates become DTOs whose flags are wrapped in Lockable values that carry a locked state.
 * Those DTOs then map back to candidate objects that keep only each plain value. Composite DTOs
 * are assembled by mapping the same MethodSelectionEssence again into each sub-DTO, so the inner
 * maps must live in the same mapper configuration. Most essence-to-DTO maps build the whole object
 * in ConstructUsing and ignore every other member, so only the constructor lambda decides what
 * gets filled.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.CreateMethodSelectionsCertificateRemarks;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TestMethods;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestPlanMatrix;
using System.Linq;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Mappings
{
    /// <summary>
    /// Holds no state beyond the map definitions; adding this profile to a mapper configuration
    /// makes every map below resolvable.
    /// </summary>
    public class MethodSelectionsMappings : Profile
    {
        /// <summary>
        /// All maps are declared here. In the calibration map just below, DynamicCalibration is
        /// copied as it stands, while StaticCalibration is wrapped with the lock of the
        /// CalibrationServices group.
        /// </summary>
        public MethodSelectionsMappings()
        {
            #region Background
            // MethodSelection to Backend DTO (MethodSelectionDto)
            CreateMap<MethodSelectionEssence, CalibrationServicesDto>()
                .ConstructUsing(s => new CalibrationServicesDto
                {
                    DynamicCalibration = s.CalibrationServices.Value.DynamicCalibration,
                    StaticCalibration = new Lockable<bool>(s.CalibrationServices.Value.StaticCalibration, s.CalibrationServices.Locked)
                })
                .ForAllOtherMembers(o => o.Ignore())
                ;
            // One group lock covers both legal flags. If LegalServices.Locked is true, both
            // LegalVerification and LegalCertification come out locked, whatever their values.
            CreateMap<MethodSelectionEssence, LegalServicesDto>()
                .ConstructUsing(s => new LegalServicesDto
                {
                    LegalVerification = new Lockable<bool>(s.LegalServices.Value.LegalVerification, s.LegalServices.Locked),
                    LegalCertification = new Lockable<bool>(s.LegalServices.Value.LegalCertification, s.LegalServices.Locked)
                })
                .ForAllOtherMembers(o => o.Ignore())
                ;
            // Same single-lock pattern as the legal services. PerformanceVerification and
            // PreventiveMaintenance both take AdditionalServices.Locked.
            CreateMap<MethodSelectionEssence, AdditionalServicesDto>()
                .ConstructUsing(s => new AdditionalServicesDto
                {
                    PerformanceVerification = new Lockable<bool>(s.AdditionalServices.Value.PerformanceVerification, s.AdditionalServices.Locked),
                    PreventiveMaintenance = new Lockable<bool>(s.AdditionalServices.Value.PreventiveMaintenance, s.AdditionalServices.Locked)
                })
                .ForAllOtherMembers(o => o.Ignore())
                ;
            #endregion
            #region Backend
            // Backend DTO (MethodSelectionDto) to Command
            CreateMap<CalibrationServicesDto, CalibrationServicesCandidate>()
                .ForMember(d => d.DynamicCalibration, o => o.MapFrom(s => s.DynamicCalibration.Value))
                .ForMember(d => d.StaticCalibration, o => o.MapFrom(s => s.StaticCalibration.Value))
                ;
            // The reverse direction reads only the Value of each Lockable and never reads Locked,
            // so a lock state sent back in the DTO does not reach the candidate.
            CreateMap<LegalServicesDto, LegalServicesCandidate>()
                .ForMember(d => d.LegalVerification, o => o.MapFrom(s => s.LegalVerification.Value))
                .ForMember(d => d.LegalCertification, o => o.MapFrom(s => s.LegalCertification.Value))
                ;
            // Unwraps the two additional-service flags the same way, dropping their lock state.
            CreateMap<AdditionalServicesDto, AdditionalServicesCandidate>()
                .ForMember(d => d.PerformanceVerification, o => o.MapFrom(s => s.PerformanceVerification.Value))
                .ForMember(d => d.PreventiveMaintenance, o => o.MapFrom(s => s.PreventiveMaintenance.Value))
                ;
            // No member is configured, so AutoMapper fills the candidate purely by matching member
            // names.
            CreateMap<TestPlanMatrixDto, TestPlanMatrixCandidate>();
            // Lane configuration is also mapped purely by matching names.
            CreateMap<TestPlanLaneConfigurationDto, TestPlanLaneConfigurationCandidate>();
            // The six Configure flags are Lockable on the DTO and plain on the candidate, so each
            // is unwrapped through Value. Any other member is matched by name.
            CreateMap<TestPlanConveyorConfigurationDto, TestPlanConveyorConfigurationCandidate>()
                .ForMember(dest => dest.ConfigureDynamicReproducibility, x => x.MapFrom(src => src.ConfigureDynamicReproducibility.Value))
                .ForMember(dest => dest.ConfigureDynamicRepeatability, x => x.MapFrom(src => src.ConfigureDynamicRepeatability.Value))
                .ForMember(dest => dest.ConfigureDynamicEccentricity, x => x.MapFrom(src => src.ConfigureDynamicEccentricity.Value))
                .ForMember(dest => dest.ConfigureStaticRepeatability, x => x.MapFrom(src => src.ConfigureStaticRepeatability.Value))
                .ForMember(dest => dest.ConfigureStaticEccentricity, x => x.MapFrom(src => src.ConfigureStaticEccentricity.Value))
                .ForMember(dest => dest.ConfigureStaticEOI, x => x.MapFrom(src => src.ConfigureStaticEOI.Value))
                ;
            // Name-matched. In the tolerances map that follows, each option is locked when either
            // the whole TolerancesToApply group or that single option is locked. For example, an
            // unlocked group with OimlInitial locked yields only OimlInitial locked, while a
            // locked group locks all six options.
            CreateMap<LegalServicesTolerancesValidationDto, LegalServicesTolerancesSpecificationCandidate>();

            // MethodSelection to Application DTO (MethodSelectionDto)
            CreateMap<MethodSelectionEssence, TolerancesToApplyDto>()
                .ConstructUsing(s => new TolerancesToApplyDto
                {
                    None = new Lockable<bool>(s.TolerancesToApply.Value.None.Value, s.TolerancesToApply.Locked || s.TolerancesToApply.Value.None.Locked),
                    OimlInitial = new Lockable<bool>(s.TolerancesToApply.Value.OimlInitial.Value, s.TolerancesToApply.Locked || s.TolerancesToApply.Value.OimlInitial.Locked),
                    OimlInService = new Lockable<bool>(s.TolerancesToApply.Value.OimlInService.Value, s.TolerancesToApply.Locked || s.TolerancesToApply.Value.OimlInService.Locked),
                    NistAcceptance = new Lockable<bool>(s.TolerancesToApply.Value.NistAcceptance.Value, s.TolerancesToApply.Locked || s.TolerancesToApply.Value.NistAcceptance.Locked),
                    NistMaintenance = new Lockable<bool>(s.TolerancesToApply.Value.NistMaintenance.Value, s.TolerancesToApply.Locked || s.TolerancesToApply.Value.NistMaintenance.Locked),
                    CustomTolerance = new Lockable<bool>(s.TolerancesToApply.Value.CustomTolerance.Value, s.TolerancesToApply.Locked || s.TolerancesToApply.Value.CustomTolerance.Locked),
                })
                .ForAllOtherMembers(o => o.Ignore())
                ;

            // Backend DTO (MethodSelectionDto) to Command
            CreateMap<TolerancesToApplyDto, TolerancesToApplyCandidate>()
                .ForMember(d => d.None, o => o.MapFrom(s => s.None.Value))
                .ForMember(d => d.OimlInitial, o => o.MapFrom(s => s.OimlInitial.Value))
                .ForMember(d => d.OimlInService, o => o.MapFrom(s => s.OimlInService.Value))
                .ForMember(d => d.NistAcceptance, o => o.MapFrom(s => s.NistAcceptance.Value))
                .ForMember(d => d.NistMaintenance, o => o.MapFrom(s => s.NistMaintenance.Value))
                .ForMember(d => d.CustomTolerance, o => o.MapFrom(s => s.CustomTolerance.Value))
                ;

            // MethodSelection to Application DTO (MethodSelectionDto)
            CreateMap<TestMethodsEssence, TestMethodsDto>()
                .ConstructUsing(s => new TestMethodsDto
                {
                    IndicationCollectMethod = new Lockable<string>(s.IndicationCollectMethod.Value.Name, s.IndicationCollectMethod.Locked),
                    UseNonAWIControlInstrument = s.UseNonAWIControlInstrument,
                    LaneTestLoad = s.LaneTestLoad,
                    ConveyorTestLoad = s.ConveyorTestLoad
                })
                .ForAllOtherMembers(o => o.Ignore())
                ;

            // The indication-collect options come from the static
            // AvailableIndicationCollectMethods list, so they do not depend on the source
            // instance; each entry is projected to its Name as a string array. The lane and
            // conveyor options come from the instance. In the TestMethods map above, only
            // IndicationCollectMethod is rewrapped as a Lockable of its Name; the other three
            // members are copied across unchanged.
            CreateMap<TestMethodsEssence, TestMethodsOptionsDto>()
                .ForMember(d => d.IndicationCollectMethodsOptions, o => o.MapFrom(s => TestMethodsEssence.AvailableIndicationCollectMethods.Select(x => x.Name).ToArray()))
                .ForMember(d => d.LaneTestLoadOptions, o => o.MapFrom(s => s.AvailableLaneTestLoadOptions))
                .ForMember(d => d.ConveyorTestLoadOptions, o => o.MapFrom(s => s.AvailableConveyorTestLoadOptions))
                ;

            // Backend DTO (MethodSelectionDto) to Command
            CreateMap<TestMethodsDto, TestMethodsCandidate>()
                .ForMember(d => d.IndicationCollectMethod, o => o.MapFrom(s => s.IndicationCollectMethod.Value))
                .ForMember(d => d.UseNonAWIControlInstrument, o => o.MapFrom(s => s.UseNonAWIControlInstrument.Value))
                .ForMember(d => d.LaneTestLoad, o => o.MapFrom(s => s.LaneTestLoad.Value))
                .ForMember(d => d.ConveyorTestLoad, o => o.MapFrom(s => s.ConveyorTestLoad.Value))
                ;

            // MethodSelection to API/Frontend DTO (MethodSelectionDto)
            CreateMap<MethodSelectionEssence, ServicesToPerformDto>()
                .ConstructUsing((s, c) => new ServicesToPerformDto
                {
                    CalibrationServices = c.Mapper.Map<CalibrationServicesDto>(s),
                    LegalServices = c.Mapper.Map<LegalServicesDto>(s),
                    AdditionalServices = c.Mapper.Map<AdditionalServicesDto>(s),
                    MID = s.MID
                })
                .ForAllOtherMembers(o => o.Ignore())
                ;

            // ServicesToPerform and TolerancesToApply both map from the whole essence. This
            // triggers the ConstructUsing maps above, and ServicesToPerformDto in turn calls the
            // mapper once for each of its three service groups. TestPlanMatrix is ignored, so this
            // map leaves it unset.
            CreateMap<MethodSelectionEssence, MethodSelectionDto>()
                .ForMember(d => d.ServicesToPerform, o => o.MapFrom(s => s))
                .ForMember(d => d.TolerancesToApply, o => o.MapFrom(s => s))
                .ForMember(d => d.TestPlanMatrix, o => o.Ignore())
                ;

            // Backend DTO (MethodSelectionDto) to Command
            CreateMap<MethodSelectionDto, MethodSelectionCandidate>()
                .ForMember(d => d.CalibrationServices, o => o.MapFrom(s => s.ServicesToPerform.CalibrationServices))
                .ForMember(d => d.LegalServices, o => o.MapFrom(s => s.ServicesToPerform.LegalServices))
                .ForMember(d => d.AdditionalServices, o => o.MapFrom(s => s.ServicesToPerform.AdditionalServices))
                .ForMember(d => d.MID, o => o.MapFrom(s => s.ServicesToPerform.MID))
                ;
            // Maps the domain conveyor configuration to its data DTO by matching names only.
            CreateMap<TestPlanConveyorConfiguration, TestPlanConveyorDataDto>();

            #region Certificate Remarks
            // In these ForMember lambdas, the parameter named src selects the DTO member and the
            // one named dest reads the aggregate. Each of the three reasons is turned into its
            // Name string.
            CreateMap<Domain.Context.MethodSelections.Aggregates.MethodSelectionCertificateRemarks, MethodSelectionCertificateRemarksDto>()
                .ForMember(src => src.ReproducibilityTestReason, opt => opt.MapFrom(dest => dest.ReproducibilityTestReason.Name))
                .ForMember(src => src.NotAllConveyorsSelectedReason, opt => opt.MapFrom(dest => dest.NotAllConveyorsSelectedReason.Name))
                .ForMember(src => src.EccentricityTestReason, opt => opt.MapFrom(dest => dest.EccentricityTestReason.Name));
            // The DTO fills the candidate by name matching.
            CreateMap<MethodSelectionCertificateRemarksDto, MethodSelectionCertificateRemarksCandidate>();
            // The read model also fills the same candidate type by name matching, so a candidate
            // can be built from either source.
            CreateMap<MethodSelectionCertificateRemarksReadModel, MethodSelectionCertificateRemarksCandidate>();
            #endregion
            #endregion
        }
    }
}
