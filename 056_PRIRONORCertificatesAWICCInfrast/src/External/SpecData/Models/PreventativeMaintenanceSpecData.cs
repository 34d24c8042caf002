/*
 * Preventative-maintenance checklist split into sections, each a class of string results for one
 * area of the machine. Most sections also have a free-text Comments entry.
 * PreventativeMaintenanceSpecData only groups the sections. The one numeric entry is the phase-out
 * year under recommendations.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

[Serializable]
public class PreventativeMaintenanceSpecData
{
    /// <summary>
    /// Section properties have no initializer, so each is null until set or deserialized; check
    /// before reading their items.
    /// </summary>
    public CoversGuardsSpecData CoversGuards { get; set; }

    public ElectricalSystemSpecData ElectricalSystem { get; set; }

    public EquipmentSafetySpecData EquipmentSafety { get; set; }

    public PneumaticsSpecData Pneumatics { get; set; }

    public ProductHandlingSpecData ProductHandling { get; set; }

    public RecommendationsSpecData Recommendations { get; set; }

    public SafetySpecData Safety { get; set; }

    public SensorsAlarmsSpecData SensorsAlarms { get; set; }

    public ServiceRecommendationSpecData ServiceRecommendation { get; set; }

    public SoftwareSpecData Software { get; set; }

    public SortingDeviceSpecData SortingDevice { get; set; }

    public SupportFrameSpecData SupportFrame { get; set; }

    public SystemIdentificationSpecData SystemIdentification { get; set; }

    public WeighingComponentsSpecData WeighingComponents { get; set; }
}

/// <summary>
/// Checks on guards, guard hardware, interlocks and gas struts, plus comments.
/// </summary>
[Serializable]
public class CoversGuardsSpecData
{
    public string? SafetyGuards { get; set; }

    public string? MoveableGuards { get; set; }

    public string? GuardingMountingHardware { get; set; }

    public string? Interlocks { get; set; }

    public string? GasStruts { get; set; }

    public string? Comments { get; set; }
}

/// <summary>
/// Checks on the cabinet, terminal, components, earthing, labels, cables and air conditioner, plus
/// comments.
/// </summary>
[Serializable]
public class ElectricalSystemSpecData
{
    public string? ElectricalCabinet { get; set; }

    public string? TerminalHMI { get; set; }

    public string? ElectricalComponents { get; set; }

    public string? Earthing { get; set; }

    public string? Labels { get; set; }

    public string? Cables { get; set; }

    public string? AirConditioner { get; set; }

    public string? Comments { get; set; }
}

/// <summary>
/// A single safety-inspection result with no comments entry.
/// </summary>
[Serializable]
public class EquipmentSafetySpecData
{
    public string? SafetyInspection { get; set; }
}

/// <summary>
/// Checks on the air supply, maintenance unit, hoses and pressure monitoring, plus comments.
/// </summary>
[Serializable]
public class PneumaticsSpecData
{
    public string? AirSupplySystem { get; set; }

    public string? MaintenanceUnit { get; set; }

    public string? HosesConnectors { get; set; }

    public string? PressureMonitoring { get; set; }

    public string? Comments { get; set; }
}

/// <summary>
/// Checks on the parts that move product, from belts and motor through to the infeed and outfeed
/// transitions, plus comments.
/// </summary>
[Serializable]
public class ProductHandlingSpecData
{
    public string? ToothBelt { get; set; }

    public string? Motor { get; set; }

    public string? Sprockets { get; set; }

    public string? Bearings { get; set; }

    public string? Rollers { get; set; }

    public string? ConveyorBelts { get; set; }

    public string? GlidingPlate { get; set; }

    public string? TransferPlates { get; set; }

    public string? GuideRails { get; set; }

    public string? Encoder { get; set; }

    public string? InfeedTransition { get; set; }

    public string? OutfeedTransition { get; set; }

    public string? Comments { get; set; }
}

/// <summary>
/// Recommendations to the customer, each a string except the phase-out year.
/// </summary>
[Serializable]
public class RecommendationsSpecData
{
    public string? CareContract { get; set; }

    public string? SparePartKits { get; set; }

    public string? UserTraining { get; set; }

    public string? SystemUpgrade { get; set; }

    public string? TestSamples { get; set; }

    public string? SpareWearParts { get; set; }

    public string? SystemReplacement { get; set; }

    public string? PreventativeMaintenance { get; set; }

    /// <summary>
    /// Nullable decimal, so an unset year stays null rather than 0.
    /// </summary>
    public decimal? PhaseOutYear { get; set; }

    public string? Comments { get; set; }
}

/// <summary>
/// Emergency stop, controls and interlocks; Interlocks also appears in the guards section as a
/// separate entry.
/// </summary>
[Serializable]
public class SafetySpecData
{
    public string? EmergencyStop { get; set; }

    public string? Controls { get; set; }

    public string? Interlocks { get; set; }

    public string? Comments { get; set; }
}

/// <summary>
/// Checks on sensors, reflectors and signaling device, plus comments.
/// </summary>
[Serializable]
public class SensorsAlarmsSpecData
{
    public string? Sensors { get; set; }

    public string? Reflectors { get; set; }

    public string? SignalingDevice { get; set; }

    public string? Comments { get; set; }
}

/// <summary>
/// Three recommendation texts with no comments entry.
/// </summary>
[Serializable]
public class ServiceRecommendationSpecData
{
    public string? AllSpareParts { get; set; }

    public string? RecommendedMaintenance { get; set; }

    public string? RecommendedPerformance { get; set; }
}

/// <summary>
/// Software version and backup results, plus comments.
/// </summary>
[Serializable]
public class SoftwareSpecData
{
    public string? SoftwareVersion { get; set; }

    public string? Backup { get; set; }

    public string? XRBackup { get; set; }

    public string? BackupAdditionalFlashcard { get; set; }

    public string? BackupMTDatabase { get; set; }

    public string? Comments { get; set; }
}

/// <summary>
/// Reject device and reject bin checks, plus comments.
/// </summary>
[Serializable]
public class SortingDeviceSpecData
{
    public string? RejectDevice { get; set; }

    public string? RejectBin { get; set; }

    public string? Comments { get; set; }
}

/// <summary>
/// Frame cleanliness, fixed feet and casters, plus comments.
/// </summary>
[Serializable]
public class SupportFrameSpecData
{
    public string? SupportFrameClean { get; set; }

    public string? FixedFeet { get; set; }

    public string? Casters { get; set; }

    public string? Comments { get; set; }
}

/// <summary>
/// Visit reason and reference number, plus load cell, XRTC and firmware identifiers.
/// </summary>
[Serializable]
public class SystemIdentificationSpecData
{
    public string? ReasonForVisit { get; set; }

    public string? Loadcell { get; set; }

    public string? XRTC { get; set; }

    public string? FirmwareLoadcell { get; set; }

    public string? FirmwareCW { get; set; }

    public string? VisitReferenceNo { get; set; }
}

/// <summary>
/// Weighing conveyor and load cell checks, plus comments; Loadcell here is separate from the one in
/// system identification.
/// </summary>
[Serializable]
public class WeighingComponentsSpecData
{
    public string? WeighingConveyor { get; set; }

    public string? Loadcell { get; set; }

    public string? Comments { get; set; }
}
