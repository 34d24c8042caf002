/*
 * Init-only record implementing ILarsDataConfig that groups a test name, a serial number and both
 * instrument configurations.
 */
using JetBrains.Annotations;

using PRIRONOR.Certificates.TCC.Application.Lars;

namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;

/// <summary>
/// JetBrains annotation so code inspections treat all members as implicitly used.
/// </summary>
[UsedImplicitly(ImplicitUseTargetFlags.Members)]
public record DSensLarsConfig : ILarsDataConfig
{
    public string TestName { get; init; }
    public string SerialNumber { get; init; }
    public DigitalMultimeterLarsConfig DigitalMultimeter { get; init; }
    public ResistorBoxLarsConfig ResistorBox { get; init; }
}
