namespace NorreRo.Core.Reporting.Definitions
{
    #region Usings

    using PRIRONOR.Certificates.Common;

    #endregion

    /// <summary>
    ///     <see cref="CollectedFieldDto" /> constant values placeholder for fields
    /// </summary>
    public static class FieldDefinitions
    {
        /// <summary>
        ///     Alignment \n
        /// </summary>
        public const string AlignmentCode = "Alignment";

        /// <summary>
        ///     Alignment
        /// </summary>
        public const string AlignmentName = "Alignment";

        /// <summary>
        ///     Cables \n
        /// </summary>
        public const string CablesCode = "Cables";

        /// <summary>
        ///     Cables
        /// </summary>
        public const string CablesName = "Cables";

        /// <summary>
        ///     WindowGlass \n
        /// </summary>
        public const string WindowGlassCode = "WindowGlass";

        /// <summary>
        ///     Window Glass
        /// </summary>
        public const string WindowGlassName = "Window Glass";

        /// <summary>
        ///     Encoder \n
        /// </summary>
        public const string EncoderCode = "Encoder";

        /// <summary>
        ///     Encoder
        /// </summary>
        public const string EncoderName = "Encoder";

        /// <summary>
        ///     ScreenDisplay \n
        /// </summary>
        public const string ScreenDisplayCode = "ScreenDisplay";

        /// <summary>
        ///     Screen / Display
        /// </summary>
        public const string ScreenDisplayName = "Screen / Display";

        /// <summary>
        ///     Keypad \n
        /// </summary>
        public const string KeypadCode = "Keypad";

        /// <summary>
        ///     Keypad
        /// </summary>
        public const string KeypadName = "Keypad";

        /// <summary>
        ///     Table \n
        /// </summary>
        public const string TableCode = "Table";

        /// <summary>
        ///     Table
        /// </summary>
        public const string TableName = "Table";

        /// <summary>
        ///     ConveyorBelt \n
        /// </summary>
        public const string ConveyorBeltCode = "ConveyorBelt";

        /// <summary>
        ///     Conveyor Belt
        /// </summary>
        public const string ConveyorBeltName = "Conveyor Belt";

        /// <summary>
        ///     Rollers \n
        /// </summary>
        public const string RollersCode = "Rollers";

        /// <summary>
        ///     Rollers
        /// </summary>
        public const string RollersName = "Rollers";

        /// <summary>
        ///     Vibration \n
        /// </summary>
        public const string VibrationCode = "Vibration";

        /// <summary>
        ///     Vibration
        /// </summary>
        public const string VibrationName = "Vibration";

        /// <summary>
        ///     Levelness \n
        /// </summary>
        public const string LevelnessCode = "Levelness";

        /// <summary>
        ///     Levelness
        /// </summary>
        public const string LevelnessName = "Levelness";

        /// <summary>
        ///     DimZoneOutline \n
        /// </summary>
        public const string DimZoneOutlineCode = "DimZoneOutline";

        /// <summary>
        ///     DIM Zone Outline
        /// </summary>
        public const string DimZoneOutlineName = "DIM Zone Outline";

        /// <summary>
        ///     SupportStand \n
        /// </summary>
        public const string SupportStandCode = "SupportStand";

        /// <summary>
        ///     Support Stand
        /// </summary>
        public const string SupportStandName = "Support Stand";

        /// <summary>
        ///     Foundation \n
        /// </summary>
        public const string FoundationCode = "Foundation";

        /// <summary>
        ///     Foundation
        /// </summary>
        public const string FoundationName = "Foundation";

        /// <summary>
        ///     Device \n
        /// </summary>
        public const string DeviceCode = "Device";

        /// <summary>
        ///     Device
        /// </summary>
        public const string DeviceName = "Device";

        /// <summary>
        ///     Belt \n
        /// </summary>
        public const string BeltCode = "Belt";

        /// <summary>
        ///     Belt
        /// </summary>
        public const string BeltName = "Belt";

        /// <summary>
        ///     TrafficLights \n
        /// </summary>
        public const string TrafficLightsCode = "TraficLights";

        /// <summary>
        ///     Traffic Lingths
        /// </summary>
        public const string TrafficLightsName = "Traffic Lingths";

        /// <summary>
        ///     EmergencyStops \n
        /// </summary>
        public const string EmergencyStopCode = "EmergencyStops";

        /// <summary>
        ///     Emergency Stops
        /// </summary>
        public const string EmergencyStopName = "Emergency Stops";

        /// <summary>
        ///     UninterruptedPowerSupport \n
        /// </summary>
        public const string UninterruptedPowerSupportCode = "UninterruptedPowerSupport";

        /// <summary>
        ///     Uninterrupted Pwr. Sup.
        /// </summary>
        public const string UninterruptedPowerSupportName = "Uninterrupted Pwr. Sup.";

        /// <summary>
        ///     PhotoEyes \n
        /// </summary>
        public const string PhotoEyesCode = "PhotoEyes";

        /// <summary>
        ///     Photo Eyes
        /// </summary>
        public const string PhotoEyesName = "Photo Eyes";

        /// <summary>
        ///     ConfirmMultipleBoxReading \n
        /// </summary>
        public const string ConfirmMultipleBoxReadingCode = "ConfirmMultipleBoxReading";

        /// <summary>
        ///     Confirm Multiple Box Reading
        /// </summary>
        public const string ConfirmMultipleBoxReadingName = "Confirm Multiple Box Reading";

        /// <summary>
        ///     ConfirmNoObject \n
        /// </summary>
        public const string ConfirmNoObjectCode = "ConfirmNoObject";

