/*
 * Holds a service visit's recommendations as plain settable properties: condition ratings
 * (GoodRepairReplaceNaOption) for electrical and mechanical components, yes/no/not-applicable
 * answers (YesNoNaOption) for general actions, and an optional visit frequency. Each of these
 * values is paired with a Translation property whose getter wraps the current value with
 * GenericTranslatableItem.Create on every read, so the two never disagree. The CollectData
 * attributes tag each rating with a group, a category such as Electrical, Mechanical or General,
 * and an item, each given as an identifier plus display text. Instances start blank through
 * InitializeServiceRecommendations and are then filled in by callers.
 */
namespace NorreRo.Dimensioning.Model
{
    using System;

    using NorreRo.Core.Reporting;

    using PRIRONOR.Certificates.Common.DataModels;

    /// <summary>
    /// The rating properties are non-nullable enums, so a fresh instance reports each one as its
    /// enum's zero value until it is set, while VisitFrequency alone is nullable.
    /// </summary>
    [Serializable]
    public class ServiceRecommendations
    {
        #region The Properties

        /// <summary>
        /// The CollectData arguments run in pairs of identifier then display text: group
        /// ServiceRecommendations, category Electrical, item BarcodeReader; the other ratings
        /// follow the same layout with their own category and item.
        /// </summary>
        [CollectData("ServiceRecommendations", "Service Recommendations", "Electrical", "Electrical", "BarcodeReader", "Barcode Reader")]
        public GoodRepairReplaceNaOption BarcodeReaderStatus { get; set; }
        /// <summary>
        /// Derived view of BarcodeReaderStatus for display; it stores nothing of its own.
        /// </summary>
        public GenericTranslatableItem<GoodRepairReplaceNaOption> BarcodeReaderStatusTranslation
        {
            // A new GenericTranslatableItem is built on every read from the current enum value, so
            // a later change to BarcodeReaderStatus shows up on the next read without any extra
            // bookkeeping.
            get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(this.BarcodeReaderStatus); }
            // The empty setter keeps the property writable in form while discarding whatever is
            // assigned; the getter stays the only source of the value, and the same pattern
            // repeats for every Translation property below.
            set { }
        }
        [CollectData("ServiceRecommendations", "Service Recommendations", "Electrical", "Electrical", "Cables", "Cables")]
        public GoodRepairReplaceNaOption CablesStatus { get; set; }
        public GenericTranslatableItem<GoodRepairReplaceNaOption> CablesStatusTranslation
        {
            get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(this.CablesStatus); }
            set { }
        }

        /// <summary>
        /// First of the Mechanical-category ratings; Electrical and Mechanical items are
        /// interleaved in this class rather than grouped, so the category comes only from the
        /// attribute.
        /// </summary>
        [CollectData("ServiceRecommendations", "Service Recommendations", "Mechanical", "Mechanical", "ConveyorBelt", "Conveyor Belt")]
        public GoodRepairReplaceNaOption ConveyorBeltStatus { get; set; }
        public GenericTranslatableItem<GoodRepairReplaceNaOption> ConveyorBeltStatusTranslation
        {
            get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(this.ConveyorBeltStatus); }
            set { }
        }

        [CollectData("ServiceRecommendations", "Service Recommendations", "Mechanical", "Mechanical", "Rollers", "Rollers")]
        public GoodRepairReplaceNaOption ConveyorRollersStatus { get; set; }
        public GenericTranslatableItem<GoodRepairReplaceNaOption> ConveyorRollersStatusTranslation
        {
            get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(this.ConveyorRollersStatus); }
            set { }
        }

        [CollectData("ServiceRecommendations", "Service Recommendations", "Electrical", "Electrical", "Dimensioner", "Dimensioner")]
        public GoodRepairReplaceNaOption DimensionerStatus { get; set; }
        public GenericTranslatableItem<GoodRepairReplaceNaOption> DimensionerStatusTranslation
        {
            get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(this.DimensionerStatus); }
            set { }
        }

        [CollectData("ServiceRecommendations", "Service Recommendations", "Electrical", "Electrical", "EmergencyStops", "Emergency Stops")]
        public GoodRepairReplaceNaOption EmergencyStopsStatus { get; set; }
        public GenericTranslatableItem<GoodRepairReplaceNaOption> EmergencyStopsStatusTranslation
        {
            get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(this.EmergencyStopsStatus); }
            set { }
        }

        /// <summary>
        /// General-category entries are answers rather than component ratings, so they use
        /// YesNoNaOption and their Translation properties are
        /// GenericTranslatableItem&lt;YesNoNaOption&gt;.
        /// </summary>
        [CollectData("ServiceRecommendations", "Service Recommendations", "General", "General", "IncreasePmVisitFrequency", "Increase PM Visit Frequency")]
        public YesNoNaOption IncreasePmVisitsFrequency { get; set; }
        public GenericTranslatableItem<YesNoNaOption> IncreasePmVisitsFrequencyTranslation
        {
            get { return GenericTranslatableItem<YesNoNaOption>.Create(this.IncreasePmVisitsFrequency); }
            set { }
        }

        [CollectData("ServiceRecommendations", "Service Recommendations", "Electrical", "Electrical", "Indicator", "Indicator")]
        public GoodRepairReplaceNaOption IndicatorStatus { get; set; }
        public GenericTranslatableItem<GoodRepairReplaceNaOption> IndicatorStatusTranslation
        {
            get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(this.IndicatorStatus); }
            set { }
        }

        [CollectData("ServiceRecommendations", "Service Recommendations", "Mechanical", "Mechanical", "MeasuringSurface", "Measuring Surface")]
        public GoodRepairReplaceNaOption MeasuringSurfaceStatus { get; set; }
        public GenericTranslatableItem<GoodRepairReplaceNaOption> MeasuringSurfaceStatusTranslation
        {
            get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(this.MeasuringSurfaceStatus); }
            set { }
        }

        [CollectData("ServiceRecommendations", "Service Recommendations", "Electrical", "Electrical", "Camera", "Camera")]
        public GoodRepairReplaceNaOption CameraStatus { get; set; }

        public GenericTranslatableItem<GoodRepairReplaceNaOption> CameraStatusTranslation
        {
            get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(this.CameraStatus); }
            set { }
        }

        [CollectData("ServiceRecommendations", "Service Recommendations", "General", "General", "PerformComprehensivePm", "Perform Comprehensive PM")]
        public YesNoNaOption PerformComprehensivePm { get; set; }
        public GenericTranslatableItem<YesNoNaOption> PerformComprehensivePmTranslation
        {
            get { return GenericTranslatableItem<YesNoNaOption>.Create(this.PerformComprehensivePm); }
            set { }
        }

        [CollectData("ServiceRecommendations", "Service Recommendations", "General", "General", "PerformMidReCalibration", "Perform MID Re-Calibration")]
        public YesNoNaOption PerformMidReCertification { get; set; }
        public GenericTranslatableItem<YesNoNaOption> PerformMidReCertificationTranslation
        {
            get { return GenericTranslatableItem<YesNoNaOption>.Create(this.PerformMidReCertification); }
            set { }
        }

        [CollectData("ServiceRecommendations", "Service Recommendations", "General", "General", "PerformSoftwareUpdate", "Perform Software Update")]
        public YesNoNaOption PerformSoftwareUpdate { get; set; }
        public GenericTranslatableItem<YesNoNaOption> PerformSoftwareUpdateTranslation
        {
            get { return GenericTranslatableItem<YesNoNaOption>.Create(this.PerformSoftwareUpdate); }
            set { }
        }

        [CollectData("ServiceRecommendations", "Service Recommendations", "General", "General", "PerformSystemCalibration", "Perform System Calibration")]
        public YesNoNaOption PerformSystemCalibration { get; set; }
        public GenericTranslatableItem<YesNoNaOption> PerformSystemCalibrationTranslation
        {
            get { return GenericTranslatableItem<YesNoNaOption>.Create(this.PerformSystemCalibration); }
            set { }
        }

        [CollectData("ServiceRecommendations", "Service Recommendations", "Electrical", "Electrical", "PhotoEyes", "Photo Eyes")]
        public GoodRepairReplaceNaOption PhotoEyeStatus { get; set; }
        public GenericTranslatableItem<GoodRepairReplaceNaOption> PhotoEyeStatusTranslation
        {
            get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(this.PhotoEyeStatus); }
            set { }
        }

        [CollectData("ServiceRecommendations", "Service Recommendations", "Electrical", "Electrical", "Scale", "Scale")]
        public GoodRepairReplaceNaOption ScaleStatus { get; set; }
        public GenericTranslatableItem<GoodRepairReplaceNaOption> ScaleStatusTranslation
        {
            get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(this.ScaleStatus); }
            set { }
        }

        [CollectData("ServiceRecommendations", "Service Recommendations", "Mechanical", "Mechanical", "SupportStructure", "Support Structure")]
        public GoodRepairReplaceNaOption SupportStructureStatus { get; set; }
        public GenericTranslatableItem<GoodRepairReplaceNaOption> SupportStructureStatusTranslation
        {
            get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(this.SupportStructureStatus); }
            set { }
        }

        /// <summary>
        /// The only nullable value here and the only one without a CollectData attribute; null
        /// means no frequency has been chosen, and InitializeServiceRecommendations leaves it null.
        /// </summary>
        public VisitFrequencyOption? VisitFrequency { get; set; }
        public GenericTranslatableItem<VisitFrequencyOption> VisitFrequencyTranslation
        {
            // Returns null instead of a wrapped item while VisitFrequency is unset, so readers
            // must handle a null translation; otherwise the Value is wrapped the same way as the
            // ratings.
            get { return this.VisitFrequency == null ? null : GenericTranslatableItem<VisitFrequencyOption>.Create(this.VisitFrequency.Value); }
            set { }
        }

        #endregion The Properties

        #region The Methods

        /// <summary>
        /// Factory for a blank set of recommendations: every rating holds its enum's zero value and
        /// VisitFrequency is null; no defaults or specification data are applied.
        /// </summary>
        public static ServiceRecommendations InitializeServiceRecommendations()
        {
            return new ServiceRecommendations();
        }
        #endregion The Methods
    }
}
