/*
 * Supplies the display text for the dynamic repeatability test screens. Each string property reads
 * and writes its value through the base class's Get and Set, keyed by a string literal. Init gives
 * every property an English default by going through those same setters. The attribute passes the
 * "Awicc" and "DynamicRepeatability" strings to the translation library, and the validation class
 * beside it uses the same first string with its own second one. Two of the strings are composite
 * format templates that need arguments before display, and one is split over two lines.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.DynamicRepeatability
{
    [Translation( "Awicc", "DynamicRepeatability" )]
    public class DynamicRepeatabilityTranslations : Translation
    {
        /// <summary>
        /// Sets a default English value for every property by assigning through the public setters,
        /// so each default reaches the base class by the same Set call and key that outside code
        /// would use. Each assignment targets a distinct key, so the order of these lines changes
        /// no stored value. A property added below needs its own line here, or Init gives it no
        /// default.
        /// </summary>
        protected override void Init()
        {
            Title = "Dynamic Repeatability Test";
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
            MPESystameticError = "MPE - Systematic Error";
            MPEStandardDeviation = "MPE - Standard Deviation";
            TestExecution = "Test Execution";
            MeasuredBeltSpeed = "Measured Belt Speed";
            LoadCenterOfLaneAlert = "Load must run center of lane!";
            DeviceIndication = "Device Indication";
            Error = "Error";
            TestResults = "Test Results";
            Results = "Results";
            Mean = "Mean";
            StandardDeviation = "Standard Deviation";
            SystematicError = "Systematic (Mean) Error";
            Uncertainty = "Uncertainty";
            BeltSpeedDeviation = "Belt Speed Deviation";
            TestResult = "Test Result";
            Pass = "Pass";
            Warning = "Warning";
            Fail = "Fail";
            NA = "n/a";
            RecommendedCorrectionFactor = "Recommended Correction Factor";
            // Composite format template: {0} and {1} are filled by two arguments, so formatting it
            // with "x" and "y" gives "MPE x y". A string.Format call with fewer than two arguments
            // throws FormatException.
            MPEHeader = "MPE {0} {1}";
            MPE = "MPE";
            // Built by concatenation around System.Environment.NewLine, so the break matches the
            // running platform (CRLF on Windows, LF elsewhere). The second line keeps the leading
            // space of its literal, so it starts with " for Catchweighers".
            IndicationErrorHeaderMessage =
                "For Checkweighers, the error is calculated from the Assessed Weighment" + System.Environment.NewLine +
                " for Catchweighers it is calculated from the Indication value";
            MinimumNumberOfWeighingsInfo = "The Minimum number of weighings is determined using the Nominal Gross Weight of the Test Load";
            // The text holds a non-ASCII dash between "OIML" and "Initial", so anything that
            // stores or renders it must handle characters beyond ASCII.
            MPESetupInfo = "The MPE is based on the Test Load NOMINAL weight. The Gross Weight is used except for OIML – Initial, where the NET weight is used";
            LMDCFileCorruptedError = "Test results file is invalid, re-send the test to try again";
            LMDCErrorTitle = "LMDC Error";
            // The single quotes around Restart are literal characters of the message and are shown
            // as written.
            LMDCIndicationsError = "Invalid weighing indications exist, click 'Restart' to restart the test";
            SendTestToAWI = "Send Test To AWI";
            LoadTestResults = "Load Test Results";
            MaxMinError = "Max/ Min Error";
            OneFifthT = "1/5 T";
            // Same two-placeholder form as MPEHeader: formatting it with "a" and "b" gives "1/5 T
            // a b".
            OneFifthTHeader = "1/5 T {0} {1}";
            MIDAssessment = "MID Assessment";
            Weighing = "Weighing";
            Infeed = "Infeed";
            Outfeed = "Outfeed";
            LoadFromUSB = "Import from USB";
            USBFileCorruptedError = "File data is invalid, check the file and try get data again";
            USBErrorTitle = "USB Error";
        }

        /// <summary>
        /// Every property below follows one pattern: the getter returns Get with a key literal, and
        /// the setter passes the incoming value and that same literal to Set. The two literals must
        /// stay identical, or a value written through the setter is not the one the getter reads
        /// back.
        /// </summary>
        public string MPESetupInfo
        {
            get => Get( "MPESetupInfo" );
            set => Set( value, "MPESetupInfo" );
        }

        public string MinimumNumberOfWeighingsInfo
        {
            get => Get( "MinimumNumberOfWeighingsInfo" );
            set => Set( value, "MinimumNumberOfWeighingsInfo" );
        }

        public string IndicationErrorHeaderMessage
        {
            get => Get( "IndicationErrorHeaderMessage" );
            set => Set( value, "IndicationErrorHeaderMessage" );
        }

        /// <summary>
        /// Returns the template unformatted, still holding {0} and {1}, so the reader of this
        /// property must fill both placeholders before display.
        /// </summary>
        public string MPEHeader
        {
            get => Get( "MPEHeader" );
            set => Set( value, "MPEHeader" );
        }

        public string MPE
        {
            get => Get( "MPE" );
            set => Set( value, "MPE" );
        }

        public string LoadFromUSB
        {
            get => Get( "LoadFromUSB" );
            set => Set( value, "LoadFromUSB" );
        }

        public string MeasuredBeltSpeed
        {
            get => Get( "MeasuredBeltSpeed" );
            set => Set( value, "MeasuredBeltSpeed" );
        }

        /// <summary>
        /// The key is "NA" while its default text is "n/a". The key and the display text are
        /// independent, so changing one leaves the other as it is.
        /// </summary>
        public string NA
        {
            get => Get( "NA" );
            set => Set( value, "NA" );
        }

        public string LoadCenterOfLaneAlert
        {
            get => Get( "LoadCenterOfLaneAlert" );
            set => Set( value, "LoadCenterOfLaneAlert" );
        }

        public string DeviceIndication
        {
            get => Get( "DeviceIndication" );
            set => Set( value, "DeviceIndication" );
        }

        /// <summary>
        /// The key "Error" is only a lookup string for a label and has no link to exception
        /// handling.
        /// </summary>
        public string Error
        {
            get => Get( "Error" );
            set => Set( value, "Error" );
        }

        public string TestResults
        {
            get => Get( "TestResults" );
            set => Set( value, "TestResults" );
        }

        public string Results
        {
            get => Get( "Results" );
            set => Set( value, "Results" );
        }

        public string Mean
        {
            get => Get( "Mean" );
            set => Set( value, "Mean" );
        }

        public string Warning
        {
            get => Get( "Warning" );
            set => Set( value, "Warning" );
        }

        public string StandardDeviation
        {
            get => Get( "StandardDeviation" );
            set => Set( value, "StandardDeviation" );
        }

        public string SystematicError
        {
            get => Get( "SystematicError" );
            set => Set( value, "SystematicError" );
        }

        public string Uncertainty
        {
            get => Get( "Uncertainty" );
            set => Set( value, "Uncertainty" );
        }

        public string BeltSpeedDeviation
        {
            get => Get( "BeltSpeedDeviation" );
            set => Set( value, "BeltSpeedDeviation" );
        }

        public string TestResult
        {
            get => Get( "TestResult" );
            set => Set( value, "TestResult" );
        }

        /// <summary>
        /// Pass, Warning and Fail are three separate keys with independent texts, so translating
        /// one of them leaves the other two unchanged.
        /// </summary>
        public string Pass
        {
            get => Get( "Pass" );
            set => Set( value, "Pass" );
        }

        public string Fail
        {
            get => Get( "Fail" );
            set => Set( value, "Fail" );
        }


        public string RecommendedCorrectionFactor
        {
            get => Get( "RecommendedCorrectionFactor" );
            set => Set( value, "RecommendedCorrectionFactor" );
        }


        public string Title
        {
            get => Get( "Title" );
            set => Set( value, "Title" );
        }

        public string SelectedLaneNumber
        {
            get => Get( "SelectedLaneNumber" );
            set => Set( value, "SelectedLaneNumber" );
        }

        public string Lane
        {
            get => Get( "Lane" );
            set => Set( value, "Lane" );
        }


        public string Conveyor
        {
            get => Get( "Conveyor" );
            set => Set( value, "Conveyor" );
        }

        public string TestLoad
        {
            get => Get( "TestLoad" );
            set => Set( value, "TestLoad" );
        }

        public string TestSetup
        {
            get => Get( "TestSetup" );
            set => Set( value, "TestSetup" );
        }

        public string Article
        {
            get => Get( "Article" );
            set => Set( value, "Article" );
        }

        public string Length
        {
            get => Get( "Length" );
            set => Set( value, "Length" );
        }

        public string Width
        {
            get => Get( "Width" );
            set => Set( value, "Width" );
        }

        public string Height
        {
            get => Get( "Height" );
            set => Set( value, "Height" );
        }

        public string ReferenceGrossWeight
        {
            get => Get( "ReferenceGrossWeight" );
            set => Set( value, "ReferenceGrossWeight" );
        }

        public string ReferenceNetWeight
        {
            get => Get( "ReferenceNetWeight" );
            set => Set( value, "ReferenceNetWeight" );
        }

        public string TareWeight
        {
            get => Get( "TareWeight" );
            set => Set( value, "TareWeight" );
        }

        /// <summary>
        /// The inbound, plain and outbound belt speed labels use three distinct keys, so each can
        /// carry its own text.
        /// </summary>
        public string ConfiguredInboundBeltSpeed
        {
            get => Get( "ConfiguredInboundBeltSpeed" );
            set => Set( value, "ConfiguredInboundBeltSpeed" );
        }

        public string ConfiguredBeltSpeed
        {
            get => Get( "ConfiguredBeltSpeed" );
            set => Set( value, "ConfiguredBeltSpeed" );
        }

        public string ConfiguredOutboundBeltSpeed
        {
            get => Get( "ConfiguredOutboundBeltSpeed" );
            set => Set( value, "ConfiguredOutboundBeltSpeed" );
        }

        public string CurrentCorrectionFactor
        {
            get => Get( "CurrentCorrectionFactor" );
            set => Set( value, "CurrentCorrectionFactor" );
        }

        public string NominalNetWeight
        {
            get => Get( "NominalNetWeight" );
            set => Set( value, "NominalNetWeight" );
        }

        public string NominalGrossWeight
        {
            get => Get( "NominalGrossWeight" );
            set => Set( value, "NominalGrossWeight" );
        }

        public string NumberOfRepeatedWeighings
        {
            get => Get( "NumberOfRepeatedWeighings" );
            set => Set( value, "NumberOfRepeatedWeighings" );
        }

        /// <summary>
        /// Get and Set receive the key literal, not the property identifier. Renaming the property
        /// alone therefore leaves the stored key as it is, while changing the literal means
        /// changing both accessors together.
        /// </summary>
        public string MPESystameticError
        {
            get => Get( "MPESystameticError" );
            set => Set( value, "MPESystameticError" );
        }

        public string MPEStandardDeviation
        {
            get => Get( "MPEStandardDeviation" );
            set => Set( value, "MPEStandardDeviation" );
        }

        public string MaxMinError
        {
            get => Get( "MaxMinError" );
            set => Set( value, "MaxMinError" );
        }

        public string TestExecution
        {
            get => Get( "TestExecution" );
            set => Set( value, "TestExecution" );
        }

        public string AsFoundTitle
        {
            get => Get( "AsFoundTitle" );
            set => Set( value, "AsFoundTitle" );
        }

        public string AsLeftTitle
        {
            get => Get( "AsLeftTitle" );
            set => Set( value, "AsLeftTitle" );
        }

        public string LMDCFileCorruptedError
        {
            get => Get( "LMDCFileCorruptedError" );
            set => Set( value, "LMDCFileCorruptedError" );
        }

        /// <summary>
        /// The USB and LMDC error texts and titles are stored under separate keys, so each source
        /// of a corrupted file keeps its own message and title.
        /// </summary>
        public string USBFileCorruptedError
        {
            get => Get( "USBFileCorruptedError" );
            set => Set( value, "USBFileCorruptedError" );
        }

        public string USBErrorTitle
        {
            get => Get( "USBErrorTitle" );
            set => Set( value, "USBErrorTitle" );
        }

        public string LMDCErrorTitle
        {
            get => Get( "LMDCErrorTitle" );
            set => Set( value, "LMDCErrorTitle" );
        }

        public string LMDCIndicationsError
        {
            get => Get( "LMDCIndicationsError" );
            set => Set( value, "LMDCIndicationsError" );
        }

        public string SendTestToAWI
        {
            get => Get( "SendTestToAWI" );
            set => Set( value, "SendTestToAWI" );
        }

        public string LoadTestResults
        {
            get => Get( "LoadTestResults" );
            set => Set( value, "LoadTestResults" );
        }


        public string OneFifthT
        {
            get => Get( "OneFifthT" );
            set => Set( value, "OneFifthT" );
        }
		
		/// <summary>
		/// Returns the unformatted "1/5 T {0} {1}" template, which needs two arguments, the same as
		/// MPEHeader.
		/// </summary>
		public string OneFifthTHeader
        {
            get => Get( "OneFifthTHeader" );
            set => Set( value, "OneFifthTHeader" );
        }

        public string MIDAssessment
        {
            get => Get( "MIDAssessment" );
            set => Set( value, "MIDAssessment" );
        }

        public string Weighing
        {
            get => Get( "Weighing" );
            set => Set( value, "Weighing" );
        }

        public string Infeed
        {
            get => Get( "Infeed" );
            set => Set( value, "Infeed" );
        }

        /// <summary>
        /// Infeed and Outfeed, like every property here, hold no value of their own; each read and
        /// write goes through the base class under the key literal.
        /// </summary>
        public string Outfeed
        {
            get => Get( "Outfeed" );
            set => Set( value, "Outfeed" );
        }
    }
}
