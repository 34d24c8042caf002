namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// Kind of load cell fitted.
    /// </summary>
    public enum LoadCellTypes
    {
        AnalogCanister,
        AnalogShearBeam,
        AnalogRockerPin,
        AnalogSType,
        AnalogWeighbar,
        Digital,
        Hydraulic,
        PowerCell
    }
}
