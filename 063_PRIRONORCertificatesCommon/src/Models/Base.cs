using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Mime;
using System.Xml;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Models
{
/// <summary>
/// Tells whether calibration uses built-in weights or separate weight sets.
/// </summary>
public enum CalibrationWeightSetType
{
	Internal,
	External
}

	/// <summary>
	/// The numeric values are part of the contract, and StringValue holds the display text;
	/// renumbering breaks stored data.
	/// </summary>
	public enum EquipmentType
	{
		[StringValue("None")] None = 0,
		[StringValue("Weight Set")] WeightSet = 1,
		[StringValue("Temperature Calibration Kit")] TemperatureCalibrationKit = 2,
		[StringValue("Hygrometer")] Hygrometer = 3,
		[StringValue("Barometer")] Barometer = 4,
		[StringValue("Flow Meter")] FlowMeter = 5,
		[StringValue("Tachometer")] Tachometer = 6,
		[StringValue("Balance")] Balance = 7,
		[StringValue("Reference Burette")] ReferenceBurette = 8,
		[StringValue("Temperature Reference Resistor")] TemperatureReferenceResistor = 9,
		[StringValue("Trimming Resistor")] TrimmingResistor = 10,
		/// <summary>
		/// The display text differs from the member name, so look-ups by text must use the
		/// attribute.
		/// </summary>
		[StringValue("I/V Calibrator Resistor")] CalibrationResistor = 11,
		[StringValue("Digital Voltmeter")] DigitalVoltmeter = 12,
		[StringValue("Micrometer")] Micrometer = 13,
		[StringValue("Electrode Tester")] ElectrodeTester = 14,
		[StringValue("Digital Temperature Measuring System")] DigitalTemperatureMeasuringSystem = 15,
		[StringValue("Tx Conductivity Calibration Kit")] TxConductivityCalibrationKit = 16,
		[StringValue("Test Unit")] TestUnit = 17,
		[StringValue("KF Resistor Unit")] KfResistorUnit = 18,
		[StringValue("mV Sensor Resistor")] MvSensorResistor = 19,
		[StringValue("Dimensioning Test Box")] DimensioningTestBox = 20,
		[StringValue("Thermo Hygrometer")] ThermoHygrometer = 21,
		[StringValue("Thermo Baro Hygrometer")] ThermoBaroHygrometer = 22,
		[StringValue("Ambient Thermometer")] AmbientThermometer = 23,
		[StringValue("Air Flow Meter")] AirFlowMeter = 24,
		[StringValue("Temperature Sensor")] TemperatureSensor = 25,
		[StringValue("Resistor Box")] ResistorBox = 26,
		[StringValue("Digital Multimeter")] DigitalMultimeter = 27,
		[StringValue("Generator Interface Tester")] GeneratorInterfaceTester = 28,
		[StringValue("Riser")] Riser = 29,
		[StringValue("Stacker")] Stacker = 30,
		[StringValue("Lifting Kit")] LiftingKit = 31,
		[StringValue("Other")] Other = 32,
		// The types that the equipment export lists as weight sets (their display texts are not
		// in the tree: they show their names).
		Setr = 33, Setit = 34, Mitit = 35, Ditit = 36, Mthwm = 37, Aldvd = 38, Vd = 39, VdLt = 40,
		Vftum = 41, VftumR = 42, VftumOr = 43, VftumOld = 44, Vftub = 45, Ptme = 46, Vflev = 47, Vfldv = 48,
		// A weight set's use in the ACC certificate: as found only, or as found and as left (a resumed
		// certificate turns the first into the second).
		AsFoundWeight = 49, BothWeight = 50,
	}

	/// <summary>
	/// Per-project switches for accredited certificates; most are read-only so that a certificate
	/// cannot change them.
	/// </summary>
	public interface IAccProjectSettings
	{
		string AccreditedFormNumber { get; }
		string AccreditedWorkInstructionNumber { get; }
		/// <summary>
		/// Celsius and Fahrenheit limits are separate settable values, so changing one does not
		/// update the other.
		/// </summary>
		double AllowedCelsiusTemperatureDeviation { get; set; }
		double AllowedFarenheitTemperatureDeviation { get; set; }
		string ApprovedSignatory { get; }
		string ApprovedSignatoryImage { get; }
		bool AtmosphericPressureEnabled { get; }
		string CalibrationProcedure { get; }
		string CtrFormNumber { get; }
		string CtrWorkInstructionNumber { get; }
		bool CustomAnnexEnabled { get; }
		bool CustomAnnexEnableRepStdDeviationCalculation { get; }
		bool DateOfCalibrationDisabled { get; }

		bool DisableFixedAndOpenRemarks { get; }
		bool DisablePerformDecreasingMeasurements { get; }
		bool DisableSkipAsFoundRepeatabilityTestOption { get; }
		bool DisableUsageOfCustomWeightSets { get; }
		bool DisplayApprovedSignature { get; }
		bool DisablePreTest { get; }
		bool DisableSubstitutionOption { get; }
		bool EnableCustomerSignature { get; }
		bool EnforceCalibrationDueDateofTestEquipment { get; }
		bool EnforceTheUsageOfCalibratedWeights { get; }
		bool FinerLinearizationUncertaintyEquation { get; }
		bool GwpAnnexEnabled { get; }
		bool Hb44AnnexEnabled { get; }
		bool HumidityEnabled { get; }
		bool IndividualWeightUncertaintyReadonly { get; }
		double KdFactor { get; }
		bool ManufacturerAnnexEnabled { get; }
		bool MinimumWeightAnnexEnabled { get; }
		bool MoistureAnnexEnabled { get; }
		string NonAccreditedFormNumber { get; }
		string NonAccreditedWorkInstructionNumber { get; }
		bool OimlAnnexEnabled { get; }
		bool OimlAnnexEnableBothTolerances { get; }
		bool RoundErrorOfIndicationToExpandedUncertaintyPrecision { get; }
		bool SccAnnexEnabled { get; }
		SecondZeroPoint SecondZeroPointReading { get; }
		bool StartingEndingTemperatureWholeNumberReadability { get; }
		int TemperatureDifferenceInKelvin { get; }
		List<IUsersRepeatabilitySettings> UsersRepeatabilitySettingses { get; set; }
		double ValidationOfTheApproximationBetaFactor { get; }
		string ManualAccreditedRevisionNumber { get; }
		string ManualAccreditedRevisionDate { get; }
		bool DefaultFirstRepTestLoadAt50Percent { get; }
		bool DisableE2WithOtherClassWeights { get; }
		bool DisplayDigitGroupSeparators { get; }
		bool UlrNumberEnabled { get; }
		bool MeasurementCaptureMethodEnabled { get; }
		/// <summary>
		/// Selects repeatability settings by accreditation; the meaning of the second flag is set
		/// by the implementation.
		/// </summary>
		IUsersRepeatabilitySettings GetUsersRepeatabilitySettings(bool isAccredited, bool isAcc);
	}

	/// <summary>
	/// The optional temperature limits are nullable, so null means no value was configured.
	/// </summary>
	public interface IAwiccProjectSettings
	{
		bool IncludeResolutionZeroLoadUncertainty { get; }
		decimal? AllowedCelsiusTemperatureDeviation { get; }
		decimal? AllowedFahrenheitTemperatureDeviation { get; }
		string WorkInstructionNumberCheckweighersNonAccredited { get; }
		string WorkInstructionNumberCatchweighersNonAccredited { get; }
		string FormNumberCheckweighersNonAccredited { get; }
		string FormNumberCatchweighersNonAccredited { get; }
		decimal? TemperatureDifferenceInKelvin { get; }
		string CalibrationProcedureForStaticTest { get; }
		string CalibrationProcedureForDynamicTest { get; }
		bool DisableFixedAndOpenRemarks { get; }
		bool AllowCertificateForAWITypeCatchweigher { get; }
		bool AllowCertificateForAWITypeCheckweigher { get; }
		decimal KdFactor { get; }
		string MIDWorkInstruction { get; }
	}

	/// <summary>
	/// Members shared by every certificate type; Settings is excluded from XML serialization.
	/// </summary>
	public interface IBaseCertificate
	{
		string DefaultServiceProvider { get; set; }
		String Name { get; set; }
		String Code { get; set; }
		String ServiceOrderNumber { get; set; }
		String StartCode { get; set; }
		UniqueOption OptionsPerformed { get; set; }
		String ServiceToolVersion { get; set; }
		List<Screen> Screens { get; set; }
		[XmlIgnore] Settings CertificateSettings { get; set; }
		/// <summary>
		/// The resumed flag separates a fresh start from restoring a saved certificate.
		/// </summary>
		void InitializeData(bool resumed);
		void RegisterStartCode(string startCode, bool resumed);
		void ResetAfterConfigurationChange();
		/// <summary>
		/// With overwriteCertificateData false, data already on the certificate is expected to be
		/// kept.
		/// </summary>
		void LoadDsmDevice(Device device, bool overwriteCertificateData);
	}

	public interface IBtrProjectSettings
	{
		bool ItrFunctionalityEnabled { get; }
	}

	/// <summary>
	/// Adds resume and restore support to a certificate.
	/// </summary>
	public interface ICertificate : IBaseCertificate
	{
		[XmlIgnore] bool IsResumed { get; set; }
		bool RestoreTestFromWorksheet { get; }
		/// <summary>
		/// The source document of a restore is excluded from XML, so it does not round-trip.
		/// </summary>
		[XmlIgnore] XmlDocument RestoredFrom { get; set; }
		void InitializeCmc(PRIRONOR.Certificates.Contracts.Common.ICmcDataProvider dataProvider);
		bool ShouldResumeAtEnd();
		bool DisableScreensOnResume();
		void Resume();
		IEnumerable<Screen> RestoreCertificate();
		IEnumerable<Options> GetCurrentMappedOptions();
	}

public interface ICertificateCustomer
{
    string LocationNumber { get; set; }
    string Name { get; set; }
    string Address1 { get; set; }
    string Address2 { get; set; }
    string City { get; set; }
    string State { get; set; }
    string Country { get; set; }
    string PostalCode { get; set; }
    string PhoneNumber { get; set; }
    string Contact { get; set; }
    string Building { get; set; }
    string Room { get; set; }
    string Floor { get; set; }
    string OrderNumber { get; set; }

}

public interface ICertificateDevice
{
	/// <summary>
	/// The raw device object is excluded from XML; only the flat string fields are saved.
	/// </summary>
	[XmlIgnore]
	Device StoredDevice { get; set; }
    string Model { get; set; }
    string Manufacturer { get; set; }
    string SerialNumber { get; set; }
    string TerminalAssetNumber { get; set; }
    string TerminalModel { get; set; }
    string TerminalSerialNumber { get; set; }
    string AssetNumber { get; set; }
    string AlternateModelName { get; set; }
    string AlternateAssetID { get; set; }

	void Initialize(Device device);
}

	/// <summary>
	/// Weighing device with ranges; range look-ups take a load and an optional tare.
	/// </summary>
	public interface ICertificateWeighingDevice : ICertificateDevice
	{
		WeightSystem WeightSystem { get; }
		/// <summary>
		/// Filtering can hide ranges, so calls accept ignoreFiltering to see all of them.
		/// </summary>
		FilteredList<Range> Ranges { get; set; }
		string UnitOfMeasure { get; set; }
		string Class { get; set; }
		RangeType InstrumentType { get; set; }
		int NumberOfRanges { get; set; }
		string PlatformShape { get; set; }
		bool IsSingleCalibration { get; set; }
		bool AsFoundAdjustmentsMade { get; set; }
		bool AsLeftAdjustmentsMade { get; set; }
		bool IsDryer { get; set; }
		EccentricitySettings EccentricitySettings { get; set; }
		SensitivitySettings SensitivitySettings { get; set; }
		RepeatabilitySettings RepeatabilitySettings { get; set; }
		TemperatureToleranceSettings TemperatureToleranceSettings { get; set; }
		List<TemperatureSettings> Temperatures { get; set; }
		LinearitySettings LinearitySettings { get; set; }
		bool IsGodot { get; }
		bool IsSmatCalDataAvailable { get; }
		bool IsTemparatureDataAvailable { get; }
		bool IsGodotMoistureAnalyzer { get; }
		Range GetNextRange(Range range, bool ignoreFiltering = false);
		double GetMaxCapacity(Range range, bool ignoreFiltering = false);
		/// <summary>
		/// Range is a zero-based index here, and it defaults to the first range.
		/// </summary>
		double GetMaxCapacity(int range = 0);
		double GetMaxCapacity(RangeOption option);
		double GetReadability(Range range);
		double GetReadability(double load);
		double GetReadability(double load, double tare);
		double GetReadability(RangeOption option);
		double GetVerification(double load, double tare);
		double GetVerification(Range range);
		double GetMinLoad(int number);
		Range GetRange(double load, double tare, bool ignoreFiltering = false);
		Range GetRange(RangeOption option);
		Range GetRangeByLoad(double load);
		Range GetBoundaryRangeByLoad(double load);
	}

	/// <summary>
	/// The parameters are covariant so that a specialised certificate can be used as a general one.
	/// </summary>
	public interface ICertificate<out TC, out TD, out TSp> : IBaseCertificate, IHasSpecification
		where TC : ICertificateCustomer
		where TD : ICertificateDevice
		where TSp : ISpecificationData
	{
		bool Complete { get; set; }
		string DocumentTypeCode { get; set; }
		string CertificateId { get; set; }
    Options CurrentOption { get; set; }
		TC Customer { get; }
		TD Device { get; }
		/// <summary>
		/// Specification data and the watermark are excluded from XML.
		/// </summary>
		[XmlIgnore]
		TSp Specification { get; }
		[XmlIgnore]
		string WaterMarkText { get; set; }
		/// <summary>
		/// The checksum is written as an XML attribute, not an element.
		/// </summary>
		[XmlAttribute]
		string Checksum { get; set; }
    [XmlIgnore]
    string AlternateId { get; set; }

		void StoreSpecificationData();
		XmlDocument Serialize();
		void SaveSummaryInformation(Options option);
		void ResetTests();
	}

public interface IChangeComparerFactory
{
	IChangeComparer<TSource, TTarget> CreateComparer<TSource, TTarget>();
	void ReleaseComparer<TSource, TTarget>(IChangeComparer<TSource, TTarget> comparer);
}

/// <summary>
/// Returns null when the result cannot be decided, besides true or false.
/// </summary>
public interface IChangeComparer<TSource, TTarget>
{
	bool? Compare(TSource source, TTarget target);
}

	public interface IDimensioningProjectSettings
	{
		bool AdditionalTestingProceduresRequired { get; set; }
		bool DimensionalAccuracyRequired { get; set; }
		bool DimensionalPerformanceRequired { get; set; }
		bool FieldOfViewClippingRequired { get; set; }
		string FormNumber { get; set; }
		string ProcedureStatement { get; set; }
		bool ServiceRecommendationsRequired { get; set; }
		bool SystemConditionRequired { get; set; }
	}

	public interface IFilterableItem
	{
		/// <summary>
		/// A delegate rather than a flag, so the decision is made each time filtering runs; it is
		/// not serialized.
		/// </summary>
		[XmlIgnore] Func<bool> IgnoreFiltering { get; set; }
	}

	public interface IFlvProjectSettings
	{
		bool InitialInspectionSetting { get; }
		bool PeriodicInspectionSetting { get; }
		bool RepairInspectionSetting { get; }
	}

public interface IHasSpecification
{
    void SaveSpecification();
    void LoadSpecification();
}

public interface IPercentageRanges
{
	IEnumerable<double> GetPercentageValues(ICertificateWeighingDevice device);
}

	public interface IPharmaProjectSettings
	{
		string FormNumber { get; set; }
		bool EditableSmallestNetWeight { get; set; }
	}

/// <summary>
/// Version lets stored specifications be matched to the format that wrote them.
/// </summary>
public interface ISpecificationData
{
    string Version { get; }
    bool ShouldUse { get; set; }
    void Save();
    void VerifyChanges(INotifyPropertyChanged viewModel);
}

	public interface ITitratorProjectSettings
	{
		string FormVersion { get; set; }
		string CompactGuidelineNumber { get; set; }
		string ExcellenceGuidelineNumber { get; set; }
	}

	public interface IUsersRepeatabilitySettings
	{
		string CertCode { get; set; }
		int DefaultNumberOfTest { get; set; }
		bool IsAccredited { get; set; }
		bool SkipAsFoundRepeatability { get; set; }
		bool SkipRepeatability { get; set; }
		bool FixRepeatabilityTestPoints { get; set; }
	}

public interface IWeighingSpecificationData : ISpecificationData
{
	string DeviceClass { get; set; }
	string DeviceUnitOfMeasure { get; set; }
	List<RangeSpecification> DeviceRanges { get; set; }
	RangeType DeviceRangeType { get; set; }
	int NumberOfRanges { get; set; }
	DeviceConfigurationWeighing DeviceConfigurationWeighing { get; set; }
}

/// <summary>
/// Ordered from no result to failure.
/// </summary>
public enum IndicationResult
{
    Na,
    Pass,
    Warn,
    Invalid,
    Fail,
    /// <summary>No result entered yet.</summary>
    NotSet,
    /// <summary>A reading not taken yet / taken, before it is judged.</summary>
    NotCollected,
    Collected,
    NotApplicable,
    // The names the equipment and settings screens give the values above: validation errors
    // (Failure2) are Invalid, an overdue calibration (Failure) and a failed test (Failed) are Fail. Past 16 names a
    // value's name (ToString) may come out as an alias: check it stays the first one declared
    // above whenever a name is added.
    Ok = Pass,
    Success = Pass,
    Warning = Warn,
    Failure = Fail,
    Failure2 = Invalid,
    Failed = Fail,
    NotDefined = Na,
    /// <summary>ACC's guard-banded verdicts: within the uncertainty of the limit; within the limit only by the guard band.</summary>
    Inconclusive = 9,
    CompliantByGuard = 10,
}

/// <summary>
/// Flags, so AsFound | AsLeft (3) stands for both test passes.
/// </summary>
[Flags]
	public enum Options
	{
		None = 0x0,
		AsFound = 0x01, // 1
		AsLeft = 0x02, // 2
		/// <summary>
		/// AsLeftOnly is a separate bit, not the same as AsLeft without AsFound.
		/// </summary>
		AsLeftOnly = 0x04, // 4
		/// <summary>Screens of a conductivity test read through relays or through channels.</summary>
		RelayReading = 0x08,
		ChannelReading = 0x10,
		/// <summary>A value calculated rather than read.</summary>
		Calculation = 0x20,
		/// <summary>The as-found pass as performed (the result a procedure reports for it).</summary>
		PerformedAsFound = 0x40,
		/// <summary>An as-left pass after an adjustment (labelled as AsLeft).</summary>
		AdjustedTo = 0x80,
		/// <summary>Screen data kept across the passes (the report's questions).</summary>
		Persistent = 0x100,
		/// <summary>Screen data stored under no pass (the report's last screen).</summary>
		Never = 0x200,
		/// <summary>A screen every run of the certificate goes through (the inspection report's pages).</summary>
		Mandatory = 0x400,
		/// <summary>USP: the screens of a less-than-full (single) calibration, and of a full one.</summary>
		LCA = 0x800,
		FULL = 0x1000,
		/// <summary>SSTR: the acceptance (final) pass, and the setup pass of the system's one-plus-one-equals-two checks.</summary>
		Acceptance = 0x2000,
		OnePlusOneTwo = 0x4000,
		/// <summary>PSCR: the report's setup pass, and its single (final) option.</summary>
		PSCR = 0x8000,
		Option1 = 0x10000,
		/// <summary>VSC: a run with eccentricity or error of indication (a calibration), else a verification.</summary>
		Calibration = 0x20000,
		Verification = 0x40000,
		/// <summary>VSC: tests start empty, without the specification's loads.</summary>
		StartFresh = 0x80000,
		/// <summary>CwPv: a pass after a failed test (its test loads are fixed), and the final screen's certificate summary.</summary>
		Failure = 0x100000,
		CertificateSummary = 0x200000,
		/// <summary>Barcode: the header's option of the equipment selection screen (equipment edited) and of the reader details screen (reader uncertainty).</summary>
		Edit = 0x400000,
		Uncertainty = 0x800000,
		/// <summary>PPM: the customer (setup) screen's pass, and the final screen's.</summary>
		Customer = 0x1000000,
		PPM = 0x2000000,
		// The legal-inspection certificate's name for the as-left pass that follows an as-found one.
		AsLeftAfterAsFound = AsLeft,
		// The legal-inspection decision's name for going on to the as-left pass.
		Option2 = AsLeft,
		// The legal-inspection test selection: an inspection (eccentricity or error of indication
		// chosen) or a basic service (repeatability or strain load only).
		CLVInspectionOption = 0x4000000,
		BasicServiceOption = 0x8000000,
		/// <summary>The legal-inspection certificate's non-scale-only pass, and the on-scale pass a
		/// non-vehicle device moves to once its weight sets are chosen.</summary>
		Nonscaleonly = 0x10000000,
		Onscale = 0x20000000,
		/// <summary>FLV: a temporary certificate, and one the device-use screen has saved (the last two bits).</summary>
		Temp = 0x40000000,
		Save = unchecked((int)0x80000000)
	}

	public enum RangeOption
	{
		FinestRange,
		CoarsestRange,
		/// <summary>No range asked for: range look-ups fall back to the finest.</summary>
		None,
		// The VSC screens' names for a (single-range) vehicle scale's first range, the finest.
		First = FinestRange,
		SingleRange = FinestRange,
		// The FLV screens' name for the finest range.
		Finer = FinestRange,
		// The legal-inspection screens' names for the finest range (the range of the first test
		// load, the low range).
		TestLoad1 = FinestRange,
		Low = FinestRange,
		// ACC's names: the first (finest) range and the one of least readability, the range of
		// largest capacity.
		Range1 = FinestRange,
		Min = FinestRange,
		Max = CoarsestRange,
		LeftMax = CoarsestRange,
		// The FLV point providers' name for the finest range (a multi-interval instrument's smallest interval).
		Minimum = FinestRange,
		// ACC's tolerances: the whole weighing range, up to the largest capacity.
		Bulk = CoarsestRange
	}

	public enum RangeType
	{
		SingleRange = 0,
		MultiRange = 1,
		MultiInterval = 2,
		// The FLV screens' dual instruments (two ranges shown by one indicator).
		DualMultiRange = 3,
		DualSingleRange = 4,
		// The legal-inspection results' name for a multi-range instrument (ranges of their own divisions).
		Divisions = MultiRange,
		// ACC's balance kinds (a coarse range beside the fine one, a moving fine range, a wide
		// range, legal for trade, top loading).
		Coarse = 5,
		Fine = 6,
		WideRange = 7,
		Legal = 8,
		Toploading = 9,
		// FLV's delta-range instrument: two ranges of one verification interval, one read at e.
		Delta = 10,
		// The FLV step rules' instrument read below its MPE (its own step rules; no registry code maps to it).
		MpeBelow = 11,
		// The FLV screens' and point providers' names of a single-range and a multi-range instrument.
		Single = SingleRange,
		Multirange = MultiRange,
		// FLV's vehicle scale (its 80 % capacity substitution point takes the range under test; no registry code maps to it).
		VehicleScale = 12
	}

	public enum ScreenValues
	{
		None,
		Default,
		Modified,
		// The names the report screens give the two values above.
		Untouched = Default,
		Touched = Modified
	}

	/// <summary>
	/// Not flags: AsFoundAndAsLeft is its own value 2, unlike Options where both are 3.
	/// </summary>
	public enum UniqueOption
	{
		AsFoundOnly = 0,
		AsLeftOnly = 1,
		AsFoundAndAsLeft = 2,
		None = 3,
		/// <summary>A report entered and edited as a whole, without as-found/as-left passes.</summary>
		CertificationEdit = 4,
		/// <summary>USP: a full calibration, or a less-than-full (single) one.</summary>
		FULL = 5,
		LESS_THAN_FULL = 6,
		/// <summary>The calibration pass chosen on a decision screen (after the tests as found).</summary>
		Calibration = 7,
		/// <summary>PSCR: the report's single option (performed as a whole).</summary>
		Option1 = 8,
		// The names other screens give values above: VSC saves an as-found-only run as a test;
		// ACC's names of both passes and of the as-left-only mode.
		Test = AsFoundOnly,
		AsFoundAsLeft = AsFoundAndAsLeft,
		AsLeftOnlyMode = AsLeftOnly,
		/// <summary>CwPv: the certificate's single weighing pass.</summary>
		Weighing = 9,
		// The legal-inspection decision's name for an as-left pass after the as-found one.
		OptionAsLeft = AsFoundAndAsLeft
	}

	/// <summary>
	/// Numeric values are kept stable for stored data; StringValue holds the display name.
	/// </summary>
	public enum WeightSetType
	{
		[StringValue("OIML")] OIML = 0,
		[StringValue("ASTM")] ASTM = 1,
		[StringValue("NIST")] NIST = 2,
		[StringValue("OIML Weight Basket")] OIML_WEIGHT_BASKET = 3,
		[StringValue("FR National Weight")] FR_NATIONAL_WEIGHT = 4,
		/// <summary>A set that always takes the default nominal values.</summary>
		[StringValue("Leader")] Leader = 5,
		/// <summary>A band set, which CLV's weight set list leaves out.</summary>
		[StringValue("Band")] Band = 6,
		/// <summary>FLV's weight sets: the permanent and secondary sets that may be used while calibrated, and the mass reference sets its list leaves out.</summary>
		[StringValue("Permanent")] Permanent = 8,
		[StringValue("Secondary")] Secondary = 9,
		[StringValue("MassReferenceV2")] MassReferenceV2 = 10,
		/// <summary>A set put together from pieces of other sets, which Dkd's weight set list leaves out.</summary>
		[StringValue("Combined Weight Set")] CombinedWeightSet = 11,
		// The names the weight set screens give two of the types above (Class: the type whose
		// classes include Seuil).
		[StringValue("OIML Weight Basket")] WeightBasket = OIML_WEIGHT_BASKET,
		[StringValue("OIML Weight Basket")] Basket = OIML_WEIGHT_BASKET,
		[StringValue("FR National Weight")] Class = FR_NATIONAL_WEIGHT
	}

	/// <summary>
	/// Flags, so Metric | Avoirdupois (3) marks a device with both unit systems.
	/// </summary>
	[Flags]
	public enum WeightSystem
	{
		Metric = 0x01, // 1
		Avoirdupois = 0x02 // 2
	}
}
