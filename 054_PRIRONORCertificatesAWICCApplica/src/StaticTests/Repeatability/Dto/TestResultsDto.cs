// ReSharper disable once CheckNamespace
namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;

/// <summary>
/// Holds the repeatability outcome: standard deviation, MPE figure, and range and overall results
/// as text.
/// </summary>
public class TestResultsDto
{
    public decimal StandardDeviation { get; set; }
    public decimal MpeResult { get; set; }
    public string RangeResult { get; set; }
    public string Result { get; set; }
}
