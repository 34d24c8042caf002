/*
 * Holds the default English texts for the customer test load (package) calibration screen. Init
 * assigns every text through its property's setter, and each property is a thin pass-through to
 * the base class Get and Set. Some texts carry composite format slots, which the code that shows
 * them must fill.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.PackageCalibration
{
    [Translation("Awicc", "PackageCalibration")]
	public class PackageCalibrationTranslations : Translation
	{
		public PackageCalibrationTranslations()
		{
		}

		/// <summary>
		/// Every property declared below gets its default here. A property added below but left out
		/// of this list gets no default from this class.
		/// </summary>
		protected override void Init()
		{
            Title = "Customer Test Load Calibration";
            // This has three format slots, so formatting needs at least three arguments or string
            // formatting throws. For example, "A", "B" and "123" give "Testing on NAWI A, B, Ser#
            // 123".
            NAWIDescription = "Testing on NAWI {0}, {1}, Ser# {2}";
            CustomerPackage = "Customer Package";
            TestLoadId = "Test Load ID";
            TestLoadName = "Test Load Name";
            TargetWeight = "Target Weight";
            StandardWeight = "Standard Weight";
            NominalValue = "Nominal Value";
            TestExecution = "Test Execution";
            StandardWeights = "Standard Weight(s)";
            TestLoad = "Test Load";
            TestResults = "Test Results";
            ReferenceGrossValue = "Reference Value (Gross)";
            ReferenceNetValue = "Reference Value (Net)";
            MeasurementUncertainty = "Measurement Uncertainty";
            TestSetup = "Test Setup";
            TestLoadHint = "This is the actual test load which is used to carry out the package calibration.";
            // This has two slots. For example, formatting with 2 and 5 gives "Testing on Lane 2,
            // Conveyor 5".
            LaneConveyorDescription = "Testing on Lane {0}, Conveyor {1}";
            LMDCFileCorruptedError = "Test results file is invalid, re-send the test to try again";
            LMDCErrorTitle = "LMDC Error";
            LMDCIndicationsError = "Invalid weighing indications exist, click 'Restart' to restart the test";
            SendTestToAWI = "Send Test To AWI";
            LoadTestResults = "Load Test Results";
        }

		/// <summary>
		/// Adding a text takes both a property here and an assignment in Init, because the property
		/// itself only forwards to Get and Set.
		/// </summary>
		public string Title { get => Get(); set => Set(value); }
        public string NAWIDescription { get => Get(); set => Set(value); }
        public string TestSetup { get => Get(); set => Set(value); }
        public string CustomerPackage { get => Get(); set => Set(value); }
        public string TestLoadId { get => Get(); set => Set(value); }
        public string TestLoadName { get => Get(); set => Set(value); }
        public string TargetWeight { get => Get(); set => Set(value); }
		public string StandardWeight { get => Get(); set => Set(value); }
		public string NominalValue { get => Get(); set => Set(value); }
		public string StandardWeights { get => Get(); set => Set(value); }
		public string TestLoad { get => Get(); set => Set(value); }
		public string TestExecution { get => Get(); set => Set(value); }
		public string TestResults { get => Get(); set => Set(value); }
		public string ReferenceGrossValue { get => Get(); set => Set(value); }
		public string ReferenceNetValue { get => Get(); set => Set(value); }
		public string MeasurementUncertainty { get => Get(); set => Set(value); }
		public string TestLoadHint { get => Get(); set => Set(value); }
        public string LaneConveyorDescription { get => Get(); set => Set(value); }
        public string LMDCFileCorruptedError { get => Get(); set => Set(value); }
        public string LMDCErrorTitle { get => Get(); set => Set(value); }
        public string LMDCIndicationsError { get => Get(); set => Set(value); }
        public string SendTestToAWI { get => Get(); set => Set(value); }
        public string LoadTestResults { get => Get(); set => Set(value); }
	}
}
