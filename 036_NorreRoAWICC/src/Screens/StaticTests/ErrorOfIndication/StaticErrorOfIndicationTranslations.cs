/*
 * Holds the display texts for the static error of indication test screen. Init gives every
 * property declared here a default English string. Each property reads and writes its value
 * through the base class's parameterless Get and Set calls, so its body carries no key of its own.
 */
using System.Linq;
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.StaticTests.ErrorOfIndication
{
	/// <summary>
	/// Translations needed in the Static Error Of Indication Test <see cref="StaticErrorOfIndicationScreen"/>
	/// </summary>
	[Translation("Awicc", "StaticErrorOfIndication")]
	public class StaticErrorOfIndicationTranslations : Translation
	{

		/// <summary>
		/// All 25 properties below get a value here. A property added later also needs a default
		/// assigned in this method, or this class leaves it unassigned.
		/// </summary>
		protected override void Init()
		{
			Title = "Static Error Of Indication Test";
			TestSetup = "Test Setup";
			TestExecution = "Test Execution";
			TestResult = "Test Result";
			Result = "Result";
			Calibration = "Calibration";
			Tolerance = "Tolerance";
			SelectedLane = "Selected Lane Number";
			Conveyor = "Conveyor";
			TestPointsNumber = "Number of Test Points";
			TestLoad = "Test Load";
			DeviceIndication = "Device Indication";
			IndicationMinimumValue = "Indication value is below allowed minimum";
			ErrorFromLoad = "Error from Load";
			MPE = "MPE";
			PassOrFail = "Pass/Fail";
			ErrorOfIndication = "Error Of Indication";
			// The text names a limit of 105% of max capacity. For a device with a max capacity of
			// 1000, that means an indication of 1050 or less.
			IndicationMaximumValue = "Indication value must be less than or equal to 105% of max capacity";
			// The text sets a band of 5% around the test load. For a test load of 200, readings
			// from 190 to 210 fall inside it.
			IndicationNotWithin5PercentTestLoadValue = "Reading values should be within 5% of the test load value";
			IndicationDeviceMaxCapacityExceeded = "Indication value exceeds the device's max capacity";
			// These LMDC texts tell the user what to do next: re-send the test, or click
			// 'Restart'. No property in this class holds a 'Restart' label, so that word lives
			// only inside this message.
			LMDCFileCorruptedError = "Test results file is invalid, re-send the test to try again";
			LMDCErrorTitle = "LMDC Error";
			LMDCIndicationsError = "Invalid weighing indications exist, click 'Restart' to restart the test";
			SendTestToAWI = "Send Test To AWI";
			LoadTestResults = "Load Test Results";
		}

		/// <summary>
		/// Every property repeats this same Get/Set body. A new entry should copy it unchanged.
		/// </summary>
		public string Title
		{
			get => Get();
			set => Set(value);
		}
		public string TestSetup
		{
			get => Get();
			set => Set(value);
		}
		public string TestExecution
		{
			get => Get();
			set => Set(value);
		}
		public string TestResult
		{
			get => Get();
			set => Set(value);
		}

		public string IndicationMinimumValue
		{
			get => Get();
			set => Set(value);
		}

		public string Result
		{
			get => Get();
			set => Set(value);
		}

		public string Calibration
		{
			get => Get();
			set => Set(value);
		}

		public string Tolerance
		{
			get => Get();
			set => Set(value);
		}

		public string SelectedLane
		{
			get => Get();
			set => Set(value);
		}

		public string Conveyor
		{
			get => Get();
			set => Set(value);
		}

		public string TestPointsNumber
		{
			get => Get();
			set => Set(value);
		}

		public string TestLoad
		{
			get => Get();
			set => Set(value);
		}

		public string DeviceIndication
		{
			get => Get();
			set => Set(value);
		}

		public string ErrorFromLoad
		{
			get => Get();
			set => Set(value);
		}

		public string ErrorOfIndication
		{
			get => Get();
			set => Set(value);
		}

		public string MPE
		{
			get => Get();
			set => Set(value);
		}

		public string PassOrFail
		{
			get => Get();
			set => Set(value);
		}

		public string IndicationMaximumValue
		{
			get => Get();
			set => Set(value);
		}
		public string IndicationNotWithin5PercentTestLoadValue
		{
			get => Get();
			set => Set(value);
		}
		
		public string IndicationDeviceMaxCapacityExceeded
		{
			get => Get();
			set => Set(value);
		}

		public string LMDCFileCorruptedError
		{
			get => Get();
			set => Set(value);
		}

		public string LMDCErrorTitle
		{
			get => Get();
			set => Set(value);
		}

		public string LMDCIndicationsError
		{
			get => Get();
			set => Set(value);
		}

		public string SendTestToAWI
		{
			get => Get();
			set => Set(value);
		}

		/// <summary>
		/// This is the last of the 25 properties and is paired with the final assignment in Init.
		/// </summary>
		public string LoadTestResults
		{
			get => Get();
			set => Set(value);
		}
	}
}
