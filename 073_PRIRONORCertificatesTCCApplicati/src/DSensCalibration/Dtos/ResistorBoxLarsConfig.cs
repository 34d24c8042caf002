/*
 * Init-only record identifying a resistor box by model type, serial number and manufacturer, with
 * members marked implicitly used.
 */
using JetBrains.Annotations;

namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;

[UsedImplicitly(ImplicitUseTargetFlags.Members)]
public record ResistorBoxLarsConfig
{
    public string ModelType { get; init; }
    public string SerialNumber { get; init; }
    public string Manufacturer { get; init; }
}
