/*
 * Declares immutable record shapes for an eccentricity test and one of its test points. Each shape
 * comes in two layers: a lookup record with summary fields, and a derived record that adds nested
 * detail. The test adds a single point, and the point adds its readings array. Records give value
 * equality over these fields.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;

public record EccentricityTestDto : EccentricityTestLookupDto
{
    /// <summary>
    /// Holds one point, not a collection; being init-only and not required, it stays null unless
    /// set in an initializer.
    /// </summary>
    public EccentricityTestPointDto Point { get; init; }
}

public record EccentricityTestLookupDto
{
    public TestId TestId { get; init; }
    public bool UseTare { get; init; }
    public TestLoadDto TestLoad { get; init; }
    public TestSource TestSource { get; init; }
    public PlatformShape Shape { get; init; }
    public Position Receptor { get; init; }
    public bool IsFinished { get; init; }
}

public record EccentricityTestPointDto : EccentricityTestPointLookupDto
{
    /// <summary>
    /// Record equality compares this array by reference, so two points with equal readings in
    /// different arrays are unequal.
    /// </summary>
    public EccentricityTestReadingDto[] Readings { get; init; }
}

/// <summary>
/// Has its own UseTare, TestLoad, Shape and Receptor, separate from the same-named test properties;
/// source is named Source here, TestSource there.
/// </summary>
public record EccentricityTestPointLookupDto
{
    public TestPointId PointId { get; init; }
    public TestLoadDto TestLoad { get; init; }
    public bool UseTare { get; init; }
    public Numeric MaximumDeviation { get; init; }
    public Numeric Tolerance { get; init; }
    public TestSource Source { get; init; }
    public TestResult Result { get; init; }
    public PlatformShape Shape { get; init; }
    public Position Receptor { get; init; }
}
