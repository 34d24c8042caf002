/*
 * Lists the load cell kinds a scale device can be recorded with, from analog and digital cells to
 * whole layouts.
 */
namespace PRIRONOR.Certificates.ALROLIA.Models
{
    public enum LoadCellTypes
    {
        AnalogCanister,
        AnalogShearBeam,
        AnalogRockerPin,
        AnalogSType,
        AnalogWeighbar,
        Digital,
        Hydraulic,
        PowerCell,
        // The device screen's load cell choices.
        DynamicMultiple, FourCorner, Other, PneumaticMechanical, Single, StaticMultiple, Unspecified
    }
}
