namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;

/// <summary>
/// Device Header Data
/// </summary>
public record DeviceHeaderInfoReadModel
{
    /// <summary>
    /// Gets or sets the Serial Number for the device.
    /// </summary>
    public string SerialNumber { get; set; } = null!;

    /// <summary>
    /// Gets or sets the ModelName for the AWICC device.
    /// </summary>
    public string ModelName { get; set; } = null!;

    /// <summary>
    /// Gets or sets the Class for the AWICC device.
    /// </summary>
    public string? Class { get; set; }

    /// <summary>
    /// Gets or sets the Mass Unit of measure
    /// </summary>
    public string MassUnitOfMeasure { get; set; } = null!;

    /// <summary>
    /// Gets or sets the 'over the scale' or 'over the belt' mode
    /// </summary>
    public string AutomaticWeighingType { get; set; } = null!;

    /// <summary>
    /// Gets or sets the number of mass support locations
    /// </summary>
    public int NumberOfLanes { get; set; }

    /// <summary>
    /// Gets or sets the number of conveyors.
    /// </summary>
    public int NumberOfConveyors { get; set; }

    /// <summary>
    /// Gets or sets the AlternateModelName for the device.
    /// </summary>
    public string? AlternateModelName { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the conveyor
    /// will process sorts in both directions.
    /// </summary>
    public bool IsBidirectional { get; set; }

    /// <summary>
    /// Gets or sets the direction that the belt of the conveyor rotates.
    /// </summary>
    public string? BeltDirection { get; set; }

    /// <summary>
    /// Gets or sets the type of correction factor the scale is configured for
    /// </summary>
    public string? CorrectionFactorType { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether we skip recording as found calibration test results.
    /// </summary>
    public bool SkipAsFound { get; set; }
}
