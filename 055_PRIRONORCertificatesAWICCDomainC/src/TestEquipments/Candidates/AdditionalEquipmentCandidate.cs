/*
 * Carries the raw values for one additional equipment item before domain checks: calibration data,
 * two free descriptions, the equipment type as text and an in-use mark. Only Id can be assigned
 * from outside; every other property has a private setter.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Candidates
{
    public class AdditionalEquipmentCandidate
    {
        public long Id { get; set; }
        public string EquipmentNumber { get; private set; }
        public string CertificateNumber { get; private set; }
        public string Supplier { get; private set; }
        public DateTime? DateOfIssue { get; private set; }
        public DateTime? CalibrationDueDate { get; private set; }
        public string CalibrationLab { get; private set; }
        public string Description1 { get; private set; }
        public string Description2 { get; private set; }
        public string EquipmentType { get; private set; }
        public bool IsInUse { get; private set; }
    }
}
