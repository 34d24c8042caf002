/*
 * Supplies the English text for the dynamic reproducibility test screen: titles, field labels,
 * section headers, validation messages and file-error messages. Init assigns a value to each of
 * the 48 properties declared below by going through its setter. The properties have no fields of
 * their own. Reading calls the base class's Get and writing calls its Set, so the text lives
 * wherever the Translation base keeps it.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.DynamicReproducibility
{
    /// <summary>
    /// Tags the class with the names "Awicc" and "DynamicReproducibility". The attribute decides
    /// what those two names are used for.
    /// </summary>
    [Translation("Awicc", "DynamicReproducibility")]
    public class DynamicReproducibilityTranslations : Translation
    {
        /// <summary>
        /// Sets the default English text through the property setters, so each value goes into the
        /// base class's storage. A new property only gets default text if a matching assignment is
        /// added here.
        /// </summary>
        protected override void Init()
        {
            // The order of assignments does not need to match the order of declarations.
            // ConfiguredBeltSpeed, for example, is set between the inbound and outbound speeds but
            // declared near the end.
            Title = "Dynamic Reproducibility Test";
            AsFoundTitle = "As Found";
           AsLeftTitle = "As Left";
            SelectedLaneNumber = "Selected Lane Number";
            Conveyor = "Conveyor";
            TestLoad = "Test Load";
            // The three section headers (Test Setup, Test Execution and Test Results) keep their
            // trailing colon as part of the text. Their labels should be shown without adding
            // another colon.
            TestSetup = "Test Setup:";
            Article = "Article";
            Length = "Length";
            Width = "Width";
            Height = "Height";
            ReferenceGrossWeight = "Reference Weight (Gross)";
            ReferenceNetWeight = "Reference Weight (Net)";
            TareWeight = "Tare Weight";
            CurrentAWICorrectionFactor = "Current AWI Correction Factor";
            ConfiguredInboundBeltSpeed = "Configured Belt Speed (Inbound)";
            ConfiguredBeltSpeed = "Configured Belt Speed";
            ConfiguredOutboundBeltSpeed = "Configured Belt Speed (Outbound)";
            CurrentCorrectionFactor = "Current Correction Factor";
            NominalNetWeight = "Nominal Weight (Net)";
            NominalGrossWeight = "Nominal Weight (Gross)";
            NumberOfRepeatedWeighings = "Number Of Repeated Weighings";
            MPE = "MPE";
            TestExecution = "Test Execution:";
            MeasuredBeltSpeed = "Measured Belt Speed";
            // This alert is the only text that ends with an exclamation mark. It tells the
            // operator how the test load must be placed on the lane.
            LoadCenterOfLaneAlert = "Load must run center of lane!";
            DeviceIndication = "Device Indication";
            Error = "Error";
            TestResults = "Test Results:";
            MinIndication = "Min. Indication";
            Span = "Span";
            MaxIndication = "Max. Indication";
            BeltSpeedDeviation = "Belt Speed Deviation";
            NoImageData = "No Image Data";
            // Environment.NewLine splits this into two lines using the running platform's line
            // ending. The second line starts with a space, which is part of the displayed text.
            IndicationErrorHeaderMessage = "For Checkweighers, the error is calculated from the Assessed Weighment" + System.Environment.NewLine + " for Catchweighers it is calculated from the Indication value";
            Lane = "Lane";
            // States that the minimum number of weighings comes from the Nominal Gross Weight of
            // the test load. It is informational text only, with no rule attached here.
            MinimumNumberOfWeighingsInfo = "The Minimum number of weighings is determined using the Nominal Gross Weight of the Test Load";
            IndicationMinimumValue = "Indication value is below allowed minimum";
            IndicationMaximumValue = "Indication value is above allowed maximum";
            IndicationDeviceMaxCapacityExceeded = "Indication value exceeds the device's max capacity";
            RecommendedCorrectionFactor = "Recommended Correction Factor";
            IndicationRequired = "Indication Required";
            // The two LMDC messages give different recovery steps. A corrupted results file asks
            // the user to re-send the test, while invalid indications ask for a restart.
            LMDCFileCorruptedError = "Test results file is invalid, re-send the test to try again";
            LMDCErrorTitle = "LMDC Error";
            // 'Restart' is fixed wording inside this message and is not looked up from another
            // key. Renaming the matching control would leave this text unchanged.
            LMDCIndicationsError = "Invalid weighing indications exist, click 'Restart' to restart the test";
            SendTestToAWI = "Send Test To AWI";
            LoadTestResults = "Load Test Results";
            // A short lowercase "n/a" used as the display value when a figure cannot be shown.
            NA = "n/a";
        }

        /// <summary>
        /// Each property is a plain string pair of calls to Get() and Set(value) with no explicit
        /// key, so all lookups depend on the base class.
        /// </summary>
        public string Title { get => Get(); set => Set(value); }
        public string NoImageData { get => Get(); set => Set(value); }
        public string SelectedLaneNumber { get => Get(); set => Set(value); }
        public string Conveyor { get => Get(); set => Set(value); }
        public string TestLoad { get => Get(); set => Set(value); }
        public string TestSetup { get => Get(); set => Set(value); }
        public string Article { get => Get(); set => Set(value); }
        public string Length { get => Get(); set => Set(value); }
        public string Width { get => Get(); set => Set(value); }
        public string Height { get => Get(); set => Set(value); }
        public string ReferenceGrossWeight { get => Get(); set => Set(value); }
        public string ReferenceNetWeight { get => Get(); set => Set(value); }
        public string TareWeight { get => Get(); set => Set(value); }
        public string CurrentAWICorrectionFactor { get => Get(); set => Set(value); }
        public string RecommendedCorrectionFactor { get => Get(); set => Set(value); }
        public string ConfiguredInboundBeltSpeed { get => Get(); set => Set(value); }
        public string ConfiguredOutboundBeltSpeed { get => Get(); set => Set(value); }
        public string CurrentCorrectionFactor { get => Get(); set => Set(value); }
        public string NominalNetWeight { get => Get(); set => Set(value); }
        public string NominalGrossWeight { get => Get(); set => Set(value); }
        public string NumberOfRepeatedWeighings { get => Get(); set => Set(value); }
        public string MPE { get => Get(); set => Set(value); }
        public string TestExecution { get => Get(); set => Set(value); }
        public string MeasuredBeltSpeed { get => Get(); set => Set(value); }
        public string LoadCenterOfLaneAlert { get => Get(); set => Set(value); }
        public string DeviceIndication { get => Get(); set => Set(value); }
        public string Error { get => Get(); set => Set(value); }
        public string TestResults { get => Get(); set => Set(value); }
        public string MinIndication { get => Get(); set => Set(value); }
        public string Span { get => Get(); set => Set(value); }
        public string MaxIndication { get => Get(); set => Set(value); }
        public string BeltSpeedDeviation { get => Get(); set => Set(value); }
        public string IndicationErrorHeaderMessage { get => Get(); set => Set(value); }
        public string Lane { get => Get(); set => Set(value); }
        public string MinimumNumberOfWeighingsInfo { get => Get(); set => Set(value); }
        public string IndicationMinimumValue { get => Get(); set => Set(value); }
        public string IndicationRequired { get => Get(); set => Set(value); }
        public string IndicationMaximumValue { get => Get(); set => Set(value); }
        public string IndicationDeviceMaxCapacityExceeded { get => Get(); set => Set(value); }
        public string ConfiguredBeltSpeed { get => Get(); set => Set(value); }
        /// <summary>
        /// AsFoundTitle and AsLeftTitle hold the two headings "As Found" and "As Left" set in Init.
        /// </summary>
        public string AsFoundTitle { get => Get(); set => Set(value); }
        public string AsLeftTitle { get => Get(); set => Set(value); }
        public string LMDCFileCorruptedError { get => Get(); set => Set(value); }
        public string LMDCErrorTitle { get => Get(); set => Set(value); }
        public string LMDCIndicationsError { get => Get(); set => Set(value); }
        public string SendTestToAWI { get => Get(); set => Set(value); }
        public string LoadTestResults { get => Get(); set => Set(value); }
        public string NA { get => Get(); set => Set(value); }
    }
}
