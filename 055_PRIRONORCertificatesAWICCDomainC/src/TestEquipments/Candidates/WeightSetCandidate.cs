/*
 * Carries the raw values of one weight set, including its totals in grams and its item candidates,
 * as input to WeightSet creation.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Candidates
{
    public sealed class WeightSetCandidate
    {
        /// <summary>
        /// Compared with existing WeightSet Ids in WeightSetsEquipment.UpdateFromList to decide
        /// which sets are added or kept.
        /// </summary>
        public string Number { get; set; }

        public string Type { get; set; }

        public string Class { get; set; }

        public string WeightSystem { get; set; }

        public string CertificateNumber { get; set; }

        public DateTime IssueDate { get; set; }

        public DateTime CalibrationDueDate { get; set; }

        public string CalibrationLab { get; set; }

        public string Description1 { get; set; }

        public string Description2 { get; set; }

        public bool IsPrimary { get; set; }

        public bool IsImported { get; set; }

        public decimal TotalNominalInGrams { get; set; }

        public decimal TotalCmvInGrams { get; set; }

        public int? Order { get; set; }

        public bool InUse { get; set; }

        /// <summary>
        /// Has no default, so it is null unless assigned.
        /// </summary>
        public IReadOnlyCollection<WeightSetItemCandidate> Items { get; set; }
    }
}
