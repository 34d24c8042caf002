/*
 * Plain mutable input shapes for a preventative maintenance report: one class per inspection
 * section, plus PreventativeMaintenanceCandidate, which holds one instance of each. Nothing here
 * validates or sets defaults, so every string starts null and any value can be stored. The
 * specifications in this document each take one section candidate and throw on null. Otherwise
 * they hand it to the Validate method of the matching type in the ValueObjects namespace (for
 * example RecommendationsCandidate goes to Recommendations.Validate), so checks on these fields
 * happen there, not here.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates {
  public class CoversGuardsCandidate {
    public string SafetyGuards { get; set; }
    public string MoveableGuards { get; set; }
    public string GuardingMountingHardware { get; set; }
    public string Interlocks { get; set; }
    public string GasStruts { get; set; }
    public string Comments { get; set; }
  }

  public class ElectricalSystemCandidate {
    public string ElectricalCabinet { get; set; }
    public string TerminalHMI { get; set; }
    public string ElectricalComponents { get; set; }
    public string Earthing { get; set; }
    public string Labels { get; set; }
    public string Cables { get; set; }
    public string AirConditioner { get; set; }
    public string Comments { get; set; }
  }

  /// <summary>
  /// Single-field section with no Comments property, unlike most of the other sections here.
  /// </summary>
  public class EquipmentSafetyCandidate {
    public string SafetyInspection { get; set; }
  }

  public class PneumaticsCandidate {
    public string AirSupplySystem { get; set; }
    public string MaintenanceUnit { get; set; }
    public string HosesConnectors { get; set; }
    public string PressureMonitoring { get; set; }
    public string Comments { get; set; }
  }

  /// <summary>
  /// Each section property is independent and may be null. A section left null must not be passed
  /// to its specification, because the specifications throw ArgumentNullException for a null
  /// candidate. Property names match PreventativeMaintenanceReadModel one for one, which matters to
  /// any mapping that pairs properties by name.
  /// </summary>
  public class PreventativeMaintenanceCandidate {
    public CoversGuardsCandidate CoversGuards { get; set; }
    public ElectricalSystemCandidate ElectricalSystem { get; set; }
    public EquipmentSafetyCandidate EquipmentSafety { get; set; }
    public PneumaticsCandidate Pneumatics { get; set; }
    public ProductHandlingCandidate ProductHandling { get; set; }
    public RecommendationsCandidate Recommendations { get; set; }
    public SafetyCandidate Safety { get; set; }
    public SensorsAlarmsCandidate SensorsAlarms { get; set; }
    public ServiceRecommendationCandidate ServiceRecommendation { get; set; }
    public SoftwareCandidate Software { get; set; }
    public SortingDeviceCandidate SortingDevice { get; set; }
    public SupportFrameCandidate SupportFrame { get; set; }
    public WeighingComponentsCandidate WeighingComponents { get; set; }
  }

  /// <summary>
  /// Same property set as ProductHandlingReadModel, but the infeed and outfeed transitions come
  /// last here instead of right after Motor. Name-based mapping still lines them up; anything
  /// relying on declaration order would not.
  /// </summary>
  public class ProductHandlingCandidate {
    public string ToothBelt { get; set; }
    public string Motor { get; set; }
    public string Sprockets { get; set; }
    public string Bearings { get; set; }
    public string Rollers { get; set; }
    public string ConveyorBelts { get; set; }
    public string GlidingPlate { get; set; }
    public string TransferPlates { get; set; }
    public string GuideRails { get; set; }
    public string Encoder { get; set; }
    public string InfeedTransition { get; set; }
    public string OutfeedTransition { get; set; }
    public string Comments { get; set; }
  }

  public class RecommendationsCandidate {
    public string CareContract { get; set; }
    public string SparePartKits { get; set; }
    public string UserTraining { get; set; }
    public string SystemUpgrade { get; set; }
    public string TestSamples { get; set; }
    public string SpareWearParts { get; set; }
    public string PreventativeMaintenance { get; set; }
    public string SystemReplacement { get; set; }
    public string Comments { get; set; }
    
    /// <summary>
    /// The only non-string field among the sections. Null means no year was given, and the decimal
    /// type allows fractions and any magnitude, so nothing in this class limits it to a whole
    /// calendar year.
    /// </summary>
    public decimal? PhaseOutYear { get; set; }
  }

  public class SafetyCandidate {
    public string EmergencyStop { get; set; }
    public string Controls { get; set; }
    public string Interlocks { get; set; }
    public string Comments { get; set; }
  }

  public class SensorsAlarmsCandidate {
    public string Sensors { get; set; }
    public string Reflectors { get; set; }
    public string SignalingDevice { get; set; }
    public string Comments { get; set; }
  }

  /// <summary>
  /// Three recommendation texts with no Comments field. It is separate from
  /// RecommendationsCandidate, and PreventativeMaintenanceCandidate carries both.
  /// </summary>
  public class ServiceRecommendationCandidate {
    public string AllSpareParts { get; set; }
    public string RecommendedMaintenance { get; set; }
    public string RecommendedPerformance { get; set; }
  }

  public class SoftwareCandidate {
    public string SoftwareVersion { get; set; }
    public string Backup { get; set; }
    public string XRBackup { get; set; }
    public string BackupAdditionalFlashcard { get; set; }
    public string BackupMTDatabase { get; set; }
    public string Comments { get; set; }
  }

  public class SortingDeviceCandidate {
    public string RejectDevice { get; set; }
    public string RejectBin { get; set; }
    public string Comments { get; set; }
  }

  public class SupportFrameCandidate {
    public string SupportFrameClean { get; set; }
    public string FixedFeet { get; set; }
    public string Casters { get; set; }
    public string Comments { get; set; }
  }

  public class WeighingComponentsCandidate {
    public string WeighingConveyor { get; set; }
    public string Loadcell { get; set; }
    public string Comments { get; set; }
  }
}
