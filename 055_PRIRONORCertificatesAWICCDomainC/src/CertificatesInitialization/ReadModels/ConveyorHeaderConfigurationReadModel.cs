using System.Collections.Generic;


namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;

/// <summary>
/// Conveyor Header Data
/// </summary>
public record ConveyorHeaderConfigurationReadModel
{
    /// <summary>
    /// Gets or sets the Conveyor Header Ranges
    /// </summary>
    public IReadOnlyCollection<ConveyorHeaderRangeInfoReadModel> ConveyorHeaderRanges { get; set; } = null!;

    /// <summary>
    /// Gets or sets a value indicating whether to use the Conveyor High Resolution for MTV Tests
    /// </summary>
    public bool UseHighResolution { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the high resolution is configured for static tests
    /// </summary>
    public bool UseHighResolutionForStaticTests { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the high resolution is configured for dynamic tests
    /// </summary>
    public bool UseHighResolutionForDynamicTests { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the high resolution is configured for package calibration tests
    /// </summary>
    public bool UseHighResolutionForPackageCalibrationTests { get; set; }
}
