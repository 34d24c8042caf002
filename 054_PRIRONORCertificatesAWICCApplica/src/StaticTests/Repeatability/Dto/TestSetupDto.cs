/*
 * Carries the repeatability setup for one weighing range: its number, test load and MPE.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Dto;

// ReSharper disable once CheckNamespace
namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;

public sealed class TestSetupDto
{
    public int RangeNumber { get; set; }
    public TestLoadDto TestLoad { get; set; }
    /// <summary>
    /// Nullable, so an unset MPE is distinct from zero.
    /// </summary>
    public decimal? Mpe { get; set; }
    public bool CustomMpe { get; set; }
}
