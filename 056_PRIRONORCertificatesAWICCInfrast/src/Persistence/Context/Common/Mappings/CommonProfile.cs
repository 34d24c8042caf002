/*
 * AutoMapper profile that converts between persistence data models, domain value objects, read
 * models and DTOs for the certificate data. The constructor registers every map once. Read-model
 * maps copy stored ranged numbers as their raw OriginalValue. Domain maps mostly rebuild value
 * objects through their static factories, so those factories run again on data read back from
 * storage. Numbers are stored as a NumericDataModel holding original, rounded and formatted forms,
 * and are read back through Stored so that their stored places are kept.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.Common.Mappings
{
    using AutoMapper;
    using NorreRo.Common.Domain.Common.ValueObjects;
    using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
    using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
    using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
    using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects;
    using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
    using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects.Enums;
    using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Candidates;
    using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
    using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
    using PRIRONOR.Certificates.AWICC.Persistence.Models.Device;
    using PRIRONOR.Certificates.AWICC.Persistence.Models.RangeTolerances;
    using PRIRONOR.Certificates.Shared.Application.Common.Dto;
    using PRIRONOR.Certificates.Shared;
    using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
    using PRIRONOR.Certificates.Shared.Types;
    using System;
    using TestId = PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.TestId;

    // ReSharper disable once UnusedMember.Global
    public class CommonProfile : Profile
    {
        /// <summary>
        /// Fills the profile by running both registration steps. All maps exist once the
        /// constructor returns, so a mapper built from this profile needs no further setup.
        /// </summary>
        public CommonProfile()
        {
            // Registers the flat projections from data models to read models and settings DTOs.
            RegisterReadModels();
            // Registers the two-way conversions between domain value objects and storage types,
            // including the numeric and enum-like types the read-model maps rely on.
            RegisterDomainModels();
        }

        /// <summary>
        /// A number read back from the certificate file with its stored places: the file gives 2 back as 2.0.
        /// </summary>
        internal static decimal Stored(decimal value, int precision) =>
            Math.Round(value, Math.Max(precision, value.GetLastSignificantNonZeroFractionalDigitPosition()));

        /// <summary>
        /// Every ranged field here is flattened to OriginalValue, the raw value. Rounding, limits
        /// and steps from the ranged data model are not passed on to the read model.
        /// </summary>
        private void RegisterReadModels()
        {
            // ReadModels
            CreateMap<ConveyorDataModel, ConveyorReadModel>()
                .ForMember(dest => dest.InstrumentType, s => s.MapFrom(src => src.InstrumentType))
                .ForMember(dest => dest.Length, s => s.MapFrom(src => src.Length.OriginalValue))
                .ForMember(dest => dest.Number, s => s.MapFrom(src => src.Number))
                .ForMember(dest => dest.Ranges, s => s.MapFrom(src => src.Ranges))
                .ForMember(dest => dest.SumScale, s => s.MapFrom(m => m.SumScale))
                ;

            // Several members differ in name between source and target: ClassName feeds
            // AutomaticWeighingClass and LengthUnitOfMeasure feeds DimensionUnitOfMeasure.
            // Conveyors is converted element by element through the ConveyorDataModel map above.
            CreateMap<DeviceDataModel, DeviceSettingsReadModel>()
                .ForMember(dest => dest.AutomaticDeviceType, s => s.MapFrom(src => src.AutomaticWeighingType))
                .ForMember(dest => dest.AutomaticWeighingClass, s => s.MapFrom(src => src.ClassName))
                .ForMember(dest => dest.SpeedUnitOfMeasure, s => s.MapFrom(src => src.SpeedUnitOfMeasure))
                .ForMember(dest => dest.MassUnitOfMeasure, s => s.MapFrom(src => src.MassUnitOfMeasure))
                .ForMember(dest => dest.DimensionUnitOfMeasure, s => s.MapFrom(src => src.LengthUnitOfMeasure))
                .ForMember(dest => dest.BeltDirection, s => s.MapFrom(src => src.BeltDirection))
                .ForMember(dest => dest.IsBidirectional, s => s.MapFrom(src => src.IsBidirectional))
                .ForMember(dest => dest.LaneWidth, s => s.MapFrom(src => src.LaneWidth.OriginalValue))
                .ForMember(dest => dest.MaxBeltSpeed, s => s.MapFrom(src => src.MaxBeltSpeed.OriginalValue))
                .ForMember(dest => dest.NumberOfLanes, s => s.MapFrom(src => src.NumberOfLanes))
                .ForMember(dest => dest.Conveyors, s => s.MapFrom(src => src.Conveyors));


            // No members are configured, so only properties with matching names are copied; the
            // candidate and the two DTOs below depend on keeping those names in step with the
            // defaults read models.
            CreateMap<DimensionUomDefaultsReadModel, DimensionUnitOfMeasureCandidate>();

            CreateMap<DimensionUomDefaultsReadModel, DeviceDimensionUomSettingsDto>();
            CreateMap<RangeDefaultsReadModel, DeviceRangeSettingsDto>();

            CreateMap<AwiccTestLoad, TestLoadReadModel>();
            // A bare conveyor number becomes a read model with only Number filled in. ReverseMap
            // registers the opposite direction, from read model to int.
            CreateMap<int, ConveyorReadModel>()
                .ForMember(dest => dest.Number, opt => opt.MapFrom(src => src))
                .ReverseMap();
        }

        private void RegisterDomainModels()
        {
            // Text is turned into a stage through CertificateStage.Create and its Value. The
            // reverse writes the stage's Name, so the string round trip depends on Create
            // accepting Name.
            CreateMap<string, CertificateStage>()
                .ConstructUsing(s => CertificateStage.Create(s).Value)
                .ReverseMap()
                .ConstructUsing(s => s.Name);

            // An unknown id yields the default from GetValueOrDefault instead of a stage. The
            // reverse converts the whole stage to its Id.
            CreateMap<int, CertificateStage>()
                .ConstructUsing(
                    src => CertificateStage.FromId(src).GetValueOrDefault())
                .ReverseMap()
                .ConvertUsing(src => src.Id);

            // The first factory argument is always 1, and the Guid supplies the rest of the id.
            // The reverse returns the Id property.
            CreateMap<Guid, IndicationId>()
                .ConstructUsing(s => IndicationId.Create(1, s).Value)
                .ReverseMap()
                .ConstructUsing(s => s.Id);

            // A null int gives a null WeighingRangeId without calling the factory. The reverse
            // gives Value, or null for a missing id. The RangedNumeric map below resolves RangeId
            // through this map.
            CreateMap<int?, WeighingRangeId>()
                .ConstructUsing(s => (s.HasValue) ? WeighingRangeId.Create(s.Value).Value : null)
                .ReverseMap()
                .ConstructUsing((s, _) => s?.Value);

            // The string becomes the Name of the collect method.
            CreateMap<string, IndicationCollectMethod>()
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src))
                .ReverseMap();

            // The forward map sets Name from the string, and the reverse converts the whole
            // TestResult to its Name.
            CreateMap<string, TestResult>()
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src))
                .ReverseMap()
                .ConvertUsing(s => s.Name);

            // A null TestResult maps to a null string. In reverse, a null string gives a null
            // TestResult, and any other text goes through TestResult.Create.
            CreateMap<TestResult, string>()
                .ConstructUsing((s, _) => s?.Name)
                .ReverseMap()
                .ConstructUsing(s => (s != null) ? TestResult.Create(s).Value : null);

            // Certificates Initialization
            CreateMap<CertificateTestId, CertificateTestIdDataModel>()
                .ReverseMap();
            // One-way projection from the stored test id to its read model, by matching names.
            CreateMap<CertificateTestIdDataModel, CertificateTestIdReadModel>();

            CreateMap<StaticTestId, CertificateStaticTestIdDataModel>()
                .ReverseMap();

            // The reverse map rebuilds the value through RangedNumeric.Create, so the factory's
            // checks on minimum, maximum and steps run on data read back from storage. RangeId
            // goes through the int? map, so a missing range gives a null WeighingRangeId. The rounded value
            // keeps its stored precision, and the steps (the range's d) their places.
            CreateMap<RangedNumeric, RangedNumericDataModel>()
                .ReverseMap()
                .ForMember(d => d.IncrementDeltaStep, o => o.MapFrom(s => s.IncrementDeltaStep.HasValue ? Stored(s.IncrementDeltaStep.Value, 0) : (decimal?)null))
                .ForMember(d => d.DecrementDeltaStep, o => o.MapFrom(s => s.DecrementDeltaStep.HasValue ? Stored(s.DecrementDeltaStep.Value, 0) : (decimal?)null))
                .ConstructUsing((s, c) =>
                    RangedNumeric.Create(s.OriginalValue,
                        Stored(s.RoundedValue, s.Precision),
                        s.Minimum,
                        s.Maximum,
                        s.IncrementDeltaStep,
                        s.DecrementDeltaStep,
                        s.IsEmpty,
                        c.Mapper.Map<int?, WeighingRangeId>(s.RangeId)));

            // One-way, by matching names.
            CreateMap<RangeDataModel, RangeCandidate>();

            // The Numeric is rebuilt from all five stored parts as they are, with nothing
            // recomputed. The reverse copies them back by name.
            CreateMap<NumericDataModel, Numeric>()
                .ConstructUsing(c => new Numeric(c.OriginalValue, c.RoundedValue, c.Precision, c.Format,
                    c.FormattedValue))
                    .ReverseMap();
                    // A missing data model gives a null Numeric? instead of a zero value.
                    CreateMap<NumericDataModel, Numeric?>()
                        .ConstructUsing(c => c != null
                            ? new Numeric(c.OriginalValue, c.RoundedValue, c.Precision, c.Format,
                                c.FormattedValue)
                            : (Numeric?)null);

            // A Numeric? with no value writes no data model (null). Otherwise all five parts are
            // copied, which is what the maps above expect to read back.
            CreateMap<Numeric?, NumericDataModel>()
                .ConstructUsing(c => c.HasValue
                    ? new NumericDataModel()
                    {
                        OriginalValue = c.Value.OriginalValue,
                        RoundedValue = c.Value.RoundedValue,
                        FormattedValue = c.Value.FormattedValue,
                        Format = c.Value.Format,
                        Precision = c.Value.Precision
                    }
                    : null);


            // A missing data model maps to null and not to zero; a stored number keeps its stored places.
            CreateMap<NumericDataModel, decimal?>()
                .ConstructUsing(c => c != null ? (decimal?)Stored(c.OriginalValue, c.Precision) : (decimal?)null);


            // Returns OriginalValue, rounded to at least Precision places. For example, with
            // OriginalValue 12.5 and Precision 2 the value is rounded to two or more places and
            // stays 12.5.
            CreateMap<NumericDataModel, decimal>()
                .ConstructUsing(c => Stored(c.OriginalValue, c.Precision));

            // The decimal goes through Numeric.Create, which derives the precision, format,
            // rounded value and formatted text. All of them are stored, so reading back needs no
            // recomputation.
            CreateMap<decimal, NumericDataModel>()
                .ConstructUsing((c, _) =>
                    {
                        // Numeric.Create decides the precision and format here; the data model
                        // only copies its results.
                        var n = Numeric.Create(c);

                        return new NumericDataModel
                        {
                            OriginalValue = n.OriginalValue,
                            FormattedValue = n.FormattedValue,
                            Format = n.Format,
                            Precision = n.Precision,
                            RoundedValue = n.RoundedValue
                        };
                    }
                );

            // The nullable variant: an empty decimal? stores no data model.
            CreateMap<decimal?, NumericDataModel>()
                .ConstructUsing((c, _) =>
                    {
                        if (c.HasValue)
                        {
                            // This call runs only when a value is present, and the result is read
                            // through n.Value.
                            var n = Numeric.Create(c);

                            {
                                return new NumericDataModel
                                {
                                    OriginalValue = n.Value.OriginalValue,
                                    FormattedValue = n.Value.FormattedValue,
                                    Format = n.Value.Format,
                                    Precision = n.Value.Precision,
                                    RoundedValue = n.Value.RoundedValue
                                };
                            }
                        }

                        // Reached only for an empty input, so a missing number stays null and is
                        // not stored as zero.
                        return null;
                    }
                );

            // A double? is converted to decimal first, so it takes the same Numeric.Create path as
            // the decimal maps.
            CreateMap<double?, NumericDataModel>()
                .ConstructUsing((c, _) =>
                    {
                        if (c.HasValue)
                        {
                            // Convert.ToDecimal gives the decimal that Numeric.Create works on.
                            // Any loss from the double-to-decimal conversion happens before
                            // precision is derived.
                            var n = Numeric.Create(Convert.ToDecimal(c));

                            {
                                return new NumericDataModel
                                {
                                    OriginalValue = n.OriginalValue,
                                    FormattedValue = n.FormattedValue,
                                    Format = n.Format,
                                    Precision = n.Precision,
                                    RoundedValue = n.RoundedValue
                                };
                            }
                        }

                        // An empty double? stores no data model.
                        return null;
                    }
                );

            // The non-nullable double variant. It always produces a data model through the same
            // conversion and factory.
            CreateMap<double, NumericDataModel>()
                .ConstructUsing((c, _) =>
                    {
                        var n = Numeric.Create(Convert.ToDecimal(c));

                        {
                            return new NumericDataModel
                            {
                                OriginalValue = n.OriginalValue,
                                FormattedValue = n.FormattedValue,
                                Format = n.Format,
                                Precision = n.Precision,
                                RoundedValue = n.RoundedValue
                            };
                        }
                    }
                );

            // The text becomes Name. The same pattern is used for the weight set class and weight
            // system below.
            CreateMap<string, WeightSetType>()
                .ForMember(s => s.Name, opt => opt.MapFrom(d => d))
                .ReverseMap();

            CreateMap<string, WeightSetClass>()
                .ForMember(s => s.Name, opt => opt.MapFrom(d => d))
                .ReverseMap();

            CreateMap<string, WeightSystem>()
                .ForMember(s => s.Name, opt => opt.MapFrom(d => d))
                .ReverseMap();

            // Built through MassUnitOfMeasure.Create. The reverse stores DisplayName, so a round
            // trip depends on Create accepting the display name.
            CreateMap<string, MassUnitOfMeasure>()
                .ConstructUsing(s => MassUnitOfMeasure.Create(s).Value)
                .ReverseMap()
                .ConvertUsing(s => s.DisplayName);

            // Same pattern as the mass unit: Create going in, DisplayName coming out.
            CreateMap<string, SpeedUnitOfMeasure>()
                .ConstructUsing(s => SpeedUnitOfMeasure.Create(s).Value)
                .ReverseMap()
                .ConvertUsing(s => s.DisplayName);

            // The reverse rebuilds the id through WeightId.Create, using the nominal's raw
            // OriginalValue instead of its rounded value.
            CreateMap<WeightId, WeightIdDataModel>().ReverseMap()
             .ConstructUsing(s => WeightId.Create(s.WeightSetNumber, s.Nominal.OriginalValue, s.WeightNumber).Value);
            CreateMap<AwiccTestLoad, AwiccTestLoadDataModel>()
                .ReverseMap();

            // The DTO takes its test load from Value and its used weights from WeightIds; the
            // other members match by name.
            CreateMap<AwiccTestLoadDataModel, TestLoadDto>()
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => s.Value))
                .ForMember(d => d.UsedWeights, o => o.MapFrom(s => s.WeightIds));
            // The whole data model is handed to TestLoad, so the conversion is done by the map
            // registered for TestLoad's type.
            CreateMap<AwiccTestLoadDataModel, LoadCandidate>()
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => s));

            // The indication's identifier is flattened to its inner Id. The reverse puts the
            // stored IndicationId back into Id, converted by the map for its type.
            CreateMap<AwiccIndication, AwiccIndicationDataModel>()
                .ForMember(d => d.IndicationId, o => o.MapFrom(s => s.Id.Id))
                .ReverseMap()
                .ForMember(d => d.Id, o => o.MapFrom(s => s.IndicationId));

            // The candidate's Id comes from the stored IndicationId, the same way as the domain
            // reverse map.
            CreateMap<AwiccIndicationDataModel, IndicationCandidate>()
                .ForMember(d => d.Id, o => o.MapFrom(s => s.IndicationId));

            // Result is stored as its Name string. Min and Max go through the numeric maps chosen
            // by their types.
            CreateMap<DynamicTestObservedError, DynamicTestObservedErrorDataModel>()
                .ForMember(d => d.Min, o => o.MapFrom(s => s.Min))
                .ForMember(d => d.Max, o => o.MapFrom(s => s.Max))
                .ForMember(d => d.Result, o => o.MapFrom(s => s.Result.Name))
                .ReverseMap();

            // The enum value's name is parsed by CertificateStage.Create. The reverse casts the
            // stage Id to the enum, so the enum's numeric values have to match the stage ids.
            CreateMap<StageDataModel, CertificateStage>()
                .ConstructUsing(s => CertificateStage.Create(s.ToString()).Value)
                .ReverseMap()
                .ConstructUsing(s => (StageDataModel)s.Id);

            // The enum value becomes Name. The same pattern holds for belt direction, correction
            // factor type, display mode, instrument type and collect method below.
            CreateMap<AutomaticWeighingTypeDataModel, AutomaticWeighingType>()
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src))
                .ReverseMap();

            CreateMap<BeltDirectionDataModel, BeltDirection>()
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src))
                .ReverseMap();

            CreateMap<CorrectionFactorTypeDataModel, CorrectionFactorType>()
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src))
                .ReverseMap();

            CreateMap<DisplayModeDataModel, DeviceDisplayMode>()
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src))
                .ReverseMap();

            CreateMap<InstrumentTypeDataModel, InstrumentType>()
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src))
                .ReverseMap();

            CreateMap<IndicationCollectMethodDataModel, IndicationCollectMethod>()
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src))
                .ReverseMap();

            // The reverse parses Name back into the enum, and a name that does not parse becomes
            // Skipped. For example, a name with no matching enum member is stored as Skipped.
            CreateMap<TestResultDataModel, TestResult>()
                .ForMember(d => d.Name, opt => opt.MapFrom(s => s))
                .ReverseMap()
                .ConstructUsing((d, _) => Enum.TryParse(d.Name, out TestResultDataModel code) ? code : TestResultDataModel.Skipped);

            // One-way, by matching names.
            CreateMap<RangeToleranceReadModel, RangeTolerancesDataModel>();

            // TestId here is the audit data model through the using alias, not a domain type.
            CreateMap<CertificateTestIdDto, TestId>().ReverseMap();

            // One-way, by matching names, from the stored ranged number to the test indication.
            CreateMap<RangedNumericDataModel, AwiccTestIndication>();
        }
    }
}
