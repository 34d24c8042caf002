/*
 * Defines the default English labels and messages for the static eccentricity test screen,
 * covering titles, section names, result words and error texts. Each property reads and writes its
 * text through the inherited Get and Set, with its own name as the key via nameof. Init assigns a
 * default to every property declared here through those same setters. Unlike the two validation
 * translation classes, this Init makes no base Init call, because the class derives directly from
 * Translation.
 */
namespace NorreRo.AWICC.Screens.StaticTests.Eccentricity
{
	using PRIRONOR.Translations;
    using CommonElements.Indications;
    using CommonElements.TestLoad;
    using PRIRONOR.WPF.MVVM;

    [Translation("Awicc", "StaticEccentricity")]
	public class StaticEccentricityTranslations : Translation
	{
		/// <inheritdoc />
		protected override void Init()
		{
			Title = "Static Eccentricity Test";
			SelectedLaneNumber = "Selected Lane Number";
			Conveyor = "Conveyor";
            MPE = "MPE";
		    TestLoad = "Test Load";

            TestExecution = "Test Execution";
			TestSetup = "Test Setup";
			TestResults = "Test Results";
			DeviceSpaceIndication = "Device Indication";
			ErrorFromLoad = "Error From Load";
			Calibration = "Calibration";

			Tolerance = "Tolerance";
			PassFail = "Pass/Fail";
			MaxDeviation = "Maximum Deviation";
			Range = "Range";

			TestResult = "Test Result";
			Pass = "Pass";
			Fail = "Fail";
			NA = "n/a";
			DeviationFromCenter = "Deviation From Center";

			SendTestToAWI = "Send Test To AWI";
           LoadTestResults = "Load Test Results";
		    LMDCFileCorruptedError = "Test results file is invalid, re-send the test to try again";
		    LMDCErrorTitle = "LMDC Error";
            LMDCIndicationsError = "Invalid weighing indications exist, click 'Restart' to restart the test";
        }

		/// <summary>
		/// Get reads the text stored under the key "Title" and Set writes under that same key, so a
		/// property and its key always share one name.
		/// </summary>
		public string Title
		{
			get { return Get(nameof(Title)); }
			set { Set(value, nameof(Title)); }
		}

		public string SelectedLaneNumber
		{
			get { return Get(nameof(SelectedLaneNumber)); }
			set { Set(value, nameof(SelectedLaneNumber)); }
		}

		public string Conveyor
		{
			get { return Get(nameof(Conveyor)); }
			set { Set(value, nameof(Conveyor)); }
		}

		public string MPE
		{
			get { return Get(nameof(MPE)); }
			set { Set(value, nameof(MPE)); }
		}

        public string TestLoad
		{
			get { return Get(nameof(TestLoad)); }
			set { Set(value, nameof(TestLoad)); }
		}

		public string TestExecution
		{
			get { return Get(nameof(TestExecution)); }
			set { Set(value, nameof(TestExecution)); }
		}

		public string TestSetup
		{
			get { return Get(nameof(TestSetup)); }
			set { Set(value, nameof(TestSetup)); }
		}

		public string TestResults
		{
			get { return Get(nameof(TestResults)); }
			set { Set(value, nameof(TestResults)); }
		}

		/// <summary>
		/// The key is DeviceSpaceIndication, while the default wording reads "Device Indication";
		/// lookups use the property name, not the displayed text.
		/// </summary>
		public string DeviceSpaceIndication
		{
			get { return Get(nameof(DeviceSpaceIndication)); }
			set { Set(value, nameof(DeviceSpaceIndication)); }
		}

		public string ErrorFromLoad
		{
			get { return Get(nameof(ErrorFromLoad)); }
			set { Set(value, nameof(ErrorFromLoad)); }
		}

		public string Calibration
		{
			get { return Get(nameof(Calibration)); }
			set { Set(value, nameof(Calibration)); }
		}

		public string Tolerance
		{
			get { return Get(nameof(Tolerance)); }
			set { Set(value, nameof(Tolerance)); }
		}

		public string PassFail
		{
			get { return Get(nameof(PassFail)); }
			set { Set(value, nameof(PassFail)); }
		}

		/// <summary>
		/// Fail is declared before MaxDeviation but assigned after Pass in Init; because every key
		/// comes from nameof, declaration order has no effect.
		/// </summary>
		public string Fail
		{
			get { return Get(nameof(Fail)); }
			set { Set(value, nameof(Fail)); }
		}

		public string MaxDeviation
		{
			get { return Get(nameof(MaxDeviation)); }
			set { Set(value, nameof(MaxDeviation)); }
		}

		public string Range
		{
			get { return Get(nameof(Range)); }
			set { Set(value, nameof(Range)); }
		}

		public string TestResult
		{
			get { return Get(nameof(TestResult)); }
			set { Set(value, nameof(TestResult)); }
		}

		public string Pass
		{
			get { return Get(nameof(Pass)); }
			set { Set(value, nameof(Pass)); }
		}

		public string NA
		{
			get { return Get(nameof(NA)); }
			set { Set(value, nameof(NA)); }
		}

		public string DeviationFromCenter
		{
			get { return Get(nameof(DeviationFromCenter)); }
			set { Set(value, nameof(DeviationFromCenter)); }
		}

		public string SendTestToAWI
		{
			get { return Get(nameof(SendTestToAWI)); }
			set { Set(value, nameof(SendTestToAWI)); }
		}

        public string LoadTestResults
        {
            get { return Get(nameof(LoadTestResults)); }
            set { Set(value, nameof(LoadTestResults)); }
        }

	    /// <summary>
	    /// These expression-bodied accessors pass the same key and value to Get and Set as the
	    /// block-bodied ones above.
	    /// </summary>
	    public string LMDCFileCorruptedError
	    {
	        get => Get(nameof(LMDCFileCorruptedError));
	        set => Set(value, nameof(LMDCFileCorruptedError));
	    }

	    public string LMDCErrorTitle
	    {
	        get => Get(nameof(LMDCErrorTitle));
	        set => Set(value, nameof(LMDCErrorTitle));
	    }

	    public string LMDCIndicationsError
	    {
	        get => Get(nameof(LMDCIndicationsError));
	        set => Set(value, nameof(LMDCIndicationsError));
	    }

    }
}
