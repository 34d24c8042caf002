/*
 * Describes one item of additional test equipment, with its identity, calibration certificate
 * details and whether a test has used it.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.TestEquipment
{
    [Serializable]
    public class AdditionalEquipmentDataModel
    {
        /// <summary>
        /// A long numeric key, distinct from the EquipmentNumber text.
        /// </summary>
        public long Id { get; set; }
        public string? EquipmentNumber { get; set; }
        public string? CertificateNumber { get; set; }
        public string? Supplier { get; set; }
        /// <summary>
        /// Nullable, so equipment can be stored without issue or due dates.
        /// </summary>
        public DateTime? DateOfIssue { get; set; }
        public DateTime? CalibrationDueDate { get; set; }
        public string? CalibrationLab { get; set; }
        public string? Description1 { get; set; }
        public string? Description2 { get; set; }
        public string? EquipmentType { get; set; }

        /// <summary>
        /// Set once a test used the equipment (a confirmed temperature marks the thermometers).
        /// </summary>
        public bool IsInUse { get; set; }
    }
}
