/*
 * Describes one calibrated weight set: identity and class, certificate and calibration dates,
 * flags, totals in grams, and its individual weights.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.TestEquipment
{
    [Serializable]
    public class WeightSetDataModel
    {
        public string? Number { get;  set; }

        public string? Type { get; set; }

        public string? Class { get; set; }

        public string? WeightSystem { get; set; }

        public string? CertificateNumber { get; set; }

        /// <summary>
        /// Not nullable, so a missing date reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime IssueDate { get; set; }

        public DateTime CalibrationDueDate { get; set; }

        public string? CalibrationLab { get; set; }

        public string? Description1 { get; set; }

        public string? Description2 { get; set; }

        public bool IsPrimary { get; set; }

        public bool IsImported { get; set; }

        /// <summary>
        /// Stored as given; this type does not compute the totals from Items, so they can differ if
        /// Items change.
        /// </summary>
        public decimal TotalNominalInGrams { get; set; }

        public decimal TotalCmvInGrams { get; set; }

        /// <summary>
        /// Nullable, so a set can be stored without a position.
        /// </summary>
        public int? Order { get; set; }

        public IReadOnlyCollection<WeightSetItemDataModel>? Items { get; set; }
    }
}
