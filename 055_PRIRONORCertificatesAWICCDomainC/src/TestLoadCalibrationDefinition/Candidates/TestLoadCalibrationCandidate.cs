using System.Collections.Generic;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Candidates;

/// <summary>
///     Represents the candidate data used to construct a test load calibration report.
/// </summary>
public sealed class TestLoadCalibrationCandidate
{
    /// <summary>
    ///     Gets or sets the definition for the nominal weight.
    /// </summary>
    /// <value>The definition for the nominal weight.</value>
    public LoadCandidate NominalWeight { get; set; }

    /// <summary>
    ///     Gets or sets the indications for this calibration.
    /// </summary>
    /// <value>The indications for this calibration.</value>
    public IReadOnlyCollection<TestLoadCalibrationIndicationCandidate> Indications { get; set; }

    /// <summary>
    ///     Gets or sets the results for this calibration.
    /// </summary>
    /// <value>The results for this calibration.</value>
    public TestLoadCalibrationResultsCandidate Results { get; set; }

    /// <summary>
    ///     Gets or sets a value indicating whether the calibration was completed or not.
    /// </summary>
    /// <value><c>true</c> if the calibration completed; otherwise, <c>false</c>.</value>
    public bool Completed { get; set; }
}

/// <summary>
///     Represents an indication candidate that relates to the test load calibration report.
/// </summary>
public sealed class TestLoadCalibrationIndicationCandidate : IndicationCandidate
{
    /// <summary>
    ///     Gets or sets the value type for this candidate.
    /// </summary>
    /// <value>The value type for this candidate.</value>
    public string? ValueType { get; set; }
}

/// <summary>
///     Represents the results candidate for the test load calibration report.
/// </summary>
public sealed class TestLoadCalibrationResultsCandidate
{
    /// <summary>
    ///     Gets or sets the reference net weight - calculation output.
    /// </summary>
    /// <value>The reference net weight.</value>
    public decimal ReferenceNetWeight { get; set; }

    /// <summary>
    ///     Gets or sets the reference gross weight - calculation output.
    /// </summary>
    /// <value>The reference gross weight.</value>
    public decimal ReferenceGrossWeight { get; set; }

    /// <summary>
    ///     Gets or sets the measurement uncertainty - calculation output.
    /// </summary>
    /// <value>The measurement uncertainty.</value>
    public decimal MeasurementUncertainty { get; set; }
}
