namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

/// <summary>
/// Device category; Other is the default value 0.
/// </summary>
public enum DeviceType {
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
