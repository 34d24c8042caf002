/*
 * Records which services were chosen, which tolerance schemes apply and how test data is
 * collected, as three optional sections. Each service and tolerance option is an independent bool,
 * so nothing here prevents several from being true at once.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

[Serializable]
public sealed class MethodSelectionSpecData
{
    public ServicesToPerformSpecData? Services { get; set; }

    public TolerancesToApplySpecData? Tolerances { get; set; }

    public TestMethodsSpecData? TestMethods { get; set; }
}

[Serializable]
public sealed class ServicesToPerformSpecData
{
    public bool DynamicCalibration { get; set; }

    public bool StaticCalibration { get; set; }

    public bool PerformanceVerification { get; set; }

    public bool PreventiveMaintenance { get; set; }

    public bool LegalVerification { get; set; }

    public bool LegalCertification { get; set; }

    public bool MID { get; set; }
}

[Serializable]
public sealed class TolerancesToApplySpecData
{
    /// <summary>
    /// None is just another flag; setting it does not clear the other tolerance flags.
    /// </summary>
    public bool None { get; set; }

    public bool OimlInitial { get; set; }

    public bool OimlInService { get; set; }

    public bool NistAcceptance { get; set; }

    public bool NistMaintenance { get; set; }

    public bool CustomTolerance { get; set; }
}

[Serializable]
public sealed class TestMethodsSpecData
{
    public string? IndicationCollectMethod { get; set; }

    public bool UseNonAWIControlInstrument { get; set; }

    /// <summary>
    /// The test loads are nullable ints, so an unset load stays null rather than 0.
    /// </summary>
    public int? LaneTestLoad { get; set; }

    public int? ConveyorTestLoad { get; set; }
}
