namespace PRIRONOR.Certificates.BTR.Persistence.Models.Device
{
    /// <summary>
    /// Stored by member name in XML, so renaming a member breaks existing files; reordering does
    /// not.
    /// </summary>
    public enum DeviceType
    {
        Other,
        CheckWeigher,
        AutomaticWeighing,
        Barcode,
        Titrator,
        Weighing,
        MetalDetector,
        Thermal,
        Terminal,
        XRay,
        Accessories,
        AutoChem,
        DRInstrument,
        Dimensioning,
        Pipettes,
        Ph,
        Pro,
        Vision,
        Quantos,
        UvVis
    }
}
