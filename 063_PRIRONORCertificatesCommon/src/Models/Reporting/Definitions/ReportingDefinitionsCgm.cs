/*
 * Holds fixed code and display-name strings for report areas, fields and groups, with each Code
 * constant paired with a Name constant that holds the text a reader sees. The three static classes
 * have no methods and no state; they only name values. Codes are single PascalCase words, while
 * names may contain spaces, slashes, parentheses and abbreviations. Some code strings appear in
 * more than one class, so a code on its own does not say whether it means a field or a group.
 */
namespace PRIRONOR.Certificates.Common.Models.Reporting.Definitions {
	/// <summary>
	/// Four area pairs. The AdditionalTestingProcedures code is plural but its name text is
	/// singular, so match on the code, never on the name.
	/// </summary>
	public static class AreaDefinitions {
      /// <summary>
      /// Because these are const, their values are compiled into every assembly that uses them; a
      /// changed value reaches those assemblies only after they are rebuilt.
      /// </summary>
      public const string SystemConditionCode = "SystemCondition";
      public const string SystemConditionName = "System Condition";
      public const string AdditionalTestingProceduresCode = "AdditionalTestingProcedures";
      public const string AdditionalTestingProceduresName = "Additional Testing Procedure";
      public const string CertificateTestConfigurationCode = "CertificateTestConfiguration";
      public const string CertificateTestConfigurationName = "Certificate Test Configuration";
      public const string ServiceRecommendationsCode = "ServiceRecommendations";
      public const string ServiceRecommendationsName = "Service Recommendations";
	}

	/// <summary>
	/// Field-level entries. Dimensioner, MeasuringSurface and SupportStructure have the same code
	/// strings here as in GroupDefinitions, so a lookup by code has to know which class it is
	/// searching.
	/// </summary>
	public static class FieldDefinitions {
      public const string AlignmentCode = "Alignment";
      public const string AlignmentName = "Alignment";
      public const string CablesCode = "Cables";
      public const string CablesName = "Cables";
      public const string WindowGlassCode = "WindowGlass";
      public const string WindowGlassName = "Window Glass";
      public const string EncoderCode = "Encoder";
      public const string EncoderName = "Encoder";
      public const string ScreenDisplayCode = "ScreenDisplay";
      public const string ScreenDisplayName = "Screen / Display";
      public const string KeypadCode = "Keypad";
      public const string KeypadName = "Keypad";
      public const string TableCode = "Table";
      public const string TableName = "Table";
      /// <summary>
      /// ConveyorBelt and Belt, further down, are separate codes, so a comparison against one never
      /// matches the other.
      /// </summary>
      public const string ConveyorBeltCode = "ConveyorBelt";
      public const string ConveyorBeltName = "Conveyor Belt";
      public const string RollersCode = "Rollers";
      public const string RollersName = "Rollers";
      public const string VibrationCode = "Vibration";
      public const string VibrationName = "Vibration";
      public const string LevelnessCode = "Levelness";
      public const string LevelnessName = "Levelness";
      public const string DimZoneOutlineCode = "DimZoneOutline";
      public const string DimZoneOutlineName = "DIM Zone Outline";
      public const string SupportStandCode = "SupportStand";
      public const string SupportStandName = "Support Stand";
      public const string FoundationCode = "Foundation";
      public const string FoundationName = "Foundation";
      public const string DeviceCode = "Device";
      public const string DeviceName = "Device";
      public const string BeltCode = "Belt";
      public const string BeltName = "Belt";
      /// <summary>
      /// The value is spelled differently from the member name, and any code comparison sees only
      /// the value; changing the string changes what it matches, while renaming the member changes
      /// nothing at run time.
      /// </summary>
      public const string TrafficLightsCode = "TraficLights";
      public const string TrafficLightsName = "Traffic Lingths";
      public const string EmergencyStopCode = "EmergencyStops";
      public const string EmergencyStopName = "Emergency Stops";
      /// <summary>
      /// The name text is abbreviated, while the code spells the words out in full.
      /// </summary>
      public const string UninterruptedPowerSupportCode = "UninterruptedPowerSupport";
      public const string UninterruptedPowerSupportName = "Uninterrupted Pwr. Sup.";
      public const string PhotoEyesCode = "PhotoEyes";
      public const string PhotoEyesName = "Photo Eyes";
      public const string ConfirmMultipleBoxReadingCode = "ConfirmMultipleBoxReading";
      public const string ConfirmMultipleBoxReadingName = "Confirm Multiple Box Reading";
      public const string ConfirmNoObjectCode = "ConfirmNoObject";
      public const string ConfirmNoObjectName = "Confirm No Object";
      public const string SortingOutputCode = "SortingOutput";
      public const string SortingOutputName = "Sorting Output";
      public const string ConfirmPackageSplittingCode = "ConfirmPackageSplitting";
      public const string ConfirmPackageSplittingName = "Confirm Package Splitting";
      public const string ConfirmSideBySideCode = "ConfirmSideBySide";
      public const string ConfirmSideBySideName = "Confirm Side By Side";
      public const string SystemConditionTestPerformedCode = "SystemConditionTestPerformed";
      public const string SystemConditionTestPerformedName = "System Condition Test Performed";
      /// <summary>
      /// Dimensioner, Indicator, BarcodeReader and Scale name devices; Dimensioner has the same
      /// value as GroupDefinitions.DimensionerCode.
      /// </summary>
      public const string DimensionerCode = "Dimensioner";
      public const string DimensionerName = "Dimensioner";
      public const string IndicatorCode = "Indicator";
      public const string IndicatorName = "Indicator";
      public const string BarcodeReaderCode = "BarcodeReader";
      public const string BarcodeReaderName = "Barcode Reader";
      public const string ScaleCode = "Scale";
      public const string ScaleName = "Scale";
      /// <summary>
      /// This entry and the following Perform entries, including PerformMirrorCalibration and
      /// PerformBackup at the end, are worded as actions; their names keep PM and MID in capitals.
      /// </summary>
      public const string IncreasePmVisitFrequencyCode = "IncreasePmVisitFrequency";
      public const string IncreasePmVisitFrequencyName = "Increase PM Visit Frequency";
      public const string PerformSoftwareUpdateCode = "PerformSoftwareUpdate";
      public const string PerformSoftwareUpdateName = "Perform Software Update";
      public const string PerformComprehensivePmCode = "PerformComprehensivePm";
      public const string PerformComprehensivePmName = "Perform Comprehensive PM";
      public const string PerformSystemCalibrationCode = "PerformSystemCalibration";
      public const string PerformSystemCalibrationName = "Perform System Calibration";
      public const string PerformMidReCalibrationCode = "PerformMidReCalibration";
      public const string PerformMidReCalibrationName = "Perform MID Re-Calibration";
      public const string MeasuringSurfaceCode = "MeasuringSurface";
      public const string MeasuringSurfaceName = "Measuring Surface";
      public const string SupportStructureCode = "SupportStructure";
      public const string SupportStructureName = "Support Structure";
      public const string MirrorCode = "Mirror";
      public const string MirrorName = "Mirror";
      /// <summary>
      /// CameraLighting is one combined entry, and Camera and Lighting below each have their own
      /// codes, so all three can be present side by side.
      /// </summary>
      public const string CameraLightingCode = "CameraLighting";
      public const string CameraLightingName = "Camera Lighting";
		public const string CameraCode = "Camera";
		public const string CameraName = "Camera";
		public const string LightingCode = "Lighting";
		public const string LightingName = "Lighting";
		public const string PerformMirrorCalibrationCode = "PerformMirrorCalibration";
		public const string PerformMirrorCalibrationName = "Perform Mirror Calibration";
		public const string PerformBackupCode = "PerformBackup";
		public const string PerformBackupName = "Perform Backup";
	}

