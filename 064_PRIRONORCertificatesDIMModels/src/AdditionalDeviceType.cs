/*
 * Lists the kinds of additional device a dimensioning system can record. Each member carries a
 * StringValue attribute holding a readable label that can differ from the member name, as
 * DimDisplay does with "DIM Display".
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.DIM.Models
{
    public enum AdditionalDeviceType
    {
        [StringValue("DIM Display")]
        DimDisplay,
        [StringValue("Scale Base")]
        ScaleBase,
        [StringValue("Scale Indicator")]
        ScaleIndicator,
        [StringValue("Computer")]
        Computer,
        [StringValue("Remote Display")]
        RemoteDisplay,
        [StringValue("Other")]
        Other,
        // Peripherals the system details screen adds as such (with their own description).
        [StringValue("VendiMate")]
        VendiMate,
        [StringValue("Dispenser Handle")]
        DispenserHandle,
        [StringValue("Foam Tower")]
        FoamTower,
    }
}
