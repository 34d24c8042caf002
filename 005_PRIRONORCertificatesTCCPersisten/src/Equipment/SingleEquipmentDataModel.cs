using System;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Equipment
{
    /// <summary>
    /// This class all the properties details of an single equipment.
    /// </summary>
    public abstract class SingleEquipmentDataModel
    {
        /// <summary>
        /// Fields shared by the micrometer, the multimeter and the resistor box.
        /// </summary>
        public long Id { get; set; }

        public string Type { get; set; }

        public string EquipmentNumber { get; set; }

        public string CertificateNumber { get; set; }

        public string Supplier { get; set; }

        /// <summary>
        /// Null when no date of issue is known.
        /// </summary>
        public DateTime? DateOfIssue { get; set; }
    }
}
