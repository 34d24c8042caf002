/*
 * Supplies a fixed set of string keys through a static class whose read-only properties each
 * return a literal spelled exactly like the property's own name, so Title yields "Title" and EStop
 * yields "EStop". No state is held and no call order matters: every access evaluates an expression
 * body that hands back the same literal. Property names must be unique within a class, and each
 * value copies its name, so the values are unique too. Entries differ only in their text,
 * including groups that share a prefix or a suffix such as PFC, Zone or Header.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Services
{
    /// <summary>
    /// Being static, the class cannot be instantiated, derived from or given instance members.
    /// Callers read keys as PerformanceVerificationQuestionKeyList.Title and so on, and nothing
    /// here can change at run time because no property has a setter.
    /// </summary>
    public static class PerformanceVerificationQuestionKeyList
    {
        /// <summary>
        /// Get-only properties are not compile-time constants, so none of these keys can serve as a
        /// switch case label, a constant pattern or an attribute argument; comparisons against them
        /// need ordinary equality checks or a lookup table. Renaming a property leaves its returned
        /// text unchanged unless the literal is edited too, and then name and value no longer
        /// match.
        /// </summary>
        public static string Title { get => "Title"; }

        /// <summary>
        /// The six CheckSpeed keys here and the six CheckSpeedZone keys below pair up by suffix:
        /// ChangeOfThroughput, ExternalSignal, Fieldbus, ExternalGuideVoltage, ZoneSetting and
        /// ManualAdjustment. String equality in .NET is ordinal, case-sensitive and whole-string,
        /// so CheckSpeedFieldbus never equals CheckSpeedZoneFieldbus.
        /// </summary>
        public static string CheckSpeedChangeOfThroughput { get => "CheckSpeedChangeOfThroughput"; }
        public static string CheckSpeedExternalSignal { get => "CheckSpeedExternalSignal"; }
        public static string CheckSpeedFieldbus { get => "CheckSpeedFieldbus"; }
        public static string CheckSpeedExternalGuideVoltage { get => "CheckSpeedExternalGuideVoltage"; }
        public static string CheckSpeedZoneSetting { get => "CheckSpeedZoneSetting"; }
        public static string CheckSpeedManualAdjustment { get => "CheckSpeedManualAdjustment"; }
        /// <summary>
        /// A key built at run time by joining "CheckSpeedZone" and "Fieldbus" equals
        /// CheckSpeedZoneFieldbus only if every character matches, including case;
        /// "CheckSpeedzoneFieldbus" would not match.
        /// </summary>
        public static string CheckSpeedZoneChangeOfThroughput { get => "CheckSpeedZoneChangeOfThroughput"; }
        public static string CheckSpeedZoneExternalSignal { get => "CheckSpeedZoneExternalSignal"; }
        public static string CheckSpeedZoneFieldbus { get => "CheckSpeedZoneFieldbus"; }
        public static string CheckSpeedZoneExternalGuideVoltage { get => "CheckSpeedZoneExternalGuideVoltage"; }
        /// <summary>
        /// Zone appears twice because the CheckSpeedZone prefix is followed by the ZoneSetting
        /// suffix from the pairing above; the returned text keeps both occurrences.
        /// </summary>
        public static string CheckSpeedZoneZoneSetting { get => "CheckSpeedZoneZoneSetting"; }
        public static string CheckSpeedZoneManualAdjustment { get => "CheckSpeedZoneManualAdjustment"; }
        public static string ParalelitySidegripConveyors { get => "ParalelitySidegripConveyors"; }
        public static string ParalelityBeltConveyors { get => "ParalelityBeltConveyors"; }
        public static string DelayedMotorStop { get => "DelayedMotorStop"; }
        public static string DelayedMotorStart { get => "DelayedMotorStart"; }
        public static string InfeedTimingControl { get => "InfeedTimingControl"; }
        public static string TouchscreenCalibration { get => "TouchscreenCalibration"; }
        /// <summary>
        /// OpenFlapDetectionSideTBC and OpenFlapDetectionSide are separate keys. A
        /// StartsWith("OpenFlapDetectionSide") test would accept both, while an equality test keeps
        /// them apart.
        /// </summary>
        public static string OpenFlapDetectionSideTBC { get => "OpenFlapDetectionSideTBC"; }
        public static string OpenFlapDetectionSide { get => "OpenFlapDetectionSide"; }
        public static string OpenFlapDetectionTop { get => "OpenFlapDetectionTop"; }
        /// <summary>
        /// ProductLengthTest, ProductLength and ProductLengthReject all begin with "ProductLength".
        /// Only an exact comparison tells them apart.
        /// </summary>
        public static string ProductLengthTest { get => "ProductLengthTest"; }
        /// <summary>
        /// The PFC suffix makes this a separate value from PressureMonitoring on the next line, and
        /// the same holds for every other key that has a PFC twin.
        /// </summary>
        public static string PressureMonitoringPFC { get => "PressureMonitoringPFC"; }
        public static string PressureMonitoring { get => "PressureMonitoring"; }
        public static string ProductCollectionArea { get => "ProductCollectionArea"; }
        public static string RejectionCounterCheckInfeed { get => "RejectionCounterCheckInfeed"; }
        public static string RejectionCounterCheckOutfeed { get => "RejectionCounterCheckOutfeed"; }
        public static string RejectVerificationLightBarrier { get => "RejectVerificationLightBarrier"; }
        /// <summary>
        /// Each Add-prefixed key is a distinct value from the key on the line above it, so
        /// "AddRejectVerificationLightBarrier" never equals "RejectVerificationLightBarrier".
        /// </summary>
        public static string AddRejectVerificationLightBarrier { get => "AddRejectVerificationLightBarrier"; }
        public static string RejectVerificationLightCurtain { get => "RejectVerificationLightCurtain"; }
        public static string AddRejectVerificationLightCurtain { get => "AddRejectVerificationLightCurtain"; }
        public static string StopperUnit { get => "StopperUnit"; }
        public static string ActionInputPFC { get => "ActionInputPFC"; }
        public static string BackupDetectionConveyorStop { get => "BackupDetectionConveyorStop"; }
        /// <summary>
        /// BackupDetectionConveyorStop and BackupDetectionConveyorStopPFC differ only by the
        /// trailing PFC. The three BackupDetectionInput keys below repeat the same pattern with
        /// Input added after BackupDetection.
        /// </summary>
        public static string BackupDetectionConveyorStopPFC { get => "BackupDetectionConveyorStopPFC"; }
        public static string BackupDetectionRejection { get => "BackupDetectionRejection"; }
        public static string BackupDetectionInputConveyorStop { get => "BackupDetectionInputConveyorStop"; }
        public static string BackupDetectionInputConveyorStopPFC { get => "BackupDetectionInputConveyorStopPFC"; }
        public static string BackupDetectionInputRejection { get => "BackupDetectionInputRejection"; }
        public static string ExternalConveyorControlledCW { get => "ExternalConveyorControlledCW"; }
        public static string ExternalMotorControl { get => "ExternalMotorControl"; }
        public static string ExternalStartStop { get => "ExternalStartStop"; }
        public static string PotentialFreeContact { get => "PotentialFreeContact"; }
        public static string FinalEvaluationInputPFC { get => "FinalEvaluationInputPFC"; }
        public static string ResetCounterInputPFC { get => "ResetCounterInputPFC"; }
        public static string BatchEndInputPFC { get => "BatchEndInputPFC"; }
        public static string EndOfProductionHour { get => "EndOfProductionHour"; }
        public static string EndOfStatisticInterval { get => "EndOfStatisticInterval"; }
        public static string EndOfBatch { get => "EndOfBatch"; }
        public static string AfterFinalEvaluationOutputPFC { get => "AfterFinalEvaluationOutputPFC"; }
        public static string ClassificationSignalsPFC { get => "ClassificationSignalsPFC"; }
        public static string SignallingDevice { get => "SignallingDevice"; }
        public static string BinaryArticleNo { get => "BinaryArticleNo"; }
        public static string MultievaluationPFC { get => "MultievaluationPFC"; }
        public static string MultievaluationBarCode { get => "MultievaluationBarCode"; }
        public static string IncreasedEmergencyStopCategory { get => "IncreasedEmergencyStopCategory"; }
        public static string AdditionalEmergencyStopPushButton { get => "AdditionalEmergencyStopPushButton"; }
        public static string EmergencyStopInputContact { get => "EmergencyStopInputContact"; }
        public static string EmergencyStopPushButton { get => "EmergencyStopPushButton"; }
        public static string CheckUnlockBins { get => "CheckUnlockBins"; }
        public static string CheckUnderloadReject { get => "CheckUnderloadReject"; }
        public static string CheckOverloadReject { get => "CheckOverloadReject"; }
        public static string CheckLoadcellErrorReject { get => "CheckLoadcellErrorReject"; }
        public static string CheckSpacingFaultReject { get => "CheckSpacingFaultReject"; }
        public static string CheckSortingResults { get => "CheckSortingResults"; }
        public static string MetalDetectorMonitoring { get => "MetalDetectorMonitoring"; }
        public static string MetalDetectorInput { get => "MetalDetectorInput"; }
        public static string MetalDetectorCon { get => "MetalDetectorCon"; }
        public static string ProductChangeOver { get => "ProductChangeOver"; }
        public static string InhibitTime { get => "InhibitTime"; }
        public static string JamDetection { get => "JamDetection"; }
        public static string BackupAction { get => "BackupAction"; }
        public static string Contacts { get => "Contacts"; }
        public static string BarcodeScanner { get => "BarcodeScanner"; }
        /// <summary>
        /// The six SuccesiveErrors keys combine an optional XY part with ConveyorStop,
        /// ConveyorStopPFC or PFC. Each literal repeats its property name letter for letter, so
        /// text spelled any other way will not match.
        /// </summary>
        public static string SuccesiveErrorsConveyorStop { get => "SuccesiveErrorsConveyorStop"; }
        public static string SuccesiveErrorsConveyorStopPFC { get => "SuccesiveErrorsConveyorStopPFC"; }
        public static string SuccesiveErrorsPFC { get => "SuccesiveErrorsPFC"; }
        public static string SuccesiveErrorsXYConveyorStop { get => "SuccesiveErrorsXYConveyorStop"; }
        public static string SuccesiveErrorsXYConveyorStopPFC { get => "SuccesiveErrorsXYConveyorStopPFC"; }
        public static string SuccesiveErrorsXYPFC { get => "SuccesiveErrorsXYPFC"; }
        public static string SikoNumericIndicator { get => "SikoNumericIndicator"; }
        public static string ProductLength { get => "ProductLength"; }
        public static string ProductLengthReject { get => "ProductLengthReject"; }
        public static string ControlFactorBoostFactor { get => "ControlFactorBoostFactor"; }
        public static string OptimalOverfill { get => "OptimalOverfill"; }
        public static string CombinationStatistics { get => "CombinationStatistics"; }
        public static string BoostMode { get => "BoostMode"; }
        public static string FBCRead { get => "FBCRead"; }
        public static string GlidingLimits { get => "GlidingLimits"; }
        public static string MeanValueTrend { get => "MeanValueTrend"; }
        public static string LoginServer { get => "LoginServer"; }
        public static string LocalAuditTrail { get => "LocalAuditTrail"; }
        public static string DomainLogIn { get => "DomainLogIn"; }
        /// <summary>
        /// A Contains("AuditTrail") test on these values matches three keys: LocalAuditTrail,
        /// AuditTrailTransfer and AuditTrail.
        /// </summary>
        public static string AuditTrailTransfer { get => "AuditTrailTransfer"; }
        public static string BinFullAllowance { get => "BinFullAllowance"; }
        public static string VolumeFilling { get => "VolumeFilling"; }
        public static string CountingPcs { get => "CountingPcs"; }
        public static string GeneralStatistics { get => "GeneralStatistics"; }
        public static string TareCommunicatedToGrossWeigher { get => "TareCommunicatedToGrossWeigher"; }
        public static string TareReceivedByGrossWeigher { get => "TareReceivedByGrossWeigher"; }
        public static string QueueSizeSettingCorrect { get => "QueueSizeSettingCorrect"; }
        public static string IPT { get => "IPT"; }
        public static string Spotcheck { get => "Spotcheck"; }
        /// <summary>
        /// SamplRejecter and the SampleRejecter key further down have different text, so the two
        /// are never equal.
        /// </summary>
        public static string SamplRejecter { get => "SamplRejecter"; }
        public static string SPCTrend { get => "SPCTrend"; }
        public static string FillHeadTest { get => "FillHeadTest"; }
        public static string OPCServer { get => "OPCServer"; }
        public static string Weihenstephan { get => "Weihenstephan"; }
        public static string ProdX { get => "ProdX"; }
        public static string GaReCo { get => "GaReCo"; }
        public static string DalrirexMESInterface { get => "DalrirexMESInterface"; }
        public static string EthernetWeighData { get => "EthernetWeighData"; }
        public static string SerialWeighData { get => "SerialWeighData"; }
        public static string FreeWeigh { get => "FreeWeigh"; }
        public static string FAWEMAProtocol { get => "FAWEMAProtocol"; }
        public static string SartoriusProControl { get => "SartoriusProControl"; }
        /// <summary>
        /// The four keys here begin with Fieldbus, while CheckSpeedFieldbus and
        /// CheckSpeedZoneFieldbus end with it. A StartsWith("Fieldbus") filter over all values
        /// selects exactly these four.
        /// </summary>
        public static string FieldbusDeviceNet { get => "FieldbusDeviceNet"; }
        public static string FieldbusPROFINET { get => "FieldbusPROFINET"; }
        public static string FieldbusEthernetIP { get => "FieldbusEthernetIP"; }
        public static string FieldbusProfibusDP { get => "FieldbusProfibusDP"; }
        public static string AuditTrail { get => "AuditTrail"; }
        public static string DomainServer { get => "DomainServer"; }
        public static string RejectVerify { get => "RejectVerify"; }
        public static string CountercheckUpstreamWLB { get => "CountercheckUpstreamWLB"; }
        public static string CountercheckGOODPath { get => "CountercheckGOODPath"; }
        public static string ClearUpBelts { get => "ClearUpBelts"; }
        public static string RejectOnStart { get => "RejectOnStart"; }
        public static string PreSelection { get => "PreSelection"; }
        public static string InfeedTimingSeparationBelt { get => "InfeedTimingSeparationBelt"; }
        public static string InfeedTimingInfeedTimingScrew { get => "InfeedTimingInfeedTimingScrew"; }
        public static string InfeedTimingExternalContact { get => "InfeedTimingExternalContact"; }
        public static string AdvancedMotorControl { get => "AdvancedMotorControl"; }
        public static string DelayedMotorStartPrepare { get => "DelayedMotorStartPrepare"; }
        public static string TestLoadCoding { get => "TestLoadCoding"; }
        public static string ZoneLights { get => "ZoneLights"; }
        /// <summary>
        /// ExtraCounterAction and ExtraCounterActions further down differ only by a final s and are
        /// separate keys.
        /// </summary>
        public static string ExtraCounterAction { get => "ExtraCounterAction"; }
        public static string MessageAction { get => "MessageAction"; }
        public static string GenericNetworkPrinterDriver { get => "GenericNetworkPrinterDriver"; }
        public static string PrintingDevicePrintstick { get => "PrintingDevicePrintstick"; }
        public static string AdditionalPrintstick { get => "AdditionalPrintstick"; }
        public static string TicketPrinter { get => "TicketPrinter"; }
        public static string USBPrinter { get => "USBPrinter"; }
        public static string ShapeAdjustment { get => "ShapeAdjustment"; }
        public static string ReducedPitch { get => "ReducedPitch"; }
        public static string ExtendedWeighTiming { get => "ExtendedWeighTiming"; }
        public static string ErrorInput { get => "ErrorInput"; }
        public static string ActionInput { get => "ActionInput"; }
        public static string CameraDataValid { get => "CameraDataValid"; }
        /// <summary>
        /// ProductPulse and Produktpuls further down have different text, so the two are never
        /// equal.
        /// </summary>
        public static string ProductPulse { get => "ProductPulse"; }
        public static string ClassificationIndication { get => "ClassificationIndication"; }
        public static string ExtraCounterActions { get => "ExtraCounterActions"; }
        public static string LatestBackupTaken { get => "LatestBackupTaken"; }
        public static string BackupTakenToCustomerStorageMedium { get => "BackupTakenToCustomerStorageMedium"; }
        /// <summary>
        /// RemoteVGA and RemoteVGAHeader are distinct values. An EndsWith("Header") test separates
        /// them.
        /// </summary>
        public static string RemoteVGA { get => "RemoteVGA"; }
        public static string VNCServer { get => "VNCServer"; }
        public static string ActionCounters { get => "ActionCounters"; }
        /// <summary>
        /// PressureMonitor, PressureMonitoring and PressureMonitoringPFC all start with
        /// "PressureMonitor". A prefix test returns all three, while equality returns one.
        /// </summary>
        public static string PressureMonitor { get => "PressureMonitor"; }
        public static string Produktpuls { get => "Produktpuls"; }
        public static string ExternalBackup { get => "ExternalBackup"; }
        public static string EvenNumberOfRejects { get => "EvenNumberOfRejects"; }
        public static string ZoneConditionalRejects { get => "ZoneConditionalRejects"; }
        public static string SampleRejecter { get => "SampleRejecter"; }
        public static string MotorSlumber { get => "MotorSlumber"; }
        /// <summary>
        /// From here to ProductSeparationHeader every value ends in Header: 35 properties in all,
        /// and no key outside this block ends that way. An EndsWith("Header") filter therefore
        /// yields exactly these 35. The suffix is only part of the text, and nothing in the class
        /// links a Header key to any other key.
        /// </summary>
        public static string BeltSpeedComparisonTerminalHeader { get => "BeltSpeedComparisonTerminalHeader"; }
        public static string WeighingLightBarrierHeader { get => "WeighingLightBarrierHeader"; }
        public static string MultiEvaluationHeader { get => "MultiEvaluationHeader"; }
        public static string ExtendedSuccErrHeader { get => "ExtendedSuccErrHeader"; }
        /// <summary>
        /// FeedbackControlHeader and the FeedbackControl key below are separate values that share a
        /// prefix.
        /// </summary>
        public static string FeedbackControlHeader { get => "FeedbackControlHeader"; }
        public static string TareGrossHeader { get => "TareGrossHeader"; }
        public static string InterfaceHeader { get => "InterfaceHeader"; }
        public static string LogInServerHeader { get => "LogInServerHeader"; }
        public static string MotorControlHeader { get => "MotorControlHeader"; }
        public static string ShapeCompensationHeader { get => "ShapeCompensationHeader"; }
        public static string PackMLMachineStatusHeader { get => "PackMLMachineStatusHeader"; }
        public static string SoftwareOptionsHeader { get => "SoftwareOptionsHeader"; }
        public static string CombinationSystemsHeader { get => "CombinationSystemsHeader"; }
        public static string ProductSortingDevicesHeader { get => "ProductSortingDevicesHeader"; }
        public static string ElectricalAndSensorHeader { get => "ElectricalAndSensorHeader"; }
        public static string DynamicWeighingHeader { get => "DynamicWeighingHeader"; }
        public static string ProductHandlingHeader { get => "ProductHandlingHeader"; }
        public static string OptionsHeader { get => "OptionsHeader"; }
        public static string DueDiligenceHeader { get => "DueDiligenceHeader"; }
        public static string LineIntegrationHeader { get => "LineIntegrationHeader"; }
        public static string ProductSetupAndChangeoversHeader { get => "ProductSetupAndChangeoversHeader"; }
        public static string EmergencyStopHeader { get => "EmergencyStopHeader"; }
        public static string SortingHeader { get => "SortingHeader"; }
        public static string MetalDetectorHeader { get => "MetalDetectorHeader"; }
        public static string VisionHeader { get => "VisionHeader"; }
        public static string ProductErrorDetectionHeader { get => "ProductErrorDetectionHeader"; }
        public static string ProcessOptimizationHeader { get => "ProcessOptimizationHeader"; }
        public static string RejectHeader { get => "RejectHeader"; }
        public static string ReportsHeader { get => "ReportsHeader"; }
        public static string BackupHeader { get => "BackupHeader"; }
        public static string RemoteVGAHeader { get => "RemoteVGAHeader"; }
        public static string CustomizedOptionsHeader { get => "CustomizedOptionsHeader"; }
        public static string StatisticsHeader { get => "StatisticsHeader"; }
        public static string TransferHeader { get => "TransferHeader"; }
        public static string ProductSeparationHeader { get => "ProductSeparationHeader"; }
        /// <summary>
        /// Keys resume after the Header block. Their position in the class does not affect their
        /// values.
        /// </summary>
        public static string BarcodeVerification { get => "BarcodeVerification"; }
        /// <summary>
        /// EStop, EmergencyStopPushButton, EmergencyStopInputContact and
        /// AdditionalEmergencyStopPushButton are four distinct values. A prefix test on
        /// "EmergencyStop" returns two of them and misses EStop and
        /// AdditionalEmergencyStopPushButton.
        /// </summary>
        public static string EStop { get => "EStop"; }
        public static string BottomInspection { get => "BottomInspection"; }
        /// <summary>
        /// LabelInspection360 starts with the text of LabelInspection on the next line, so a
        /// StartsWith("LabelInspection") test matches both.
        /// </summary>
        public static string LabelInspection360 { get => "LabelInspection360"; }
        public static string LabelInspection { get => "LabelInspection"; }
        public static string FeedbackControl { get => "FeedbackControl"; }
        public static string BoxStatistics { get => "BoxStatistics"; }
        /// <summary>
        /// With these three, an EndsWith("Transfer") filter over all values matches four keys:
        /// AuditTrailTransfer, UpdateTransfer, BackupFilesTransfer and PrintFilesTransfer.
        /// TransferHeader is excluded because it ends in Header.
        /// </summary>
        public static string UpdateTransfer { get => "UpdateTransfer"; }
        public static string BackupFilesTransfer { get => "BackupFilesTransfer"; }
        public static string PrintFilesTransfer { get => "PrintFilesTransfer"; }
    }
}