        /// <summary>
        ///     Confirm No Object
        /// </summary>
        public const string ConfirmNoObjectName = "Confirm No Object";

        /// <summary>
        ///     SortingOutput \n
        /// </summary>
        public const string SortingOutputCode = "SortingOutput";

        /// <summary>
        ///     Sorting Output
        /// </summary>
        public const string SortingOutputName = "Sorting Output";

        /// <summary>
        ///     ConfirmPackageSplitting \n
        /// </summary>
        public const string ConfirmPackageSplittingCode = "ConfirmPackageSplitting";

        /// <summary>
        ///     Confirm Package Splitting
        /// </summary>
        public const string ConfirmPackageSplittingName = "Confirm Package Splitting";

        /// <summary>
        ///     ConfirmSideBySide
        /// </summary>
        public const string ConfirmSideBySideCode = "ConfirmSideBySide";

        /// <summary>
        ///     Confirm Side By Side
        /// </summary>
        public const string ConfirmSideBySideName = "Confirm Side By Side";

        /// <summary>
        ///     SystemConditionTestPerformed
        /// </summary>
        public const string SystemConditionTestPerformedCode = "SystemConditionTestPerformed";

        /// <summary>
        ///     System Condition Test Performed
        /// </summary>
        public const string SystemConditionTestPerformedName = "System Condition Test Performed";

        /// <summary>
        ///     Dimensioner
        /// </summary>
        public const string DimensionerCode = "Dimensioner";

        /// <summary>
        ///     Dimensioner
        /// </summary>
        public const string DimensionerName = "Dimensioner";

        /// <summary>
        ///     Indicator
        /// </summary>
        public const string IndicatorCode = "Indicator";

        /// <summary>
        ///     Indicator
        /// </summary>
        public const string IndicatorName = "Indicator";

        /// <summary>
        ///     BarcodeReader
        /// </summary>
        public const string BarcodeReaderCode = "BarcodeReader";

        /// <summary>
        ///     Barcode Reader
        /// </summary>
        public const string BarcodeReaderName = "Barcode Reader";

        /// <summary>
        ///     Scale
        /// </summary>
        public const string ScaleCode = "Scale";

        /// <summary>
        ///     Scale
        /// </summary>
        public const string ScaleName = "Scale";

        /// <summary>
        /// Increase PM Visit Frequency
        /// </summary>
        public const string IncreasePmVisitFrequencyCode = "IncreasePmVisitFrequency";

        /// <summary>
        /// Increase PM Visit Frequency
        /// </summary>
        public const string IncreasePmVisitFrequencyName = "Increase PM Visit Frequency";

        /// <summary>
        /// Perform Software Update
        /// </summary>
        public const string PerformSoftwareUpdateCode = "PerformSoftwareUpdate";

        /// <summary>
        /// Perform Software Update
        /// </summary>
        public const string PerformSoftwareUpdateName = "Perform Software Update";

        /// <summary>
        /// Perform Comprehensive Pm
        /// </summary>
        public const string PerformComprehensivePmCode = "PerformComprehensivePm";

        /// <summary>
        /// Perform Comprehensive Pm
        /// </summary>
        public const string PerformComprehensivePmName = "Perform Comprehensive PM";

        /// <summary>
        /// Perform System Calibration
        /// </summary>
        public const string PerformSystemCalibrationCode = "PerformSystemCalibration";

        /// <summary>
        /// Perform System Calibration
        /// </summary>
        public const string PerformSystemCalibrationName = "Perform System Calibration";

        /// <summary>
        /// Perform Mid Re-Calibration
        /// </summary>
        public const string PerformMidReCalibrationCode = "PerformMidReCalibration";

        /// <summary>
        /// Perform Mid Re-Calibration
        /// </summary>
        public const string PerformMidReCalibrationName = "Perform MID Re-Calibration";

        /// <summary>
        /// Measuring Surface
        /// </summary>
        public const string MeasuringSurfaceCode = "MeasuringSurface";

        /// <summary>
        /// Measuring Surface
        /// </summary>
        public const string MeasuringSurfaceName = "Measuring Surface";

        /// <summary>
        /// Support Structure
        /// </summary>
        public const string SupportStructureCode = "SupportStructure";

        /// <summary>
        /// Support Structure
        /// </summary>
        public const string SupportStructureName = "Support Structure";

        /// <summary>
        /// Mirror
        /// </summary>
        public const string MirrorCode = "Mirror";

        /// <summary>
        /// Mirror
        /// </summary>
        public const string MirrorName = "Mirror";

        /// <summary>
        /// Camera Lighting
        /// </summary>
        public const string CameraLightingCode = "CameraLighting";

        /// <summary>
        /// Camera Lighting
        /// </summary>
        public const string CameraLightingName = "Camera Lighting";

        /// <summary>
        /// Camera
        /// </summary>
        public const string CameraCode = "Camera";

        /// <summary>
        /// Camera
        /// </summary>
        public const string CameraName = "Camera";
        /// <summary>
        /// Lighting
        /// </summary>
        public const string LightingCode = "Lighting";

        /// <summary>
        /// Lighting
        /// </summary>
        public const string LightingName = "Lighting";

        /// <summary>
        /// Perform Mirror Calibration
        /// </summary>
        public const string PerformMirrorCalibrationCode = "PerformMirrorCalibration";

        /// <summary>
        /// Perform Mirror Calibration
        /// </summary>
        public const string PerformMirrorCalibrationName = "Perform Mirror Calibration";

        /// <summary>
        /// Perform Backup
        /// </summary>
        public const string PerformBackupCode = "PerformBackup";

        /// <summary>
        /// Perform Backup
        /// </summary>
        public const string PerformBackupName = "Perform Backup";
    }
}
