/*
 * Holds one indication's repeatability values: error from load, optional MPE and result.
 */
using PRIRONOR.Certificates.Shared.Types;

// ReSharper disable once CheckNamespace
namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;

public sealed class StaticRepeatabilityIndicationValuesDto
{
    public decimal ErrorFromLoad { get; set; }
    public decimal? Mpe { get; set; }
    /// <summary>
    /// The extension parses this into TestResult; unparsable text becomes NA.
    /// </summary>
    public string Result { get; set; }
}
