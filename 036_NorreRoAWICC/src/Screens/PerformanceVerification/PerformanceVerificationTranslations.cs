/*
 * Holds the text of one screen as string properties, each tied to a key string that matches the
 * property's own name. Each getter passes its key to the inherited Get. Each setter passes the new
 * value and the key to the inherited Set. The class declares no fields, so the text lives wherever
 * the Translation base stores it. The overridden Init fills the keys with English text: a "PV
 * Checklist" title, item texts, group labels on properties ending in Header, and four closing
 * texts such as "Good/Pass" and "Not Applicable".
 */
using System;
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.PerformanceVerification
{
    /// <summary>
    /// The attribute gives the class two string arguments. Whatever code reads the attribute
    /// decides what they mean, so keep both values as they are when you add or edit entries below.
    /// </summary>
    [Translation("Awicc", "PerformanceVerification")]
    public class PerformanceVerificationTranslations : Translation
    {
        /// <summary>
        /// Get("Title") reads the entry under the key "Title". Init later calls Set("PV Checklist",
        /// "Title") through the setter, and that call writes under the same key. Both directions
        /// use one key, so they always address the same entry.
        /// </summary>
        public string Title
        {
            // Get receives only the key. It does not receive the property name, so the literal
            // here alone decides which stored entry is read.
            get { return Get("Title"); }
            // Set takes the value first and the key second. If you copy this pattern for a new
            // property and swap the two arguments, the text becomes the key and the key becomes
            // the value.
            set { Set(value, "Title"); }
        }

        /// <summary>
        /// This is the first item-text entry. Each entry that follows uses the same shape: the
        /// getter reads and the setter writes under a literal that spells the property name
        /// exactly. A new entry needs both literals updated together.
        /// </summary>
        public string CheckSpeedChangeOfThroughput
        {
            get { return Get("CheckSpeedChangeOfThroughput"); }
            set { Set(value, "CheckSpeedChangeOfThroughput"); }
        }

        /// <summary>
        /// The key is a plain literal, not derived from the member. A rename tool that renames the
        /// property leaves "CheckSpeedExternalSignal" unchanged, so stored text is still found
        /// under the old key.
        /// </summary>
        public string CheckSpeedExternalSignal
        {
            get { return Get("CheckSpeedExternalSignal"); }
            set { Set(value, "CheckSpeedExternalSignal"); }
        }

        /// <summary>
        /// This property and CheckSpeedZoneFieldbus further down are separate keys. Editing one of
        /// their texts does not affect the other, even though the two strings in Init differ only
        /// by the word "zones".
        /// </summary>
        public string CheckSpeedFieldbus
        {
            get { return Get("CheckSpeedFieldbus"); }
            set { Set(value, "CheckSpeedFieldbus"); }
        }

        /// <summary>
        /// The getter and setter literals must match each other. If only one of them changes, reads
        /// and writes go to different entries, and a value assigned here would not come back from
        /// the getter.
        /// </summary>
        public string CheckSpeedExternalGuideVoltage
        {
            get { return Get("CheckSpeedExternalGuideVoltage"); }
            set { Set(value, "CheckSpeedExternalGuideVoltage"); }
        }

        /// <summary>
        /// CheckSpeedZoneSetting and CheckSpeedZoneZoneSetting are two different keys. The first
        /// completes the "speed change" series and the second completes the "speed zones change"
        /// series.
        /// </summary>
        public string CheckSpeedZoneSetting
        {
            get { return Get("CheckSpeedZoneSetting"); }
            set { Set(value, "CheckSpeedZoneSetting"); }
        }

        public string CheckSpeedManualAdjustment
        {
            get { return Get("CheckSpeedManualAdjustment"); }
            set { Set(value, "CheckSpeedManualAdjustment"); }
        }

        /// <summary>
        /// This starts the six "speed zones" keys. Each one pairs by name with one of the six
        /// "speed" keys above it, and Init gives both series the same six trigger endings.
        /// </summary>
        public string CheckSpeedZoneChangeOfThroughput
        {
            get { return Get("CheckSpeedZoneChangeOfThroughput"); }
            set { Set(value, "CheckSpeedZoneChangeOfThroughput"); }
        }

        public string CheckSpeedZoneExternalSignal
        {
            get { return Get("CheckSpeedZoneExternalSignal"); }
            set { Set(value, "CheckSpeedZoneExternalSignal"); }
        }

        public string CheckSpeedZoneFieldbus
        {
            get { return Get("CheckSpeedZoneFieldbus"); }
            set { Set(value, "CheckSpeedZoneFieldbus"); }
        }

        public string CheckSpeedZoneExternalGuideVoltage
        {
            get { return Get("CheckSpeedZoneExternalGuideVoltage"); }
            set { Set(value, "CheckSpeedZoneExternalGuideVoltage"); }
        }

        public string CheckSpeedZoneZoneSetting
        {
            get { return Get("CheckSpeedZoneZoneSetting"); }
            set { Set(value, "CheckSpeedZoneZoneSetting"); }
        }

        public string CheckSpeedZoneManualAdjustment
        {
            get { return Get("CheckSpeedZoneManualAdjustment"); }
            set { Set(value, "CheckSpeedZoneManualAdjustment"); }
        }

        /// <summary>
        /// The key keeps the property's exact spelling, "Paralelity". Changing the spelling inside
        /// either literal changes which stored entry Get and Set address, so any text already
        /// stored under the current key would no longer be reached.
        /// </summary>
        public string ParalelitySidegripConveyors
        {
            get { return Get("ParalelitySidegripConveyors"); }
            set { Set(value, "ParalelitySidegripConveyors"); }
        }

        public string ParalelityBeltConveyors
        {
            get { return Get("ParalelityBeltConveyors"); }
            set { Set(value, "ParalelityBeltConveyors"); }
        }

        /// <summary>
        /// DelayedMotorStart and DelayedMotorStartPrepare further down are distinct keys. Each
        /// holds its own text, and one does not fall back to the other.
        /// </summary>
        public string DelayedMotorStop
        {
            get { return Get("DelayedMotorStop"); }
            set { Set(value, "DelayedMotorStop"); }
        }

        public string DelayedMotorStart
        {
            get { return Get("DelayedMotorStart"); }
            set { Set(value, "DelayedMotorStart"); }
        }

        /// <summary>
        /// This key and the three InfeedTiming keys later in the class are independent entries.
        /// Init gives each a different bracketed code inside its text.
        /// </summary>
        public string InfeedTimingControl
        {
            get { return Get("InfeedTimingControl"); }
            set { Set(value, "InfeedTimingControl"); }
        }

        public string TouchscreenCalibration
        {
            get { return Get("TouchscreenCalibration"); }
            set { Set(value, "TouchscreenCalibration"); }
        }

        /// <summary>
        /// OpenFlapDetectionSideTBC and OpenFlapDetectionSide share a prefix but are separate keys.
        /// A lookup by one name never returns the other's text.
        /// </summary>
        public string OpenFlapDetectionSideTBC
        {
            get { return Get("OpenFlapDetectionSideTBC"); }
            set { Set(value, "OpenFlapDetectionSideTBC"); }
        }

        public string OpenFlapDetectionSide
        {
            get { return Get("OpenFlapDetectionSide"); }
            set { Set(value, "OpenFlapDetectionSide"); }
        }

        public string OpenFlapDetectionTop
        {
            get { return Get("OpenFlapDetectionTop"); }
            set { Set(value, "OpenFlapDetectionTop"); }
        }

        public string ProductLengthTest
        {
            get { return Get("ProductLengthTest"); }
            set { Set(value, "ProductLengthTest"); }
        }

        /// <summary>
        /// PressureMonitoringPFC, PressureMonitoring and the later PressureMonitor are three
        /// separate keys. Init gives each its own string.
        /// </summary>
        public string PressureMonitoringPFC
        {
            get { return Get("PressureMonitoringPFC"); }
            set { Set(value, "PressureMonitoringPFC"); }
        }

        public string PressureMonitoring
        {
            get { return Get("PressureMonitoring"); }
            set { Set(value, "PressureMonitoring"); }
        }

        public string ProductCollectionArea
        {
            get { return Get("ProductCollectionArea"); }
            set { Set(value, "ProductCollectionArea"); }
        }

        /// <summary>
        /// RejectionCounterCheckInfeed and RejectionCounterCheckOutfeed form a pair of keys. The
        /// text for each is set independently in Init.
        /// </summary>
        public string RejectionCounterCheckInfeed
        {
            get { return Get("RejectionCounterCheckInfeed"); }
            set { Set(value, "RejectionCounterCheckInfeed"); }
        }

        public string RejectionCounterCheckOutfeed
        {
            get { return Get("RejectionCounterCheckOutfeed"); }
            set { Set(value, "RejectionCounterCheckOutfeed"); }
        }

        /// <summary>
        /// This key and AddRejectVerificationLightBarrier are separate. The "Add." prefix appears
        /// only in the second one's text, and the same split applies to the two LightCurtain keys.
        /// </summary>
        public string RejectVerificationLightBarrier
        {
            get { return Get("RejectVerificationLightBarrier"); }
            set { Set(value, "RejectVerificationLightBarrier"); }
        }

        public string AddRejectVerificationLightBarrier
        {
            get { return Get("AddRejectVerificationLightBarrier"); }
            set { Set(value, "AddRejectVerificationLightBarrier"); }
        }

        public string RejectVerificationLightCurtain
        {
            get { return Get("RejectVerificationLightCurtain"); }
            set { Set(value, "RejectVerificationLightCurtain"); }
        }

        public string AddRejectVerificationLightCurtain
        {
            get { return Get("AddRejectVerificationLightCurtain"); }
            set { Set(value, "AddRejectVerificationLightCurtain"); }
        }

        /// <summary>
        /// This is a getter/setter pair like every other entry. The property name and the key both
        /// read "StopperUnit".
        /// </summary>
        public string StopperUnit
        {
            get { return Get("StopperUnit"); }
            set { Set(value, "StopperUnit"); }
        }

        public string ActionInputPFC
        {
            get { return Get("ActionInputPFC"); }
            set { Set(value, "ActionInputPFC"); }
        }

        /// <summary>
        /// This starts a group of six backup-detection keys. Three are plain and three cover the
        /// input side, and each has a PFC and a non-PFC form where Init gives one.
        /// </summary>
        public string BackupDetectionConveyorStop
        {
            get { return Get("BackupDetectionConveyorStop"); }
            set { Set(value, "BackupDetectionConveyorStop"); }
        }

        public string BackupDetectionConveyorStopPFC
        {
            get { return Get("BackupDetectionConveyorStopPFC"); }
            set { Set(value, "BackupDetectionConveyorStopPFC"); }
        }

        public string BackupDetectionRejection
        {
            get { return Get("BackupDetectionRejection"); }
            set { Set(value, "BackupDetectionRejection"); }
        }

        public string BackupDetectionInputConveyorStop
        {
            get { return Get("BackupDetectionInputConveyorStop"); }
            set { Set(value, "BackupDetectionInputConveyorStop"); }
        }

        public string BackupDetectionInputConveyorStopPFC
        {
            get { return Get("BackupDetectionInputConveyorStopPFC"); }
            set { Set(value, "BackupDetectionInputConveyorStopPFC"); }
        }

        public string BackupDetectionInputRejection
        {
            get { return Get("BackupDetectionInputRejection"); }
            set { Set(value, "BackupDetectionInputRejection"); }
        }

        /// <summary>
        /// The key string matches the property name, including the capitalised suffix "CW". Keys
        /// are plain strings, so a change in letter case creates a different key unless the store
        /// ignores case. That store is not part of this class.
        /// </summary>
        public string ExternalConveyorControlledCW
        {
            get { return Get("ExternalConveyorControlledCW"); }
            set { Set(value, "ExternalConveyorControlledCW"); }
        }

        public string ExternalMotorControl
        {
            get { return Get("ExternalMotorControl"); }
            set { Set(value, "ExternalMotorControl"); }
        }

        public string ExternalStartStop
        {
            get { return Get("ExternalStartStop"); }
            set { Set(value, "ExternalStartStop"); }
        }

        public string PotentialFreeContact
        {
            get { return Get("PotentialFreeContact"); }
            set { Set(value, "PotentialFreeContact"); }
        }

        /// <summary>
        /// This is one of three input entries that end in "InputPFC": FinalEvaluationInputPFC,
        /// ResetCounterInputPFC and BatchEndInputPFC. Each is its own key.
        /// </summary>
        public string FinalEvaluationInputPFC
        {
            get { return Get("FinalEvaluationInputPFC"); }
            set { Set(value, "FinalEvaluationInputPFC"); }
        }

        public string ResetCounterInputPFC
        {
            get { return Get("ResetCounterInputPFC"); }
            set { Set(value, "ResetCounterInputPFC"); }
        }

        public string BatchEndInputPFC
        {
            get { return Get("BatchEndInputPFC"); }
            set { Set(value, "BatchEndInputPFC"); }
        }

        /// <summary>
        /// This is one of four output entries, along with EndOfStatisticInterval, EndOfBatch and
        /// AfterFinalEvaluationOutputPFC. Init writes text under each key.
        /// </summary>
        public string EndOfProductionHour
        {
            get { return Get("EndOfProductionHour"); }
            set { Set(value, "EndOfProductionHour"); }
        }

        public string EndOfStatisticInterval
        {
            get { return Get("EndOfStatisticInterval"); }
            set { Set(value, "EndOfStatisticInterval"); }
        }

        public string EndOfBatch
        {
            get { return Get("EndOfBatch"); }
            set { Set(value, "EndOfBatch"); }
        }

        public string AfterFinalEvaluationOutputPFC
        {
            get { return Get("AfterFinalEvaluationOutputPFC"); }
            set { Set(value, "AfterFinalEvaluationOutputPFC"); }
        }

        /// <summary>
        /// ClassificationSignalsPFC and ClassificationIndication further down are separate keys
        /// with separate texts.
        /// </summary>
        public string ClassificationSignalsPFC
        {
            get { return Get("ClassificationSignalsPFC"); }
            set { Set(value, "ClassificationSignalsPFC"); }
        }

        public string SignallingDevice
        {
            get { return Get("SignallingDevice"); }
            set { Set(value, "SignallingDevice"); }
        }

        /// <summary>
        /// The key is "BinaryArticleNo". The text Init stores here is a longer phrase, so looking
        /// the entry up by its display text would not find it.
        /// </summary>
        public string BinaryArticleNo
        {
            get { return Get("BinaryArticleNo"); }
            set { Set(value, "BinaryArticleNo"); }
        }

        public string MultievaluationPFC
        {
            get { return Get("MultievaluationPFC"); }
            set { Set(value, "MultievaluationPFC"); }
        }

        public string MultievaluationBarCode
        {
            get { return Get("MultievaluationBarCode"); }
            set { Set(value, "MultievaluationBarCode"); }
        }

        /// <summary>
        /// This starts four emergency-stop keys. They are independent of the shorter EStop key
        /// declared later and of the EmergencyStopHeader group label.
        /// </summary>
        public string IncreasedEmergencyStopCategory
        {
            get { return Get("IncreasedEmergencyStopCategory"); }
            set { Set(value, "IncreasedEmergencyStopCategory"); }
        }

        public string AdditionalEmergencyStopPushButton
        {
            get { return Get("AdditionalEmergencyStopPushButton"); }
            set { Set(value, "AdditionalEmergencyStopPushButton"); }
        }

        public string EmergencyStopInputContact
        {
            get { return Get("EmergencyStopInputContact"); }
            set { Set(value, "EmergencyStopInputContact"); }
        }

        public string EmergencyStopPushButton
        {
            get { return Get("EmergencyStopPushButton"); }
            set { Set(value, "EmergencyStopPushButton"); }
        }

        public string CheckUnlockBins
        {
            get { return Get("CheckUnlockBins"); }
            set { Set(value, "CheckUnlockBins"); }
        }

        /// <summary>
        /// CheckUnderloadReject, CheckOverloadReject, CheckLoadcellErrorReject and
        /// CheckSpacingFaultReject are parallel keys. Each has its own bracketed code in its Init
        /// text.
        /// </summary>
        public string CheckUnderloadReject
        {
            get { return Get("CheckUnderloadReject"); }
            set { Set(value, "CheckUnderloadReject"); }
        }

        public string CheckOverloadReject
        {
            get { return Get("CheckOverloadReject"); }
            set { Set(value, "CheckOverloadReject"); }
        }

        public string CheckLoadcellErrorReject
        {
            get { return Get("CheckLoadcellErrorReject"); }
            set { Set(value, "CheckLoadcellErrorReject"); }
        }

        public string CheckSpacingFaultReject
        {
            get { return Get("CheckSpacingFaultReject"); }
            set { Set(value, "CheckSpacingFaultReject"); }
        }

        public string CheckSortingResults
        {
            get { return Get("CheckSortingResults"); }
            set { Set(value, "CheckSortingResults"); }
        }

        /// <summary>
        /// This starts three metal-detector item keys. They are distinct from the
        /// MetalDetectorHeader group label, which has a separate key and shorter text.
        /// </summary>
        public string MetalDetectorMonitoring
        {
            get { return Get("MetalDetectorMonitoring"); }
            set { Set(value, "MetalDetectorMonitoring"); }
        }

        public string MetalDetectorInput
        {
            get { return Get("MetalDetectorInput"); }
            set { Set(value, "MetalDetectorInput"); }
        }

        public string MetalDetectorCon
        {
            get { return Get("MetalDetectorCon"); }
            set { Set(value, "MetalDetectorCon"); }
        }

        public string ProductChangeOver
        {
            get { return Get("ProductChangeOver"); }
            set { Set(value, "ProductChangeOver"); }
        }

        /// <summary>
        /// InhibitTime, JamDetection and BackupAction each get their own key. In Init they share
        /// the same bracketed code.
        /// </summary>
        public string InhibitTime
        {
            get { return Get("InhibitTime"); }
            set { Set(value, "InhibitTime"); }
        }

        public string JamDetection
        {
            get { return Get("JamDetection"); }
            set { Set(value, "JamDetection"); }
        }

        public string BackupAction
        {
            get { return Get("BackupAction"); }
            set { Set(value, "BackupAction"); }
        }

        public string Contacts
        {
            get { return Get("Contacts"); }
            set { Set(value, "Contacts"); }
        }

        public string BarcodeScanner
        {
            get { return Get("BarcodeScanner"); }
            set { Set(value, "BarcodeScanner"); }
        }

        /// <summary>
        /// The key keeps the property's spelling "Succesive", while the text Init stores says
        /// "Successive". Code that looks entries up must use the key spelling, not the display
        /// spelling.
        /// </summary>
        public string SuccesiveErrorsConveyorStop
        {
            get { return Get("SuccesiveErrorsConveyorStop"); }
            set { Set(value, "SuccesiveErrorsConveyorStop"); }
        }

        public string SuccesiveErrorsConveyorStopPFC
        {
            get { return Get("SuccesiveErrorsConveyorStopPFC"); }
            set { Set(value, "SuccesiveErrorsConveyorStopPFC"); }
        }

        public string SuccesiveErrorsPFC
        {
            get { return Get("SuccesiveErrorsPFC"); }
            set { Set(value, "SuccesiveErrorsPFC"); }
        }

        public string SuccesiveErrorsXYConveyorStop
        {
            get { return Get("SuccesiveErrorsXYConveyorStop"); }
            set { Set(value, "SuccesiveErrorsXYConveyorStop"); }
        }

        public string SuccesiveErrorsXYConveyorStopPFC
        {
            get { return Get("SuccesiveErrorsXYConveyorStopPFC"); }
            set { Set(value, "SuccesiveErrorsXYConveyorStopPFC"); }
        }

        public string SuccesiveErrorsXYPFC
        {
            get { return Get("SuccesiveErrorsXYPFC"); }
            set { Set(value, "SuccesiveErrorsXYPFC"); }
        }

        /// <summary>
        /// A plain entry. The getter reads under "SikoNumericIndicator" and the setter writes under
        /// the same literal.
        /// </summary>
        public string SikoNumericIndicator
        {
            get { return Get("SikoNumericIndicator"); }
            set { Set(value, "SikoNumericIndicator"); }
        }

        /// <summary>
        /// ProductLength, ProductLengthReject and ProductLengthTest are three keys. Init stores the
        /// text "Product Length" under ProductLength without a code, and stores bracketed codes
        /// under the other two.
        /// </summary>
        public string ProductLength
        {
            get { return Get("ProductLength"); }
            set { Set(value, "ProductLength"); }
        }

        public string ProductLengthReject
        {
            get { return Get("ProductLengthReject"); }
            set { Set(value, "ProductLengthReject"); }
        }

        /// <summary>
        /// This is the only Header-suffixed property written in the multi-line form. It behaves the
        /// same as the single-line Header properties further down.
        /// </summary>
        public string ProductSeparationHeader
        {
            get { return Get("ProductSeparationHeader"); }
            set { Set(value, "ProductSeparationHeader"); }
        }

        /// <summary>
        /// This starts four add-on keys: ControlFactorBoostFactor, OptimalOverfill,
        /// CombinationStatistics and BoostMode. Init gives all four texts the same bracketed code.
        /// </summary>
        public string ControlFactorBoostFactor
        {
            get { return Get("ControlFactorBoostFactor"); }
            set { Set(value, "ControlFactorBoostFactor"); }
        }

        public string OptimalOverfill
        {
            get { return Get("OptimalOverfill"); }
            set { Set(value, "OptimalOverfill"); }
        }

        public string CombinationStatistics
        {
            get { return Get("CombinationStatistics"); }
            set { Set(value, "CombinationStatistics"); }
        }

        public string BoostMode
        {
            get { return Get("BoostMode"); }
            set { Set(value, "BoostMode"); }
        }

        /// <summary>
        /// The key is the short form "FBCRead", and the Init text is "FBC Read" with a space. Key
        /// and text are independent strings.
        /// </summary>
        public string FBCRead
        {
            get { return Get("FBCRead"); }
            set { Set(value, "FBCRead"); }
        }

        public string GlidingLimits
        {
            get { return Get("GlidingLimits"); }
            set { Set(value, "GlidingLimits"); }
        }

        public string MeanValueTrend
        {
            get { return Get("MeanValueTrend"); }
            set { Set(value, "MeanValueTrend"); }
        }

        /// <summary>
        /// LoginServer and LogInServerHeader are different keys. They differ in case as well as in
        /// the Header suffix.
        /// </summary>
        public string LoginServer
        {
            get { return Get("LoginServer"); }
            set { Set(value, "LoginServer"); }
        }

        /// <summary>
        /// LocalAuditTrail, AuditTrailTransfer and the later AuditTrail are three keys, each with
        /// its own text.
        /// </summary>
        public string LocalAuditTrail
        {
            get { return Get("LocalAuditTrail"); }
            set { Set(value, "LocalAuditTrail"); }
        }

        public string DomainLogIn
        {
            get { return Get("DomainLogIn"); }
            set { Set(value, "DomainLogIn"); }
        }

        public string AuditTrailTransfer
        {
            get { return Get("AuditTrailTransfer"); }
            set { Set(value, "AuditTrailTransfer"); }
        }

        public string BinFullAllowance
        {
            get { return Get("BinFullAllowance"); }
            set { Set(value, "BinFullAllowance"); }
        }

        /// <summary>
        /// VolumeFilling and CountingPcs each map one key to one text. Nothing here links the two.
        /// </summary>
        public string VolumeFilling
        {
            get { return Get("VolumeFilling"); }
            set { Set(value, "VolumeFilling"); }
        }

        public string CountingPcs
        {
            get { return Get("CountingPcs"); }
            set { Set(value, "CountingPcs"); }
        }

        public string GeneralStatistics
        {
            get { return Get("GeneralStatistics"); }
            set { Set(value, "GeneralStatistics"); }
        }

        /// <summary>
        /// This starts three keys, TareCommunicatedToGrossWeigher, TareReceivedByGrossWeigher and
        /// QueueSizeSettingCorrect. Init gives their texts a shared bracketed code.
        /// </summary>
        public string TareCommunicatedToGrossWeigher
        {
            get { return Get("TareCommunicatedToGrossWeigher"); }
            set { Set(value, "TareCommunicatedToGrossWeigher"); }
        }

        public string TareReceivedByGrossWeigher
        {
            get { return Get("TareReceivedByGrossWeigher"); }
            set { Set(value, "TareReceivedByGrossWeigher"); }
        }

        public string QueueSizeSettingCorrect
        {
            get { return Get("QueueSizeSettingCorrect"); }
            set { Set(value, "QueueSizeSettingCorrect"); }
        }

        /// <summary>
        /// The key "IPT" is also the exact text Init stores under it, so the stored value and the
        /// key are equal strings.
        /// </summary>
        public string IPT
        {
            get { return Get("IPT"); }
            set { Set(value, "IPT"); }
        }

        public string Spotcheck
        {
            get { return Get("Spotcheck"); }
            set { Set(value, "Spotcheck"); }
        }

        /// <summary>
        /// SamplRejecter and SampleRejecter are two separate keys. Init writes different text to
        /// each, so changing one leaves the other as it was.
        /// </summary>
        public string SamplRejecter
        {
            get { return Get("SamplRejecter"); }
            set { Set(value, "SamplRejecter"); }
        }

        public string SPCTrend
        {
            get { return Get("SPCTrend"); }
            set { Set(value, "SPCTrend"); }
        }

        public string FillHeadTest
        {
            get { return Get("FillHeadTest"); }
            set { Set(value, "FillHeadTest"); }
        }

        public string OPCServer
        {
            get { return Get("OPCServer"); }
            set { Set(value, "OPCServer"); }
        }

        /// <summary>
        /// Several keys from here on, such as "Weihenstephan", "ProdX" and "GaReCo", have a stored
        /// text equal to the key itself.
        /// </summary>
        public string Weihenstephan
        {
            get { return Get("Weihenstephan"); }
            set { Set(value, "Weihenstephan"); }
        }

        public string ProdX
        {
            get { return Get("ProdX"); }
            set { Set(value, "ProdX"); }
        }

        public string GaReCo
        {
            get { return Get("GaReCo"); }
            set { Set(value, "GaReCo"); }
        }

        public string DalrirexMESInterface
        {
            get { return Get("DalrirexMESInterface"); }
            set { Set(value, "DalrirexMESInterface"); }
        }

        /// <summary>
        /// EthernetWeighData and SerialWeighData are parallel keys. Their Init texts differ only in
        /// the first word.
        /// </summary>
        public string EthernetWeighData
        {
            get { return Get("EthernetWeighData"); }
            set { Set(value, "EthernetWeighData"); }
        }

        public string SerialWeighData
        {
            get { return Get("SerialWeighData"); }
            set { Set(value, "SerialWeighData"); }
        }

        public string FreeWeigh
        {
            get { return Get("FreeWeigh"); }
            set { Set(value, "FreeWeigh"); }
        }

        public string FAWEMAProtocol
        {
            get { return Get("FAWEMAProtocol"); }
            set { Set(value, "FAWEMAProtocol"); }
        }

        public string SartoriusProControl
        {
            get { return Get("SartoriusProControl"); }
            set { Set(value, "SartoriusProControl"); }
        }

        /// <summary>
        /// This starts four fieldbus keys. Each Init text starts with "Fieldbus / " followed by a
        /// bus name, and the slash and spaces are part of the stored string.
        /// </summary>
        public string FieldbusDeviceNet
        {
            get { return Get("FieldbusDeviceNet"); }
            set { Set(value, "FieldbusDeviceNet"); }
        }

        public string FieldbusPROFINET
        {
            get { return Get("FieldbusPROFINET"); }
            set { Set(value, "FieldbusPROFINET"); }
        }

        public string FieldbusEthernetIP
        {
            get { return Get("FieldbusEthernetIP"); }
            set { Set(value, "FieldbusEthernetIP"); }
        }

        public string FieldbusProfibusDP
        {
            get { return Get("FieldbusProfibusDP"); }
            set { Set(value, "FieldbusProfibusDP"); }
        }

        /// <summary>
        /// AuditTrail is a separate key from LocalAuditTrail and AuditTrailTransfer. Init stores
        /// the hyphenated text "Audit-Trail" here.
        /// </summary>
        public string AuditTrail
        {
            get { return Get("AuditTrail"); }
            set { Set(value, "AuditTrail"); }
        }

        public string DomainServer
        {
            get { return Get("DomainServer"); }
            set { Set(value, "DomainServer"); }
        }

        public string RejectVerify
        {
            get { return Get("RejectVerify"); }
            set { Set(value, "RejectVerify"); }
        }

        /// <summary>
        /// CountercheckUpstreamWLB and CountercheckGOODPath are two keys. Init stores a bracketed
        /// code only under the first.
        /// </summary>
        public string CountercheckUpstreamWLB
        {
            get { return Get("CountercheckUpstreamWLB"); }
            set { Set(value, "CountercheckUpstreamWLB"); }
        }

        public string CountercheckGOODPath
        {
            get { return Get("CountercheckGOODPath"); }
            set { Set(value, "CountercheckGOODPath"); }
        }

        public string ClearUpBelts
        {
            get { return Get("ClearUpBelts"); }
            set { Set(value, "ClearUpBelts"); }
        }

        public string RejectOnStart
        {
            get { return Get("RejectOnStart"); }
            set { Set(value, "RejectOnStart"); }
        }

        public string PreSelection
        {
            get { return Get("PreSelection"); }
            set { Set(value, "PreSelection"); }
        }

        /// <summary>
        /// This starts three InfeedTiming keys: SeparationBelt, InfeedTimingScrew and
        /// ExternalContact. In Init, two of them share one bracketed code and the screw entry has
        /// its own.
        /// </summary>
        public string InfeedTimingSeparationBelt
        {
            get { return Get("InfeedTimingSeparationBelt"); }
            set { Set(value, "InfeedTimingSeparationBelt"); }
        }

        public string InfeedTimingInfeedTimingScrew
        {
            get { return Get("InfeedTimingInfeedTimingScrew"); }
            set { Set(value, "InfeedTimingInfeedTimingScrew"); }
        }

        public string InfeedTimingExternalContact
        {
            get { return Get("InfeedTimingExternalContact"); }
            set { Set(value, "InfeedTimingExternalContact"); }
        }

        public string AdvancedMotorControl
        {
            get { return Get("AdvancedMotorControl"); }
            set { Set(value, "AdvancedMotorControl"); }
        }

        public string DelayedMotorStartPrepare
        {
            get { return Get("DelayedMotorStartPrepare"); }
            set { Set(value, "DelayedMotorStartPrepare"); }
        }

        /// <summary>
        /// TestLoadCoding and ZoneLights are plain entries whose Init text is just the name split
        /// into words.
        /// </summary>
        public string TestLoadCoding
        {
            get { return Get("TestLoadCoding"); }
            set { Set(value, "TestLoadCoding"); }
        }

        public string ZoneLights
        {
            get { return Get("ZoneLights"); }
            set { Set(value, "ZoneLights"); }
        }

        public string ExtraCounterAction
        {
            get { return Get("ExtraCounterAction"); }
            set { Set(value, "ExtraCounterAction"); }
        }

        public string MessageAction
        {
            get { return Get("MessageAction"); }
            set { Set(value, "MessageAction"); }
        }

        /// <summary>
        /// This starts five printer-related keys. Each Init text is independent, and the text for
        /// USBPrinter adds words that are not in its key.
        /// </summary>
        public string GenericNetworkPrinterDriver
        {
            get { return Get("GenericNetworkPrinterDriver"); }
            set { Set(value, "GenericNetworkPrinterDriver"); }
        }

        public string PrintingDevicePrintstick
        {
            get { return Get("PrintingDevicePrintstick"); }
            set { Set(value, "PrintingDevicePrintstick"); }
        }

        public string AdditionalPrintstick
        {
            get { return Get("AdditionalPrintstick"); }
            set { Set(value, "AdditionalPrintstick"); }
        }

        public string TicketPrinter
        {
            get { return Get("TicketPrinter"); }
            set { Set(value, "TicketPrinter"); }
        }

        public string USBPrinter
        {
            get { return Get("USBPrinter"); }
            set { Set(value, "USBPrinter"); }
        }

        /// <summary>
        /// ShapeAdjustment is distinct from ShapeCompensationHeader. The first is an item text and
        /// the second is a group label.
        /// </summary>
        public string ShapeAdjustment
        {
            get { return Get("ShapeAdjustment"); }
            set { Set(value, "ShapeAdjustment"); }
        }

        public string ReducedPitch
        {
            get { return Get("ReducedPitch"); }
            set { Set(value, "ReducedPitch"); }
        }

        public string ExtendedWeighTiming
        {
            get { return Get("ExtendedWeighTiming"); }
            set { Set(value, "ExtendedWeighTiming"); }
        }

        public string ErrorInput
        {
            get { return Get("ErrorInput"); }
            set { Set(value, "ErrorInput"); }
        }

        public string ActionInput
        {
            get { return Get("ActionInput"); }
            set { Set(value, "ActionInput"); }
        }

        /// <summary>
        /// CameraDataValid maps to a single string set in Init. The characters of that string are
        /// stored exactly as written in the source.
        /// </summary>
        public string CameraDataValid
        {
            get { return Get("CameraDataValid"); }
            set { Set(value, "CameraDataValid"); }
        }

        public string ProductPulse
        {
            get { return Get("ProductPulse"); }
            set { Set(value, "ProductPulse"); }
        }

        public string ClassificationIndication
        {
            get { return Get("ClassificationIndication"); }
            set { Set(value, "ClassificationIndication"); }
        }

        public string ExtraCounterActions
        {
            get { return Get("ExtraCounterActions"); }
            set { Set(value, "ExtraCounterActions"); }
        }

        /// <summary>
        /// LatestBackupTaken and BackupTakenToCustomerStorageMedium are distinct from
        /// ExternalBackup and from the BackupHeader group label.
        /// </summary>
        public string LatestBackupTaken
        {
            get { return Get("LatestBackupTaken"); }
            set { Set(value, "LatestBackupTaken"); }
        }

        public string BackupTakenToCustomerStorageMedium
        {
            get { return Get("BackupTakenToCustomerStorageMedium"); }
            set { Set(value, "BackupTakenToCustomerStorageMedium"); }
        }

        public string RemoteVGA
        {
            get { return Get("RemoteVGA"); }
            set { Set(value, "RemoteVGA"); }
        }

        public string VNCServer
        {
            get { return Get("VNCServer"); }
            set { Set(value, "VNCServer"); }
        }

        /// <summary>
        /// ActionCounters is separate from ExtraCounterAction and ExtraCounterActions. Those two
        /// also differ from each other only by a trailing "s" in the key.
        /// </summary>
        public string ActionCounters
        {
            get { return Get("ActionCounters"); }
            set { Set(value, "ActionCounters"); }
        }

        public string PressureMonitor
        {
            get { return Get("PressureMonitor"); }
            set { Set(value, "PressureMonitor"); }
        }

        /// <summary>
        /// "Produktpuls" and ProductPulse are two keys with two different texts. Init adds a
        /// bracketed code only to the first.
        /// </summary>
        public string Produktpuls
        {
            get { return Get("Produktpuls"); }
            set { Set(value, "Produktpuls"); }
        }

        public string ExternalBackup
        {
            get { return Get("ExternalBackup"); }
            set { Set(value, "ExternalBackup"); }
        }

        /// <summary>
        /// EvenNumberOfRejects and ZoneConditionalRejects are plain entries, each written under its
        /// own key in Init.
        /// </summary>
        public string EvenNumberOfRejects
        {
            get { return Get("EvenNumberOfRejects"); }
            set { Set(value, "EvenNumberOfRejects"); }
        }

        public string ZoneConditionalRejects
        {
            get { return Get("ZoneConditionalRejects"); }
            set { Set(value, "ZoneConditionalRejects"); }
        }

        public string SampleRejecter
        {
            get { return Get("SampleRejecter"); }
            set { Set(value, "SampleRejecter"); }
        }

        /// <summary>
        /// MotorSlumber is the last item written in multi-line form before the single-line Header
        /// group.
        /// </summary>
        public string MotorSlumber
        {
            get { return Get("MotorSlumber"); }
            set { Set(value, "MotorSlumber"); }
        }

        /// <summary>
        /// This entry is written on one line but works the same as the multi-line properties: get
        /// forwards the key to Get, and set forwards the value and the key to Set.
        /// </summary>
        public string BeltSpeedComparisonTerminalHeader { get { return Get("BeltSpeedComparisonTerminalHeader"); } set { Set(value, "BeltSpeedComparisonTerminalHeader"); } }

        public string WeighingLightBarrierHeader { get { return Get("WeighingLightBarrierHeader"); } set { Set(value, "WeighingLightBarrierHeader"); } }

        public string MultiEvaluationHeader { get { return Get("MultiEvaluationHeader"); } set { Set(value, "MultiEvaluationHeader"); } }

        public string ExtendedSuccErrHeader { get { return Get("ExtendedSuccErrHeader"); } set { Set(value, "ExtendedSuccErrHeader"); } }

        public string FeedbackControlHeader { get { return Get("FeedbackControlHeader"); } set { Set(value, "FeedbackControlHeader"); } }

        public string TareGrossHeader { get { return Get("TareGrossHeader"); } set { Set(value, "TareGrossHeader"); } }

        public string InterfaceHeader { get { return Get("InterfaceHeader"); } set { Set(value, "InterfaceHeader"); } }

        public string LogInServerHeader { get { return Get("LogInServerHeader"); } set { Set(value, "LogInServerHeader"); } }

        public string MotorControlHeader { get { return Get("MotorControlHeader"); } set { Set(value, "MotorControlHeader"); } }

        public string ShapeCompensationHeader { get { return Get("ShapeCompensationHeader"); } set { Set(value, "ShapeCompensationHeader"); } }

        /// <summary>
        /// The Header entries hold group labels. Their keys keep the Header suffix, so a Header key
        /// never collides with the item key of the same stem, for example FeedbackControl.
        /// </summary>
        public string PackMLMachineStatusHeader { get { return Get("PackMLMachineStatusHeader"); } set { Set(value, "PackMLMachineStatusHeader"); } }

        public string SoftwareOptionsHeader { get { return Get("SoftwareOptionsHeader"); } set { Set(value, "SoftwareOptionsHeader"); } }

        public string CombinationSystemsHeader { get { return Get("CombinationSystemsHeader"); } set { Set(value, "CombinationSystemsHeader"); } }

        public string ProductSortingDevicesHeader { get { return Get("ProductSortingDevicesHeader"); } set { Set(value, "ProductSortingDevicesHeader"); } }

        public string ElectricalAndSensorHeader { get { return Get("ElectricalAndSensorHeader"); } set { Set(value, "ElectricalAndSensorHeader"); } }

        public string DynamicWeighingHeader { get { return Get("DynamicWeighingHeader"); } set { Set(value, "DynamicWeighingHeader"); } }

        public string ProductHandlingHeader { get { return Get("ProductHandlingHeader"); } set { Set(value, "ProductHandlingHeader"); } }

        /// <summary>
        /// OptionsHeader and CustomizedOptionsHeader are separate keys. Init gives them "Options"
        /// and "Customized Options".
        /// </summary>
        public string OptionsHeader { get { return Get("OptionsHeader"); } set { Set(value, "OptionsHeader"); } }

        public string DueDiligenceHeader { get { return Get("DueDiligenceHeader"); } set { Set(value, "DueDiligenceHeader"); } }

        public string LineIntegrationHeader { get { return Get("LineIntegrationHeader"); } set { Set(value, "LineIntegrationHeader"); } }

        public string ProductSetupAndChangeoversHeader { get { return Get("ProductSetupAndChangeoversHeader"); } set { Set(value, "ProductSetupAndChangeoversHeader"); } }

        public string EmergencyStopHeader { get { return Get("EmergencyStopHeader"); } set { Set(value, "EmergencyStopHeader"); } }

        public string SortingHeader { get { return Get("SortingHeader"); } set { Set(value, "SortingHeader"); } }

        public string MetalDetectorHeader { get { return Get("MetalDetectorHeader"); } set { Set(value, "MetalDetectorHeader"); } }

        public string VisionHeader { get { return Get("VisionHeader"); } set { Set(value, "VisionHeader"); } }

        public string ProductErrorDetectionHeader { get { return Get("ProductErrorDetectionHeader"); } set { Set(value, "ProductErrorDetectionHeader"); } }

        public string ProcessOptimizationHeader { get { return Get("ProcessOptimizationHeader"); } set { Set(value, "ProcessOptimizationHeader"); } }

        public string RejectHeader { get { return Get("RejectHeader"); } set { Set(value, "RejectHeader"); } }

        public string ReportsHeader { get { return Get("ReportsHeader"); } set { Set(value, "ReportsHeader"); } }

        public string BackupHeader { get { return Get("BackupHeader"); } set { Set(value, "BackupHeader"); } }

        public string RemoteVGAHeader { get { return Get("RemoteVGAHeader"); } set { Set(value, "RemoteVGAHeader"); } }

        public string CustomizedOptionsHeader { get { return Get("CustomizedOptionsHeader"); } set { Set(value, "CustomizedOptionsHeader"); } }

        public string StatisticsHeader { get { return Get("StatisticsHeader"); } set { Set(value, "StatisticsHeader"); } }

        /// <summary>
        /// This is the last single-line Header entry. The entries after it go back to the
        /// multi-line form with the same Get and Set forwarding.
        /// </summary>
        public string TransferHeader { get { return Get("TransferHeader"); } set { Set(value, "TransferHeader"); } }

        /// <summary>
        /// BarcodeVerification is a separate key from BarcodeScanner and from
        /// MultievaluationBarCode, and each has its own text.
        /// </summary>
        public string BarcodeVerification
        {
            get { return Get("BarcodeVerification"); }
            set { Set(value, "BarcodeVerification"); }
        }

        /// <summary>
        /// EStop is a short key distinct from the four emergency-stop item keys and from
        /// EmergencyStopHeader. Init stores "E-Stop" under it.
        /// </summary>
        public string EStop
        {
            get { return Get("EStop"); }
            set { Set(value, "EStop"); }
        }

        public string BottomInspection
        {
            get { return Get("BottomInspection"); }
            set { Set(value, "BottomInspection"); }
        }

        public string LabelInspection360
        {
            get { return Get("LabelInspection360"); }
            set { Set(value, "LabelInspection360"); }
        }

        public string LabelInspection
        {
            get { return Get("LabelInspection"); }
            set { Set(value, "LabelInspection"); }
        }

        /// <summary>
        /// FeedbackControl and FeedbackControlHeader are two keys. In Init the item text carries a
        /// bracketed code and the label does not.
        /// </summary>
        public string FeedbackControl
        {
            get { return Get("FeedbackControl"); }
            set { Set(value, "FeedbackControl"); }
        }

        public string BoxStatistics
        {
            get { return Get("BoxStatistics"); }
            set { Set(value, "BoxStatistics"); }
        }

        public string UpdateTransfer
        {
            get { return Get("UpdateTransfer"); }
            set { Set(value, "UpdateTransfer"); }
        }

        public string BackupFilesTransfer
        {
            get { return Get("BackupFilesTransfer"); }
            set { Set(value, "BackupFilesTransfer"); }
        }

        public string PrintFilesTransfer
        {
            get { return Get("PrintFilesTransfer"); }
            set { Set(value, "PrintFilesTransfer"); }
        }

        /// <summary>
        /// Fail, Pass, PassButNeedsAttention and NotApplicable form the last group of keys. Init
        /// sets them last and gives them short texts with no codes.
        /// </summary>
        public string Fail
        {
            get { return Get("Fail"); }
            set { Set(value, "Fail"); }
        }

        public string Pass
        {
            get { return Get("Pass"); }
            set { Set(value, "Pass"); }
        }

        public string PassButNeedsAttention
        {
            get { return Get("PassButNeedsAttention"); }
            set { Set(value, "PassButNeedsAttention"); }
        }

        /// <summary>
        /// NotApplicable is the last property. Its text is assigned as the final statement of Init.
        /// </summary>
        public string NotApplicable
        {
            get { return Get("NotApplicable"); }
            set { Set(value, "NotApplicable"); }
        }

        /// <summary>
        /// Init overrides the base method and fills the keys through the property setters, so every
        /// assignment below becomes a Set(value, key) call. Each statement is a plain string
        /// assignment, with no conditions or computed values.
        /// </summary>
        protected override void Init()
        {
            // For example, Title = "PV Checklist" runs the Title setter, which calls Set("PV
            // Checklist", "Title"). After that, the getter's Get("Title") reads the same key.
            Title = "PV Checklist";

            // The assignment is split after "=" only for line length. It is still one statement
            // that writes one key.
            CheckSpeedChangeOfThroughput =
                "Check speed change is working properly triggered through Change of throughput";

            // The bracketed code is part of the literal. Nothing in this class parses or strips
            // it, so it is stored together with the rest of the text.
            CheckSpeedExternalSignal =
                "Check speed change is working properly triggered through External signal (0-10V) [SI190043]";

            CheckSpeedFieldbus =
                "Check speed change is working properly triggered through Fieldbus";

            CheckSpeedExternalGuideVoltage =
                "Check speed change is working properly triggered through FExternal guide voltage";

            CheckSpeedZoneSetting =
                "Check speed change is working properly triggered through Speed zone setting";

            CheckSpeedManualAdjustment =
                "Check speed change is working properly triggered through Manual adjustment";

            CheckSpeedZoneChangeOfThroughput =
                "Check speed zones change is working properly triggered through Change of throughput";

            CheckSpeedZoneExternalSignal =
                "Check speed zones change is working properly triggered through External signal (0-10V) [SI190043]";

            CheckSpeedZoneFieldbus =
                "Check speed zones change is working properly triggered through Fieldbus";

            CheckSpeedZoneExternalGuideVoltage =
                "Check speed zones change is working properly triggered through FExternal guide voltage";

            CheckSpeedZoneZoneSetting =
                "Check speed zones change is working properly triggered through Speed zone setting";

            CheckSpeedZoneManualAdjustment =
                "Check speed zones change is working properly triggered through Manual adjustment";

            ParalelitySidegripConveyors =
                "For sidegrip conveyors, check parallelity of both conveyors\u202F";

            ParalelityBeltConveyors =
                "For Top and Bottom belt conveyors, check parallelity of both conveyors\u202F";

            DelayedMotorStop =
                "Delayed Motor Stop";

            // The bracketed code is appended inside the string itself. Changing the code means
            // editing this literal, because no separate property holds it.
            DelayedMotorStart =
                "Delayed Motor Start [SI190044]";

            InfeedTimingControl =
                "Infeed Timing Control Star Wheel [SI230001]";

            TouchscreenCalibration =
                "Touchscreen calibration";

            OpenFlapDetectionSideTBC =
                "Open Flap Detection, Side for TBC [SI170017EN]";

            OpenFlapDetectionSide =
                "Open Flap Detection, Side [SI170017EN]";

            OpenFlapDetectionTop =
                "Open Flap Detection, Top [SI170017EN]";

            ProductLengthTest =
                "Product Length Test [SI170017EN]";

            PressureMonitoringPFC =
                "Pressure Monitoring, Conveyor Stop, PFC [SI140007]";

            PressureMonitoring =
                "Pressure Monitoring, Conveyor Stop [SI140007]";

            // The comma inside the text is ordinary content. The entry is still a single string
            // under the key ProductCollectionArea.
            ProductCollectionArea =
                "Product Collection Area, Full";

            RejectionCounterCheckInfeed =
                "Rejection Countercheck, Infeed";

            RejectionCounterCheckOutfeed =
                "Rejection Countercheck, Outfeed";

            RejectVerificationLightBarrier =
                "Reject Verification, Light Barrier [SI140006]";

            AddRejectVerificationLightBarrier =
                "Add. Reject Verification, Light Barrier [SI140006]";

            RejectVerificationLightCurtain =
                "Reject Verification, Light Curtain [SI140006]";

            AddRejectVerificationLightCurtain =
                "Add. Reject Verification, Light Curtain [SI140006]";

            // Here the line break comes before "=" rather than after it. It is still one statement
            // setting the StopperUnit key.
            StopperUnit
                = "Stopper Unit for Countercheck";

            ActionInputPFC =
                "Action Input, PFC [SI170019]";

            BackupDetectionConveyorStop =
                "Backup Detection, Conveyor Stop\u202F";

            BackupDetectionConveyorStopPFC =
                "Backup Detection, Conveyor Stop, PFC";

            BackupDetectionRejection =
                "Backup Detection, Rejection";

            BackupDetectionInputConveyorStop =
                "Backup Detection, Input, Conveyor Stop";

            BackupDetectionInputConveyorStopPFC =
                "Backup Detection, Input, Conv. Stop, PFC";

            BackupDetectionInputRejection =
                "Backup Detection, Input, Rejection";

            ExternalConveyorControlledCW =
                "External Conveyor Controlled by CW";

            ExternalMotorControl =
                "External Motor Control";

            ExternalStartStop =
                "External Start/ Stop [SI180025]";

            PotentialFreeContact =
                "Potential-free Contact";

            FinalEvaluationInputPFC =
                "Final Evaluation, Input, PFC";

            ResetCounterInputPFC =
                "Reset Counter, Input, PFC";

            BatchEndInputPFC =
                "Batch End, Input, PFC";

            EndOfProductionHour =
                "End of Production Hour, Output, PFC\u202F";

            EndOfStatisticInterval =
                "End of Statistic Interval, Output, PFC\u202F";

            EndOfBatch =
                "End of Batch, Output, PFC\u202F";

            AfterFinalEvaluationOutputPFC =
                "After Final Evaluation, Output, PFC\u202F";

            ClassificationSignalsPFC =
                "Classification Signals, PFC";

            // This text is a full instruction rather than a short label. The key,
            // SignallingDevice, stays short.
            SignallingDevice =
                "Signalling Device, check if all stack lights are functioning properly";

            BinaryArticleNo =
                "Binary Article No. Output to PLC";

            MultievaluationPFC =
                "Multievaluation, PFC";

            MultievaluationBarCode =
                "Multievaluation, Bar Code";

            IncreasedEmergencyStopCategory =
                "Increased Emergency Stop Category";

            AdditionalEmergencyStopPushButton =
                "Additional Emergency Stop Pushbutton";

            EmergencyStopInputContact =
                "Emergency Stop Input Contact";

            EmergencyStopPushButton =
                "Emergency Stop Pushbutton";

            // Each "Check, ..." text in this run starts with "Check, " and ends with its own
            // bracketed code.
            CheckUnlockBins =
                "Check, Unlock Bins [SI200012]";

            CheckUnderloadReject =
                "Check, Underload Reject [SI140002]";

            CheckOverloadReject =
                "Check, Overload Reject [SI140003]";

            CheckLoadcellErrorReject =
                "Check, Load cell error Reject [SI140004]";

            CheckSpacingFaultReject =
                "Check, Spacing Fault Reject [SI140005]";

            // The narrow no-break space escape here sits after the comma, in the middle of the
            // string, so it becomes part of the stored text at that position.
            CheckSortingResults =
                "Check,\u202F that sorting results in counter action";

            MetalDetectorMonitoring =
                "Metal Detector Monitoring [SI160010]";

            MetalDetectorInput =
                "Metal Detector Input, Timing [SI160010]";

            MetalDetectorCon =
                "Metal Detector Con Test CW IPC MD [SI160010]";

            ProductChangeOver =
                "Product Changeover to MD [SI160010]";

            InhibitTime =
                "Inhibit Time [SI140001]";

            JamDetection =
                "Jam Detection [SI140001]";

            BackupAction =
                "Backup Action [SI140001]";

            Contacts =
                "Contacts [SI180030]";

            BarcodeScanner =
                "Barcode Scanner [SI180030]";

            SuccesiveErrorsConveyorStop =
                "Successive Errors, Conveyor Stop [SI170015]";

            SuccesiveErrorsConveyorStopPFC =
                "Successive Errors, Conveyor Stop, PFC [SI170015]";

            SuccesiveErrorsPFC =
                "Successive Errors, PFC [SI170015]";

            SuccesiveErrorsXYConveyorStop =
                "Successive Errors, XY Conveyor Stop [SI170015]";

            SuccesiveErrorsXYConveyorStopPFC =
                "Successive Errors, XY Conveyor Stop, PFC [SI170015]";

            SuccesiveErrorsXYPFC =
                "Successive Errors, XY, PFC [SI170015]";

            SikoNumericIndicator =
                "Siko Numeric Indicator";

            ProductLength =
                "Product Length";

            ProductLengthReject =
                "Product Length [SI200001]";

            // The four add-on texts begin with "Add-Ons". Only the first adds "2" and joins two
            // names with "&", and all of these characters are stored as written.
            ControlFactorBoostFactor =
                "Add-Ons 2 Control Factor & Boost Factor [SI200003]";

            OptimalOverfill =
                "Add-Ons Optimal Overfill [SI200003]";

            CombinationStatistics =
                "Add-Ons Combination Statistics [SI200003]";

            BoostMode =
                "Add-Ons Boost mode [SI200003]";

            FBCRead =
                "FBC Read";

            GlidingLimits =
                "Gliding Limits [SI170022]";

            MeanValueTrend =
                "Mean Value Trend [SI170023]";

            LoginServer =
                "LogIn Server";

            LocalAuditTrail =
                "Local audit trail [SI180036]";

            DomainLogIn =
                "Domain log-in";

            AuditTrailTransfer =
                "Audit Trail Transfer";

            BinFullAllowance =
                "Bin-Full Alowance";

            VolumeFilling =
                "Volume Filling [SI170021]";

            CountingPcs =
                "Counting pcs [SI190041]";

            GeneralStatistics =
                "General Statistics";

            TareCommunicatedToGrossWeigher =
                "Tare value is properly communicated to Gross weigher [SI180037]";

            TareReceivedByGrossWeigher =
                "Tare value is properly received by Gross weigher [SI180037]";

            QueueSizeSettingCorrect =
                "Is the Queue size setting correct [SI180037]";

            IPT =
                "IPT";

            Spotcheck =
                "Spotcheck [SI180034]";

            SamplRejecter = "Sampl Rejecter\u202F";

            SPCTrend =
                "SPC Trend";

            FillHeadTest =
                "Fill head test [SI180038]";

            OPCServer =
                "OPC Server";

            Weihenstephan =
                "Weihenstephan";

            ProdX =
                "ProdX";

            GaReCo =
                "GaReCo";

            DalrirexMESInterface =
                "Dalrirex MES Interface";

            EthernetWeighData =
                "Ethernet weigh data";

            SerialWeighData =
                "Serial weigh data";

            FreeWeigh =
                "FreeWeigh";

            FAWEMAProtocol =
                "FAWEMA Protocol";

            SartoriusProControl =
                "Sartorius ProControl";

            FieldbusDeviceNet =
                "Fieldbus / Device Net";

            FieldbusPROFINET =
                "Fieldbus / PROFINET";

            FieldbusEthernetIP =
                "Fieldbus / Ethernet/IP";

            FieldbusProfibusDP =
                "Fieldbus / Profibus DP";

            OPCServer =
                "OPC Server";

            AuditTrail =
                "Audit-Trail";

            DomainServer =
                "Domain-Server";

            RejectVerify =
                "Reject Verify";

            CountercheckUpstreamWLB =
                "Countercheck upstream of the WLB [SI170020]";

            CountercheckGOODPath =
                "Countercheck in the GOOD path (at the end of outfeed belt)";

            // From here on most assignments are written on a single line. Each one is still one
            // setter call writing one key.
            ClearUpBelts = "Clear Up Belts [SI180029]";

            // RejectOnStart and PreSelection get plain texts with no bracketed codes.
            RejectOnStart = "Reject on start";
            PreSelection = "Pre-Selection";
            InfeedTimingSeparationBelt = "Infeed Timing Control of Separation belt [SI170024]";
            InfeedTimingInfeedTimingScrew = "Infeed Timing Control of Infeed timing screw [SI230002]";
            InfeedTimingExternalContact = "Infeed Timing Control by external contact [SI170024]";
            AdvancedMotorControl = "Advanced Motor Control";
            DelayedMotorStop = "Delayed Motor Stop";
            // The \" escapes put literal double quotes into the stored text around Motor Prepare.
            // The slash is also part of the text.
            DelayedMotorStartPrepare = "Delayed Motor Start / \"Motor Prepare\"";
            TestLoadCoding = "Test Load Coding";
            ZoneLights = "Zone Lights";
            ExtraCounterAction = "Extra Counter Action";
            MessageAction = "Message Action";
            GenericNetworkPrinterDriver = "Generic Network Printer Driver";
            PrintingDevicePrintstick = "Printing Device Printstick + Software";
            AdditionalPrintstick = "Additional Printstick";
            TicketPrinter = "Ticket Printer";
            USBPrinter = "USB A4 Printer";
            ShapeAdjustment = "Shape Adjustment";
            ReducedPitch = "Reduced Pitch [SI20005]";
            ExtendedWeighTiming = "Extended Weigh-Timing [SI20005]";
            ErrorInput = "Error Input [SI140008]";
            ActionInput = "Action Input [SI170019]";
            CameraDataValid = "Camera ‚Data Valid";
            ProductPulse = "Product Pulse";
            ClassificationIndication = "Classification indication";
            ExtraCounterActions = "Extra Counter Actions";
            LatestBackupTaken = "Latest Backup taken and stored";
            // The parentheses and slash are literal characters of the stored text under
            // BackupTakenToCustomerStorageMedium.
            BackupTakenToCustomerStorageMedium = "Backup taken to Customer storage medium (USB/ CF)";
            RemoteVGA = "Remote VGA";
            VNCServer = "VNC-Server";
            PotentialFreeContact = "Potential-free Contact";
            FinalEvaluationInputPFC = "Final Evaluation, Input, PFC";
            ResetCounterInputPFC = "Reset Counter, Input, PFC";
            BatchEndInputPFC = "Batch End, Input, PFC";
            EndOfProductionHour = "End of Production Hour, Output, PFC";
            EndOfStatisticInterval = "End of Statistic Interval, Output, PFC";
            EndOfBatch = "End of Batch, Output, PFC";
            AfterFinalEvaluationOutputPFC = "After Final Evaluation, Output, PFC";
            ActionCounters = "Action Counters";
            PressureMonitor = "Pressure Monitor";
            // This text keeps the single-word spelling of its key and adds a bracketed code. The
            // separate ProductPulse key holds "Product Pulse".
            Produktpuls = "Produktpuls [SI190040]";
            ExternalBackup = "External Backup [SI170018]";
            EvenNumberOfRejects = "Even Number of Rejects [SI180027]";
            ZoneConditionalRejects = "Zone3 Conditional Rejects";
            SampleRejecter = "Sample Rejecter [SI180033]";
            MotorSlumber = "Motor Slumber [SI200002]";

            // This block fills the six group labels named for machine areas. Each Header setter
            // writes to its own Header key.
            DynamicWeighingHeader = "Dynamic Weighing";
            ProductHandlingHeader = "Product handling";
            ElectricalAndSensorHeader = "Electrical and Sensor";
            ProductSortingDevicesHeader = "Product Sorting Devices";
            CombinationSystemsHeader = "Combination Systems";
            SoftwareOptionsHeader = "Software Options";

            // This label is much longer than the others. It includes the "/" and the "(max+
            // nominal speed)" part as plain characters.
            BeltSpeedComparisonTerminalHeader = "Belt speed comparison terminal / Tachometer (max+ nominal speed) for all conveyors";
            WeighingLightBarrierHeader = "Weighing Light Barrier";
            MultiEvaluationHeader = "Multi Evaluation";
            ExtendedSuccErrHeader = "Extended Succ. Err.";
            FeedbackControlHeader = "Feedback Control";
            LogInServerHeader = "LogIn Server";
            TareGrossHeader = "TareGross";
            InterfaceHeader = "Interface";
            LogInServerHeader = "LogIn Server";
            MotorControlHeader = "Motor Control";
            ShapeCompensationHeader = "Shape Compensation";
            PackMLMachineStatusHeader = "PackML Machine Status";
            OptionsHeader = "Options";
            DueDiligenceHeader = "Due Diligence";
            LineIntegrationHeader = "Line Integration";
            ProductSetupAndChangeoversHeader = "Product Setup and Changeovers";
            EmergencyStopHeader = "Emergency Stop";
            SortingHeader = "Sorting";
            MetalDetectorHeader = "Metal Detector";
            ProductErrorDetectionHeader = "Product Error Detection";
            ProcessOptimizationHeader = "Process Optimization";
            VisionHeader = "Vision";
            RejectHeader = "Reject";
            ReportsHeader = "Reports";
            BackupHeader = "Backup";
            RemoteVGAHeader = "Remote VGA";
            CustomizedOptionsHeader = "Customized Options";
            StatisticsHeader = "Statistics";
            TransferHeader = "Transfer";
            // ProductSeparationHeader gets its label here, after the other Header assignments,
            // even though its property is declared among the items.
            ProductSeparationHeader = "Product Separation";

            // This block sets the remaining item texts. Only FeedbackControl and
            // BarcodeVerification among them carry bracketed codes.
            BarcodeVerification = "Barcode Verification [SI190042]";
            EStop = "E-Stop";
            BottomInspection = "Bottom Inspection";
            LabelInspection360 = "Label Inspection 360";
            LabelInspection = "Label Inspection";
            FeedbackControl = "Feedback Control [SI160013]";

            BoxStatistics = "Box Statistics";

            // UpdateTransfer, BackupFilesTransfer and PrintFilesTransfer are three separate keys,
            // while TransferHeader holds their shared label text "Transfer".
            UpdateTransfer = "Update Transfer";
            BackupFilesTransfer = "Backup Files Transfer";
            PrintFilesTransfer = "Print Files Transfer";

            // The slash in "Bad/Fail" and in "Good/Pass" is part of each stored string. These two
            // texts each join two words, unlike the other two entries in this final group.
            Fail = "Bad/Fail";
            Pass = "Good/Pass";
            PassButNeedsAttention = "Pass But Needs Attention";
            NotApplicable = "Not Applicable";
        }
    }
}
