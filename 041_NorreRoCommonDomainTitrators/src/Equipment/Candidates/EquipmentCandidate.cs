/*
 * Abstract base record for equipment candidates; its properties can be set only during object
 * initialization.
 */
using System;

namespace NorreRo.Common.Domain.Titrators.Equipment.Candidates
{
    public abstract record EquipmentCandidate
    {
        public long Id { get; init; }
        public string EquipmentNumber { get; init; }
        public string CertificateNumber { get; init; }
        public string Supplier { get; init; }
        /// <summary>
        /// Nullable, so an unknown issue date stays null.
        /// </summary>
        public DateTime? DateOfIssue { get; init; }
        public bool IsImported { get; init; }
    }
}
