/*
 * Holds the ACC calibration specification chosen for a weighing device: terminal identity, display
 * and high-resolution settings, temperature data, tolerance choices, safety factors, per-test
 * specifications, customer tolerance points and contact details. The class is serializable, and
 * its SafetyFactor alias uses a ShouldSerialize method to keep only one stored copy of that value.
 * VerifyChanges compares the data with a view model through a comparer from the service locator
 * and may switch ShouldUse off.
 */
namespace PRIRONOR.Certificates.ACC.Models
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using Common.Models;
	using CommonServiceLocator;

	/// <summary>
	/// A Class for AccSpecificationData.
	/// </summary>
	[Serializable]
	public class AccSpecificationData : WeighingSpecificationData, IAccSpecificationData
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AccSpecificationData"/> class.
		/// </summary>
		public AccSpecificationData()
		{
			// Every list and sub-specification starts empty rather than null. Callers can add to
			// them directly, and an object deserialized without those elements still has them.
			EccentricitySpecs = new List<EccentricityTestSpecification>();
			ErrorOfIndicationSpecs = new List<ErrorOfIndicationTestSpecification>();
			TemperatureSpecs = new List<TemperatureTestSpecification>();
			RepeatabilitySpecs = new List<RepeatabilityTestSpecification>();
			SelectedAnnexes = new List<Annex>();
			AdditionalEoiPoints = new List<ErrorOfIndicationPointSpecification>();
			CustomerEccentricitySpecs = new List<CustomerToleranceEccentricityPointSpecification>();
			CustomerErrorOfIndicationSpecs = new List<CustomerToleranceErrorOfIndicationPointSpecification>();
			CustomerTemperatureSpecs = new List<CustomerToleranceTemperaturePointSpecification>();
			CustomerRepeatabilitySpecs = new List<CustomerToleranceRepeatabilityPointSpecification>();
			AdditionalErrorOfIndicationSpecification = new ErrorOfIndicationSpecification();
			RepeatabilitySpecification = new RepeatabilitySpecification();
			PartialCalibrationSpec = new PartialCalibrationSpecfication();
			PreTestSpecification = new PreTestSpecification();
		}

		/// <summary>
		/// Nullable, so an unset value stays distinct from an explicit false.
		/// </summary>
		public bool? NoEccentricityTest { get; set; }

		public string TerminalModel { get; set; }

		public string TerminalAssetNumber { get; set; }

		public string TerminalSerialNumber { get; set; }

		public bool UseMaxNMinusD { get; set; }

		public DisplayMode DisplayMode { get; set; }

		public double? HighResolutionValue { get; set; }
		
		public double TemperatureCoefficient { get; set; }

		/// <summary>
		/// Gets or sets the temperature range.
		/// </summary>
		public double TemperatureRange { get; set; }

		/// <summary>
		/// Gets or sets the temperature unit of measure.
		/// </summary>
		public string TemperatureUnitOfMeasure { get; set; }

		public List<Annex> SelectedAnnexes { get; set; }

		public ToleranceType SelectedToleranceAnnex { get; set; }

		public double? RequiredWeighingAccuracy { get; set; }

		public double? SafetyFactorAsFound { get; set; }

		/// <summary>
		/// Alias for SafetyFactorAsLeft: reading or writing either property touches the same stored
		/// value.
		/// </summary>
		public double? SafetyFactor
		{
			get
			{
				return this.SafetyFactorAsLeft;
			}

			set
			{
				this.SafetyFactorAsLeft = value;
			}
		}

		/// <summary>
		/// XmlSerializer calls this method, and because it returns false the alias is never
		/// written, so the value is stored once as SafetyFactorAsLeft. A SafetyFactor element met
		/// while reading still sets it.
		/// </summary>
		public bool ShouldSerializeSafetyFactor()
		{
			return false;
		}

		public double? SafetyFactorAsLeft { get; set; }

		public double? SmallestNetWeight { get; set; }

		public bool? UseUnknowkSmallestNetWeight { get; set; }

		public List<ErrorOfIndicationPointSpecification> AdditionalEoiPoints { get; set; }

		public int NumberOfErrorOfIndicationPoints { get; set; }

		public List<CustomerToleranceEccentricityPointSpecification> CustomerEccentricitySpecs { get; set; }

		public List<CustomerToleranceErrorOfIndicationPointSpecification> CustomerErrorOfIndicationSpecs { get; set; }

		public List<CustomerToleranceRepeatabilityPointSpecification> CustomerRepeatabilitySpecs { get; set; }

		public List<CustomerToleranceTemperaturePointSpecification> CustomerTemperatureSpecs { get; set; }

		public List<EccentricityTestSpecification> EccentricitySpecs { get; set; }

		public List<ErrorOfIndicationTestSpecification> ErrorOfIndicationSpecs { get; set; }

		public List<RepeatabilityTestSpecification> RepeatabilitySpecs { get; set; }

		public List<TemperatureTestSpecification> TemperatureSpecs { get; set; }

		public ErrorOfIndicationSpecification AdditionalErrorOfIndicationSpecification { get; set; }

		public RepeatabilitySpecification RepeatabilitySpecification { get; set; }

		/// <summary>
		/// These six tolerance flags are independent booleans. Nothing in this class keeps them
		/// mutually exclusive or tied to SelectedToleranceAnnex.
		/// </summary>
		public bool UseOIMLInitialVerificationToleranceType { get; set; }

		public bool UseOIMLInServiceToleranceType { get; set; }

		public bool UseSCCApprovalTolerance { get; set; }

		public bool UseSCCInServiceTolerance { get; set; }

		public bool UseHB44AcceptanceTolerance { get; set; }

		public bool UseHB44MaintenanceTolerance { get; set; }

		public bool UseSmartCalTest { get; set; }

		public bool UseSubstitutionMethod { get; set; }

		public bool IsNeutralCertificate { get; set; }

		public PartialCalibrationSpecfication PartialCalibrationSpec { get; set; }

		public PreTestSpecification PreTestSpecification { get; set; }

		public string ContactName { get; set; }

		public string ContactEmail { get; set; }

		public string ContactPhone { get; set; }

		public string MemoNotes { get; set; }

		/// <summary>
		/// The version number for serializing.
		/// </summary>
		public override string Version => "1.0.0.0";

		/// <summary>
		/// This will verify if the view model properties are different, if so it will
		/// make the ShouldUse property false.
		/// </summary>
		/// <param name="viewModel">
		/// The view model.
		/// </param>
		public override void VerifyChanges(INotifyPropertyChanged viewModel)
		{
			// The comparer comes from the service locator and is handed back after use. A null
			// result from Compare counts as false and leaves ShouldUse unchanged. Only a true
			// result clears ShouldUse, and nothing here sets it back to true.
			var factory = ServiceLocator.Current.GetInstance<IChangeComparerFactory>();
			var comparer = factory.CreateComparer<INotifyPropertyChanged, AccSpecificationData>();
			if (comparer.Compare(viewModel, this).GetValueOrDefault())
			{
				this.ShouldUse = false;
			}

			factory.ReleaseComparer(comparer);
		}
	}
}
