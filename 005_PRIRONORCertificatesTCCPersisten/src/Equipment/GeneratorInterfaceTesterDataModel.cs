namespace PRIRONOR.Certificates.TCC.Persistence.Models.Equipment
{
    /// <summary>
    /// This class represents the information details of a Generator Interface Tester used in the calibration of a device.
    /// </summary>
    public sealed class GeneratorInterfaceTesterDataModel
    {
        /// <summary>
        /// Does not derive from SingleEquipmentDataModel, so it has no certificate number or date
        /// of issue.
        /// </summary>
        public long Id { get; set; }
        public string EquipmentNumber { get; set; }
        public string Supplier { get; set; }
    }
}
