using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;

/// <summary>
/// Properties have public setters and no defaults, so UnitOfMeasure and UsedWeights stay null until
/// assigned.
/// </summary>
public sealed record PackageCalibrationValidationDto
{
    //
    // Summary:
    //     Suggested test load.
    public RangedNumeric SuggestedTestLoad { get; set; }

    //
    // Summary:
    //     Conveyor number.
    public int ConveyorNumber { get; set; }

    //
    // Summary:
    //     Unit of measure.
    public string UnitOfMeasure { get; set; }

    //
    // Summary:
    //     Test load.
    public RangedNumeric TestLoad { get; set; }

    //
    // Summary:
    //     Used weights.
    public WeightId[] UsedWeights { get; set; }

}
