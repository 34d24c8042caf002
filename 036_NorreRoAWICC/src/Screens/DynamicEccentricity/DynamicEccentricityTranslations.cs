using System;
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.DynamicEccentricity {
    /// <summary>
    /// The attribute files these texts under the "Awicc" group and the "DynamicEccentricity"
    /// section. The validation texts live in a separate "DynamicEccentricity-Validation" section,
    /// so a key defined here is not visible there. Changing either string moves every stored
    /// override for this class to a different place.
    /// </summary>
    [Translation("Awicc", "DynamicEccentricity")]
    public class DynamicEccentricityTranslations : Translation {
        
        /// <summary>
        /// Assigns the built-in English defaults through the property setters. Each property reads
        /// back through Get, which is where an override supplied by key can replace the text set
        /// here. A property that Init never assigns has no default text of its own.
        /// </summary>
        protected override void Init() {
            Title = "Dynamic Eccentricity Test";
            AsFoundTitle = "As Found";
            AsLeftTitle = "As Left";
            SelectedLaneNumber = "Selected Lane Number";
            Conveyor = "Conveyor";
            Lane = "Lane";
            TestLoad = "Test Load";
            TestSetup = "Test Setup";
            Article = "Article";
            Length = "Length";
            Width = "Width";
            Height = "Height";
            ReferenceGrossWeight = "Reference Weight (Gross)";
            ReferenceNetWeight = "Reference Weight (Net)";
            TareWeight = "Tare Weight";
            ConfiguredInboundBeltSpeed = "Configured Belt Speed (Inbound)";
            ConfiguredBeltSpeed = "Configured Belt Speed";
            ConfiguredOutboundBeltSpeed = "Configured Belt Speed (Outbound)";
            CurrentCorrectionFactor = "Current Correction Factor";
            NominalNetWeight = "Nominal Weight (Net)";
            NominalGrossWeight = "Nominal Weight (Gross)";
            NumberOfRepeatedWeighings = "Number Of Repeated Weighings";
            MPE = "MPE";
            TestExecution = "Test Execution";
            MeasuredBeltSpeed = "Measured Belt Speed";
            Error = "Error";
            TestResults = "Test Results";
            Mean = "Mean";
            Pass = "Pass";
            Warning = "Warning";
            Fail = "Fail";
            NA = "n/a";
            // Takes two composite-format arguments, and the caller decides what they are. Adding a
            // placeholder such as {2} without the caller passing a third argument makes
            // string.Format throw a FormatException. Swapping {0} and {1} in a translation
            // reorders the output, which is valid when a language needs a different word order.
            MPEHeader = "MPE {0} {1}";
            // The text is split with Environment.NewLine, so it renders as two lines. The second
            // part starts with a space, so the second line begins with that space when shown. The
            // concatenation runs every time Init runs, and the result is stored like any other
            // value.
            IndicationErrorHeaderMessage = "For Checkweighers, the error is calculated from the Assessed Weighment" + Environment.NewLine +
                                                  " for Catchweighers it is calculated from the Indication value";
            MinimumNumberOfWeighingsInfo = "The Minimum number of weighings is determined using the Nominal Gross Weight of the Test Load";
            // Contains a non-ASCII dash, so any file or store holding an override for this key
            // must keep the text encoding intact.
            MPESetupInfo =
                "The MPE is based on the Test Load NOMINAL weight. The Gross Weight is used except for OIML – Initial, where the NET weight is used";
            LeftBand = "Left Band";
            RightBand = "Right Band";
            CenterBand = "Center Band";
            // Has the same default text as Error but a separate key. This lets the results area
            // and the general error label be translated or overridden independently, so merging
            // them would merge their overrides too.
            ResultError = "Error";
            MeanIndication = "Mean Indication";
            MaxMinError = "Max / Min Error";
            Result = "Result:";
            Tolerance = "Tolerance";
            // Only the default text is set here. The screen decides when the message appears.
            NominalNetWeightRequired = "Value Required, navigate back to TestLoad screen";
            NominalGrossWeightRequired = "Value Required, navigate back to TestLoad screen";
            TestLoadWeightRequired = "No TestLoad Weight defined, navigate back to TestLoad Screen";
            IndicationNullValue = "Indication is required";
            IndicationOutOfReadability = "Indication is out of readability range";

            ToleranceNotFoundError =
                "No tolerance exists for this device, return to the Method screen and select Custom Tolerance or No Tolerance";
            // Says that zero is rejected, not only negative values. The wording should stay in
            // step with whatever comparison raises this message.
            IndicationMinimumValue = "Indication value must be greater than zero";
            // The 105% figure is written into the text itself. If the limit changes elsewhere,
            // every translation and override of this key also has to change. For example, on a
            // device with a max capacity of 6000 g, the stated limit is 6300 g.
            IndicationMaximumValue = "Indication value must be less than or equal to 105% of max capacity";
            // The 5% figure is also written into the text. For a 500 g test load, it describes
            // readings from 475 g to 525 g. Translations must keep the number consistent with the
            // check that shows this message.
            IndicationNotWithin5PercentTestLoadValue = "Reading values should be within 5% of the test load value";
            // Has no percentage, unlike IndicationMaximumValue, which allows up to 105%. The two
            // messages describe different limits, so they must not be merged into one key.
            IndicationDeviceMaxCapacityExceeded = "Indication value exceeds the device's max capacity";
            RestartBand = "Restart Band";
            DeviceIndication = "Device Indication";
            // The user is told to re-send the test, so this text should only appear where
            // re-sending is actually possible.
            LMDCFileCorruptedError = "Test results file is invalid, re-send the test to try again";
            LMDCErrorTitle = "LMDC Error";
            // Refers to a 'Restart' button by name. If the button's caption changes, this message
            // must change to match it.
            LMDCIndicationsError = "Invalid weighing indications exist, click 'Restart' to restart the test";
            SendTestToAWI = "Send Test To AWI";
            LoadTestResults = "Load Test Results";
            // Its default is only the abbreviation in parentheses. It reads as a suffix next to
            // other labels, so a translation that expands it changes the surrounding layout.
            EccentricityErrorTitle = "(ECC)";
            RepeatabilityEccentricityErrorTitle = "(REP and ECC)";
            DynamicTestResult = "Dynamic Test Result:";
            AverageDifference = "Average Difference";
            MeanError = "Mean Error";
            StandardDeviation = "Standard Deviation";
            MPEStandardDeviation = "MPE - Standard Deviation";

            LoadFromUSB = "Import from USB";
            // The text reads "try get data again" as written here. Fixing the wording only changes
            // the default, and an override stored under this key still takes precedence.
            USBFileCorruptedError = "File data is invalid, check the file and try get data again";
            USBErrorTitle = "USB Error";
            // The quoted 'd' is a symbol in the text and should be kept as-is in translations.
            IndicationUSBResolutionError = "The readability of the indication value from the file doesn't match the defined 'd'/high res value of the device range";
        }

        /// <summary>
        /// Load from USB
        /// </summary>
        public string LoadFromUSB {
            // Every property follows the same pattern: Get returns the current text for this
            // member, and Set stores a replacement. Neither takes a key here, so the member's
            // identity is what ties it to its stored text. Renaming a property therefore detaches
            // any overrides already saved for it.
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Indication USB Resolution Error
        /// </summary>
        public string IndicationUSBResolutionError
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// File data is invalid, check the file and try get data again
        /// </summary>
        public string USBFileCorruptedError
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// USB Error
        /// </summary>
        public string USBErrorTitle
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// MPE Setup Info
        /// </summary>
        public string MPESetupInfo
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Minimum Number Of Weighings Info
        /// </summary>
        public string MinimumNumberOfWeighingsInfo
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Indication Error Header Message
        /// </summary>
        public string IndicationErrorHeaderMessage
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// MPE Header
        /// </summary>
        public string MPEHeader
        {
            // Format string with two placeholders; see the comment in Init.
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Measured Belt Speed
        /// </summary>
        public string MeasuredBeltSpeed {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// N/A
        /// </summary>
        public string NA {
            // The default is lower-case "n/a" even though the summary says "N/A". What gets
            // displayed comes from Init or an override, not from the summary.
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Error
        /// </summary>
        public string Error {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Test Results
        /// </summary>
        public string TestResults {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Mean
        /// </summary>
        public string Mean {
            get { return Get(); }
            set { Set(value); }
        }
        
        /// <summary>
        /// Warning
        /// </summary>
        public string Warning {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Pass
        /// </summary>
        public string Pass {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Fail
        /// </summary>
        public string Fail {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Title
        /// </summary>
        public string Title {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Selected Lane Number
        /// </summary>
        public string SelectedLaneNumber {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Lane
        /// </summary>
        public string Lane {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Conveyor
        /// </summary>
        public string Conveyor {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Test Load
        /// </summary>
        public string TestLoad {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Test Setup
        /// </summary>
        public string TestSetup {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Article
        /// </summary>
        public string Article {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Length
        /// </summary>
        public string Length {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Width
        /// </summary>
        public string Width {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Height
        /// </summary>
        public string Height {
            get { return Get(); }
            set { Set(value); }
        }
        
        /// <summary>
        /// Reference Weight (Gross)
        /// </summary>
        public string ReferenceGrossWeight {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Reference Weight (Net)
        /// </summary>
        public string ReferenceNetWeight {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Tare Weight
        /// </summary>
        public string TareWeight {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Configured Belt Speed (Inbound)
        /// </summary>
        public string ConfiguredInboundBeltSpeed {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Configured Belt Speed
        /// </summary>
        public string ConfiguredBeltSpeed {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Configured Belt Speed (Outbound)
        /// </summary>
        public string ConfiguredOutboundBeltSpeed {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Current Correction Factor
        /// </summary>
        public string CurrentCorrectionFactor {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Nominal Weight (Net)
        /// </summary>
        public string NominalNetWeight {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Nominal Weight (Gross)
        /// </summary>
        public string NominalGrossWeight {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Number Of Repeated Weighings
        /// </summary>
        public string NumberOfRepeatedWeighings {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// MPE
        /// </summary>
        public string MPE {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Test Execution
        /// </summary>
        public string TestExecution {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// As Found
        /// </summary>
        public string AsFoundTitle {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// As Left
        /// </summary>
        public string AsLeftTitle {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Left Band
        /// </summary>
        public string LeftBand {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Center Band
        /// </summary>
        public string CenterBand
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Right Band
        /// </summary>
        public string RightBand
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Mean Indication
        /// </summary>
        public string MeanIndication {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Error
        /// </summary>
        public string ResultError {
            // A separate key from Error even though the default text is identical.
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Max / Min Error
        /// </summary>
        public string MaxMinError {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Result:
        /// </summary>
        public string Result {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Tolerance
        /// </summary>
        public string Tolerance {
            get { return Get(); }
            set { Set(value); }
        }
        
        /// <summary>
        /// Nominal Net Weight Required
        /// </summary>
        public string NominalNetWeightRequired
        {
            // Init assigns the default for this property.
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Nominal Gross Weight Required
        /// </summary>
        public string NominalGrossWeightRequired
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// TestLoad Weight required
        /// </summary>
        public string TestLoadWeightRequired
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// An Indication value must be present in order to proceed with recording data
        /// </summary>
        public string IndicationNullValue {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// The Indication value must fall within the device range defined in the Specifications
        /// </summary>
        public string IndicationOutOfReadability {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// No Tolerance Found Error
        /// </summary>
        public string ToleranceNotFoundError {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        ///  Indication value must be greater than zero
        /// </summary>
        public string IndicationMinimumValue {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Value cannot be greater than 105% of max
        /// </summary>
        public string IndicationMaximumValue {
            // The limit is also written into the text in Init, so both must change together.
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Value must be within 5% of the Test Load Weight
        /// </summary>
        public string IndicationNotWithin5PercentTestLoadValue {
            // The percentage is written into the key name and the text. Changing the tolerance
            // makes the name misleading unless the property is renamed too.
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Value cannot be greater than device max capacity
        /// </summary>
        public string IndicationDeviceMaxCapacityExceeded {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        ///Restart Band translation
        /// </summary>
        public string RestartBand
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Test Device Indication
        /// </summary>
        public string DeviceIndication {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// LMDC File Corrupted Error
        /// </summary>
        public string LMDCFileCorruptedError
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// LMDC Error Title
        /// </summary>
        public string LMDCErrorTitle
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// LMDC Indications Error
        /// </summary>
        public string LMDCIndicationsError
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Send Test To AWI
        /// </summary>
        public string SendTestToAWI {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Load Test Results
        /// </summary>
        public string LoadTestResults {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Eccentricity Error Title
        /// </summary>
        public string EccentricityErrorTitle
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Repeatability Eccentricity Error Title
        /// </summary>
        public string RepeatabilityEccentricityErrorTitle
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Dynamic Test Result:
        /// </summary>
        public string DynamicTestResult {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Average Difference
        /// </summary>
        public string AverageDifference {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Mean Error
        /// </summary>
        public string MeanError {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Standard Deviation
        /// </summary>
        public string StandardDeviation {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// MPE - Standard Deviation
        /// </summary>
        public string MPEStandardDeviation {
            get { return Get(); }
            set { Set(value); }
        }
    }
}
