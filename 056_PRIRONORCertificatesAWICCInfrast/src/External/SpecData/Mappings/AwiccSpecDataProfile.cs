/*
 * Configures AutoMapper to convert certificate test data between domain aggregates and entities,
 * persistence data models, SpecData models and read models, plus a few DTO and candidate types.
 * Most maps run in one of three directions: domain to SpecData, SpecData to read model, and read
 * model to candidate for correction factors. When a parent member has a nested type, AutoMapper
 * picks that type's own map, so parent and child maps have to change together. Several maps turn
 * value objects into plain rounded numbers or names and have no ReverseMap, so those directions
 * are one-way.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects;
using PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Device;
using PRIRONOR.Certificates.AWICC.Persistence.Models.TestEquipment;
using Range = PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects.Range;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Mappings
{
    /// <summary>
    /// AutoMapper profile whose maps are all declared in the constructor, so they only exist once
    /// this profile is added to a mapper configuration.
    /// </summary>
    public class AwiccSpecDataProfile : Profile
    {
        /// <summary>
        /// The first map flattens the Ipc, LoadCell, Terminal, Motor, Rtc and JunctionBox parts of
        /// an ElectricalComponent into prefixed flat members, and stores SystemControlType as its
        /// Name. The destination names do not follow the flattening convention:
        /// LoadcellManufacturer, for example, reads LoadCell.LoadCellManufacturer, and both VFD
        /// members read the Motor part. So each member is spelled out. These are expression MapFrom
        /// calls, so a null part gives default members rather than an exception. ReverseMap also
        /// registers the opposite direction.
        /// </summary>
        public AwiccSpecDataProfile()
        {
            // Map from Domain entity to data (infrastructure) model
            CreateMap<ElectricalComponent, ElectricalComponentsSpecData>()
                .ForMember(dest => dest.IpcManufacturer, opt => opt.MapFrom(src => src.Ipc.IpcManufacturer))
                .ForMember(dest => dest.IpcModel, opt => opt.MapFrom(src => src.Ipc.IpcModel))
                .ForMember(dest => dest.IpcOperatingSystem, opt => opt.MapFrom(src => src.Ipc.IpcOperatingSystem))
                .ForMember(dest => dest.IpcOperationSystemRevision, opt => opt.MapFrom(src => src.Ipc.IpcOperationSystemRevision))
                .ForMember(dest => dest.IpcAppSoftVersion, opt => opt.MapFrom(src => src.Ipc.IpcAppSoftVersion))

                .ForMember(dest => dest.LoadcellManufacturer, opt => opt.MapFrom(src => src.LoadCell.LoadCellManufacturer))
                .ForMember(dest => dest.LoadcellModel, opt => opt.MapFrom(src => src.LoadCell.LoadCellModel))
                .ForMember(dest => dest.LoadcellType, opt => opt.MapFrom(src => src.LoadCell.LoadCellType))
                .ForMember(dest => dest.LoadcellSerialNumber, opt => opt.MapFrom(src => src.LoadCell.SerialNumber))
                .ForMember(dest => dest.LoadcellFirmwareVersion, opt => opt.MapFrom(src => src.LoadCell.FirmwareVersion))

                .ForMember(dest => dest.TerminalManufacturer, opt => opt.MapFrom(src => src.Terminal.TerminalManufacturer))
                .ForMember(dest => dest.TerminalAssetNumber, opt => opt.MapFrom(src => src.Terminal.TerminalAssetNumber))
                .ForMember(dest => dest.TerminalModel, opt => opt.MapFrom(src => src.Terminal.TerminalModel))
                .ForMember(dest => dest.TerminalSerialNo, opt => opt.MapFrom(src => src.Terminal.TerminalSerialNo))
                .ForMember(dest => dest.TerminalSoftwareVersion, opt => opt.MapFrom(src => src.Terminal.TerminalSoftwareVersion))

                .ForMember(dest => dest.MotorManufacturer, opt => opt.MapFrom(src => src.Motor.MotorManufacturer))
                .ForMember(dest => dest.MotorModel, opt => opt.MapFrom(src => src.Motor.MotorModel))

                .ForMember(dest => dest.VFDManufacturer, opt => opt.MapFrom(src => src.Motor.VFDManufacturer))
                .ForMember(dest => dest.VFDModel, opt => opt.MapFrom(src => src.Motor.VFDModel))

                .ForMember(dest => dest.RtcFimModule, opt => opt.MapFrom(src => src.Rtc.RtcFimModule))
                .ForMember(dest => dest.RtcIoExtension, opt => opt.MapFrom(src => src.Rtc.RtcIoExtension))
                .ForMember(dest => dest.RtcModel, opt => opt.MapFrom(src => src.Rtc.RtcModel))
                .ForMember(dest => dest.RtcVersion, opt => opt.MapFrom(src => src.Rtc.RtcVersion))
                .ForMember(dest => dest.RtcSerialNumber, opt => opt.MapFrom(src => src.Rtc.RtcSerialNumber))

                .ForMember(dest => dest.SystemControlType, opt => opt.MapFrom(src => src.SystemControlType.Name))

                .ForMember(dest => dest.JunctionBoxType, opt => opt.MapFrom(src => src.JunctionBox.JunctionBoxType))

                .ReverseMap();


            // Map from data (infrastructure) model to readmodel
            CreateMap<ElectricalComponentsSpecData, ElectricalComponentReadModel>()
                .ReverseMap();

            //article 
            CreateMap<ArticleSpecData, ArticleReadModel>()
                .ReverseMap();

            // One-way flattening of a certificate's customer contact into customer spec data. Memo
            // is renamed to InternalMemo, and Name, Phone, ServiceOrderNo and Email come from
            // Customer.Contact.
            CreateMap<CertificateReadModel, CustomerSpecData>()
                .ForMember(dest => dest.InternalMemo, opt => opt.MapFrom(src => src.Memo))
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.Customer.Contact.Name))
                .ForMember(dest => dest.Phone, opt => opt.MapFrom(src => src.Customer.Contact.Phone))
                .ForMember(dest => dest.ServiceOrderNo, opt => opt.MapFrom(src => src.Customer.Contact.ServiceOrderNo))
                .ForMember(dest => dest.Email, opt => opt.MapFrom(src => src.Customer.Contact.Email));

            // Matches members by name only, so only properties with the same name on both sides
            // are filled.
            CreateMap<CustomerSpecData, CustomerContactReadModel>();

            // One of two sources for DeviceSpecData. The persistence model is copied by name,
            // while the read-model map below spells out the nested configuration.
            CreateMap<DeviceDataModel, DeviceSpecData>();

            //Map from device readmode to device data model
            CreateMap<DeviceLocationReadModel, DeviceLocationSpecData>()
                .ReverseMap();

            // Used for each element when the device map below fills Configuration.Conveyors, and
            // again in reverse for the read model's Conveyors.
            CreateMap<ConveyorReadModel, ConveyorSpecData>()
                .ReverseMap();

            // The read model calls the value HighResolutionValue and the spec data calls it
            // HighResolution, so the rename is stated here. ReverseMap can use it to fill the read
            // model back.
            CreateMap<RangeReadModel, RangeSpecData>()
                .ForMember(dest => dest.HighResolution, opt => opt.MapFrom(src => src.HighResolutionValue))
                .ReverseMap();

            // Device members at the top level of the read model go into a nested Configuration
            // object. ForPath is used because the target is a member of a member, and AutoMapper
            // creates Configuration if it is null. On the reverse side Conveyors is mapped with a
            // function lambda, which is not null-safe like an expression. The ?. and the fallback
            // are therefore needed: a spec record without Configuration gives the read model an
            // empty collection instead of null.
            CreateMap<DeviceReadModel, DeviceSpecData>()
                .ForMember(dest => dest.DeviceLocation, opt => opt.MapFrom(src => src.DeviceLocation))
                .ForMember(dest => dest.DisplayMode, opt => opt.MapFrom(src => src.DisplayMode))
                .ForMember(dest => dest.BeltDirection, opt => opt.MapFrom(src => src.BeltDirection))
                .ForMember(dest => dest.HighResolution, opt => opt.MapFrom(src => src.HighResolution))
                .ForMember(dest => dest.SkipAsFound, opt => opt.MapFrom(src => src.SkipAsFound))
                .ForPath(dest => dest.Configuration.AwiType, opt => opt.MapFrom(src => src.AutomaticWeighingType))
                .ForPath(dest => dest.Configuration.ClassName, opt => opt.MapFrom(src => src.ClassName))
                .ForPath(dest => dest.Configuration.NumberOfLanes, opt => opt.MapFrom(src => src.NumberOfLanes))
                .ForPath(dest => dest.Configuration.Conveyors, opt => opt.MapFrom(src => src.Conveyors))
                .ReverseMap()
                .ForMember(dest => dest.Conveyors, opt => opt.MapFrom((src, _) => src.Configuration?.Conveyors ?? new Collection<ConveyorSpecData>()))
                ;

            // Persistence weight set to spec data by matching names. The domain WeightSet has its
            // own map further down that renames Id.
            CreateMap<WeightSetDataModel, WeightSetSpecData>();


            // Spec data to read model by matching names, with no reverse.
            CreateMap<WeightSetSpecData, WeightSetSpecDataReadModel>();


            // Takes lane and conveyor from the composite test Id, and reduces the test load value
            // object to its RoundedValue. The spec data therefore holds a plain rounded number,
            // and this map has no ReverseMap.
            CreateMap<StaticEccentricityTest, StaticEccentricitySpecData>()
                .ForMember(d => d.LaneNumber, o => o.MapFrom(s => s.Id.LaneNumber))
                .ForMember(d => d.ConveyorNumber, o => o.MapFrom(s => s.Id.ConveyorNumber))
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => s.Setup.TestLoad.Value.RoundedValue));

            // Name-matched copy from spec data to its read model.
            CreateMap<StaticEccentricitySpecData, StaticEccentricitySpecDataReadModel>();


            // Maps the stored static repeatability record to the test-load read model by name.
            CreateMap<StaticRepeatabilitySpecData, StaticRepeatabilityTestLoadReadModel>();

            // Same pattern as static eccentricity, plus the range number from the Id. TestLoad is
            // again stored as the rounded value only.
            CreateMap<StaticRepeatabilityTest, StaticRepeatabilitySpecData>()
                .ForMember(dest => dest.LaneNumber, opt => opt.MapFrom(src => src.Id.LaneNumber))
                .ForMember(dest => dest.ConveyorNumber, opt => opt.MapFrom(src => src.Id.ConveyorNumber))
                .ForMember(dest => dest.RangeNo, opt => opt.MapFrom(src => src.Id.RangeNo))
                .ForMember(dest => dest.TestLoad, opt => opt.MapFrom(src => src.Setup.TestLoad.Value.RoundedValue));


            // The DTO's QuestionKey becomes Key. Other members map by name.
            CreateMap<PerformanceVerificationQuestionDto, PerformanceVerificationQuestionSpecData>()
                .ForMember(d => d.Key, o => o.MapFrom(s => s.QuestionKey));

            // Turns one question panel into a sequence of spec items. Each QuestionItem is mapped
            // onto a new item that already carries the panel's HeaderKey as Header, so every
            // question is tagged with the panel it came from. Select is deferred, so the item
            // mapping runs when the sequence is enumerated.
            CreateMap<PerformanceVerificationQuestionPanelDto, IEnumerable<PerformanceVerificationQuestionSpecData>>()
                .ConvertUsing((s, _, c) =>
                s.QuestionItems
                        .Select(x => c.Mapper.Map(x, new PerformanceVerificationQuestionSpecData { Header = s.HeaderKey })));

            // Questions are built by first mapping the aggregate to PerformanceVerificationDto;
            // that map has to exist in the configuration or this call fails at run time.
            // GetAllPanelsWithQuestions then gives the panels, each panel goes through the
            // converter above, and SelectMany flattens the result. For example, panels with 3 and
            // 2 questions give 5 question items, each carrying its own panel's header.
            CreateMap<PerformanceVerification, PerformanceVerificationSpecData>()
                .ForMember(d => d.Questions, o => o.MapFrom((s, _, __, c) =>
                    c.Mapper.Map<PerformanceVerificationDto>(s)
                     .GetAllPanelsWithQuestions()
                     .SelectMany(x => c.Mapper.Map<IEnumerable<PerformanceVerificationQuestionSpecData>>(x))));

            // The stored maintenance record becomes its read model. Its section members use the
            // spec-to-readmodel maps below.
            CreateMap<PreventativeMaintenanceSpecData, PreventativeMaintenanceReadModel>(); // specdata -> readmodel

            //Entity to Spec
            CreateMap<PreventativeMaintenance, PreventativeMaintenanceSpecData>();
            // One map per maintenance section type. When the PreventativeMaintenance map meets a
            // member of one of these types, AutoMapper uses the matching map, so a new section
            // type needs its own map here.
            CreateMap<CoversGuards, CoversGuardsSpecData>();
            CreateMap<ElectricalSystem, ElectricalSystemSpecData>();
            CreateMap<EquipmentSafety, EquipmentSafetySpecData>();
            CreateMap<Pneumatics, PneumaticsSpecData>();
            CreateMap<ProductHandling, ProductHandlingSpecData>();
            CreateMap<Recommendations, RecommendationsSpecData>();
            CreateMap<Safety, SafetySpecData>();
            CreateMap<SensorsAlarms, SensorsAlarmsSpecData>();
            CreateMap<ServiceRecommendation, ServiceRecommendationSpecData>();
            CreateMap<Software, SoftwareSpecData>();
            CreateMap<SortingDevice, SortingDeviceSpecData>();
            CreateMap<SupportFrame, SupportFrameSpecData>();
            CreateMap<WeighingComponents, WeighingComponentsSpecData>();

            //Spec to readmodel
            CreateMap<CoversGuardsSpecData, CoversGuardsReadModel>();
            // The matching spec-to-readmodel maps for the same sections. Each pair here has to
            // stay in step with the domain-to-spec pair above, or the section will not round-trip.
            CreateMap<ElectricalSystemSpecData, ElectricalSystemReadModel>();
            CreateMap<EquipmentSafetySpecData, EquipmentSafetyReadModel>();
            CreateMap<PneumaticsSpecData, PneumaticsReadModel>();
            CreateMap<ProductHandlingSpecData, ProductHandlingReadModel>();
            CreateMap<RecommendationsSpecData, RecommendationsReadModel>();
            CreateMap<SafetySpecData, SafetyReadModel>();
            CreateMap<SensorsAlarmsSpecData, SensorsAlarmsReadModel>();
            CreateMap<ServiceRecommendationSpecData, ServiceRecommendationReadModel>();
            CreateMap<SoftwareSpecData, SoftwareReadModel>();
            CreateMap<SortingDeviceSpecData, SortingDeviceReadModel>();
            CreateMap<SupportFrameSpecData, SupportFrameReadModel>();
            CreateMap<WeighingComponentsSpecData, WeighingComponentsReadModel>();

            // Shared by the three dynamic test maps below, which send their Id into DynamicTestId.
            // ReverseMap lets the Id be rebuilt when spec data is mapped back to a test.
            CreateMap<CertificateTestId, DynamicTestIdSpecData>()
                .ReverseMap();

            // Reproducibility setups use the plain base spec type. The eccentricity and
            // repeatability setups below share the MPE variant instead.
            CreateMap<DynamicReproducibilityTestSetup, DynamicTestSetupBaseSpecData>()
                .ReverseMap();

            // Two different domain setup types map to the same DynamicMPETestSetupBaseSpecData
            // type. In reverse, the target member's type decides which setup is built.
            CreateMap<DynamicEccentricityTestSetup, DynamicMPETestSetupBaseSpecData>()
                .ReverseMap();

            CreateMap<DynamicRepeatabilityTestSetup, DynamicMPETestSetupBaseSpecData>()
                .ReverseMap();

            // Id and Setup are renamed to DynamicTestId and DynamicTestSetup and go through the id
            // and setup maps above. The same pattern repeats for repeatability and eccentricity.
            CreateMap<DynamicReproducibilityTest, DynamicReproducibilitySpecData>()
                .ForMember(dest => dest.DynamicTestId, opt => opt.MapFrom(src => src.Id))
                .ForMember(dest => dest.DynamicTestSetup, opt => opt.MapFrom(src => src.Setup))
                .ReverseMap();

            CreateMap<DynamicRepeatabilityTest, DynamicRepeatabilitySpecData>()
                .ForMember(dest => dest.DynamicTestId, opt => opt.MapFrom(src => src.Id))
                .ForMember(dest => dest.DynamicTestSetup, opt => opt.MapFrom(src => src.Setup))
                .ReverseMap();

            CreateMap<DynamicEccentricityTest, DynamicEccentricitySpecData>()
                .ForMember(dest => dest.DynamicTestId, opt => opt.MapFrom(src => src.Id))
                .ForMember(dest => dest.DynamicTestSetup, opt => opt.MapFrom(src => src.Setup))
                .ReverseMap();

            // The read model flattens the setup's repeat count into NumberOrRepeatedWeighings,
            // using the member name as it is. This is an expression MapFrom, so a missing
            // DynamicTestSetup gives the default value rather than an exception.
            CreateMap<DynamicReproducibilitySpecData, DynamicReproducibilitySpecDataReadModel>()
                .ForMember(dest => dest.NumberOrRepeatedWeighings, opt => opt.MapFrom(src =>
                    src.DynamicTestSetup.NumberOfRepeatingWeighings));

            // Like reproducibility, and also lifts Tolerance out of the MPE setup.
            CreateMap<DynamicRepeatabilitySpecData, DynamicRepeatabilitySpecDataReadModel>()
                .ForMember(dest => dest.NumberOrRepeatedWeighings, opt => opt.MapFrom(src =>
                    src.DynamicTestSetup.NumberOfRepeatingWeighings))
                .ForMember(dest => dest.Tolerance, opt => opt.MapFrom(src =>
                    src.DynamicTestSetup.Tolerance));

            // Same flattening as repeatability, from the eccentricity spec data's MPE setup.
            CreateMap<DynamicEccentricitySpecData, DynamicEccentricitySpecDataReadModel>()
                .ForMember(dest => dest.NumberOrRepeatedWeighings, opt => opt.MapFrom(src =>
                    src.DynamicTestSetup.NumberOfRepeatingWeighings))
                .ForMember(dest => dest.Tolerance, opt => opt.MapFrom(src =>
                    src.DynamicTestSetup.Tolerance));

            // NAWI control instrument setups are linked three ways: spec data with read model,
            // candidate with read model, and domain with spec data. Each link has four levels:
            // setup, weighing configuration, display mode and device. Each level is a separate
            // map, so nested members are converted level by level.
            CreateMap<NAWISetupSpecData, NAWIControlInstrumentSetupReadModel>()
                .ReverseMap();

            CreateMap<NAWIControlInstrumentSetupWeighingConfigurationSpecData, NAWIControlInstrumentSetupWeighingConfigurationReadModel>()
                .ReverseMap();

            CreateMap<NAWIControlInstrumentSetupDisplayModeSpecData, NAWIControlInstrumentSetupDisplayModeReadModel>()
                .ReverseMap();

            CreateMap<NAWIControlInstrumentSetupDeviceSpecData, NAWIControlInstrumentSetupDeviceReadModel>()
                .ReverseMap();

            // Candidate with read model, level by level, so a read model loaded from spec data can
            // become a candidate and back.
            CreateMap<NAWIControlInstrumentSetupCandidate, NAWIControlInstrumentSetupReadModel>()
                .ReverseMap();

            CreateMap<NAWIControlInstrumentSetupWeighingConfigurationCandidate, NAWIControlInstrumentSetupWeighingConfigurationReadModel>()
                .ReverseMap();

            CreateMap<NAWIControlInstrumentSetupDisplayModeCandidate, NAWIControlInstrumentSetupDisplayModeReadModel>()
                .ReverseMap();

            CreateMap<NAWIControlInstrumentSetupDeviceCandidate, NAWIControlInstrumentSetupDeviceReadModel>()
                .ReverseMap();


            // Domain with spec data. With ReverseMap, spec data can be turned back into the domain
            // setup objects.
            CreateMap<NAWIControlInstrumentSetup, NAWISetupSpecData>()
                .ReverseMap();

            CreateMap<NAWIControlInstrumentSetupWeighingConfiguration, NAWIControlInstrumentSetupWeighingConfigurationSpecData>()
                .ReverseMap();

            CreateMap<NAWIControlInstrumentSetupDisplayMode, NAWIControlInstrumentSetupDisplayModeSpecData>()
                .ReverseMap();

            CreateMap<NAWIControlInstrumentSetupDevice, NAWIControlInstrumentSetupDeviceSpecData>()
                .ReverseMap();

            // The domain Range keeps its number inside Id.Value and its resolution as
            // HighResolutionValue. Both are renamed for the spec data, and ReverseMap tries to
            // invert these simple paths.
            CreateMap<Range, RangeSpecData>()
                .ForMember(d => d.Number, o => o.MapFrom(src => src.Id.Value))
                .ForMember(d => d.HighResolution, o => o.MapFrom(src => src.HighResolutionValue))
                .ReverseMap();

            // Lane and conveyor come from the test Id, and the point count and load list come from
            // Setup. Each load in the list goes through the SEOITestLoad map below.
            CreateMap<SEOITest, SEOISpecData>()
                .ForMember(dest => dest.NumberOfTestPoints, opt => opt.MapFrom(src => src.Setup.NumberOfTestPoints))
                .ForMember(dest => dest.LaneNumber, opt => opt.MapFrom(src => src.Id.LaneNumber))
                .ForMember(dest => dest.ConveyorNumber, opt => opt.MapFrom(src => src.Id.ConveyorNumber))
                .ForMember(dest => dest.TestLoadList, opt => opt.MapFrom(src => src.Setup.TestLoadList));

            // Stores only the rounded value of each load, so the full value object is not kept in
            // spec data.
            CreateMap<SEOITestLoad, SEOITestLoadSpecData>()
                .ForMember(dest => dest.Value, opt => opt.MapFrom(src => src.Value.RoundedValue));

            // Spec data to read models, matched by name, for the test and for each load in it.
            CreateMap<SEOISpecData, SEOITestSpecDataReadModel>();
            CreateMap<SEOITestLoadSpecData, SEOITestLoadSpecDataReadModel>();

            //article 
            CreateMap<Article, ArticleSpecData>() // <-- domain model comes first here
                .ForMember(dest => dest.TestLoadId, opt => opt.MapFrom(src => src.Id));

            // Condition is stored and read back by name matching only.
            CreateMap<Condition, ConditionsSpecData>();
            CreateMap<ConditionsSpecData, ConditionsReadModel>();

            // The domain set's Id becomes Number. The persistence WeightSetDataModel map above has
            // no such rename.
            CreateMap<WeightSet, WeightSetSpecData>()
                .ForMember(d => d.Number, o => o.MapFrom(s => s.Id))
                .ReverseMap();

            // Spec data becomes its read model by name. The read model then feeds the candidate
            // maps below.
            CreateMap<CorrectionFactorIndicationSpecData, CorrectionFactorIndicationSpecDataReadModel>();

            CreateMap<CorrectionFactorSpecData, CorrectionFactorSpecDataReadModel>();

            // A read model loaded from spec data becomes a candidate. Its
            // CorrectionFactorIndications are renamed to CorrectionFactorListItems, and each
            // element is converted by the indication candidate map that follows.
            CreateMap<CorrectionFactorSpecDataReadModel, CorrectionFactorCandidate>()
                .ForMember(dest => dest.CorrectionFactorListItems, opt => opt.MapFrom(src => src.CorrectionFactorIndications));

            CreateMap<CorrectionFactorIndicationSpecDataReadModel, CorrectionFactorIndicationCandidate>();

            // Lane and conveyor come from the composite Id. The indications list is mapped element
            // by element with the indication map below.
            CreateMap<CorrectionFactor, CorrectionFactorSpecData>()
                .ForMember(dest => dest.CorrectionFactorIndications, opt => opt.MapFrom(src => src.CorrectionFactorIndications))
                .ForMember(dest => dest.LaneNumber, opt => opt.MapFrom(src => src.Id.LaneNumber))
                .ForMember(dest => dest.ConveyorNumber, opt => opt.MapFrom(src => src.Id.ConveyorNumber));

            // AsFoundValue and AsLeftValue are filled by the naming convention from AsFound and
            // AsLeft. The preconditions skip them when the nullable source has no value, so for
            // example a null AsLeft leaves AsLeftValue at its default.
            CreateMap<CorrectionFactorIndication, CorrectionFactorIndicationSpecData>()
                .ForMember(dest => dest.AsFoundValue, opt =>
                    opt.PreCondition(src => src.AsFound.HasValue))
                .ForMember(dest => dest.AsLeftValue, opt =>
                    opt.PreCondition(src => src.AsLeft.HasValue));

            // Each reason is a value object stored as its Name string. The lambda parameters are
            // named the other way round here (src is the destination), and the map has no reverse.
            CreateMap<MethodSelectionCertificateRemarks, MethodSelectionCertificateRemarksSpecData>()
                .ForMember(src => src.ReproducibilityTestReason, opt => opt.MapFrom(dest => dest.ReproducibilityTestReason
                    .Name))
                .ForMember(src => src.EccentricityTestReason, opt => opt.MapFrom(dest => dest.EccentricityTestReason
                    .Name))
                .ForMember(src => src.NotAllConveyorsSelectedReason, opt => opt.MapFrom(dest => dest
                    .NotAllConveyorsSelectedReason.Name));

            // The stored remarks strings are copied by name into the read model.
            CreateMap<MethodSelectionCertificateRemarksSpecData, MethodSelectionCertificateRemarksReadModel>();

            // The article remark reason is stored as its Name, in the same way as the
            // method-selection remarks above.
            CreateMap<ArticleCertificateRemarks, ArticleCertificateRemarksSpecData>()
                .ForMember(src => src.Reason, opt => opt.MapFrom(dest => dest.Reason
                    .Name));

            // The stored article remark becomes the read model by matching names.
            CreateMap<ArticleCertificateRemarksSpecData, ArticleCertificateRemarksReadModel>();

            // A photo eye's Id is written as its lane number.
            CreateMap<PhotoEye, PhotoEyeSpecData>()
                .ForMember(dest => dest.LaneNumber, opt => opt.MapFrom(src => src.Id));

            // Spec data and read model match by name in both directions.
            CreateMap<PhotoEyeSpecData, PhotoEyeReadModel>()
                .ReverseMap();

            // EquipmentSet is copied through its member path, and any AdditionalEquipment items
            // reached through it use the map below.
            CreateMap<AdditionalEquipmentSet, AdditionalEquipmentSetSpecData>()
                .ForPath(d => d.EquipmentSet, o => o.MapFrom(s => s.EquipmentSet));

            // EquipmentType is a value object stored only as its Name, so this map cannot recreate
            // the type and has no reverse.
            CreateMap<AdditionalEquipment, AdditionalEquipmentSpecData>()
                .ForMember(d => d.EquipmentType, o => o.MapFrom(s => s.EquipmentType.Name));
        }

    }
}
