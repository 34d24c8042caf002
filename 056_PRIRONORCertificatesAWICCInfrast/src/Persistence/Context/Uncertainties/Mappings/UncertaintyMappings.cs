/*
 * Maps uncertainty domain objects to their persistence data models with AutoMapper and, for some
 * of them, maps the data back. An Uncertainty holds dictionaries keyed by article id or by
 * CertificateStage. These are turned into sequences of key/value pairs, and each pair is mapped by
 * a ConstructUsing step: it builds a data model that already carries the key, then lets the
 * per-type map fill the rest of that instance. Nested domain members are guarded by PreCondition,
 * so a null part leaves its column unset. When reading back, only the reference masses are
 * restored from the rows, and the certificate-level maps wrap and unwrap the uncertainty data
 * model inside CertificateDataModel.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.InUse.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.MeanError.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.ReferenceMass.ValueObjects;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Uncertainties;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.Uncertainties.Mappings
{
    public sealed class UncertaintyMappings : Profile
    {

        /// <summary>
        /// Every map is registered when the profile is built. The nested c.Mapper.Map calls inside
        /// ConstructUsing and ConvertUsing are resolved only at mapping time against the finished
        /// configuration, so the order of the CreateMap calls below does not matter.
        /// </summary>
        public UncertaintyMappings()
        {
            // Shared article-level columns: id, lane and conveyor are flattened out of
            // TestedArticle, and Value lands in Uncertainty. The mean-error and in-use maps pull
            // these members in through IncludeBase instead of repeating them. There is no
            // ReverseMap here, so this direction is one way.
            CreateMap<UncertaintyArticle, UncertaintyArticleDataModel>()
                .ForMember(d => d.ArticleId, o => o.MapFrom(s => s.TestedArticle.Id))
                .ForMember(d => d.LaneNumber, o => o.MapFrom(s => s.TestedArticle.LaneNumber))
                .ForMember(d => d.ConveyorNumber, o => o.MapFrom(s => s.TestedArticle.ConveyorNumber))
                .ForMember(d => d.Uncertainty, o => o.MapFrom(s => s.Value));

            // Going out, the combined uncertainty is built from whatever its Value maps to; the
            // null-conditional keeps a null source from throwing inside the constructor. Coming
            // back, the whole NumericDataModel becomes the Value, which needs a map from
            // NumericDataModel to the type of Value.
            CreateMap<UncertaintyCombined, NumericDataModel>()
                .ConstructUsing((s, c) => c.Mapper.Map<NumericDataModel>(s?.Value))
                .ReverseMap()
                .ForMember(d => d.Value, o => o.MapFrom(s => s));

            // Both directions match members by name only.
            CreateMap<UncertaintyCalculatedExpanded, UncertaintyCalculatedExpandedDataModel>()
                .ReverseMap();
            CreateMap<UncertaintyExpanded, UncertaintyExpandedDataModel>()
                .ReverseMap();

            #region Reference mass

            // With the PreCondition, a null CombinedUncertainty skips the member instead of
            // writing an empty or null value into the destination. The reverse map keeps the same
            // guard, so a stored row without a combined value gives a domain object without one.
            CreateMap<UncertaintyReferenceMass, UncertaintyReferenceMassDataModel>()
                .ForMember(d => d.CombinedUncertainty, o =>
                {
                    o.PreCondition(s => s.CombinedUncertainty != null);
                    o.MapFrom(s => s.CombinedUncertainty);
                })
              .ReverseMap()
                  .ForMember(d => d.CombinedUncertainty, o =>
                  {
                      o.PreCondition(s => s.CombinedUncertainty != null);
                      o.MapFrom(s => s.CombinedUncertainty);
                  })
                   ;

            // One dictionary entry becomes one row. The key is put into ArticleId on a fresh
            // instance, and that instance is passed as the destination, so the reference-mass map
            // fills the other members on the same object. In reverse, ArticleId becomes the key,
            // and the row goes through the reverse reference-mass map to become the value.
            CreateMap<KeyValuePair<string, UncertaintyReferenceMass>, UncertaintyReferenceMassDataModel>()
                .ConstructUsing((s, c) =>
                {
                    UncertaintyReferenceMassDataModel dataModel = c.Mapper.Map<UncertaintyReferenceMass, UncertaintyReferenceMassDataModel>(s.Value, new UncertaintyReferenceMassDataModel() { ArticleId = s.Key });
                    return dataModel;
                })
                .ReverseMap()
                .ConstructUsing((s, c) => new KeyValuePair<string, UncertaintyReferenceMass>(s.ArticleId, c.Mapper.Map<UncertaintyReferenceMass>(s)));

            #endregion Reference mass

            #region Mean Error

            // Includes the article columns from the base map. Each guarded member reads
            // Uncertainty or Value from a nested object. The PreCondition skips the member
            // whenever that object is null, so the nested property is never read from null and the
            // column keeps its default. Domain and column names differ in places, for example
            // ReproducibilityDifference goes to ReproducibilityErrorUncertainty.
            CreateMap<UncertaintyMeanError, UncertaintyMeanErrorDataModel>()
                .IncludeBase<UncertaintyArticle, UncertaintyArticleDataModel>()
                .ForMember(d => d.ResolutionLoadUncertainty, o =>
                {
                    o.PreCondition(s => s.Resolution != null);
                    o.MapFrom(s => s.Resolution.Uncertainty);
                })
                .ForMember(d => d.ResolutionZeroLoadUncertainty, o =>
                {
                    o.PreCondition(s => s.ResolutionAtZero != null);
                    o.MapFrom(s => s.ResolutionAtZero.Uncertainty);
                })
                .ForMember(d => d.StandardDeviation, o =>
                {
                    o.PreCondition(s => s.StandardDeviation != null);
                    o.MapFrom(s => s.StandardDeviation.Value);
                })
                .ForMember(d => d.RepeatabilityUncertainty, o =>
                {
                    o.PreCondition(s => s.RepeatabilityUncertainty != null);
                    o.MapFrom(s => s.RepeatabilityUncertainty.Value);
                })
                .ForMember(d => d.ReproducibilityErrorUncertainty, o =>
                {
                    o.PreCondition(s => s.ReproducibilityDifference != null);
                    o.MapFrom(s => s.ReproducibilityDifference.Uncertainty);
                })
                .ForMember(d => d.EccentricityErrorUncertainty, o =>
                {
                    o.PreCondition(s => s.EccentricityDifference != null);
                    o.MapFrom(s => s.EccentricityDifference.Uncertainty);
                })
                .ForMember(d => d.ReferenceMassUncertainty, o =>
                {
                    o.PreCondition(s => s.ReferenceMass != null);
                    o.MapFrom(s => s.ReferenceMass.Uncertainty);
                })
                .ForMember(d => d.CombinedUncertainty, o =>
                {
                    o.PreCondition(s => s.CombinedUncertainty != null);
                    o.MapFrom(s => s.CombinedUncertainty);
                })
               ;

            // Builds one mean-error row for one stage.
            CreateMap<KeyValuePair<CertificateStage, UncertaintyMeanError>, UncertaintyMeanErrorDataModel>()
                .ConstructUsing((s, c) =>
                {
                    var uncertaintyMeanError = s.Value;
                    // Stage is set before the value is mapped, and the same instance is passed as
                    // destination, so the row keeps the stage from the key while the mean-error
                    // map fills the measured members.
                    var uncertaintyMeanErrorDataModel = new UncertaintyMeanErrorDataModel() { Stage = c.Mapper.Map<StageDataModel>(s.Key) };
                    return c.Mapper.Map<UncertaintyMeanError, UncertaintyMeanErrorDataModel>(uncertaintyMeanError, uncertaintyMeanErrorDataModel);
                });
            CreateMap<string, StageDataModel>();

            #endregion Mean Error

            #region In use

            // Same pattern as mean error, with more contributions. CombinedMeanErrorUncertainty is
            // flattened to its Uncertainty, while CombinedUncertainty is mapped as a whole object
            // through the combined-uncertainty map above.
            CreateMap<UncertaintyInUse, UncertaintyInUseDataModel>()
               .IncludeBase<UncertaintyArticle, UncertaintyArticleDataModel>()
               .ForMember(d => d.IndicationMeanError, o =>
               {
                   o.PreCondition(s => s.IndicationMeanError != null);
                   o.MapFrom(s => s.IndicationMeanError.Value);
               })
               .ForMember(d => d.ResolutionLoadUncertainty, o =>
               {
                   o.PreCondition(s => s.Resolution != null);
                   o.MapFrom(s => s.Resolution.Uncertainty);
               })
               .ForMember(d => d.StandardDeviation, o =>
               {
                   o.PreCondition(s => s.StandardDeviation != null);
                   o.MapFrom(s => s.StandardDeviation.Value);
               })
               .ForMember(d => d.RepeatabilityUncertainty, o =>
               {
                   o.PreCondition(s => s.RepeatabilityUncertainty != null);
                   o.MapFrom(s => s.RepeatabilityUncertainty.Value);
               })
               .ForMember(d => d.ReproducibilityErrorUncertainty, o =>
               {
                   o.PreCondition(s => s.ReproducibilityDifference != null);
                   o.MapFrom(s => s.ReproducibilityDifference.Uncertainty);
               })
               .ForMember(d => d.EccentricityErrorUncertainty, o =>
               {
                   o.PreCondition(s => s.EccentricityDifference != null);
                   o.MapFrom(s => s.EccentricityDifference.Uncertainty);
               })
               .ForMember(d => d.StabilityAutomaticZeroSettingUncertainty, o =>
               {
                   o.PreCondition(s => s.Stability != null);
                   o.MapFrom(s => s.Stability.Uncertainty);
               })
               .ForMember(d => d.TemperatureVariationUncertainty, o =>
               {
                   o.PreCondition(s => s.TemperatureVariation != null);
                   o.MapFrom(s => s.TemperatureVariation.Uncertainty);
               })
               .ForMember(d => d.AirDensityVariationUncertainty, o =>
               {
                   o.PreCondition(s => s.AirDensityVariation != null);
                   o.MapFrom(s => s.AirDensityVariation.Uncertainty);
               })
               .ForMember(d => d.DriftAwiUncertainty, o =>
               {
                   o.PreCondition(s => s.DriftAwi != null);
                   o.MapFrom(s => s.DriftAwi.Uncertainty);
               })
               .ForMember(d => d.CombinedMeanErrorUncertainty, o =>
               {
                   o.PreCondition(s => s.CombinedMeanErrorUncertainty != null);
                   o.MapFrom(s => s.CombinedMeanErrorUncertainty.Uncertainty);
               })
               .ForMember(d => d.CombinedUncertainty, o =>
               {
                   o.PreCondition(s => s.CombinedUncertainty != null);
                   o.MapFrom(s => s.CombinedUncertainty);
               })
               ;
            // Used for both InUseWeighing and InUseReading. The caller decides which member the
            // rows go to, so the row itself carries only the stage, not which of the two lists it
            // came from.
            CreateMap<KeyValuePair<CertificateStage, UncertaintyInUse>, UncertaintyInUseDataModel>()
                .ConstructUsing((s, c) =>
                {
                    var uncertaintyInUse = s.Value;
                    // Presets Stage, then fills the same instance, as in the mean-error pair map.
                    var uncertaintyInUseDataModel = new UncertaintyInUseDataModel() { Stage = c.Mapper.Map<StageDataModel>(s.Key) };
                    return c.Mapper.Map<UncertaintyInUse, UncertaintyInUseDataModel>(uncertaintyInUse, uncertaintyInUseDataModel);
                });

            #endregion In use

            #region At calibration

            // Has no IncludeBase, so lane and conveyor come straight from the object and no
            // article id is written. The three trailing members are mapped as whole objects
            // through the combined, calculated-expanded and expanded maps declared near the top.
            CreateMap<UncertaintyAtCalibration, UncertaintyAtCalibrationDataModel>()
                .ForMember(d => d.LaneNumber, o => o.MapFrom(s => s.LaneNumber))
                .ForMember(d => d.ConveyorNumber, o => o.MapFrom(s => s.ConveyorNumber))
                .ForMember(d => d.RoundingErrorOfIndicationAtLoad, o =>
                {
                    o.PreCondition(s => s.RoundingErrorOfIndicationAtLoad != null);
                    o.MapFrom(s => s.RoundingErrorOfIndicationAtLoad.Value);
                })
                .ForMember(d => d.RoundingErrorOfNoLoadIndication, o =>
                {
                    o.PreCondition(x => x.RoundingErrorOfNoLoadIndication != null);
                    o.MapFrom(s => s.RoundingErrorOfNoLoadIndication.Value);
                })
                .ForMember(d => d.ErrorDueToOffCenterPosition, o =>
                {
                    o.PreCondition(x => x.ErrorDueToOffCenterPosition != null);
                    o.MapFrom(s => s.ErrorDueToOffCenterPosition.Value);
                })
                .ForMember(d => d.ErrorDueToRepeatability, o =>
                {
                    o.PreCondition(x => x.ErrorDueToRepeatability != null);
                    o.MapFrom(s => s.ErrorDueToRepeatability.Value);
                })
                .ForMember(d => d.UncertaintyDueToReferenceMass, o =>
                {
                    o.PreCondition( x => x.UncertaintyDueToReferenceMass != null);
                    o.MapFrom(s => s.UncertaintyDueToReferenceMass.Value);
                })
                .ForMember(d => d.CorrectionForAirBuoyancy, o =>
                {
                    o.PreCondition(x => x.CorrectionForAirBuoyancy != null);
                    o.MapFrom(s => s.CorrectionForAirBuoyancy.Value);
                })
                .ForMember(d => d.CorrectionForDriftOfWeights, o =>
                {
                    o.PreCondition( x => x.CorrectionForDriftOfWeights != null);
                    o.MapFrom(s => s.CorrectionForDriftOfWeights.Value);
                })
                .ForMember(d => d.CorrectionForConvection, o =>
                {
                    o.PreCondition( x => x.CorrectionForConvection != null);
                    o.MapFrom(s => s.CorrectionForConvection.Value);
                })
                .ForMember(d => d.CombinedUncertainty, o =>
                {
                    o.PreCondition(x => x.CombinedUncertainty != null);
                    o.MapFrom(s => s.CombinedUncertainty);
                })
                .ForMember(d => d.CalculatedExpandedUncertainty, o =>
                {
                    o.PreCondition(x => x.CalculatedExpandedUncertainty != null);
                    o.MapFrom(s => s.CalculatedExpandedUncertainty);
                })
                .ForMember(d => d.ExpandedUncertainty, o =>
                {
                    o.PreCondition(x => x.ExpandedUncertainty != null);
                    o.MapFrom(s => s.ExpandedUncertainty);
                })
                ;
            CreateMap<KeyValuePair<CertificateStage, UncertaintyAtCalibration>, UncertaintyAtCalibrationDataModel>()
                .ConstructUsing((s, c) =>
                {
                    // Unlike the mean-error and in-use rows, the stage is stored here as a string
                    // rather than a StageDataModel, so a CertificateStage-to-string map has to
                    // exist.
                    return c.Mapper.Map<UncertaintyAtCalibration, UncertaintyAtCalibrationDataModel>(s.Value, new UncertaintyAtCalibrationDataModel() { Stage = c.Mapper.Map<string>(s.Key) });
                });

            #endregion At calibration

            // Each stage-keyed dictionary holds a collection per stage. SelectMany flattens it
            // into one pair per item, repeating the key. For example, MeanError {A: [m1, m2], B:
            // [m3]} gives (A,m1), (A,m2), (B,m3): three rows, each with its stage. ReferenceMass
            // is re-wrapped as one pair per article so the pair map can put the key into
            // ArticleId.
            CreateMap<Uncertainty, UncertaintyDataModel>()
                .ForMember(d => d.ReferenceMass, o => o.MapFrom(s => s.ReferenceMass.Select(x => new KeyValuePair<string, UncertaintyReferenceMass>(x.Key, x.Value))))
                .ForMember(d => d.MeanError, o => o.MapFrom(s => s.MeanError.SelectMany(x => x.Value.Select(v => new KeyValuePair<CertificateStage, UncertaintyMeanError>(x.Key, v)))))
                .ForMember(d => d.InUseWeighing, o => o.MapFrom(s => s.InUseWeighing.SelectMany(x => x.Value.Select(v => new KeyValuePair<CertificateStage, UncertaintyInUse>(x.Key, v)))))
                .ForMember(d => d.InUseReading, o => o.MapFrom(s => s.InUseReading.SelectMany(x => x.Value.Select(v => new KeyValuePair<CertificateStage, UncertaintyInUse>(x.Key, v)))))
                .ForMember(d => d.AtCalibration, o => o.MapFrom(s => s.AtCalibration.SelectMany(x => x.Value.Select(v => new KeyValuePair<CertificateStage, UncertaintyAtCalibration>(x.Key, v)))))
                .ReverseMap()
                .ForMember(d => d.ReferenceMass, o => o.MapFrom(s => s))
                // The stage rows have no map back to stage-keyed pairs (see above): only the
                // reference masses are read back, the calculation fills the rest again.
                .ForMember(d => d.MeanError, o => o.Ignore())
                .ForMember(d => d.InUseWeighing, o => o.Ignore())
                .ForMember(d => d.InUseReading, o => o.Ignore())
                .ForMember(d => d.AtCalibration, o => o.Ignore());

            // Rebuilds the article-keyed reference masses from the stored rows, with each row
            // going through the reverse pair logic for its value. ToDictionary throws if two rows
            // share an ArticleId or if an ArticleId is null. With no rows, the result is an empty
            // dictionary.
            CreateMap<UncertaintyDataModel, IReadOnlyDictionary<string, UncertaintyReferenceMass>>()
                .ConvertUsing((s, _, c) =>
                    s.ReferenceMass.ToDictionary(x => x.ArticleId, x => c.Mapper.Map<UncertaintyReferenceMass>(x)));
            // Only the certificate's Uncertainty member is written. Every other member is ignored,
            // so mapping onto an existing certificate leaves its other columns as they were, and
            // configuration validation does not report them as unmapped.
            CreateMap<Uncertainty, CertificateDataModel>()
                .ForMember(d => d.Uncertainty, o => o.MapFrom(s => s))
                .ForAllOtherMembers(o => o.Ignore());

            // Uses the uncertainty data model already embedded in the certificate as the
            // destination object instead of creating a new one. Members with matching names on the
            // certificate are then still mapped onto that instance.
            CreateMap<CertificateDataModel, UncertaintyDataModel>()
                .ConstructUsing(s => s.Uncertainty);
        }
    }
}
