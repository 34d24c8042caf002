/*
 * AutoMapper profile that converts dynamic repeatability tests between domain objects, persistence
 * data models and read models. The constructor registers three groups of maps. The first group
 * moves a certificate's list of tests to and from a read-only collection. The second flattens data
 * models into read models. The third pairs domain types with data models, mostly in both
 * directions through ReverseMap. When a method selection is mapped, a table of tolerance flag
 * readers picks the standard tolerance name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicRepeatability;
using PRIRONOR.Certificates.AWICC.Persistence.Models.MethodSelection;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.DynamicRepeatability.Mappings
{
    /// <summary>
    /// Members that are not configured with ForMember are matched by AutoMapper's name conventions.
    /// An explicit ForMember is needed only where names differ, such as Result and Results, or
    /// where a value is flattened, such as a Name, an Id.Id or an OriginalValue.
    /// </summary>
    public class DynamicRepeatabilityProfile : Profile
    {
        /// <summary>
        /// Pairs each AwiccTolerance with a predicate that reads the matching boolean flag on
        /// TolerancesToApplyDataModel. The StandardTolerance mapping asks this table which flag is
        /// set. A new tolerance needs an entry here, or it can never be reported.
        /// </summary>
        private readonly Dictionary<AwiccTolerance, Func<TolerancesToApplyDataModel, bool>> _tolerancesMap = new Dictionary<AwiccTolerance, Func<TolerancesToApplyDataModel, bool>>
        {
            { AwiccTolerance.None, tolerances => tolerances.None },
            { AwiccTolerance.OimlInitial, tolerances => tolerances.OimlInitial },
            { AwiccTolerance.OimlInService, tolerances => tolerances.OimlInService },
            { AwiccTolerance.NistAcceptance, tolerances => tolerances.NistAcceptance },
            { AwiccTolerance.NistMaintenance, tolerances => tolerances.NistMaintenance },
            { AwiccTolerance.CustomTolerance, tolerances => tolerances.CustomTolerance }
        };

        public DynamicRepeatabilityProfile()
        {
            RegisterDataModels();
            RegisterReadModels();
            RegisterDomainModels();
        }

        /// <summary>
        /// These maps sit at the certificate level. Their element conversions come from the
        /// per-test maps in RegisterDomainModels.
        /// </summary>
        private void RegisterDataModels()
        {
            // Each domain test is converted to DynamicRepeatabilityTestDataModel and placed in the
            // certificate's DynamicRepeatabilityTests member. ReverseMap lets a certificate data
            // model produce the read-only domain collection again.
            CreateMap<ReadOnlyCollection<DynamicRepeatabilityTest>, CertificateDataModel>()
                .ForMember(dest => dest.DynamicRepeatabilityTests, opt => opt.MapFrom(src => src))
                .ReverseMap();

            // ConstructUsing wraps the certificate's own list in a ReadOnlyCollection, which is a
            // view over that list rather than a copy. A null list makes the ReadOnlyCollection
            // constructor throw.
            CreateMap<CertificateDataModel, ReadOnlyCollection<DynamicRepeatabilityTestDataModel>>()
                .ConstructUsing(c => new ReadOnlyCollection<DynamicRepeatabilityTestDataModel>(c.DynamicRepeatabilityTests))
                .ReverseMap();
        }

        private void RegisterReadModels()
        {
            CreateMap<DynamicRepeatabilityObservedError, DynamicRepeatabilityObservedErrorReadModel>()
                .ReverseMap();

            // The data model's singular Result feeds the read model's plural Results. Setup and
            // Execution go through the setup and execution maps below.
            CreateMap<DynamicRepeatabilityTestDataModel, DynamicRepeatabilityReadModel>()
                .ForMember(dest => dest.Results, s => s.MapFrom(src => src.Result))
                .ForMember(dest => dest.Setup, s => s.MapFrom(src => src.Setup))
                .ForMember(dest => dest.Execution, s => s.MapFrom(src => src.Execution));

            CreateMap<DynamicRepeatabilityTestExecutionDataModel, DynamicRepeatabilityTestExecutionReadModel>()
                .ForMember(dest => dest.Indications, s => s.MapFrom(src => src.Indications))
                .ForMember(dest => dest.MeasuredBeltSpeed, s => s.MapFrom(src => src.MeasuredBeltSpeed))
                .ForMember(dest => dest.InfeedMeasuredBeltSpeed, s => s.MapFrom(src => src.InfeedMeasuredBeltSpeed))
                .ForMember(dest => dest.OutfeedMeasuredBeltSpeed, s => s.MapFrom(src => src.OutfeedMeasuredBeltSpeed));

            // Value receives the whole Indication object. RangeId is lifted out of Indication
            // separately, so the read model carries the range both nested and flat.
            CreateMap<DynamicRepeatabilityTestIndicationDataModel, DynamicRepeatabilityTestIndicationReadModel>()
                .ForMember(dest => dest.Value, s => s.MapFrom(src => src.Indication))
                .ForMember(dest => dest.Position, s => s.MapFrom(src => src.Position))
                .ForMember(dest => dest.Id, s => s.MapFrom(src => src.Id))
                .ForMember(dest => dest.Result, s => s.MapFrom(src => src.Result))
                .ForMember(dest => dest.RangeId, s => s.MapFrom(src => src.Indication.RangeId))
                .ForMember(dest => dest.Error, s => s.MapFrom(src => src.Error));

            // Builds the method information read model from a stored method selection. The collect
            // method is flattened out of TestMethods.
            CreateMap<MethodSelectionDataModel, DynamicRepeatabilityTestMethodInfoReadModel>()
                .ForMember(dest => dest.IndicationCollectMethod, s => s.MapFrom(src => src.TestMethods.IndicationCollectMethod))
                .ForMember(dest => dest.StandardTolerance, s => s.MapFrom((src, dest) => _tolerancesMap
                                                                                        .FirstOrDefault(x => x.Value.Invoke(src.TolerancesToApply))
                                                                                        .Key?.Name ?? AwiccTolerance.None.Name));

            CreateMap<DynamicRepeatabilityTestResultDataModel, DynamicRepeatabilityTestResultReadModel>()
                .ForMember(dest => dest.BeltSpeedDeviation, s => s.MapFrom(src => src.BeltSpeedDeviation))
                .ForMember(dest => dest.Result, s => s.MapFrom(src => src.Result))
                .ForMember(dest => dest.StandardDeviationResult, s => s.MapFrom(src => src.StandardDeviationResult))
                .ForMember(dest => dest.SystematicErrorResult, s => s.MapFrom(src => src.SystematicErrorResult))
                .ForMember(dest => dest.StandardDeviation, s => s.MapFrom(src => src.StandardDeviation))
                .ForMember(dest => dest.SystematicError, s => s.MapFrom(src => src.SystematicError))
                .ForMember(dest => dest.Mean, s => s.MapFrom(src => src.Mean));

            // The three MPE members are exposed as their OriginalValue, not as the whole stored
            // object.
            CreateMap<DynamicRepeatabilityTestSetupDataModel, DynamicRepeatabilityTestSetupReadModel>()
                .ForMember(dest => dest.NumberOfRepeatingWeighings, s => s.MapFrom(src => src.NumberOfRepeatingWeighings))
                .ForMember(dest => dest.MPESystematicError, s => s.MapFrom(src => src.MPESystematicError.OriginalValue))
                .ForMember(dest => dest.MPEStandardDeviation, s => s.MapFrom(src => src.MPEStandardDeviation.OriginalValue))
                .ForMember(dest => dest.MIDMPE, s => s.MapFrom(src => src.MIDMPE.OriginalValue));
        }

        private void RegisterDomainModels()
        {
            // IncludeBase reuses the member configuration of the DynamicTestObservedError map,
            // which must also be registered in the configuration. ReverseMap restores the derived
            // domain type from the data model.
            CreateMap<DynamicRepeatabilityObservedError, DynamicTestObservedErrorDataModel>()
                .IncludeBase<DynamicTestObservedError, DynamicTestObservedErrorDataModel>()
                .ReverseMap();

            // Result is stored as its Name string. The deviation, mean and error values are copied
            // as they are.
            CreateMap<DynamicRepeatabilityTestResult, DynamicRepeatabilityTestResultDataModel>()
                .ForMember(dest => dest.BeltSpeedDeviation, s => s.MapFrom(src => src.BeltSpeedDeviation))
                .ForMember(dest => dest.InfeedBeltSpeedDeviation, s => s.MapFrom(src => src.InfeedBeltSpeedDeviation))
                .ForMember(dest => dest.OutfeedBeltSpeedDeviation, s => s.MapFrom(src => src.OutfeedBeltSpeedDeviation))
                .ForMember(dest => dest.Mean, s => s.MapFrom(src => src.Mean))
                .ForMember(dest => dest.Result, s => s.MapFrom(src => src.Result.Name))
                .ForMember(dest => dest.StandardDeviation, s => s.MapFrom(src => src.StandardDeviation))
                .ForMember(dest => dest.SystematicError, s => s.MapFrom(src => src.SystematicError))
                .ReverseMap();

            // The domain Id is flattened to its inner Id value. The domain Value is stored in the
            // data model's Indication member.
            CreateMap<DynamicRepeatabilityTestIndication, DynamicRepeatabilityTestIndicationDataModel>()
                .ForMember(dest => dest.Error, s => s.MapFrom(src => src.Error))
                .ForMember(dest => dest.Id, s => s.MapFrom(src => src.Id.Id))
                .ForMember(dest => dest.Result, s => s.MapFrom(src => src.Result.Name))
                .ForMember(dest => dest.Indication, s => s.MapFrom(src => src.Value))
                .ReverseMap();

            CreateMap<DynamicRepeatabilityTestSetup, DynamicRepeatabilityTestSetupDataModel>()
                .ForMember(dest => dest.NumberOfRepeatingWeighings, s => s.MapFrom(src => src.NumberOfRepeatingWeighings))
                .ForMember(dest => dest.MPESystematicError, s => s.MapFrom(src => src.MPESystematicError))
                .ForMember(dest => dest.MPEStandardDeviation, s => s.MapFrom(src => src.MPEStandardDeviation))
                .ReverseMap();

            CreateMap<DynamicRepeatabilityTestExecution, DynamicRepeatabilityTestExecutionDataModel>()
                .ForMember(dest => dest.Indications, s => s.MapFrom(src => src.Indications))
                .ForMember(dest => dest.MeasuredBeltSpeed, s => s.MapFrom(src => src.MeasuredBeltSpeed))
                .ReverseMap();

            // The domain Id becomes TestId. The plural Results maps onto the data model's singular
            // Result, the reverse of the read model's naming.
            CreateMap<DynamicRepeatabilityTest, DynamicRepeatabilityTestDataModel>()
                .ForMember(dest => dest.TestId, s => s.MapFrom(src => src.Id))
                .ForMember(dest => dest.Execution, s => s.MapFrom(src => src.Execution))
                .ForMember(dest => dest.Setup, s => s.MapFrom(src => src.Setup))
                .ForMember(dest => dest.Result, s => s.MapFrom(src => src.Results))
                .ReverseMap();

            // Maps a domain test straight to its read model without going through the data model.
            // Nested Setup and Execution use the convention-only maps below.
            CreateMap<DynamicRepeatabilityTest, DynamicRepeatabilityReadModel>()
                .ForMember(dest => dest.Results, opt => opt.MapFrom(src => src.Results))
                .ForMember(dest => dest.TestId, opt => opt.MapFrom(src => src.Id));

            // Converts Result to its Name string, matching the string the data model path
            // produces.
            CreateMap<DynamicRepeatabilityTestResult, DynamicRepeatabilityTestResultReadModel>()
                .ForMember(dest => dest.Result, opt => opt.MapFrom(src => src.Result.Name));

            // These three maps rely entirely on matching member names. They exist so that nested
            // members of the domain-to-read-model map can be resolved.
            CreateMap<DynamicRepeatabilityTestExecution, DynamicRepeatabilityTestExecutionReadModel>();
            CreateMap<DynamicRepeatabilityTestSetup, DynamicRepeatabilityTestSetupReadModel>();
            CreateMap<DynamicRepeatabilityTestIndication, DynamicRepeatabilityTestIndicationReadModel>();

            // Stage is exposed by its Name, so read-model consumers receive a string rather than
            // the stage object.
            CreateMap<CertificateTestId, CertificateTestIdReadModel>()
                .ForMember(dest => dest.Stage, opt => opt.MapFrom(src => src.Stage.Name));
        }
    }
}
