/*
 * Describes the burette component as a SystemDeviceBase whose three model names are 'Burette'
 * followed by the DisplayValue of the 2, 5 and 10 mL volumes.
 */
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Devices.ValueObjects;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.ValueObjects;

public sealed class BuretteDeviceModel : SystemDeviceBase
{
    public const ComponentType Name = ComponentType.Burette;
    /// <summary>
    /// Each name is rebuilt on every access; the enum interpolates as its name, giving 'Burette '
    /// plus the volume's DisplayValue.
    /// </summary>
    public static string Burette2mL => $"{ComponentType.Burette} {BuretteVolume.Volume2mL.DisplayValue}";
    public static string Burette5mL => $"{ComponentType.Burette} {BuretteVolume.Volume5mL.DisplayValue}";
    public static string Burette10mL => $"{ComponentType.Burette} {BuretteVolume.Volume10mL.DisplayValue}";

    internal BuretteDeviceModel()
        : base(ComponentType.Burette, Burette2mL, Burette5mL, Burette10mL)
    {
    }
}
