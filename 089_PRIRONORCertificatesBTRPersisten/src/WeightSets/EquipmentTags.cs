namespace PRIRONOR.Certificates.BTR.Persistence.Models.WeightSets
{
    using System;

    /// <summary>
    /// Flags can be combined, e.g. Default | Imported is 0x5 and serializes as "Default Imported".
    /// </summary>
    [Flags]
    public enum EquipmentTags
    {
        None = 0x0,
        Default = 0x1,
        Custom = 0x2,
        Imported = 0x4,
        // The default weight set of the technician is the primary one.
        Primary = Default
    }
}
