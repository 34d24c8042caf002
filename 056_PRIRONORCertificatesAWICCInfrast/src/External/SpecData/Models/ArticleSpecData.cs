using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

/// <summary>
/// One package (test load) of the last certificate's dynamic test load definition, keyed by its
/// test load id; the conveyors are the numbers of those it runs on.
/// </summary>
[Serializable]
public class ArticleSpecData
{
    public string? TestLoadId { get; set; }

    public string? Name { get; set; }

    public decimal NominalNetWeight { get; set; }

    public decimal NominalGrossWeight { get; set; }

    public decimal? NominalTareWeight { get; set; }

    public decimal? ReferenceWeightsTestLoad { get; set; }

    public int PercentOfDeviceCapacity { get; set; }

    public bool RequiresEccentricityCalibration { get; set; }

    public decimal? TargetThroughput { get; set; }

    public decimal? Speed { get; set; }

    public decimal? CorrectionFactor { get; set; }

    public decimal? Length { get; set; }

    public decimal? Width { get; set; }

    public decimal? Height { get; set; }

    public Collection<int> Conveyors { get; set; } = new Collection<int>();

    public byte[]? ImageBytes { get; set; }

    public string? NonMeasurableSpeedUnit { get; set; }
}
