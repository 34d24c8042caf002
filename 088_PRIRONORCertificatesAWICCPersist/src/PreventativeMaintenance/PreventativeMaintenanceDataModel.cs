/*
 * Gathers every preventative-maintenance checklist section into one serializable record and adds
 * its completion state. Each section is a nullable reference, so a record can be stored and read
 * back with only some sections filled in. Readers of a section must expect null before that
 * section has been entered.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.PreventativeMaintenance
{
    [Serializable]
    public class PreventativeMaintenanceDataModel
    {
        public CoversGuardsDataModel? CoversGuards { get; set; }

        public ElectricalSystemDataModel? ElectricalSystem { get; set; }

        public EquipmentSafetyDataModel? EquipmentSafety { get; set; }

        public PneumaticsDataModel? Pneumatics { get; set; }

        public ProductHandlingDataModel? ProductHandling { get; set; }

        public RecommendationsDataModel? Recommendations { get; set; }

        public SafetyDataModel? Safety { get; set; }

        public SensorsAlarmsDataModel? SensorsAlarms { get; set; }

        public ServiceRecommendationDataModel? ServiceRecommendation { get; set; }

        public SoftwareDataModel? Software { get; set; }

        public SortingDeviceDataModel? SortingDevice { get; set; }

        public SupportFrameDataModel? SupportFrame { get; set; }

        public WeighingComponentsDataModel? WeighingComponents { get; set; }

        /// <summary>
        /// Nullable and separate from IsCompleted, and nothing in this type keeps the two in step,
        /// so code that marks the record complete should set both.
        /// </summary>
        public DateTimeOffset? CompletedTimestamp { get; set; }

        public bool IsCompleted { get; set; }
    }
}
