/*
 * Serializable equipment set that TccSpecData stores, with four instrument slots that each hold an
 * EquipmentSpecData.
 */
using System;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Certificate.SpecData.Models
{
    [Serializable]
    public class EquipmentSetSpecData
    {
        public EquipmentSpecData Micrometer { get; set; }
        public EquipmentSpecData DigitalMultimeter { get; set; }
        public EquipmentSpecData ResistorBox { get; set; }
        public EquipmentSpecData GeneratorInterfaceTester { get; set; }
    }

    /// <summary>
    /// Holds only the equipment number of one instrument; an empty slot is null instead of an entry
    /// with no number.
    /// </summary>
    [Serializable]
    public class EquipmentSpecData
    {
        public string EquipmentNumber { get; set; }
    }
}
