/*
 * An application event record that carries a terminal's model, asset number and serial number as
 * init-only strings and has no logic of its own.
 */
namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Events;

using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Certificates.DDD.Core.Application.Base;

[ExcludeFromCodeCoverage(Justification = "The event model has no logic.")]
public record TerminalDataSetEvent : IApplicationEvent
{
    public string TerminalModel { get; init; }

    public string TerminalAssetNo { get; init; }

    public string TerminalSerialNo { get; init; }
}
