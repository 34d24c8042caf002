/*
 * Identifies a weight set by an optional number held as a string.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

[Serializable]
public sealed class WeightSetSpecData
{
    public string? Number { get; set; }
}
