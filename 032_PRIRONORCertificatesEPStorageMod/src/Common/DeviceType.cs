/*
 * Device and weighing class kinds in one list, numbered implicitly from Other at 0; inserting or
 * reordering members shifts the integer of every later member, which matters to any code or store
 * that keeps the integers.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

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
    UvVis,

    Ep2,

    Ep2SpecialTolerance,

    Ep2X,

    Ep2XSpecialTolerance,

    Ep3,

    Ep3AlternateUnits,

    Ep3SpecialTolerance,

    Ep2AlternateUnits,

    Ph15,

    Ph25,

    Unsupported,

    A,

    M1,

    M2,

    M3,

    F1,

    F2,

    Unknown,

    ASpecialTolerance,

    M1SpecialTolerance,

    M2SpecialTolerance,

    M3SpecialTolerance,

    F1SpecialTolerance,

    F2SpecialTolerance,

    M3000
}
