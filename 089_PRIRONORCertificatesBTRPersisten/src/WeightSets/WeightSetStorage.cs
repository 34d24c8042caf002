/*
 * Full serializable weight set holding certificate data, calibration dates and lab, ordering,
 * system, type, class and tags, together with description lines and its individual weights.
 * TestsDetailsStorage.SelectedWeightSets holds these for each device.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.WeightSets
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// For serializing a weight set
    /// </summary>
    [Serializable]
    public class WeightSetStorage : WeightSetId
    {
        public string? CertNo { get; set; }

        public DateTime IssueDate { get; set; }

        public DateTime CalibDueDate { get; set; }

        public string? CalibLab { get; set; }

        /// <summary>
        /// Nullable, so an unset position stays distinct from zero.
        /// </summary>
        public int? Order { get; set; }

        public WeightSystem System { get; set; }

        public WeightSetType Type { get; set; }

        public WeightSetClass Class { get; set; }

        public EquipmentTags Tags { get; set; }

        /// <summary>
        /// Both collections start empty and can only be replaced in an object initializer.
        /// </summary>
        public Collection<string> Desc { get; init; } = new Collection<string>();

        public Collection<WeightSetItemStorage> Weights { get; init; } = new Collection<WeightSetItemStorage>();
    }
}