	/// <summary>
	/// Group-level entries. Several names carry plural markers such as (s) while the codes stay
	/// plain words.
	/// </summary>
	public static class GroupDefinitions {
      public const string DimensionerCode = "Dimensioner";
      public const string DimensionerName = "Dimensioner";
      public const string DimensionerIndicatorCode = "DimensionerIndicator";
      public const string DimensionerIndicatorName = "Dimensioner Indicator";
      public const string MeasuringSurfaceCode = "MeasuringSurface";
      public const string MeasuringSurfaceName = "Measuring Surface";
      public const string SupportStructureCode = "SupportStructure";
      /// <summary>
      /// This name has no space, unlike FieldDefinitions.SupportStructureName, so the two display
      /// differently even though their codes are equal.
      /// </summary>
      public const string SupportStructureName = "SupportStructure";
      public const string BarcodeReadersCode = "BarcodeReaders";
      /// <summary>
      /// The name text covers both barcode readers and cameras, but the code mentions only readers.
      /// </summary>
      public const string BarcodeReadersName = "Barcode Reader(s)/Camera(s)";
      public const string InboundConveyorCode = "InboundConveyor";
      public const string InboundConveyorName = "Inbound Conveyor(s)";
      public const string OutboundConveyorCode = "OutboundConveyor";
      public const string OutboundConveyorName = "Outbound Conveyor(s)";
      public const string AuxiliaryOutputsCode = "AuxiliaryOutputs";
      public const string AuxiliaryOutputsName = "Auxiliary Outputs";
      public const string HandheldBarcodeReaderCode = "HandheldBarcodeReader";
      public const string HandheldBarcodeReaderName = "Handheld Barcode Reader";
      public const string MechanicalCode = "Mechanical";
      public const string MechanicalName = "Mechanical";
      public const string GeneralCode = "General";
      public const string GeneralName = "General";
      public const string ElectricalCode = "Electrical";
      public const string ElectricalName = "Electrical";
	}
}
