/*
 * Holds the service recommendations for a barcode system: four electrical statuses as
 * GoodRepairReplaceNaOption, five general actions as YesNoNaOption, and an optional visit
 * frequency. Each stored value except VisitFrequency carries a CollectData attribute naming its
 * section, group and item. Each value has a matching Translation property that wraps the current
 * value in a new GenericTranslatableItem on every read. Those setters throw away what is written,
 * so the raw properties are the only stored state.
 */
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Models.Reporting;
using CollectDataAttribute = NorreRo.Core.Reporting.CollectDataAttribute;

namespace NorreRo.Barcode.Model
{
    [System.Serializable]
    public class ServiceRecommendations
    {
        /// <summary>
        /// The attribute arguments come in key and display-label pairs for section, group and item:
        /// ServiceRecommendations / "Service Recommendations", Electrical / "Electrical",
        /// BarcodeReader / "Barcode Reader".
        /// </summary>
        [CollectData("ServiceRecommendations", "Service Recommendations", "Electrical", "Electrical",
            "BarcodeReader", "Barcode Reader")]
        public GoodRepairReplaceNaOption BarcodeReaderStatus { get; set; }

        /// <summary>
        /// Read-only view in practice: each read builds a new wrapper from BarcodeReaderStatus, and
        /// writes are ignored, so the status can only change through BarcodeReaderStatus.
        /// </summary>
        public GenericTranslatableItem<GoodRepairReplaceNaOption> BarcodeReaderStatusTranslation
        {
            get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(BarcodeReaderStatus); }
            set { }
        }

        [CollectData("ServiceRecommendations", "Service Recommendations", "Electrical", "Electrical", "Cables", "Cables")]
        public GoodRepairReplaceNaOption CablesStatus { get; set; }

        /// <summary>
        /// Same pattern as the other Translation properties, driven by CablesStatus.
        /// </summary>
        public GenericTranslatableItem<GoodRepairReplaceNaOption> CablesStatusTranslation
        {
            get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(CablesStatus); }
            set { }
        }

        [CollectData("ServiceRecommendations", "Service Recommendations", "Electrical", "Electrical", "Camera", "Camera")]
        public GoodRepairReplaceNaOption CameraStatus { get; set; }

        /// <summary>
        /// Same pattern, driven by CameraStatus.
        /// </summary>
        public GenericTranslatableItem<GoodRepairReplaceNaOption> CameraStatusTranslation
        {
            get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(CameraStatus); }
            set { }
        }

        [CollectData("ServiceRecommendations", "Service Recommendations", "Electrical", "Electrical", "Lighting", "Lighting")]
        public GoodRepairReplaceNaOption LightingStatus { get; set; }

        /// <summary>
        /// Same pattern, driven by LightingStatus.
        /// </summary>
        public GenericTranslatableItem<GoodRepairReplaceNaOption> LightingStatusTranslation
        {
            get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(LightingStatus); }
            set { }
        }

        /// <summary>
        /// The item key here is IncreasePmVisitFrequency, without the s in Visits, so it does not
        /// match the property name IncreasePmVisitsFrequency.
        /// </summary>
        [CollectData("ServiceRecommendations", "Service Recommendations", "General", "General", "IncreasePmVisitFrequency",
            "Increase PM Visit Frequency")]
        public YesNoNaOption IncreasePmVisitsFrequency { get; set; }

        /// <summary>
        /// Reflects IncreasePmVisitsFrequency on each read; writes are dropped.
        /// </summary>
        public GenericTranslatableItem<YesNoNaOption> IncreasePmVisitsFrequencyTranslation
        {
            get { return GenericTranslatableItem<YesNoNaOption>.Create(IncreasePmVisitsFrequency); }
            set { }
        }

        [CollectData("ServiceRecommendations", "Service Recommendations", "General", "General", "PerformSoftwareUpdate",
            "Perform Software Update")]
        public YesNoNaOption PerformSoftwareUpdate { get; set; }

        /// <summary>
        /// Wraps PerformSoftwareUpdate; same read-only behavior as the other Translation
        /// properties.
        /// </summary>
        public GenericTranslatableItem<YesNoNaOption> PerformSoftwareUpdateTranslation
        {
            get { return GenericTranslatableItem<YesNoNaOption>.Create(PerformSoftwareUpdate); }
            set { }
        }

        [CollectData("ServiceRecommendations", "Service Recommendations", "General", "General", "PerformComprehensivePm",
            "Perform Comprehensive PM")]
        public YesNoNaOption PerformComprehensivePm { get; set; }

        /// <summary>
        /// Wraps PerformComprehensivePm on each read.
        /// </summary>
        public GenericTranslatableItem<YesNoNaOption> PerformComprehensivePmTranslation
        {
            get { return GenericTranslatableItem<YesNoNaOption>.Create(PerformComprehensivePm); }
            set { }
        }

        [CollectData("ServiceRecommendations", "Service Recommendations", "General", "General", "PerformSystemCalibration",
            "Perform System Calibration")]
        public YesNoNaOption PerformSystemCalibration { get; set; }

        /// <summary>
        /// Wraps PerformSystemCalibration on each read.
        /// </summary>
        public GenericTranslatableItem<YesNoNaOption> PerformSystemCalibrationTranslation
        {
            get { return GenericTranslatableItem<YesNoNaOption>.Create(PerformSystemCalibration); }
            set { }
        }

        [CollectData("ServiceRecommendations", "Service Recommendations", "General", "General", "PerformBackup", "Perform Backup")]
        public YesNoNaOption PerformBackup { get; set; }

        /// <summary>
        /// Wraps PerformBackup on each read.
        /// </summary>
        public GenericTranslatableItem<YesNoNaOption> PerformBackupTranslation
        {
            get { return GenericTranslatableItem<YesNoNaOption>.Create(PerformBackup); }
            set { }
        }
        
        /// <summary>
        /// Nullable and without a CollectData attribute, so unlike the other values it can be left
        /// unset.
        /// </summary>
        public VisitFrequencyOption? VisitFrequency { get; set; }

        public GenericTranslatableItem<VisitFrequencyOption> VisitFrequencyTranslation
        {
            // When no frequency is set this yields null rather than a wrapper around a default
            // value.
            get { return VisitFrequency == null ? null : GenericTranslatableItem<VisitFrequencyOption>.Create(VisitFrequency.Value); }
            set { }
        }

        /// <summary>
        /// Every enum value starts at its default and VisitFrequency starts as null.
        /// </summary>
        public static ServiceRecommendations InitializeServiceRecommendations()
        {
            return new ServiceRecommendations();
        }
    }
}
