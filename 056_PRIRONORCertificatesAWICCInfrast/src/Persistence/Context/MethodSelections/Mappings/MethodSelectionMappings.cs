/*
 * Registers AutoMapper conversions that move method-selection state between domain objects,
 * persistence data models, read models, spec-data models and the candidate objects used to rebuild
 * the domain. Maps out of the domain unwrap value objects through `.Value`, so stored and exposed
 * shapes hold plain values. Maps back into the domain go through candidates and `Result`-returning
 * factory methods, and a failed result ends up as null. Each aggregate map reuses its essence map
 * through `IncludeBase`, so member rules are written once. The three service groups share one flat
 * services model, which is filled by mapping each group onto the same destination instance in
 * turn.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.MethodSelections.DataModels;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Device;
using PRIRONOR.Certificates.AWICC.Persistence.Models.MethodSelection;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels;
using PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.MethodSelections.Mappings
{
    using AutoMapper;

    public class MethodSelectionMappings : Profile
    {
        /// <summary>
        /// The `CreateMap` calls do not depend on their order here. Nested `c.Mapper.Map` calls
        /// inside resolvers run at mapping time, so they only need their target map to exist
        /// somewhere in the configuration.
        /// </summary>
        public MethodSelectionMappings()
        {
            #region VERTICAL CONVEYOR SYSTEM: Data Model -> Domain Candidate

            // Builds the device descriptor as a validated result instead of a plain object. The
            // conveyors are first mapped to candidates and checked together with
            // `HighResolutionByRange`. Only on success does `Bind` go on to validate the string
            // form of the weighing type. `Map` then wraps the created descriptor. The first
            // failing step short-circuits the chain, and its validation state is what the caller
            // receives.
            CreateMap<DeviceDataModel, Result<DeviceDescriptor, IValidationState>>()
                .ConstructUsing((s, c) =>
                    ConveyorsList
                        .Create(c.Mapper.Map<IEnumerable<ConveyorDataModel>, IEnumerable<ConveyorCandidate>>(s.Conveyors),
                            s.HighResolutionByRange)
                        .Bind(conveyors => AutomaticWeighingType
                            .Create(s.AutomaticWeighingType.ToString())
                            .Map(type => DeviceDescriptor.Create(type, s.NumberOfLanes, conveyors))));
            #endregion

            #region METHOD SELECTION: Domain Candidate <-> Data Model

            // The domain keeps calibration, legal and additional services as separate value
            // objects, but the data model stores them in one flat `ServicesToPerform` object. That
            // is why this member needs a custom resolver and cannot be mapped by convention.
            CreateMap<MethodSelectionEssence, MethodSelectionDataModel>()
                .ForMember(dest => dest.ServicesToPerform, x => x
                    .MapFrom((src, _, members, c) =>
                    {
                        // A single instance is created and then passed as the destination of each
                        // group map. Each map writes into this object rather than returning a new
                        // one, so the values from all three groups accumulate in it.
                        var essence = new ServicesToPerformDataModel();
                        c.Mapper.Map(src.CalibrationServices.Value, essence);
                        c.Mapper.Map(src.LegalServices.Value, essence);
                        // `MID` sits on the essence itself and not in any service group, so it is
                        // copied by hand between the group maps.
                        essence.MID = src.MID;
                        // The last `Map` call returns the same instance it was given, so this
                        // returns the fully filled services object. If groups shared a member
                        // name, the later map would overwrite the earlier value.
                        return c.Mapper.Map(src.AdditionalServices.Value, essence);
                    }))
                .ForMember(dest => dest.TolerancesToApply, o => o
                    .MapFrom(src => src.TolerancesToApply.Value))
                .ForMember(dest => dest.TestPlanMatrix, o => o
                    .MapFrom(src => src.TestPlanMatrix.Value));

            // Without `IncludeBase`, mapping a `MethodSelection` aggregate would fall back to name
            // matching and skip the custom services and value-object unwrapping defined for the
            // essence.
            CreateMap<MethodSelection, MethodSelectionDataModel>()
                .IncludeBase<MethodSelectionEssence, MethodSelectionDataModel>();
            #endregion

            #region METHOD SELECTION: Domain Candidate <-> Read Model

            // The read model's services object is built inline from the group value objects. Only
            // `DynamicCalibration` is unwrapped with a second `.Value`; the other flags are copied
            // as they stand on their group.
            CreateMap<MethodSelectionEssence, MethodSelectionReadModel>()
                .ForMember(d => d.Tolerances, o => o
                    .MapFrom(s => s.TolerancesToApply.Value))
                .ForMember(d => d.TestPlanMatrix, o => o
                    .MapFrom(s => s.TestPlanMatrix.Value))
                .ForMember(d => d.Services, o => o
                    .MapFrom(s => new ServicesToPerformReadModel
                    {
                        DynamicCalibration = s.CalibrationServices.Value.DynamicCalibration.Value,
                        StaticCalibration = s.CalibrationServices.Value.StaticCalibration,
                        MID = s.MID,
                        LegalCertification = s.LegalServices.Value.LegalCertification,
                        LegalVerification = s.LegalServices.Value.LegalVerification,
                        PerformanceVerification = s.AdditionalServices.Value.PerformanceVerification,
                        PreventiveMaintenance = s.AdditionalServices.Value.PreventiveMaintenance
                    }));

            CreateMap<MethodSelection, MethodSelectionReadModel>()
                .IncludeBase<MethodSelectionEssence, MethodSelectionReadModel>();
            #endregion

            #region METHOD SELECTION: Domain Candidate -> Spec Data

            // Mirrors the data-model map but targets the spec-data types, with the same
            // accumulate-into-one-instance approach for services. Here tolerances go to
            // `Tolerances`, and `TestPlanMatrix` is left to name matching.
            CreateMap<MethodSelectionEssence, MethodSelectionSpecData>()
                .ForMember(dest => dest.Services, x => x
                    .MapFrom((src, _, members, c) =>
                    {
                        var essence = new ServicesToPerformSpecData();
                        c.Mapper.Map(src.CalibrationServices.Value, essence);
                        c.Mapper.Map(src.LegalServices.Value, essence);
                        essence.MID = src.MID;
                        return c.Mapper.Map(src.AdditionalServices.Value, essence);
                    }))
                .ForMember(dest => dest.Tolerances, o => o
                    .MapFrom(src => src.TolerancesToApply.Value));

            // Reuses the essence-to-spec-data rules for the aggregate.
            CreateMap<MethodSelection, MethodSelectionSpecData>()
                .IncludeBase<MethodSelectionEssence, MethodSelectionSpecData>();

            // Relies entirely on name matching, so its nested services and tolerances use the
            // spec-data-to-read-model maps declared further down.
            CreateMap<MethodSelectionSpecData, MethodSelectionReadModel>();
            #endregion

            #region METHOD SELECTION: Domain Candidate <-> Certificate

            // Maps a method selection onto a certificate by filling only its `MethodSelection`
            // member. That member is filled from the whole source through the
            // essence-to-data-model map. Every other certificate member is ignored: it keeps its
            // default on a new certificate and stays untouched when mapping onto an existing one.
            CreateMap<MethodSelectionEssence, CertificateDataModel>()
                .ForMember(d => d.MethodSelection, o => o
                    .MapFrom(s => s))
                .ForAllOtherMembers(o=>o.Ignore());

            CreateMap<MethodSelection, CertificateDataModel>()
                .IncludeBase<MethodSelectionEssence, CertificateDataModel>();
            #endregion

            #region METHOD SELECTION: Candidates -> Domain
            
            // Runs the same flat `ServicesToPerform` object through three group maps, each of
            // which picks out only the members its candidate declares. `MID` is lifted out on its
            // own because no group candidate carries it.
            CreateMap<MethodSelectionDataModel, MethodSelectionCandidate>()
                .ForMember(dest => dest.CalibrationServices, o => o
                    .MapFrom(src => src.ServicesToPerform))
                .ForMember(dest => dest.LegalServices, o => o
                    .MapFrom(src => src.ServicesToPerform))
                .ForMember(dest => dest.MID, o => o
                    .MapFrom(src => src.ServicesToPerform.MID))
                .ForMember(dest => dest.AdditionalServices, o => o
                    .MapFrom(src => src.ServicesToPerform));
            
            // Reads the legal flags straight from the certificate's nested method selection,
            // without building the intermediate data-model candidate.
            CreateMap<CertificateDataModel, LegalServicesCandidate>()
                .ForMember(d => d.LegalCertification, o => o
                    .MapFrom(s => s.MethodSelection.ServicesToPerform.LegalCertification))
                .ForMember(d => d.LegalVerification, o => o
                    .MapFrom(s => s.MethodSelection.ServicesToPerform.LegalVerification));

            // Validates in two stages: the candidate becomes an essence, and the essence becomes a
            // `LegalServices` result. Any validation failure stays inside the returned `Result`
            // instead of being thrown.
            CreateMap<CertificateDataModel, Result<LegalServices, IValidationState>>()
                .ConstructUsing((s, c) => LegalServices.Create(
                    LegalServicesEssence.Create(
                        c.Mapper.Map<LegalServicesCandidate>(s))));

            // Hands construction off to the tolerances data-model-to-candidate map, using the
            // certificate's nested `TolerancesToApply`.
            CreateMap<CertificateDataModel, TolerancesToApplyCandidate>()
                .ConstructUsing((s, c) => c.Mapper.Map<TolerancesToApplyCandidate>(s.MethodSelection.TolerancesToApply));

            // Object to MethodSelection
            CreateMap<CertificateDataModel, MethodSelectionObjectModel>()
                .ConstructUsing((s, c) => c.Mapper.Map<DeviceDataModel, Result<DeviceDescriptor, IValidationState>>(s.Device)
                .Map(descriptor => new MethodSelectionObjectModel { DataModel = s.MethodSelection, DeviceDescriptor = descriptor })
                .Ensure(model => model.DataModel != null, ValidationStateBuilder.Zero().Error)
                .Finally(result => result.IsSuccess ? result.Value : null));

            // Takes the object model produced from a certificate, which is null when the device
            // descriptor fails or the certificate has no method selection. The stored data model
            // is turned into a candidate and validated together with the descriptor. A failed
            // `Create` result becomes null instead of an exception, so callers must check for
            // null.
            CreateMap<MethodSelectionObjectModel, MethodSelectionEssence>()
                .ConstructUsing((s, c) => MethodSelectionEssence
                    .Create(c.Mapper.Map<MethodSelectionDataModel, MethodSelectionCandidate>(s.DataModel), s.DeviceDescriptor)
                    .Finally(result => result.IsSuccess ? result.Value : null));

            #endregion

            #region CALIBRATION SERVICES: Domain <=> Data Model

            // Essences

            CreateMap<CalibrationServicesEssence, ServicesToPerformDataModel>()
                .ForMember(dest => dest.DynamicCalibration,
                    x => x.MapFrom(src => src.DynamicCalibration.Value));

            // Lets an aggregate `CalibrationServices` reuse the essence rules. This is the map
            // used by the first fill step of the services resolver.
            CreateMap<CalibrationServices, ServicesToPerformDataModel>()
                .IncludeBase<CalibrationServicesEssence, ServicesToPerformDataModel>();
            #endregion

            #region CALIBRATION SERVICES: Domain <=> Spec Data

            // Same unwrapping as the data-model version, aimed at the spec-data services object.
            CreateMap<CalibrationServicesEssence, ServicesToPerformSpecData>()
                .ForMember(dest => dest.DynamicCalibration,
                    x => x.MapFrom(src => src.DynamicCalibration.Value));

            CreateMap<CalibrationServices, ServicesToPerformSpecData>()
                .IncludeBase<CalibrationServicesEssence, ServicesToPerformSpecData>();
            #endregion

            #region LEGAL SERVICES: Domain <=> Data Model
            // Legal services have no value-object members to unwrap, so name matching is enough
            // here.
            CreateMap<LegalServicesEssence, ServicesToPerformDataModel>();
            // Serves the second fill step of the services resolver.
            CreateMap<LegalServices, ServicesToPerformDataModel>()
                .IncludeBase<LegalServicesEssence, ServicesToPerformDataModel>();
            #endregion

            #region LEGAL SERVICES: Domain <=> Spec Data
            // Spec-data counterpart of the legal services map, used by the spec-data services
            // resolver.
            CreateMap<LegalServicesEssence, ServicesToPerformSpecData>();
            CreateMap<LegalServices, ServicesToPerformSpecData>()
                .IncludeBase<LegalServicesEssence, ServicesToPerformSpecData>();
            #endregion
            
            #region ADDITIONAL SERVICES: Domain <=> Data Model

            // Additional services have no separate essence type, so there is no `IncludeBase`
            // here. This map is the final fill step whose result is returned.
            CreateMap<AdditionalServices, ServicesToPerformDataModel>();
            #endregion

            #region ADDITIONAL SERVICES: Domain <=> Spec Data

            CreateMap<AdditionalServices, ServicesToPerformSpecData>();
            #endregion

            #region SERVICES TO PERFORM: Data Model -> Candidates

            // Together with the method-selection candidate map, these three split the flat stored
            // services back into their groups by matching member names.
            CreateMap<ServicesToPerformDataModel, CalibrationServicesCandidate>();
            CreateMap<ServicesToPerformDataModel, LegalServicesCandidate>();
            CreateMap<ServicesToPerformDataModel, AdditionalServicesCandidate>();
            #endregion

            #region SERVICES TO PERFORM: Data Model -> Spec Data

            // Converts the flat stored services straight to the spec-data shape without passing
            // through the domain.
            CreateMap<ServicesToPerformDataModel, ServicesToPerformSpecData>();
            #endregion

            #region SERVICES TO PERFORM: Spec Data -> Read Models

            // Nested by the spec-data-to-read-model method-selection map.
            CreateMap<ServicesToPerformSpecData, ServicesToPerformReadModel>();
            #endregion

            #region SERVICES TO PERFORM: Read Models -> Candidates

            // Mirrors the data-model-to-candidate maps, so the read model's flat services can also
            // be split back into group candidates.
            CreateMap<ServicesToPerformReadModel, CalibrationServicesCandidate>();
            CreateMap<ServicesToPerformReadModel, LegalServicesCandidate>();
            CreateMap<ServicesToPerformReadModel, AdditionalServicesCandidate>();
            #endregion

            #region TEST PLAN MATRIX: Data Model <=> Domain
            
            // Test plan members carry no value objects to unwrap, so every test plan map relies on
            // name matching. Nested lanes and conveyors use the lane and conveyor maps next to it.
            CreateMap<TestPlanMatrix, TestPlanMatrixDataModel>();
            CreateMap<TestPlanMatrix, TestPlanMatrixReadModel>();
            CreateMap<TestPlanLaneConfiguration, TestPlanLaneConfigurationDataModel>();
            CreateMap<TestPlanLaneConfiguration, TestPlanLaneConfigurationReadModel>();
            CreateMap<TestPlanConveyorConfiguration, TestPlanConveyorConfigurationDataModel>();
            CreateMap<TestPlanConveyorConfiguration, TestPlanConveyorConfigurationReadModel>();
            // Maps the stored matrix, with its nested lane and conveyor data, back into candidates
            // for domain validation.
            CreateMap<TestPlanMatrixDataModel, TestPlanMatrixCandidate>();
            CreateMap<TestPlanLaneConfigurationDataModel, TestPlanLaneConfigurationCandidate>();
            CreateMap<TestPlanConveyorConfigurationDataModel, TestPlanConveyorConfigurationCandidate>();
            
            #endregion
            
            #region TEST PLAN MATRIX: Data Model -> Read Model
            // Lets stored test plans be shown without rebuilding the domain first.
            CreateMap<TestPlanMatrixDataModel, TestPlanMatrixReadModel>();
            CreateMap<TestPlanLaneConfigurationDataModel, TestPlanLaneConfigurationReadModel>();
            CreateMap<TestPlanConveyorConfigurationDataModel, TestPlanConveyorConfigurationReadModel>();
            #endregion
            
            #region TOLERANCES TO APPLY: Domain -> Data Model Mapping(s)

            // Each tolerance flag is a value object on the essence and a plain value in storage. A
            // new tolerance member needs an explicit unwrapping entry here and in the read-model
            // and spec-data essence maps.
            CreateMap<TolerancesToApplyEssence, TolerancesToApplyDataModel>()
                .ForMember(dest => dest.None,
                    x => x.MapFrom(src => src.None.Value))
                .ForMember(dest => dest.OimlInitial,
                    x => x.MapFrom(src => src.OimlInitial.Value))
                .ForMember(dest => dest.OimlInService,
                    x => x.MapFrom(src => src.OimlInService.Value))
                .ForMember(dest => dest.NistAcceptance,
                    x => x.MapFrom(src => src.NistAcceptance.Value))
                .ForMember(dest => dest.NistMaintenance,
                    x => x.MapFrom(src => src.NistMaintenance.Value))
                .ForMember(dest => dest.CustomTolerance,
                    x => x.MapFrom(src => src.CustomTolerance.Value));

            // Reuses the essence tolerance rules for the aggregate.
            CreateMap<TolerancesToApply, TolerancesToApplyDataModel>()
                .IncludeBase<TolerancesToApplyEssence, TolerancesToApplyDataModel>();
            #endregion

            #region TOLERANCES TO APPLY: Domain -> Read Model Mapping(s)

            // Same unwrapping as the data-model map, aimed at the read model.
            CreateMap<TolerancesToApplyEssence, TolerancesToApplyReadModel>()
                .ForMember(dest => dest.None,
                    x => x.MapFrom(src => src.None.Value))
                .ForMember(dest => dest.OimlInitial,
                    x => x.MapFrom(src => src.OimlInitial.Value))
                .ForMember(dest => dest.OimlInService,
                    x => x.MapFrom(src => src.OimlInService.Value))
                .ForMember(dest => dest.NistAcceptance,
                    x => x.MapFrom(src => src.NistAcceptance.Value))
                .ForMember(dest => dest.NistMaintenance,
                    x => x.MapFrom(src => src.NistMaintenance.Value))
                .ForMember(dest => dest.CustomTolerance,
                    x => x.MapFrom(src => src.CustomTolerance.Value));
                
            CreateMap<TolerancesToApply, TolerancesToApplyReadModel>()
                .IncludeBase<TolerancesToApplyEssence, TolerancesToApplyReadModel>();
            #endregion

            #region TOLERANCES TO APPLY: Domain -> Spec Data Mapping(s)

            // Same unwrapping again, aimed at spec data.
            CreateMap<TolerancesToApplyEssence, TolerancesToApplySpecData>()
                .ForMember(dest => dest.None,
                    x => x.MapFrom(src => src.None.Value))
                .ForMember(dest => dest.OimlInitial,
                    x => x.MapFrom(src => src.OimlInitial.Value))
                .ForMember(dest => dest.OimlInService,
                    x => x.MapFrom(src => src.OimlInService.Value))
                .ForMember(dest => dest.NistAcceptance,
                    x => x.MapFrom(src => src.NistAcceptance.Value))
                .ForMember(dest => dest.NistMaintenance,
                    x => x.MapFrom(src => src.NistMaintenance.Value))
                .ForMember(dest => dest.CustomTolerance,
                    x => x.MapFrom(src => src.CustomTolerance.Value));

            CreateMap<TolerancesToApply, TolerancesToApplySpecData>()
                .IncludeBase<TolerancesToApplyEssence, TolerancesToApplySpecData>();
            #endregion

            #region TOLERANCES TO APPLY: Data Model -> Candidate Mapping(s)

            // The reverse direction goes by name matching because the data model already holds
            // plain values and the candidate takes them unvalidated.
            CreateMap<TolerancesToApplyDataModel, TolerancesToApplyCandidate>();
            #endregion

            #region TOLERANCES TO APPLY: Data Model -> Read Model Mapping(s)

            CreateMap<TolerancesToApplyDataModel, TolerancesToApplyReadModel>();
            #endregion

            #region TOLERANCES TO APPLY: Data Model -> Spec Data Mapping(s)

            CreateMap<TolerancesToApplyDataModel, TolerancesToApplySpecData>();
            #endregion

            #region TOLERANCES TO APPLY: Spec Data -> Read Model Mapping(s)

            CreateMap<TolerancesToApplySpecData, TolerancesToApplyReadModel>();
            #endregion

            #region TOLERANCES TO APPLY: Read Model -> Candidate Mapping(s)

            // Lets tolerances shown in a read model be turned back into a candidate for
            // validation.
            CreateMap<TolerancesToApplyReadModel, TolerancesToApplyCandidate>();
            #endregion

            #region TEST METHODS: Domain -> Data Model Mapping(s)

            // The indication collect method is stored by its `Name`, not as an object. The load
            // and instrument flags are unwrapped from value objects.
            CreateMap<TestMethodsEssence, TestMethodsDataModel>()
                .ForMember(dest => dest.IndicationCollectMethod,
                    x => x.MapFrom(src => src.IndicationCollectMethod.Value.Name))
                .ForMember(dest => dest.UseNonAWIControlInstrument,
                    x => x.MapFrom(src => src.UseNonAWIControlInstrument.Value))
                .ForMember(dest => dest.LaneTestLoad, x => x.MapFrom(src => src.LaneTestLoad.Value))
                .ForMember(dest => dest.ConveyorTestLoad, x => x.MapFrom(src => src.ConveyorTestLoad.Value));

            // Reuses the essence rules for the aggregate `TestMethods`.
            CreateMap<TestMethods, TestMethodsDataModel>()
                .IncludeBase<TestMethodsEssence, TestMethodsDataModel>();
            #endregion

            #region TEST METHODS: Domain -> Read Model Mapping(s)

            // Read-model counterpart, storing the same `Name` string and unwrapped values.
            CreateMap<TestMethodsEssence, TestMethodsReadModel>()
                .ForMember(dest => dest.IndicationCollectMethod,
                    x => x.MapFrom(src => src.IndicationCollectMethod.Value.Name))
                .ForMember(dest => dest.UseNonAWIControlInstrument,
                    x => x.MapFrom(src => src.UseNonAWIControlInstrument.Value))
                .ForMember(dest => dest.LaneTestLoad, x => x.MapFrom(src => src.LaneTestLoad.Value))
                .ForMember(dest => dest.ConveyorTestLoad, x => x.MapFrom(src => src.ConveyorTestLoad.Value));

            CreateMap<TestMethods, TestMethodsReadModel>()
                .IncludeBase<TestMethodsEssence, TestMethodsReadModel>();
            #endregion

            #region TEST METHODS: Domain -> Spec Data Mapping(s)

            // Spec-data counterpart with the same member handling.
            CreateMap<TestMethodsEssence, TestMethodsSpecData>()
                .ForMember(dest => dest.IndicationCollectMethod,
                    x => x.MapFrom(src => src.IndicationCollectMethod.Value.Name))

                .ForMember(dest => dest.UseNonAWIControlInstrument,
                    x => x.MapFrom(src => src.UseNonAWIControlInstrument.Value))
                .ForMember(dest => dest.LaneTestLoad, x => x.MapFrom(src => src.LaneTestLoad.Value))
                .ForMember(dest => dest.ConveyorTestLoad, x => x.MapFrom(src => src.ConveyorTestLoad.Value));

            CreateMap<TestMethods, TestMethodsSpecData>()
                .IncludeBase<TestMethodsEssence, TestMethodsSpecData>();
            #endregion

            #region TEST METHODS: Data Model -> Candidate Mapping(s)

            // Name matching hands the stored method name string to the candidate, so the candidate
            // must accept that string form.
            CreateMap<TestMethodsDataModel, TestMethodsCandidate>();
            #endregion

            #region TEST METHODS: Data Model -> Read Model Mapping(s)

            CreateMap<TestMethodsDataModel, TestMethodsReadModel>();
            #endregion

            #region TEST METHODS: Data Model -> Spec Data Mapping(s)

            CreateMap<TestMethodsDataModel, TestMethodsSpecData>();
            #endregion

            #region TEST METHODS: Spec Data -> Read Model Mapping(s)

            // Name matching only; members already hold plain values on both sides.
            CreateMap<TestMethodsSpecData, TestMethodsReadModel>();
            #endregion
            
            #region TEST METHODS: Read Model -> Candidate Mapping(s)

            // Closes the round trip so a read model can be validated back into the domain.
            CreateMap<TestMethodsReadModel, TestMethodsCandidate>();
            #endregion
        }
    }
}
