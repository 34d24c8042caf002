/*
 * Carries optional inbound and outbound belt speeds and a free-text speed unit; any value that is
 * not supplied stays null.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

[Serializable]
public class ConditionsSpecData
{
    public decimal? OutboundBeltSpeed { get; set; }

    public decimal? InboundBeltSpeed { get; set; }

    public string? NonMeasurableSpeedUnit { get; set; }
}
