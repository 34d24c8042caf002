using System.Diagnostics.CodeAnalysis;

using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Candidates;

/// <summary>
///     Represents a package calibration specification.
/// </summary>
public record PackageCalibrationSpecificationCandidate
{
    /// <summary>
    ///     Gets or sets the suggested package test load.
    /// </summary>
    /// <value>
    ///     The suggested package test load.
    /// </value>
    public RangedNumeric SuggestedTestLoad { get; set; }

    /// <summary>
    ///     Gets or sets the conveyor number.
    /// </summary>
    /// <value>
    ///     The conveyor number.
    /// </value>
    public int ConveyorNumber { get; set; }

    /// <summary>
    ///     Gets or sets the package test load calibration result.
    /// </summary>
    /// <value>
    ///     The package test load calibration result.
    /// </value>
    public RangedNumeric TestLoad { get; set; }

    /// <summary>
    ///     Gets or sets the used weights.
    /// </summary>
    /// <value>
    ///     The used weights.
    /// </value>
    [SuppressMessage("Performance", "CA1819:Properties should not return arrays",
        Justification = "Deserializer requires object initialization with a setter.")]
    public WeightId[] UsedWeights { get; set; }

    /// <summary>
    ///     Gets or sets the unit of measure.
    /// </summary>
    /// <value>
    ///     The unit of measure.
    /// </value>
    public string UnitOfMeasure { get; set; }
}
