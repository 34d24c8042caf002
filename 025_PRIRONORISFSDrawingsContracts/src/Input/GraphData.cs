/*
 * Groups graph input into GraphData, whose eccentricity, repeatability, uncertainty, GWP and
 * error-of-indication parts are each optional. GwpData carries the captions and formatted values
 * of a GWP graph and builds the printed label texts from them. GwpSafetyFactorData adds
 * safety-factor captions and values and prints its labels on a single line. Cloning a GraphData
 * clones most parts but shares the uncertainty and error-of-indication parts with the source.
 * MeasurementUncertainity holds one uncertainty point, and GwpStageData pairs a stage option with
 * its GWP data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.ISFS.Drawings.Contracts.Input
{
    /// <seealso cref="ErrorOfIndicationData"/>
    [Serializable]
    public class GraphData : ICloneable
    {
        /// <summary>
        /// Leaves every part null; callers or the XML deserializer fill in the parts that apply.
        /// </summary>
        public GraphData(){}

        /// <summary>
        /// Each part is copied only when present, so null parts stay null in the copy instead of
        /// throwing.
        /// </summary>
        private GraphData(GraphData other) : this()
        {
            if (other.EccentricityGraphData != null)
            {
                EccentricityGraphData = (EccentricityGraphData)other.EccentricityGraphData.Clone();
            }

            if (other.RepeatabilityGraphDataList != null)
            {
                // Each repeatability entry is cloned into a new list, so adding to or removing
                // from the copy's list leaves the source untouched.
                RepeatabilityGraphDataList = other.RepeatabilityGraphDataList.Select(x => (RepeatabilityGraphData)x.Clone()).ToList();
            }

            // The null-conditional clone keeps a missing caption null, and casting that null to
            // TranslatableItem also yields null.
            TranslatedTestPointText = (TranslatableItem)other.TranslatedTestPointText?.Clone();
            TranslatedToleranceText = (TranslatableItem)other.TranslatedToleranceText?.Clone();
            // These two parts are assigned by reference, so the copy and the source share the same
            // uncertainty and error-of-indication objects, and a change through one shows in the
            // other.
            UncertaintyData = other.UncertaintyData;
            ErrorOfIndicationData = other.ErrorOfIndicationData;

            if (other.GwpData != null)
            {
                // Clone is virtual, so a GwpSafetyFactorData stored here comes back as a
                // GwpSafetyFactorData with its extra fields.
                GwpData = (GwpData)other.GwpData.Clone();
            }
        }

        #region Properties

        public EccentricityGraphData EccentricityGraphData { get; set; }
        
        /// <summary>
        /// Serialized as a RepeatabilityGraphData element that wraps one RepeatabilityTestData
        /// element per entry; these names fix the XML shape.
        /// </summary>
        [XmlArray("RepeatabilityGraphData")]
        [XmlArrayItem("RepeatabilityTestData")]
        public List<RepeatabilityGraphData> RepeatabilityGraphDataList { get; set; }
        public TranslatableItem TranslatedTestPointText { get; set; }
        public TranslatableItem TranslatedToleranceText { get; set; }
        public MeasurementUncertainties UncertaintyData { get; set; }

        /// <summary>
        /// GWP data container <see cref="GwpData"/>
        /// </summary>
        public GwpData GwpData { get; set; }

        /// <summary>
        /// EoI data container <see cref="ErrorOfIndicationData"/>
        /// </summary>
        public ErrorOfIndicationData ErrorOfIndicationData { get; set; }

        #endregion

        #region Implementation of ICloneable

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            return new GraphData(this);
        }

        #endregion
    }
    /// <summary>
    /// The XmlInclude lets the XML serializer write and read a GwpSafetyFactorData wherever a
    /// GwpData is declared, such as GraphData.GwpData.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(GwpSafetyFactorData))]
    public class GwpData : ICloneable
    {
        /// <summary>
        /// Leaves every caption and value null. Set the captions that the print properties read
        /// before reading those properties.
        /// </summary>
        public GwpData(){}

        /// <summary>
        /// Each caption is cloned, so the new object owns its copies; a null caption throws here
        /// because Clone is called on it directly. Formatted values and the unit are stored as
        /// given.
        /// </summary>
        public GwpData(
        GwpGraphTypes gwpGraphType, 
        TranslatableItem verticalAxisTranslation, 
        TranslatableItem horizontalAxisTranslation, 
        TranslatableItem capacityTranslation, 
        TranslatableItem weighingToleraneTranslation, 
        TranslatableItem curveTranslation, 
        TranslatableItem safeToWeightAreaTranslation, 
        TranslatableItem readabilityPointTranslation, 
        TranslatableItem minimumWeightPointTranslation, 
        TranslatableItem smallestNetWeightPointTranslation, 
        string formattedWeighingTolerance, 
        string formattedRepeatability, 
        string formattedMinimumWeight, 
        string formattedSmallestNetWeight, 
        string deviceUnitOfMesure
        )
        {
            GwpGraphType = gwpGraphType;
            VerticalAxisTranslation = verticalAxisTranslation.Clone() as TranslatableItem;
            HorizontalAxisTranslation = horizontalAxisTranslation.Clone() as TranslatableItem;
            CapacityTranslation = capacityTranslation.Clone() as TranslatableItem;
            WeighingToleraneTranslation = weighingToleraneTranslation.Clone() as TranslatableItem;
            CurveTranslation = curveTranslation.Clone() as TranslatableItem;
            SafeToWeightAreaTranslation = safeToWeightAreaTranslation.Clone() as TranslatableItem;
            ReadabilityPointTranslation = readabilityPointTranslation.Clone() as TranslatableItem;
            MinimumWeightPointTranslation = minimumWeightPointTranslation.Clone() as TranslatableItem;
            SmallestNetWeightPointTranslation = smallestNetWeightPointTranslation.Clone() as TranslatableItem;
            FormattedWeighingTolerance = formattedWeighingTolerance;
            FormattedRepeatability = formattedRepeatability;
            FormattedMinimumWeight = formattedMinimumWeight;
            FormattedSmallestNetWeight = formattedSmallestNetWeight;
            DeviceUnitOfMesure = deviceUnitOfMesure;
        }

        /// <summary>
        /// Copies by replaying every field into the public constructor, which clones the captions
        /// again for the copy.
        /// </summary>
        private GwpData(GwpData other) : this(
            other.GwpGraphType,
            other.VerticalAxisTranslation,
            other.HorizontalAxisTranslation,
            other.CapacityTranslation,
            other.WeighingToleraneTranslation,
            other.CurveTranslation,
            other.SafeToWeightAreaTranslation,
            other.ReadabilityPointTranslation,
            other.MinimumWeightPointTranslation,
            other.SmallestNetWeightPointTranslation,
            other.FormattedWeighingTolerance,
            other.FormattedRepeatability,
            other.FormattedMinimumWeight,
            other.FormattedSmallestNetWeight,
            other.DeviceUnitOfMesure)
        {
        }

        /// <summary>
        /// Vertical axis description
        /// </summary>
        public TranslatableItem VerticalAxisTranslation { get; set; }

        /// <summary>
        /// Horizontal axis description
        /// </summary>
        public TranslatableItem HorizontalAxisTranslation { get; set; }

        public TranslatableItem CapacityTranslation { get; set; }

        public TranslatableItem WeighingToleraneTranslation { get; set; }

        public TranslatableItem CurveTranslation { get; set; }

        public TranslatableItem SafeToWeightAreaTranslation { get; set; }

        public TranslatableItem ReadabilityPointTranslation { get; set; }

        /// <summary>
        /// Minimum weight description
        /// </summary>
        public TranslatableItem MinimumWeightPointTranslation { get; set; }

        /// <summary>
        /// Smallest net weight description
        /// </summary>
        public TranslatableItem SmallestNetWeightPointTranslation { get; set; }

        public GwpGraphTypes GwpGraphType { get; set; }

        public string FormattedWeighingTolerance { get; set; }

        public string FormattedRepeatability { get; set; }

        /// <summary>
        /// Minimum weight value (formatted)
        /// </summary>
        public string FormattedMinimumWeight { get; set; }

        /// <summary>
        /// Smallest net weight value (formatted)
        /// </summary>
        public string FormattedSmallestNetWeight { get; set; }

        /// <summary>
        /// Gets the graph of unit of mesure assigned to device
        /// </summary>
        /// <value>
        /// The unit of mesure.
        /// </value>
        [XmlElement("UnitOfMeasure")]
        public string DeviceUnitOfMesure { get; set; }

        /// <summary>
        /// Builds a two-line label from the formatted repeatability, the unit, a newline, then the
        /// readability point caption. A null caption prints as nothing. With "0.1", unit "g" and
        /// caption "Readability" it gives "0.1 g", then "Readability".
        /// </summary>
        [XmlIgnore]
        public string ReadabilityToPrint
        {
            get
            {
                return $"{FormattedRepeatability} {DeviceUnitOfMesure}{Environment.NewLine}{(ReadabilityPointTranslation == null ? "" : ReadabilityPointTranslation.TranslationValue)}";
            }
        }

        /// <summary>
        /// When the formatted minimum weight has text, prints it with the unit, a newline and the
        /// caption, for example "20 g", then "Minimum weight". When it is null or blank, the unit
        /// and newline are dropped and the caption follows the literal leading space. The caption
        /// is read without a null check.
        /// </summary>
        [XmlIgnore]
        public virtual string MinimumWeightToPrint
        {
            get
            {
                return $"{FormattedMinimumWeight ?? ""} {(string.IsNullOrWhiteSpace(FormattedMinimumWeight) ? "" : DeviceUnitOfMesure)}{(string.IsNullOrWhiteSpace(FormattedMinimumWeight) ? "" : Environment.NewLine)}{MinimumWeightPointTranslation.TranslationValue}";
            }
        }

        /// <summary>
        /// Applies the same rules as MinimumWeightToPrint to the smallest net weight. Interpolation
        /// writes a null value as empty text, so the output matches the guarded form used there.
        /// </summary>
        [XmlIgnore]
        public virtual string SmallestNetWeightToPrint
        {
            get
            {
                return $"{FormattedSmallestNetWeight} {(string.IsNullOrWhiteSpace(FormattedSmallestNetWeight) ? "" : DeviceUnitOfMesure)}{(string.IsNullOrWhiteSpace(FormattedSmallestNetWeight) ? "" : Environment.NewLine)}{SmallestNetWeightPointTranslation.TranslationValue}";
            }
        }

        /// <summary>
        /// Appends the device unit in brackets to the horizontal axis caption, for example "Load
        /// [g]".
        /// </summary>
        [XmlIgnore]
        public string HorizontalAxisDescriptionToPrint
        {
            get
            {
                return $"{HorizontalAxisTranslation.TranslationValue} [{DeviceUnitOfMesure}]";
            }
        }

        /// <summary>
        /// Leaves out the colon and value only when the graph type is ToleranceNotSpecified and the
        /// tolerance text is blank. In every other case it prints "caption: value", so a blank
        /// value with another graph type leaves a trailing "caption: ".
        /// </summary>
        [XmlIgnore]
        public string WeighingTolenraceToPrint
        {
            get
            {
                return $"{WeighingToleraneTranslation.TranslationValue}{(GwpGraphType == GwpGraphTypes.ToleranceNotSpecified && string.IsNullOrWhiteSpace(FormattedWeighingTolerance) ? "" : ": " + FormattedWeighingTolerance)}";
            }
        }

        /// <summary>
        /// Virtual so the safety-factor subclass can return a copy of its own type.
        /// </summary>
        public virtual object Clone()
        {
            return new GwpData(this);
        }

        /// <summary>
        /// Translate textual properties<br/>
        /// For efficiency reasons and translation usage convenience properties that have only Resource in them should not exit this
        /// </summary>
        /// <param name="translation">translation service</param>
        public virtual void Translate(ITranslate translation)
        {
            // Resolves each caption in place through the given service and skips null captions, so
            // a partly filled object can still be translated.
            CapacityTranslation?.ResolveTranslation(translation);
            CurveTranslation?.ResolveTranslation(translation);
            HorizontalAxisTranslation?.ResolveTranslation(translation);
            MinimumWeightPointTranslation?.ResolveTranslation(translation);
            ReadabilityPointTranslation?.ResolveTranslation(translation);
            SafeToWeightAreaTranslation?.ResolveTranslation(translation);
            SmallestNetWeightPointTranslation?.ResolveTranslation(translation);
            VerticalAxisTranslation?.ResolveTranslation(translation);
            WeighingToleraneTranslation?.ResolveTranslation(translation);
        }
    }

    /// <summary>
    /// Pairs a stage option with the GWP data drawn for it. Both are stored as given without
    /// copying, and the parameterless constructor leaves them null for deserialization.
    /// </summary>
    [Serializable]
    public sealed class GwpStageData
    {
        /// <summary>
        /// Flow mode (stage) 1, 2 or 3
        /// </summary>
        public Certificates.Common.Models.Options Stage { get; set; }
        /// <summary>
        /// GWP Data for respective flow stage
        /// </summary>
        public GwpData Data { get; set; }

        public GwpStageData()
        {
            
        }

        public GwpStageData(Certificates.Common.Models.Options stage, GwpData data)
        {
            Stage = stage;
            Data = data;
        }
    }

    [Serializable]
    public class GwpSafetyFactorData : GwpData
    {
        public TranslatableItem SafetyFactorAreaTranslation { get; set; }

        /// <summary>
        /// Minimum weight at safety factor description
        /// </summary>
        public TranslatableItem MinimumWeightAtSafetyFactorPointTranslation { get; set; }

        /// <summary>
        /// Minimum weight at safety factor value (formatted)
        /// </summary>
        public string FormattedMinimumWeightAtSafetyFactor { get; set; }

        /// <summary>
        /// Measurement uncertainty at smallest net weight value (formatted)
        /// </summary>
        public string FormattedMeasurementUncertaintyAtSmallestNetWeight { get; set; }

        /// <summary>
        /// Like the base labels but on one line: value, unit, a space, then the caption, for
        /// example "40 g" followed by the caption. A null or empty value leaves only the caption
        /// after one leading space.
        /// </summary>
        [XmlIgnore]
        public string MinimumWeightAtSafetyFactorToPrint
        {
            get
            {
                return $"{FormattedMinimumWeightAtSafetyFactor ?? ""} {(string.IsNullOrWhiteSpace(FormattedMinimumWeightAtSafetyFactor) ? "" : DeviceUnitOfMesure)}{(string.IsNullOrWhiteSpace(FormattedMinimumWeightAtSafetyFactor) ? "" : " ")}{MinimumWeightAtSafetyFactorPointTranslation.TranslationValue}";
            }
        }

        /// <summary>
        /// Overrides the base layout by putting a space where the base puts a newline, so the
        /// value, unit and caption share one line.
        /// </summary>
        public override string SmallestNetWeightToPrint
        {
            get
            {
                return $"{FormattedSmallestNetWeight} {(string.IsNullOrWhiteSpace(FormattedSmallestNetWeight) ? "" : DeviceUnitOfMesure)}{(string.IsNullOrWhiteSpace(FormattedSmallestNetWeight) ? "" : " ")}{SmallestNetWeightPointTranslation.TranslationValue}";
            }
        }

        /// <summary>
        /// Same single-line layout for the minimum weight. A blank value drops the unit and the
        /// separator space.
        /// </summary>
        public override string MinimumWeightToPrint
        {
            get
            {
                return $"{FormattedMinimumWeight ?? ""} {(string.IsNullOrWhiteSpace(FormattedMinimumWeight) ? "" : DeviceUnitOfMesure)}{(string.IsNullOrWhiteSpace(FormattedMinimumWeight) ? "" : " ")}{MinimumWeightPointTranslation.TranslationValue}";
            }
        }

        /// <summary>
        /// The XML serializer needs this parameterless constructor to read the derived type named
        /// in the XmlInclude on GwpData.
        /// </summary>
        public GwpSafetyFactorData() { }

        /// <summary>
        /// Passes the shared fields to the base, which clones its captions. The two safety-factor
        /// captions are stored as given, so a caller that needs separate copies must pass clones,
        /// as Clone does.
        /// </summary>
        public GwpSafetyFactorData(
            GwpGraphTypes gwpGraphType,
            TranslatableItem verticalAxisTranslation,
            TranslatableItem horizontalAxisTranslation,
            TranslatableItem capacityTranslation,
            TranslatableItem weighingToleraneTranslation,
            TranslatableItem curveTranslation,
            TranslatableItem safeToWeightAreaTranslation,
            TranslatableItem readabilityPointTranslation,
            TranslatableItem safetyFactorAreaTranslation,
            TranslatableItem minimumWeightPointTranslation,
            TranslatableItem minimumWeightAtSafetyFactorPointTranslation,
            TranslatableItem smallestNetWeightPointTranslation,
            string formattedWeighingTolerance,
            string formattedRepeatability,
            string formattedMinimumWeight,
            string formattedMinimumWeightAtSafetyFactor,
            string formattedSmallestNetWeight,
            string formattedMeasurementUncertaintyAtSmallestNetWeight,
            string deviceUnitOfMesure) : base(gwpGraphType, verticalAxisTranslation, horizontalAxisTranslation, capacityTranslation, weighingToleraneTranslation, curveTranslation, safeToWeightAreaTranslation, readabilityPointTranslation, minimumWeightPointTranslation, smallestNetWeightPointTranslation, formattedWeighingTolerance, formattedRepeatability, formattedMinimumWeight, formattedSmallestNetWeight, deviceUnitOfMesure)
        {
            SafetyFactorAreaTranslation = safetyFactorAreaTranslation;
            MinimumWeightAtSafetyFactorPointTranslation = minimumWeightAtSafetyFactorPointTranslation;
            FormattedMinimumWeightAtSafetyFactor = formattedMinimumWeightAtSafetyFactor;
            FormattedMeasurementUncertaintyAtSmallestNetWeight = formattedMeasurementUncertaintyAtSmallestNetWeight;
        }

        public override object Clone()
        {
            // Builds the copy through the public constructor. The base constructor clones the base
            // captions and the two safety-factor captions are cloned here, so the copy shares no
            // caption with the source. Null safety-factor captions stay null.
            return new GwpSafetyFactorData(
                GwpGraphType,
                VerticalAxisTranslation,
                HorizontalAxisTranslation,
                CapacityTranslation,
                WeighingToleraneTranslation,
                CurveTranslation,
                SafeToWeightAreaTranslation,
                ReadabilityPointTranslation,
                (TranslatableItem)SafetyFactorAreaTranslation?.Clone(),
                MinimumWeightPointTranslation,
                (TranslatableItem)MinimumWeightAtSafetyFactorPointTranslation?.Clone(),
                SmallestNetWeightPointTranslation,
                FormattedWeighingTolerance,
                FormattedRepeatability,
                FormattedMinimumWeight,
                FormattedMinimumWeightAtSafetyFactor,
                FormattedSmallestNetWeight,
                FormattedMeasurementUncertaintyAtSmallestNetWeight,
                DeviceUnitOfMesure);
        }

        /// <summary>
        /// Translate textual properties<br/>
        /// For efficiency reasons and translation usage convenience properties that have only Resource in them should not exit this
        /// </summary>
        /// <param name="translation">translation service</param>
        public override void Translate(ITranslate translation)
        {
            // Resolves the base captions first, then the two captions that only this subclass has.
            base.Translate(translation);

            SafetyFactorAreaTranslation?.ResolveTranslation(translation);
            MinimumWeightAtSafetyFactorPointTranslation?.ResolveTranslation(translation);
        }
    }

    /// <summary>
    /// Measurement uncertainty test points per test source and test point
    /// </summary>
    [Serializable]
    public class MeasurementUncertainity: ICloneable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MeasurementUncertainity"/> class.
        /// </summary>
        public MeasurementUncertainity()
        {
        }

        /// <summary>
        /// Stores each argument as given, including the translated option reference.
        /// </summary>
        public MeasurementUncertainity(Guid testId, string option, TranslatableItem translatedOption, double? absoluteUncertainty, double? relativeUncertainty, double netIndictionValue, string netIndicationUom, string absoluteUncertaintyUom, bool isLabelPoint)
        {
            TestId = testId;
            TranslatedOption = translatedOption;
            Option = option;
            AbsoluteUncertainty = absoluteUncertainty;
            RelativeUncertanity = relativeUncertainty;
            NetIndicationValue = netIndictionValue;
            NetIndicationUom = netIndicationUom;
            AbsoluteUncertaintyUom = absoluteUncertaintyUom;
            IsLabelPoint = isLabelPoint;
        }

        /// <summary>
        /// The copy shares the translated option object with the source; every other field is a
        /// value or a string.
        /// </summary>
        private MeasurementUncertainity(MeasurementUncertainity other) : this(testId: other.TestId, option: other.Option, translatedOption: other.TranslatedOption, absoluteUncertainty: other.AbsoluteUncertainty, relativeUncertainty: other.RelativeUncertanity, netIndictionValue: other.NetIndicationValue, netIndicationUom: other.NetIndicationUom, absoluteUncertaintyUom: other.AbsoluteUncertaintyUom, isLabelPoint: other.IsLabelPoint)
        {
        }

        #region Properties
        /// <summary>
        /// Gets or sets the absolute uncertainty.
        /// </summary>
        /// <value>
        /// The absolute uncertainty in grams.
        /// </value>
        public double? AbsoluteUncertainty { get; set; }

        /// <summary>
        /// Gets or sets the relative uncertanity.
        /// </summary>
        /// <value>
        /// The relative uncertanity as percentage.
        /// </value>
        public double? RelativeUncertanity { get; set; }

        /// <summary>
        /// Gets or sets the net indication value in grams.
        /// </summary>
        /// <value>
        /// The net indication value in grams.
        /// </value>
        public double NetIndicationValue { get; set; }

        public string NetIndicationUom { get; set; }

        public string AbsoluteUncertaintyUom { get; set; }

        #endregion

        #region Implementation of ICloneable

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            return new MeasurementUncertainity(this);
        }

        public Guid TestId { get; set; }

        public PRIRONOR.Certificates.Common.DataModels.TranslatableItem TranslatedOption { get; set; }

        public string Option { get; set; }

        public bool IsLabelPoint { get; set; }

        #endregion
    }
}
