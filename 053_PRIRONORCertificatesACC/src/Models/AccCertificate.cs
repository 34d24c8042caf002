/*
 * Models one weighing calibration certificate of either the ACC or the CTR document family, chosen
 * by the start code. It holds the configuration, environmental readings and eccentricity,
 * error-of-indication, repeatability and temperature runs, plus the uncertainty, minimum-weight
 * and graph results computed from them. A typical flow builds the instance, calls InitializeData
 * to fill the service dependencies, RegisterStartCode to derive the sample, worksheet, accredited
 * and ACC/CTR flags, and StoreSpecificationData to snapshot the setup. SaveSummaryInformation then
 * computes uncertainty and minimum weight for each As Found or As Left stage.
 * SaveGwpSummaryInformation and PrepareChartData read those stored results afterwards. Service
 * fields are excluded from serialization, so deserialized copies need InitializeData before any
 * calculation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Castle.Core;
using Castle.Core.Logging;
using CommonServiceLocator;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.ACC.Calculations;
using PRIRONOR.Certificates.ACC.Calculations.CalibrationAndMeasurementCapabilities;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Contracts.Common;
using PRIRONOR.Certificates.DCSR.Models;
using PRIRONOR.ISFS.Drawings.Contracts.Input;
using PRIRONOR.ISFS.Drawings.Contracts.Output;
using PRIRONOR.TypeMapping;
using Customer = PRIRONOR.Certificates.Common.ArmService.Customer;
using Device = PRIRONOR.Certificates.Common.ArmService.Device;
using EquipmentType = PRIRONOR.Certificates.Common.Models.EquipmentType;
using WeightUnit = PRIRONOR.Certificates.Common.Utils.WeightUnit;

namespace PRIRONOR.Certificates.ACC.Models
{
	/// <summary>
	/// XmlSerializer only reads and writes derived types it has been told about; these XmlInclude
	/// entries register the subtypes that polymorphic members of this model can hold. A new subtype
	/// stored in one of them needs its own registration, or serialization fails.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(AccRange))]
	[XmlInclude(typeof(AccCustomer))]
	[XmlInclude(typeof(AccDevice))]
	[XmlInclude(typeof(AccSpecificationData))]
	[XmlInclude(typeof(RepeatabilityGraph))]
	[XmlInclude(typeof(EccentricityGraph))]
	[XmlInclude(typeof(OtherEquipment))]
	[XmlInclude(typeof(SignatureSettings))]
	public class AccCertificate : WeighingCertificate<AccCustomer, AccDevice, AccSpecificationData>, IAccCertificate
	{
		#region Constants and Fields

		public const string CelsiusDegrees = "°C";

		public const string FahrenheitDegrees = "°F";

		/// <summary>
		/// Start codes that begin with the CTR prefix, compared case-insensitively, make IsAcc
		/// false. Every other non-null code is treated as ACC, so this prefix is never tested
		/// directly.
		/// </summary>
		public const string ACCDocumentPrefixCode = "ACC";

		public const string CTRDocumentPrefixCode = "CTR";

		/// <summary>
		/// The sample suffix carries its own separator but the worksheet suffix does not.
		/// "ACC-1234-S" is therefore a sample, and any code ending in "W" or "w", such as
		/// "ACC-1234W", counts as a worksheet.
		/// </summary>
		public const string SampleDocumentSufixCode = "-S";

		public const string WorksheetDocumentSufixCode = "W";

		public const string ACCDocumentTypeCode = ACCDocumentPrefixCode;

		/// <summary>
		/// Composed codes: ACC-S and CTR-S for samples, ACCW and CTRW for worksheets.
		/// CreateCertificateCode uses ACCWorksheetDocumentTypeCode for every worksheet, including
		/// CTR ones.
		/// </summary>
		public const string ACCSampleDocumentTypeCode = ACCDocumentPrefixCode + SampleDocumentSufixCode;

		public const string ACCWorksheetDocumentTypeCode = ACCDocumentTypeCode + WorksheetDocumentSufixCode;

		public const string CTRDocumentTypeCode = CTRDocumentPrefixCode;

		public const string CTRSampleDocumentTypeCode = CTRDocumentPrefixCode + SampleDocumentSufixCode;

		public const string CTRWorksheetDocumentTypeCode = CTRDocumentTypeCode + WorksheetDocumentSufixCode;

		/// <summary>
		/// Separates the document prefix from the accreditation code. GetAccreditationCode splits
		/// "ACC-1234" on it and keeps "1234".
		/// </summary>
		public const string CertificateCodePartSeparator = "-";

		/// <summary>
		/// Starts as the null logger so logging calls do nothing until a container assigns a real
		/// one through Logger.
		/// </summary>
		[NonSerialized]
		private ILogger logger = NullLogger.Instance;

		/// <summary>
		/// The service fields are marked NonSerialized for binary serialization, and their
		/// properties are XmlIgnore for XML. A deserialized or cloned certificate therefore has
		/// these set to null until InitializeData resolves them again.
		/// </summary>
		[NonSerialized]
		private IWeightDetailsProcess _weightDetailsProcess;

		[NonSerialized]
		private ITechnicianInfo _technicianInfo;

		[NonSerialized]
		private IUncertaintyCalculations _uncertaintyCalculations;

		[NonSerialized]
		private IUncertaintyComponents _uncertaintyComponents;

		[NonSerialized]
		private IPercentageRanges _percentageRanges;

		[NonSerialized]
		private ISerializerFactory _serializerFactory;

		[NonSerialized]
		private ITranslationManager _translationManager;

		/// <summary>
		/// Compared with the ratio of maximum capacity to readability on metric devices. For
		/// example, 200 kg / 0.001 kg = 200000 reaches it, so uncertainties are then reported one
		/// unit finer than the device unit.
		/// </summary>
		private const int UncertaintyUnitOfMeasureCutOff = 100000;

		#endregion

		[MustWire]
		[XmlIgnore]
		public IWeightDetailsProcess WeightDetailProcess
		{
			get => _weightDetailsProcess;
			set => _weightDetailsProcess = value;
		}

		[XmlIgnore]
		public ILogger Logger
		{
			get => logger;
			set => logger = value;
		}

		[MustWire]
		[XmlIgnore]
		public ITechnicianInfo TechnicianInfo
		{
			get => _technicianInfo;
			set => _technicianInfo = value;
		}

		[MustWire]
		[XmlIgnore]
		public IUncertaintyCalculations UncertaintyCalculations
		{
			get => _uncertaintyCalculations;
			set => _uncertaintyCalculations = value;
		}

		[MustWire]
		[XmlIgnore]
		public IUncertaintyComponents UncertaintyComponents
		{
			get => _uncertaintyComponents;
			set => _uncertaintyComponents = value;
		}

		[XmlIgnore]
		[MustWire]
		public IPercentageRanges PercentageRanges
		{
			get => _percentageRanges;
			set => _percentageRanges = value;
		}

		[MustWire]
		[XmlIgnore]
		public ISerializerFactory SerializerFactory
		{
			get => _serializerFactory;
			set => _serializerFactory = value;
		}

		/// <summary>
		/// Not a constructor argument and not marked MustWire. Only InitializeData supplies it, and
		/// RegisterStartCode reads it through ReplaceScreenHeaderCertificateTranslation, so
		/// InitializeData must run first.
		/// </summary>
		[XmlIgnore]
		public ITranslationManager TranslationManager
		{
			get => _translationManager;
			set => _translationManager = value;
		}

		#region Constructors and Destructors

		/// <summary>
		/// Chains to the parameterless constructor so every collection and run exists before the
		/// injected services are stored. TranslationManager and SerializerFactory are not passed
		/// here and stay null until InitializeData resolves them.
		/// </summary>
		public AccCertificate(
			IWeightDetailsProcess weightDetailsProcess, ITechnicianInfo technicianInfo,
			IUncertaintyCalculations uncertaintyCalculations, IUncertaintyComponents uncertaintyComponents,
			IPercentageRanges percentageRanges)
			: this()
		{
			WeightDetailProcess = weightDetailsProcess;
			TechnicianInfo = technicianInfo;
			UncertaintyCalculations = uncertaintyCalculations;
			UncertaintyComponents = uncertaintyComponents;
			PercentageRanges = percentageRanges;
		}

		/// <summary>
		/// XmlSerializer needs this public parameterless constructor. It creates every run, list
		/// and graph object so that new instances, and members missing from an XML document, are
		/// never null. XmlSerializer then overwrites whatever the document contains.
		/// </summary>
		public AccCertificate()
		{
			InitializeUniqueOptionsToOptionsMapping();
			CustomerTolerances = new CustomerToleranceAnnexConfiguration();
			// NumberFormatBase is a static member of Extensions, so each construction resets this
			// format base for every caller in the process, not just this certificate.
			Extensions.NumberFormatBase = "F";

			ErrorOfIndication = new ErrorOfIndicationRun();
			Eccentricity = new EccentricityRun();
			Repeatability = new RepeatabilityRun();
			Temperature = new TemperatureRun();

			AdditionalPoints = new List<ErrorOfIndicationPoint>();
			SelectedAnnexes = new List<Annex>();

			ErrorOfIndicationOptions = new ErrorOfIndicationSettings();
			RepeatabilityOptions = new AccRepeatabilitySettings();

			UncertanityComponents = new UncertanityComponents();
			SelectedRemarks = new List<TranslatableItem>();
			GraphData = new GraphData();
			MeasurementUncertaintyGraph = new MeasurementUncertaintyGraph();
			GwpGraph = new GwpGraph();

			SelectedWeights = new List<WeightEquipment>();
			OtherSelectedEquipment = new List<EquipmentBase>();

			RangeTolerances = new List<RangeTolerance>();

			EoiGraph = new ErrorOfIndicationGraph();
			AnnexEoiGraphWithTolerance = new ErrorOfIndicationGraph();
			MinimumSampleWeights = new MinimimWeight();

			// Stamps Major.Minor.Build of the executing assembly, for example "3.2.15", dropping
			// the revision. When loading from XML, the stored modelVersion attribute replaces this
			// value because XmlSerializer sets properties after construction.
			var version = Assembly.GetExecutingAssembly().GetName().Version;
			ModelVersion = $"{version.Major}.{version.Minor}.{version.Build}";
		}

		#endregion

		#region Public Properties

		[XmlAttribute(AttributeName = "modelVersion", Namespace = "http://www.vendor.example/em/certificate")]
		public string ModelVersion { get; set; }

		public bool ShowStateProvince { get; set; }

		public bool UseUnknownSmallestNetWeight { get; set; }

		public List<TranslatableItem> SelectedRemarks { get; set; }

		public GraphData GraphData { get; set; }

		/// <summary>
		/// Returns null when there is no eccentricity run or it has no tests. Otherwise it compares
		/// only the first test's PlatterShape with the Custom name, ignoring case. The empty setter
		/// makes the property read/write, which XmlSerializer requires before it writes the
		/// computed value; anything assigned is discarded.
		/// </summary>
		public bool? IsPlatformCustom
		{
			get
			{
				if (Eccentricity?.Tests == null || !Eccentricity.Tests.Any())
				{
					return null;
				}
				return Eccentricity.Tests.First().PlatterShape.Equals(
					ACC.Models.PlatformShape.Custom.ToString(), StringComparison.InvariantCultureIgnoreCase);
			}
			set { }
		}
		public bool IsAcc { get; set; }

		public bool IsAccredited { get; set; }

		/// <summary>
		/// Becomes true after Resume clears IsWorksheet on a certificate whose StartedAsWorksheet
		/// flag was recorded by RegisterStartCode.
		/// </summary>
		public bool IsResumedWorksheet => !IsWorksheet && StartedAsWorksheet;

		public bool IsSample { get; set; }

		public bool IsWorksheet { get; set; }

		public bool StartedAsWorksheet { get; set; }

		public string AccreditationCode { get; set; }

		public override string StartCode { get => base.StartCode; set => base.StartCode = value; }

		public bool UseSubstitutionMethod { get; set; }

		public bool IsNeutralCertificate { get; set; }

		public string AccNumberTop { get; set; }

		public string AccNumberBottom { get; set; }

		public string WorkInstructionNumber { get; set; }

		public string FormNumber { get; set; }

		public string CalibrationProcedure { get; set; }

		public DisplayMode SelectedDisplayMode { get; set; }

		public double TemperatureRange { get; set; }

		public string TemperatureUnitOfMeasure { get; set; }

		public double? AsFoundStartingTemperature { get; set; }

		public double? AsFoundEndingTemperature { get; set; }

		public double? AsLeftStartingTemperature { get; set; }

		public double? AsLeftEndingTemperature { get; set; }

		[DoNotWire]
		public NumberDisplay AsFoundStartingTemperatureFormatted { get; set; }

		[DoNotWire]
		public NumberDisplay AsFoundEndingTemperatureFormatted { get; set; }

		[DoNotWire]
		public NumberDisplay AsLeftStartingTemperatureFormatted { get; set; }

		[DoNotWire]
		public NumberDisplay AsLeftEndingTemperatureFormatted { get; set; }

		[DoNotWire]
		public NumberDisplay TemperatureCoefficient { get; set; }

		public List<Annex> SelectedAnnexes { get; set; }

		public ToleranceType SelectedToleranceAnnex { get; set; }

		[DoNotWire]
		public NumberDisplay RequiredWeighingAccuracy { get; set; }

		[DoNotWire]
		public NumberDisplay SafetyFactorAsFound { get; set; }

		[DoNotWire]
		public NumberDisplay SafetyFactorAsLeft { get; set; }

		[DoNotWire]
		public NumberDisplay SmallestNetWeight { get; set; }

		public bool UseLmdc { get; set; }

		public int NumberOfErrorOfIndicationPoints { get; set; }

		public bool RemoveEurametRangeCheck { get; set; }

		public bool UseCmv { get; set; }

		public bool CustomAnnexUseStandardDeviationAssessment { get; set; }

		public List<ErrorOfIndicationPoint> AdditionalPoints { get; set; }

		[DoNotWire]
		public ErrorOfIndicationSettings ErrorOfIndicationOptions { get; set; }

		[DoNotWire]
		public AccRepeatabilitySettings RepeatabilityOptions { get; set; }

		[DoNotWire]
		public CustomerToleranceAnnexConfiguration CustomerTolerances { get; set; }

		public List<WeightEquipment> SelectedWeights { get; set; }

		[DoNotWire]
		public ThermometerEquipment SelectedThermometer { get; set; }

		public List<EquipmentBase> OtherSelectedEquipment { get; set; }

		/// <summary>
		/// Derived from OtherSelectedEquipment; a null or empty list gives false. The no-op setter
		/// only exists so the value is written to XML.
		/// </summary>
		public bool OtherEquipmentSelected
		{
			get => OtherSelectedEquipment != null && OtherSelectedEquipment.Any();
			set { }
		}

		[DoNotWire]
		public EccentricityRun Eccentricity { get; set; }

		[DoNotWire]
		public ErrorOfIndicationRun ErrorOfIndication { get; set; }

		[DoNotWire]
		public RepeatabilityRun Repeatability { get; set; }

		[DoNotWire]
		public TemperatureRun Temperature { get; set; }

		[DoNotWire]
		public MeasurementUncertainty MeasurementUncertainty { get; set; }

		public List<RangeUncertainty> RangeUncertainties { get; set; }

		public List<UncertaintyRange> UncertaintyRanges { get; set; }

		public UncertaintyAtSmallestNetWeight UncertaintyAtSmallestNetWeight { get; set; }

		[DoNotWire]
		public MeasurementUncertaintyGraph MeasurementUncertaintyGraph { get; set; }

		[DoNotWire]
		public GwpGraph GwpGraph { get; set; }

		public List<GwpStageData> GwpGraphData { get; set; }

		[DoNotWire]
		public MinimimWeight MinimumSampleWeights { get; set; }

		[XmlIgnore]
		public DateTimeOffset? NextCalibrationDate { get; set; }

		/// <summary>
		/// XmlSerializer reads and writes this string in place of the DateTimeOffset. The "o"
		/// round-trip format keeps the offset, and a null date writes nothing. An empty or
		/// unparsable value is ignored, leaving NextCalibrationDate at its previous value. The
		/// other date proxies below follow the same pattern.
		/// </summary>
		[XmlElement("NextCalibrationDate")]
		public string NextCalibrationDateSerialized
		{
			get => NextCalibrationDate?.ToString("o");
			set
			{
				if (DateTimeOffset.TryParse(value, out var next))
				{
					NextCalibrationDate = next;
				}
			}
		}

		public string NextCalibrationText { get; set; }

		public string CalibrationRemarks { get; set; }

		[XmlIgnore]
		public DateTimeOffset? AsFoundCalibrationDate { get; set; }

		[XmlElement("AsFoundCalibrationDate")]
		public string AsFoundCalibrationDateSerialized
		{
			get => AsFoundCalibrationDate?.ToString("o");
			set
			{
				if (DateTimeOffset.TryParse(value, out var asFoundCalibrationDate))
				{
					AsFoundCalibrationDate = asFoundCalibrationDate;
				}
			}
		}

		[XmlIgnore]
		public DateTimeOffset? AsLeftCalibrationDate { get; set; }

		[XmlElement("AsLeftCalibrationDate")]
		public string AsLeftCalibrationDateSerialized
		{
			get => AsLeftCalibrationDate?.ToString("o");
			set
			{
				if (DateTimeOffset.TryParse(value, out var asLeftCalibrationDate))
				{
					AsLeftCalibrationDate = asLeftCalibrationDate;
				}
			}
		}

		[XmlIgnore]
		public DateTimeOffset? DefaultAsFoundCalibrationDate { get; set; }

		[XmlElement("DefaultAsFoundCalibrationDate")]
		public string DefaultAsFoundCalibrationDateSerialized
		{
			get => DefaultAsFoundCalibrationDate?.ToString("o");
			set
			{
				if (DateTimeOffset.TryParse(value, out var asFoundCalibrationDate))
				{
					DefaultAsFoundCalibrationDate = asFoundCalibrationDate;
				}
			}
		}

		[XmlIgnore]
		public DateTimeOffset? DefaultAsLeftCalibrationDate { get; set; }

		[XmlElement("DefaultAsLeftCalibrationDate")]
		public string DefaultAsLeftCalibrationDateSerialized
		{
			get => DefaultAsLeftCalibrationDate?.ToString("o");
			set
			{
				if (DateTimeOffset.TryParse(value, out var asLeftCalibrationDate))
				{
					DefaultAsLeftCalibrationDate = asLeftCalibrationDate;
				}
			}
		}

		[XmlIgnore]
		public DateTimeOffset CompletedDate { get; set; }

		/// <summary>
		/// CompletedDate is not nullable, so this getter always produces text. A certificate that
		/// was never completed serializes DateTimeOffset.MinValue.
		/// </summary>
		[XmlElement("CompletedDate")]
		public string CompletedDateSerialized
		{
			get => CompletedDate.ToString("o");
			set
			{
				if (DateTimeOffset.TryParse(value, out var completedDate))
				{
					CompletedDate = completedDate;
				}
			}
		}
		[DoNotWire]
		public GwpSummaryInformation GwpAnnexSummary { get; set; }

		public string DakksOIMLWeightClass { get; set; }

		public bool UseOimlInitialVerificationToleranceType { get; set; }
		public bool UseOimlInServiceToleranceType { get; set; }
		public bool UseOIMLBothToleranceTypes { get; set; }

		public bool UseSccApprovalTolerance { get; set; }

		public bool UseSccInServiceTolerance { get; set; }

		public bool UseHb44AcceptanceTolerance { get; set; }

		public bool UseHb44MaintenanceTolerance { get; set; }

		public bool UseSmartCalTest { get; set; }

		[XmlElement(IsNullable = true)]
		public bool? GwpNoAsLeftCustomerDemand { get; set; }

		[XmlElement(IsNullable = true)]
		public bool? GwpNoAsLeftNoModifications { get; set; }

		public bool OtherSafetyFactorAsFoundSelected { get; set; }

		public bool OtherSafetyFactorAsLeftSelected { get; set; }

		/// <summary>
		/// The raw pressure and humidity values are read-only projections of the Formatted
		/// NumberDisplay properties. They are null when the display object is null or has no Actual
		/// value, and are set only through the Formatted properties.
		/// </summary>
		public double? AsFoundAtmosphericPressure => AsFoundAtmosphericPressureFormatted?.Actual;

		public double? AsFoundEndingAtmosphericPressure => AsFoundEndingAtmosphericPressureFormatted?.Actual;

		public NumberDisplay AsFoundAtmosphericPressureFormatted { get; set; }

		public NumberDisplay AsFoundEndingAtmosphericPressureFormatted { get; set; }

		public string AtmosphericPressureUnitOfMeasure { get; set; }

		public double? AsFoundHumidity => AsFoundHumidityFormatted?.Actual;

		[DoNotWire]
		public NumberDisplay AsFoundHumidityFormatted { get; set; }

		[DoNotWire]
		public NumberDisplay AsFoundEndingHumidityFormatted { get; set; }

		public double? AsFoundEndingHumidity => AsFoundEndingHumidityFormatted?.Actual;

		public bool AsFoundTemperatureOutsideAllowedRange { get; set; }

		public double? AsLeftAtmosphericPressure => AsLeftAtmosphericPressureFormatted?.Actual;

		[DoNotWire]
		public NumberDisplay AsLeftAtmosphericPressureFormatted { get; set; }

		public double? AsLeftHumidity => AsLeftHumidityFormatted?.Actual;

		[DoNotWire]
		public NumberDisplay AsLeftHumidityFormatted { get; set; }

		public bool AsLeftTemperatureOutsideAllowedRange { get; set; }

		public double? AsLeftEndingAtmosphericPressure => AsLeftEndingAtmosphericPressureFormatted?.Actual;

		[DoNotWire]
		public NumberDisplay AsLeftEndingAtmosphericPressureFormatted { get; set; }

		public double? AsLeftEndingHumidity => AsLeftEndingHumidityFormatted?.Actual;

		[DoNotWire]
		public NumberDisplay AsLeftEndingHumidityFormatted { get; set; }
		[XmlElement("EoiGraph")]
		[DoNotWire]
		public ErrorOfIndicationGraph EoiGraph { get; set; }
		[DoNotWire]
		public ErrorOfIndicationGraph AnnexEoiGraphWithTolerance { get; set; }
		[XmlElement("UncertanityComponents")]
		[DoNotWire]
		public UncertanityComponents UncertanityComponents { get; set; }

		/// <summary>
		/// True when any eccentricity, repeatability or error-of-indication test is flagged outside
		/// the EURAMET range; temperature tests are not checked. The Tests lists must be non-null,
		/// which the constructor ensures for new instances. The setter is a serialization no-op.
		/// </summary>
		public bool IsTestLoadOutsideEuramet
		{
			get => Eccentricity.Tests.Any(x => x.OutsideEuramet) || Repeatability.Tests.Any(y => y.OutsideEurametRange) ||
				   ErrorOfIndication.Tests.Any(y => y.OutsideEuramet);
			set { }
		}

		public List<RangeTolerance> RangeTolerances { get; set; }

		[DoNotWire]
		public SignatureSettings ApprovedSignatureSettings { get; set; }

		public bool EnableCustomerSignature { get; set; }

		[DoNotWire]
		public SuperScriptSettings SuperScriptSettings { get; set; }

		private bool DeviceIsMetric => Device.WeightSystem == WeightSystem.Metric;

		/// <summary>
		/// Example: a metric device with 60 kg capacity and 0.0001 kg readability gives 600000,
		/// which is at least the cutoff, so this is true. A device with 6 kg capacity and 0.1 g
		/// readability gives 60000 and is false. Non-metric devices are always false.
		/// </summary>
		[XmlIgnore]
		public bool DeviceIsMetricAndMoreThanDivisionCutOff => DeviceIsMetric && (Device.GetMaxCapacity() / Device.GetReadability())
																							   .GreaterThanOrAlmostEqual(UncertaintyUnitOfMeasureCutOff);

		public string ServiceProviderLogo { get; set; }

		public string ManualAccreditedRevisionNumber { get; set; }

		public string ManualAccreditedRevisionDate { get; set; }

		[DoNotWire]
		public Report DcsrReport { get; set; }

		public PropertyBag AccSettings { get; set; }

		public CalibrationAndMeasurementCapabilities CmcValues { get; set; }

		#endregion

		#region Public & Protected Methods

		/// <summary>
		/// Each dependency keeps an injected instance and falls back to the service locator only
		/// when null, so this is safe to call after deserialization. A resumed certificate returns
		/// right after wiring, so its stored technician-derived values are kept rather than
		/// refreshed.
		/// </summary>
		public override void InitializeData(bool resumed)
		{
			TechnicianInfo = TechnicianInfo ?? ServiceLocator.Current.GetInstance<ITechnicianInfo>();
			WeightDetailProcess = WeightDetailProcess ?? ServiceLocator.Current.GetInstance<IWeightDetailsProcess>();
			UncertaintyCalculations = UncertaintyCalculations ?? ServiceLocator.Current.GetInstance<IUncertaintyCalculations>();
			UncertaintyComponents = UncertaintyComponents ?? ServiceLocator.Current.GetInstance<IUncertaintyComponents>();
			TranslationManager = TranslationManager ?? ServiceLocator.Current.GetInstance<ITranslationManager>();
			PercentageRanges = PercentageRanges ?? ServiceLocator.Current.GetInstance<IPercentageRanges>();
			SerializerFactory = SerializerFactory ?? ServiceLocator.Current.GetInstance<ISerializerFactory>();
			if (resumed) { return; }

			// From here on, the technician's current settings are copied into the certificate, so
			// a new certificate records the configuration that was valid when it started.
			CalibrationProcedure = TechnicianInfo.AccSettings.CalibrationProcedure;
			CustomAnnexUseStandardDeviationAssessment = TechnicianInfo.AccSettings.CustomAnnexEnableRepStdDeviationCalculation;
			ShowStateProvince = TechnicianInfo.ShowStateProvince;
			// The logo is resized once here and the resized data is stored. Later rendering uses
			// the stored value without resizing again.
			ServiceProviderLogo = LogoResizer.ResizeLogoImage(TechnicianInfo.ServiceProviderLogo);
			ApprovedSignatureSettings = new SignatureSettings(TechnicianInfo.AccSettings.DisplayApprovedSignature, TechnicianInfo.AccSettings.ApprovedSignatory,
													   TechnicianInfo.AccSettings.ApprovedSignatoryImage);
			ManualAccreditedRevisionNumber = TechnicianInfo.AccSettings.ManualAccreditedRevisionNumber;
			ManualAccreditedRevisionDate = TechnicianInfo.AccSettings.ManualAccreditedRevisionDate;
		}

		/// <summary>
		/// Worked example for a new certificate with "ACC-1234-S": IsSample is true, IsWorksheet is
		/// false, StartCode becomes that text, AccreditationCode is "1234", IsAccredited is true
		/// and IsAcc is true. The accredited work instruction and form numbers are then chosen.
		/// With "CTR", the accreditation code is null and IsAcc is false.
		/// </summary>
		public override void RegisterStartCode(string startCode, bool resumed)
		{
			// A null start code leaves both flags false through the null-conditional and
			// null-coalescing operators.
			IsSample = startCode?.EndsWith(SampleDocumentSufixCode, StringComparison.InvariantCultureIgnoreCase) ?? false;
			IsWorksheet = startCode?.EndsWith(WorksheetDocumentSufixCode, StringComparison.InvariantCultureIgnoreCase) ?? false;

			// When a worksheet is resumed, the StartCode stored earlier is kept, so the
			// accreditation code and ACC/CTR family come from the original code rather than from
			// the worksheet code passed in.
			if (!resumed || !IsWorksheet)
			{
				StartCode = startCode;
			}

			AccreditationCode = GetAccreditationCode(StartCode);
			IsAccredited = !string.IsNullOrWhiteSpace(AccreditationCode);

			// Comparing the nullable result with false makes a null StartCode give IsAcc = false,
			// so a certificate without a code is handled as CTR.
			IsAcc = StartCode?.StartsWith(CTRDocumentPrefixCode, StringComparison.InvariantCultureIgnoreCase) == false;

			// Only new certificates choose the numbering. The checks run in order: CTR first, then
			// accredited ACC, then non-accredited ACC. StartedAsWorksheet is recorded only here,
			// so Resume and ShouldResumeAtEnd later see the value from the first registration.
			if (!resumed)
			{
				if (!IsAcc)
				{
					WorkInstructionNumber = TechnicianInfo.AccSettings.CtrWorkInstructionNumber;
					FormNumber = TechnicianInfo.AccSettings.CtrFormNumber;
				}
				else if (IsAccredited)
				{
					WorkInstructionNumber = TechnicianInfo.AccSettings.AccreditedWorkInstructionNumber;
					FormNumber = TechnicianInfo.AccSettings.AccreditedFormNumber;
				}
				else
				{
					WorkInstructionNumber = TechnicianInfo.AccSettings.NonAccreditedWorkInstructionNumber;
					FormNumber = TechnicianInfo.AccSettings.NonAccreditedFormNumber;
				}
				StartedAsWorksheet = IsWorksheet;
			}

			// DocumentTypeCode must be set before the translation replacement, which builds its
			// keys and formatted text from it.
			DocumentTypeCode = StartCode;

			ReplaceScreenHeaderCertificateTranslation();
		}

		/// <summary>
		/// This method will check ACC translations for the key CertificateName (for all possible cultures), and update this key to the correct ACC name
		/// e.g. if the start code starts with ACC, then "Acc Certificate of Calibration".
		/// This method should NOT be copied to another certificate without extreme caution.
		/// </summary>
		private void ReplaceScreenHeaderCertificateTranslation()
		{
			// For every culture dictionary that has a CertificateName entry, the new text is the
			// first value under "{DocumentTypeCode}CertificateName" when that key exists.
			// Otherwise it is CertificateName's first value used as a format string with the code
			// as {0}; for example, "{0} Certificate" with code "ACC-S" gives "ACC-S Certificate".
			// Every tuple under CertificateName then gets that text while keeping its Item1. The
			// change is made in place on the TranslationManager data, so all of its users see it.
			foreach (var item in TranslationManager.Translations)
			{
				if (item.Value.ContainsKey("CertificateName"))
				{
					string newValue;
					if (item.Value.ContainsKey($"{DocumentTypeCode}CertificateName"))
					{
						newValue = item.Value[$"{DocumentTypeCode}CertificateName"].Select(x => x.Item2).FirstOrDefault(); //should only ever 1 item in list
					}
					else
					{
						newValue = string.Format(item.Value["CertificateName"].Select(x => x.Item2).First(), DocumentTypeCode);
					}

					var toChangeKey = item.Value["CertificateName"];
					for (int i = 0; i < toChangeKey.Count; i++)
					{
						toChangeKey[i] = new Tuple<string, string>(toChangeKey[i].Item1, newValue);
					}
				}
			}
		}

		/// <summary>
		/// Only the eccentricity, error-of-indication and repeatability runs copy their results;
		/// the temperature run is not included.
		/// </summary>
		public void CopyAsFoundAndAsLeftTestResultsForGwp()
		{
			Eccentricity.CopyAsFoundAndAsLeftTestResultsForGwp();
			ErrorOfIndication.CopyAsFoundAndAsLeftTestResultsForGwp();
			Repeatability.CopyAsFoundAndAsLeftTestResultsForGwp();
		}

		/// <summary>
		/// The specification is loaded by device and start code, so StartCode must already be
		/// registered.
		/// </summary>
		public override void LoadSpecification()
		{
			Specification = WeighingSpecificationData.Load<AccSpecificationData>(Device, StartCode);
		}

		/// <summary>
		/// Runs the base snapshot first, then copies the ACC-specific configuration. Each
		/// specification list is cleared before it is refilled, so calling this repeatedly replaces
		/// entries instead of adding duplicates.
		/// </summary>
		public override void StoreSpecificationData()
		{
			base.StoreSpecificationData();

			Specification.TerminalModel = Device.TerminalModel;
			Specification.TerminalAssetNumber = Device.TerminalAssetNumber;
			Specification.TerminalSerialNumber = Device.TerminalSerialNumber;

			Specification.UseMaxNMinusD = Device.IsMaxNMinusD;

			Specification.DisplayMode = SelectedDisplayMode;
			Specification.HighResolutionValue = Device.HighResolutionValue?.Actual;
			Specification.TemperatureCoefficient = TemperatureCoefficient;
			Specification.TemperatureRange = TemperatureRange;
			Specification.TemperatureUnitOfMeasure = TemperatureUnitOfMeasure;
			Specification.NumberOfErrorOfIndicationPoints = NumberOfErrorOfIndicationPoints;
			// ToList copies the annex list, so later edits to SelectedAnnexes do not change the
			// stored specification.
			Specification.SelectedAnnexes = SelectedAnnexes.ToList();
			Specification.SelectedToleranceAnnex = SelectedToleranceAnnex;
			Specification.RequiredWeighingAccuracy = (RequiredWeighingAccuracy);
			Specification.SafetyFactorAsFound = (SafetyFactorAsFound);
			Specification.SafetyFactorAsLeft = (SafetyFactorAsLeft);
			Specification.SmallestNetWeight = (SmallestNetWeight);
			Specification.UseUnknowkSmallestNetWeight = UseUnknownSmallestNetWeight;
			Specification.UseSubstitutionMethod = UseSubstitutionMethod;
			Specification.IsNeutralCertificate = IsNeutralCertificate;
			Specification.UseSCCApprovalTolerance = UseSccApprovalTolerance;
			Specification.UseSCCInServiceTolerance = UseSccInServiceTolerance;
			Specification.UseOIMLInitialVerificationToleranceType = UseOimlInitialVerificationToleranceType;
			Specification.UseOIMLInServiceToleranceType = UseOimlInServiceToleranceType;
			Specification.UseHB44AcceptanceTolerance = UseHb44AcceptanceTolerance;
			Specification.UseHB44MaintenanceTolerance = UseHb44MaintenanceTolerance;
			Specification.UseSmartCalTest = UseSmartCalTest;
			// An empty eccentricity run is recorded as a flag rather than as an empty spec list
			// alone.
			Specification.NoEccentricityTest = !Eccentricity.Tests.Any();
			Specification.AdditionalEoiPoints.Clear();
			foreach (var additionalPoint in AdditionalPoints)
			{
				Specification.AdditionalEoiPoints.Add(new ErrorOfIndicationPointSpecification
				{
					Tare = additionalPoint.Tare?.Actual,
					TestLoad = additionalPoint.Load?.Actual
				});
			}
			Specification.EccentricitySpecs.Clear();
			foreach (var eccTest in Eccentricity.Tests)
			{
				// Missing values get defaults: a null test load is stored as 0 and an unknown
				// NonCalibratedWeightsUsed as false. CustomLoadReceptorFields is copied into a new
				// list so the spec does not share the test's list.
				var eccSpec = new EccentricityTestSpecification
				{
					TestLoad = eccTest.TestLoad.Actual ?? 0,
					UseTare = eccTest.UsesTare,
					LoadReceptorLoation = eccTest.LoadReceptorLoation,
					CustomLoadReceptorFields = new List<int>(eccTest.CustomLoadReceptorFields),
					NonCalibratedWeightsUsed = eccTest.NonCalibratedWeightsUsed ?? false,
					PlatterShape = eccTest.PlatterShape
				};
				Specification.EccentricitySpecs.Add(eccSpec);
			}

			Specification.CustomerEccentricitySpecs.Clear();
			Specification.CustomerErrorOfIndicationSpecs.Clear();
			Specification.CustomerRepeatabilitySpecs.Clear();
			Specification.CustomerTemperatureSpecs.Clear();
			// ToleranceType is used as a flags value. Customer tolerance specs are written only
			// when the Customer or Scc flag is set; otherwise the four cleared lists stay empty. A
			// null eccentricity tolerance adds no entry, while the point lists are copied one for
			// one.
			if (SelectedToleranceAnnex.HasFlag(ToleranceType.Customer) || SelectedToleranceAnnex.HasFlag(ToleranceType.Scc))
			{
				if (CustomerTolerances.EccentricityTolerance != null)
				{
					Specification.CustomerEccentricitySpecs.Add(new CustomerToleranceEccentricityPointSpecification
					{
						Tolerance = CustomerTolerances.EccentricityTolerance
					});
				}
				foreach (var point in CustomerTolerances.ErrorOfIndicationPoints)
				{
					Specification.CustomerErrorOfIndicationSpecs.Add(new CustomerToleranceErrorOfIndicationPointSpecification
					{
						TestPoint = point.TestPoint,
						Tare = point.Tare,
						TestLoad = point.TestLoad,
						Tolerance = point.Tolerance
					});
				}
				foreach (var point in CustomerTolerances.RepeatabilityPoints)
				{
					Specification.CustomerRepeatabilitySpecs.Add(new CustomerToleranceRepeatabilityPointSpecification
					{
						TestLoad = point.TestLoad,
						Tolerance = point.Tolerance
					});
				}
				foreach (var point in CustomerTolerances.TemperaturePoints)
				{
					Specification.CustomerTemperatureSpecs.Add(new CustomerToleranceTemperaturePointSpecification
					{
						TestLoad = point.TestLoad,
						Tolerance = point.Tolerance
					});
				}
			}

			Specification.ErrorOfIndicationSpecs.Clear();
			foreach (var errorTest in ErrorOfIndication.Tests)
			{
				var eoiTestSpec = new ErrorOfIndicationTestSpecification();
				foreach (var reading in errorTest.Readings)
				{
					eoiTestSpec.ErrorOfIndicationTestPoints.Add(new ErrorOfIndicationPointSpecification
					{
						Tare = reading.Tare?.Actual,
						TestLoad = reading.TestLoad != null && !(reading.IsSubstitutionStep ?? false) ? reading.TestLoad.Actual : null,
						IsSubstitutionStep = reading.IsSubstitutionStep,
						IsPreTestLoad = reading.PreTestLoad
					});
				}
				Specification.ErrorOfIndicationSpecs.Add(eoiTestSpec);
			}

			Specification.RepeatabilitySpecs.Clear();
			foreach (var repTest in Repeatability.Tests)
			{
				Specification.RepeatabilitySpecs.Add(new RepeatabilityTestSpecification
				{
					NonCalibratedWeightsUsed = repTest.NonCalibratedWeightsUsed ?? false,
					NumberOfReadings = repTest.Readings.Count,
					TestLoad = repTest.TestLoad
				});
			}

			Specification.TemperatureSpecs.Clear();
			foreach (var tempTest in Temperature.Tests)
			{
				var testPoints = new TemperatureTestSpecification();
				// Only each reading's temperature value and the test's SmartCal settings are
				// captured per temperature test.
				testPoints.TemperatureTestPoints.AddRange(tempTest.Readings.Select(x => x.TemperatureValue.ActualValue));
				testPoints.SmartCalSpecification = tempTest.SmartCalRun.ToSpecification();
				Specification.TemperatureSpecs.Add(testPoints);
			}
			// Collects the no-load steps of every error-of-indication test, meaning
			// non-substitution readings whose load is close to zero. For example, two such
			// readings outside the pre-test make the first flag true, and a single one leaves it
			// false. The second flag counts only pre-test readings in the same way.
			var normalEoiSteps = ErrorOfIndication.Tests.SelectMany(x => x.Readings).Where(x => !(x.IsSubstitutionStep ?? false) && x.ReadingTestLoadValue(Options.None).AlmostEqual(0))
											   .ToList();

			Specification.RepeatabilitySpecification = new RepeatabilitySpecification(RepeatabilityOptions);
			Specification.AdditionalErrorOfIndicationSpecification = new ErrorOfIndicationSpecification(ErrorOfIndicationOptions, normalEoiSteps.Count(x => !(x.PreTestLoad ?? false)) > 1,
				normalEoiSteps.Count(x => x.PreTestLoad ?? false) > 1);

			Specification.PartialCalibrationSpec = new PartialCalibrationSpecfication(Device.UsePartialCalibration);

			// The contact details are copied from Customer, so Customer must be non-null by the
			// time this runs.
			Specification.ContactName = Customer.ContactName;
			Specification.ContactEmail = Customer.ContactEmail;
			Specification.ContactPhone = Customer.ContactPhone;

			Specification.PreTestSpecification = new PreTestSpecification(Device.PreTestSettings);
		}

		/// <summary>
		/// CMC values depend on the service provider, the customer location, the device unit and
		/// whether the certificate is accredited. IsAccredited must therefore be set by
		/// RegisterStartCode beforehand.
		/// </summary>
		public override void InitializeCmc(ICmcDataProvider cmcDataProvider)
		{
			CalibrationAndMeasurementCapabilities.Initialize(cmcDataProvider, DefaultServiceProvider,
							Customer.LocationNumber, Device.UnitOfMeasure, IsAccredited);
		}

		/// <summary>
		/// Overwriting replaces the device with a new AccDevice built from the source. Otherwise
		/// the existing device is refreshed in place, and a certificate without a device stays
		/// without one.
		/// </summary>
		protected override void InitializeDevice(Device device, bool overwriteCertificateData)
		{
			if (overwriteCertificateData)
			{
				Device = new AccDevice(device);
			}
			else
			{
				Device?.Initialize(device);
			}
		}

		/// <summary>
		/// Unlike InitializeDevice, the customer is only replaced when overwriting. Without
		/// overwrite, the existing customer data is left untouched.
		/// </summary>
		protected override void InitializeCustomer(
			Customer customer, Device device,
			bool overwriteCertificateData)
		{
			if (overwriteCertificateData)
			{
				Customer = new AccCustomer(customer, device);
			}
		}

		/// <summary>
		/// Uncertainty is saved first. AnyKFactorReplaced is then true when any EURAMET reading
		/// that was performed and is not a substitution step has an As Found or As Left result with
		/// a null KFactor. A stage with no result object is not counted.
		/// </summary>
		public override void SaveSummaryInformation(Options option)
		{
			SaveUncertainty(option);

			ErrorOfIndication.AnyKFactorReplaced =
				ErrorOfIndication.Tests.SelectMany(x => x.Readings)
								 .Where(x => x.IsEuramet && !(x.DecreasingMeasurementNotPerformed ?? false) && !(x.IsSubstitutionStep ?? false))
								 .Any(x => ((x.AsFound != null && x.AsFound.KFactor == null) || (x.AsLeft != null && x.AsLeft.KFactor == null)));
		}

		/// <summary>
		/// Requires certificate to have options performed to be set before calling this method
		/// </summary>
		/// <param name="option"></param>
		public void SaveGwpSummaryInformation(Options option, bool preTest)
		{
			//if the gwp tolerances are not selected, exit without saving anything
			if (!SelectedToleranceAnnex.HasFlag(ToleranceType.Gwp)) { return; }

			// Annex readings that were performed and are not substitution steps, from every test.
			// With five or fewer, firstSet is the last index, so all are marked. With more,
			// indices 0 to Count/2 inclusive are marked; for example, 10 readings mark indices 0
			// to 5. With none, firstSet is -1 and the loop does nothing.
			var eoiStepPrePre = ErrorOfIndication.Tests.SelectMany(x => x.Readings)
												 .Where(x => x.IsAnnex 
												             && !(x.DecreasingMeasurementNotPerformed ?? false) 
												             && !(x.IsSubstitutionStep ?? false))
												 .ToList();

			var firstSet = eoiStepPrePre.Count <= 5 ? eoiStepPrePre.Count - 1 : eoiStepPrePre.Count / 2;	
			
			for (int i = 0; i <= firstSet; i++)
			{
				// Only readings of the GWP reading type carry the first-set flag; other reading
				// types in the list are skipped.
				if (eoiStepPrePre[i] is GwpErrorOfIndicationReading eoiPoint)
				{
					eoiPoint.IsInFirstSet = true;
				}
			}

			if (GwpAnnexSummary == null)
			{
				GwpAnnexSummary = new GwpSummaryInformation();
			}

			// The error-of-indication readings are limited to tests whose PreTest flag matches
			// preTest, with null counting as false. Zero-load readings, substitution steps and
			// decreasing steps that were not performed are dropped. The minimum load of 0 only
			// excludes loads below zero.
			int minLoadValue = 0;
			var eccTest = Eccentricity.Tests.OfType<GwpToleranceEccentricityTest>().ToList();
			var eoiTest = ErrorOfIndication.Tests.Where(x => (x.PreTest ?? false) == preTest).SelectMany(y => y.Readings).OfType<GwpErrorOfIndicationReading>();
			eoiTest = eoiTest.Where(x => x.ReadingTestLoadValue(option).GreaterThanOrAlmostEqual(minLoadValue) && !(x.DecreasingMeasurementNotPerformed ?? false) && !(x.IsSubstitutionStep ?? false) && !x.TestLoad.AlmostEqual(0)).ToList();
			// Only repeatability tests whose ToleranceType text contains "Gwp" take part.
			var repTest = Repeatability.Tests.OfType<GwpToleranceRepeatabilityTest>().Where(x => x.ToleranceType.Contains("Gwp")).ToList();

			// Without a required weighing accuracy there is nothing to compare tolerances against.
			// All eight results for both stages become Na, whichever option is being saved.
			if (RequiredWeighingAccuracy == null)
			{
				GwpAnnexSummary.AsFoundEccentricityResult = IndicationResult.Na;
				GwpAnnexSummary.AsFoundErrorOfIndicationResult = IndicationResult.Na;
				GwpAnnexSummary.AsFoundRepeatabilityResult = IndicationResult.Na;
				GwpAnnexSummary.AsFoundResult = IndicationResult.Na;

				GwpAnnexSummary.AsLeftEccentricityResult = IndicationResult.Na;
				GwpAnnexSummary.AsLeftErrorOfIndicationResult = IndicationResult.Na;
				GwpAnnexSummary.AsLeftRepeatabilityResult = IndicationResult.Na;
				GwpAnnexSummary.AsLeftResult = IndicationResult.Na;
			}
			else
			{

				IndicationResult eccResult = IndicationResult.Na;

				if (eccTest.Count > 0)
				{
					// Only tolerances calculated for the current required accuracy count. The
					// stage result is Na if any of them is Na; otherwise it is the tolerance
					// result with the highest underlying IndicationResult value.
					var tolerances =
						eccTest.SelectMany(x => x.Tolerances)
							   .Where(x => x.RequiredWeighingAccuracy.AlmostEqual(RequiredWeighingAccuracy))
							   .ToList();
					eccResult = tolerances.Any(x => (option == Options.AsFound ? x.AsFoundResult : x.AsLeftResult) == IndicationResult.Na)
						? IndicationResult.Na
						: (IndicationResult)tolerances.Max(x => (option == Options.AsFound ? (int)x.AsFoundResult : (int)x.AsLeftResult));
				}

				// With GwpNoAsLeftNoModifications set, As Left is treated as identical to As
				// Found, so the As Found result is copied to both. The same mirroring is used for
				// the other results below.
				if (option == Options.AsFound)
				{
					GwpAnnexSummary.AsFoundEccentricityResult = eccResult;
					if (GwpNoAsLeftNoModifications == true)
					{
						GwpAnnexSummary.AsLeftEccentricityResult = eccResult;
					}
				}
				else
				{
					GwpAnnexSummary.AsLeftEccentricityResult = eccResult;
				}

				// Same rule as eccentricity, except that an empty set of matching tolerances gives
				// Na here.
				var eoiTolerances = eoiTest.SelectMany(x => x.GetAllTolerances())
											 .Where(x => x.RequiredWeighingAccuracy.AlmostEqual(RequiredWeighingAccuracy))
											 .ToList();
				IndicationResult eoiResult = eoiTolerances.Count == 0 || eoiTolerances.Any(x => (option == Options.AsFound ? x.AsFoundResult : x.AsLeftResult) == IndicationResult.Na)
					? IndicationResult.Na
					: (IndicationResult)eoiTolerances.Max(x => (option == Options.AsFound ? (int)x.AsFoundResult : (int)x.AsLeftResult));

				if (option == Options.AsFound)
				{
					GwpAnnexSummary.AsFoundErrorOfIndicationResult = eoiResult;
					if (GwpNoAsLeftNoModifications == true)
					{
						GwpAnnexSummary.AsLeftErrorOfIndicationResult = eoiResult;
					}
				}
				else
				{
					GwpAnnexSummary.AsLeftErrorOfIndicationResult = eoiResult;
				}

				IndicationResult repResult = IndicationResult.Na;

				// Repeatability stays Na when the smallest net weight is unknown, or when the As
				// Found stage skipped its repeatability tests.
				if (!UseUnknownSmallestNetWeight)
				{
					if (!(option == Options.AsFound && Repeatability.AsFoundRepeatabilityTestsSkipped)) //asFound and repeatability skipped => NA
					{
						var repeatabilityTolerances = repTest.SelectMany(x => x.Tolerances)
															 .Where(x => x.RequiredWeighingAccuracy.AlmostEqual(RequiredWeighingAccuracy))
															 .ToList();
						repResult = repeatabilityTolerances.Any(x => (option == Options.AsFound ? x.AsFoundResult : x.AsLeftResult) == IndicationResult.Na)
							? IndicationResult.Na
							: (IndicationResult)repeatabilityTolerances.Max(x => (option == Options.AsFound ? (int)x.AsFoundResult : (int)x.AsLeftResult));
					}
				}

				if (option == Options.AsFound)
				{
					GwpAnnexSummary.AsFoundRepeatabilityResult = repResult;
					if (GwpNoAsLeftNoModifications == true)
					{
						GwpAnnexSummary.AsLeftRepeatabilityResult = repResult;
					}
				}
				else
				{
					GwpAnnexSummary.AsLeftRepeatabilityResult = repResult;
				}

				//Minimum weights
				if (option == Options.AsFound)
				{
					// Copies results that CalculateMinimumWeight stored during SaveUncertainty for
					// this stage. SaveUncertainty must therefore have run before this method for
					// the same option.
					GwpAnnexSummary.AsFoundResult = MinimumSampleWeights.AsFoundGwpMinimumWeightResult;
					if (GwpNoAsLeftNoModifications == true)
					{
						GwpAnnexSummary.AsLeftResult = MinimumSampleWeights.AsLeftGwpMinimumWeightResult;
					}
				}
				else
				{
					GwpAnnexSummary.AsLeftResult = MinimumSampleWeights.AsLeftGwpMinimumWeightResult;
				}
			}

			// The Na flags below only consider the stages that were performed. For example, with
			// AsFoundOnly, an As Left result of Na does not count.
			var includeAsFound = OptionsPerformed == UniqueOption.AsFoundAndAsLeft || OptionsPerformed == UniqueOption.AsFoundOnly;
			var includeAsLeft = OptionsPerformed == UniqueOption.AsFoundAndAsLeft || OptionsPerformed == UniqueOption.AsLeftOnly;

			// Uses |= so the eccentricity flag, once true, stays true across calls for different
			// options. The two flags that follow are overwritten on each call.
			GwpAnnexSummary.EccentricityNaExists |= eccTest.Count > 0
														 && eccTest.SelectMany(x => x.Tolerances)
																   .Any(x => ((includeAsFound && x.AsFoundResult == IndicationResult.Na)
																			  || (includeAsLeft && x.AsLeftResult == IndicationResult.Na)));

			GwpAnnexSummary.ErrorOfIndicationNaExists = eoiTest.SelectMany(x => x.GetAllTolerances())
															   .Any(x => ((includeAsFound && x.AsFoundResult == IndicationResult.Na)
																		  || (includeAsLeft && x.AsLeftResult == IndicationResult.Na)));

			GwpAnnexSummary.RepeatabilityNaExists = repTest.SelectMany(x => x.Tolerances)
														   .Any(x => ((includeAsFound && x.AsFoundResult == IndicationResult.Na)
																	  || (includeAsLeft && x.AsLeftResult == IndicationResult.Na)));
		}

		/// <summary>
		/// Yields graph loads starting at the power of ten at or above the readability. For 0.002
		/// the start is 10^ceil(-2.699) = 0.01, and the first decade gives 0.01, 0.015, … 0.105.
		/// The decade then grows tenfold, for up to eight decades. The sequence is lazy, so Device
		/// is read while it is enumerated.
		/// </summary>
		public IEnumerable<double> GetLoadsForRelativeUncertaintyGraph()
		{
			double maxCapacity = Device.GetMaxCapacity();
			double loadValue = Math.Pow(10, Math.Ceiling(Math.Log10(Device.GetReadability())));
			bool maxCapacityAchived = false;

			for (int i = 0; i < 8; i++)
			{
				for (int j = 0; j < 20; j++)
				{
					double current = ((loadValue * j) / 2) + loadValue;
					current = Extensions.Truncate(current, 13);

					// The first value at or above max capacity is replaced by maxCapacity and ends
					// that decade. Every later decade starts higher, so each of them yields
					// maxCapacity once more; consumers can therefore receive it more than once.
					if (current < maxCapacity)
					{
						yield return current;
					}
					else
					{
						maxCapacityAchived = true;
						yield return maxCapacity;
						break;
					}
				}

				loadValue *= 10;
			}

			// Covers devices whose capacity is beyond eight decades above the starting load, so
			// the curve still ends at capacity.
			if (!maxCapacityAchived)
			{
				yield return maxCapacity;
			}
		}

		/// <summary>
		/// RangeUncertainties must already contain an entry for the range of every load, or an
		/// ArgumentException is thrown. For each load, an As Found point is added unless only As
		/// Left was performed or As Found repeatability was skipped, followed by an As Left point
		/// unless only As Found was performed. Zero load is never marked as a label.
		/// </summary>
		public IEnumerable<MeasurementUncertainity> GetMeasurementUncertainitiesForGraph(IEnumerable<double> loads, bool isAbsolute, bool isLabelPoint)
		{
			List<MeasurementUncertainity> measurementUncertainities = new List<MeasurementUncertainity>();
			foreach (double current in loads)
			{
				var rng = Device.GetRangeByLoad(current);
				var rangeUncertainties = RangeUncertainties.FirstOrDefault(x => x.RangeNumber == rng.Number);
				if (rangeUncertainties == null)
				{
					throw new ArgumentException("Specified range was not found");
				}

				if (OptionsPerformed != UniqueOption.AsLeftOnly && !Repeatability.AsFoundRepeatabilityTestsSkipped)
				{
					measurementUncertainities.Add(CalculateUnncertainty(rangeUncertainties.AsFound, current, true, rangeUncertainties.RangeNumber,
							isAbsolute, isLabelPoint && !current.AlmostEqual(0)));
				}

				if (OptionsPerformed != UniqueOption.AsFoundOnly)
				{
					measurementUncertainities.Add(CalculateUnncertainty(rangeUncertainties.AsLeft, current, false, rangeUncertainties.RangeNumber, isAbsolute,
						isLabelPoint && !current.AlmostEqual(0)));
				}
			}

			return measurementUncertainities;
		}

		/// <summary>
		/// The coarse formula applies only to ranges above 1 of a coarse instrument; every other
		/// case uses the fine formula with that range's minimum load. The relative value is
		/// uncertainty / load × 100; for example, 0.002 at a load of 10 gives 0.02, and a load of 0
		/// gives positive infinity. Depending on isAbsolute, only one of AbsoluteUncertainty and
		/// RelativeUncertanity is filled.
		/// </summary>
		private MeasurementUncertainity CalculateUnncertainty(
			RangeUncertaintyValues rangeUncertainty, double currentLoad, bool isAsFound, int rangeNumber,
			bool isAbsolute, bool isLabelPoint)
		{
			var uncertaintyUom = UncertanityUnitOfMeasure(DeviceIsMetricAndMoreThanDivisionCutOff);

			var measurementUncertainty = (rangeNumber > 1 && Device.InstrumentType == RangeType.Coarse)
											 ? UncertaintyCalculations.GetMeasurementUncertaintyCoarse(
												 rangeUncertainty.AlphaInDeviceUom, rangeUncertainty.BetaInDeviceUom,
												 currentLoad)
											 : UncertaintyCalculations.GetMeasurementUncertaintyFine(
												 rangeUncertainty.AlphaInDeviceUom, rangeUncertainty.BetaInDeviceUom,
												 currentLoad, Device.GetMinLoad(rangeNumber));

			var absolueUncertaintyInUom = UnitConversionInstance.WeightConverter.Convert(
				measurementUncertainty, Device.UnitOfMeasure, uncertaintyUom);

			var relativeUncertainty = currentLoad == 0 ? double.PositiveInfinity : (measurementUncertainty / currentLoad);
			relativeUncertainty = relativeUncertainty * 100;
			return new MeasurementUncertainity
			{
				AbsoluteUncertainty = isAbsolute ? absolueUncertaintyInUom : null,
				NetIndicationUom = Device.UnitOfMeasure,
				Option = isAsFound ? Options.AsFound.ToString() : Options.AsLeft.ToString(),
				AbsoluteUncertaintyUom = uncertaintyUom,
				NetIndicationValue = currentLoad,
				RelativeUncertanity = isAbsolute ? null : (double?)relativeUncertainty,
				IsLabelPoint = isLabelPoint
			};
		}

		/// <summary>
		/// With useOneUnitFiner false the device unit is returned unchanged. Otherwise
		/// WeightDetailProcess supplies the next finer unit, which requires that dependency to be
		/// wired.
		/// </summary>
		public string UncertanityUnitOfMeasure(bool useOneUnitFiner)
		{
			return useOneUnitFiner is false
				? Device.UnitOfMeasure
				: WeightDetailProcess.GetOneUnitOfMeasureFiner(Device.UnitOfMeasure, false, 0);
		}

		public void SaveUncertainty(Options option)
		{
			var uncertaintyValues = UncertaintyCalculations.CalculateUncertaintyValues(this, option,
				UncertanityUnitOfMeasure(DeviceIsMetricAndMoreThanDivisionCutOff));

			// The approximation of the error of indication, its uncertainty and the validation
			// flag are all derived from the same uncertainty values, and they feed both the stored
			// points and the range calculation.
			var approx = UncertaintyCalculations.GetApproximationOfTheErrorOfIndication(uncertaintyValues);
			var uncertainApprox = UncertaintyCalculations.GetUncertaintyOfTheApproximatedErrorOfIndicationAtPoint(uncertaintyValues);
			var validationOfApprox = UncertaintyCalculations.GetValidationOfTheApproximation(approx, uncertaintyValues);

			StoreUncertaintyPoints(option, approx, uncertainApprox, validationOfApprox);

			//this step does not require the UncertaintyPoints to be already stored
			CalculateRangeUncertainties(option, approx, uncertainApprox,
				UncertanityUnitOfMeasure(DeviceIsMetric));

			//requires the uncertainty at every range to be saved first
			CalculateUncertaintyRanges(option,
				UncertanityUnitOfMeasure(DeviceIsMetricAndMoreThanDivisionCutOff),
									   PercentageRanges);

			//uses the main range to calculate

			CalculateUncertaintyAtSmallestNetWeight(option,
				UncertanityUnitOfMeasure(DeviceIsMetricAndMoreThanDivisionCutOff));

			// Minimum weight runs last because it reads the alpha and beta values stored by
			// CalculateRangeUncertainties for this stage. SaveGwpSummaryInformation later reads
			// the results it writes.
			CalculateMinimumWeight(option);
		}

		/// <summary>
		/// When the GWP annex flag is selected, the GWP variant is used, which evaluates each stage
		/// with that stage's own safety factors.
		/// </summary>
		private void CalculateMinimumWeight(Options option)
		{
			if (SelectedToleranceAnnex.HasFlag(ToleranceType.Gwp))
			{
				CalculateGwpMinimumWeightSamples(option);
			}
			else
			{
				CalculateMinimumWeightSamples(option);
			}
		}

		/// <summary>
		/// Both stages use the As Left safety-factor list here. A coarse instrument is evaluated on
		/// every range; any other instrument only on its main range. Existing points are reused by
		/// accuracy and range number, so repeated calls update them.
		/// </summary>
		private void CalculateMinimumWeightSamples(Options option)
		{
			List<double> raas = GetRequiredWeighingAccuracies();
			List<double> safetyFactors = GetSafetyFactors(Options.AsLeft);

			if (MinimumSampleWeights == null)
			{
				MinimumSampleWeights = new MinimimWeight();
			}

			MinimumSampleWeights.SafetyFactors = SafetyFactors.CreataSafetyFactors(safetyFactors.ConvertAll(x => (double?)x));

			var points = MinimumSampleWeights.Points ?? (MinimumSampleWeights.Points = new List<MinimumWeightMeasurement>());

			var ranges = Device.InstrumentType == RangeType.Coarse ? Device.Ranges.Select(r => r as AccRange) : new List<AccRange> { (AccRange)Device.GetRange() };

			foreach (AccRange range in ranges)
			{
				var uncertaintyRange = RangeUncertainties.FirstOrDefault(x => x.RangeNumber == range.Number);

				// One tenth of the range readability, so 0.01 becomes 0.001. A null readability
				// gives 0. The value sets the display format and is passed to the minimum-weight
				// calculation.
				double readability = (double?)range.Readability * 0.1 ?? 0;

				var format = readability.GetFormatString();

				if (uncertaintyRange != null)
				{
					var ruv = option == Options.AsFound ? uncertaintyRange.AsFound : uncertaintyRange.AsLeft;

					foreach (double accuracy in raas)
					{
						var mw = points.FirstOrDefault(x => x.Accuracy.Actual.AlmostEqual(accuracy) && x.RangeNumber == range.Number);

						if (mw == null)
						{
							mw = new MinimumWeightMeasurement
							{
								Accuracy = new NumberDisplay(accuracy, "##0.##%"),
								RangeNumber = range.Number
							};
							points.Add(mw);
						}

						//NOTE: Validations for 'nd', 'na' and '>max capacity' all use the method to_MinimumWeightDisplay

						double accuracyForIteration = accuracy;
						AccRange rangeForIteration = range;

						// This is a lazy query: each safety factor is calculated when
						// CreateMinimumWeightAtPoints enumerates it, and again for the mirrored As
						// Left copy. A minimum weight gets a display value only when it lies above
						// the range readability and no higher than max capacity; above capacity it
						// is flagged instead.
						var latestStep = safetyFactors.Select(x => new
						{
							Factor = x,
							MinimumSampleWeight = UncertaintyCalculations.GetMinimumSampleWeight(ruv.AlphaInDeviceUom, ruv.BetaInDeviceUom,
								x, accuracyForIteration, readability, this)
						}).Select(x =>
						{
							double minimumSampleWeight = x.MinimumSampleWeight.Item2;
							bool lessThanOrAlmostEqual = minimumSampleWeight > rangeForIteration.Readability && minimumSampleWeight <= rangeForIteration.MaxCapacity;
							return MinimumWeightAtPoint.Create(x.Factor, lessThanOrAlmostEqual
								? UncertaintyCalculations.ToMinimumWeightDisplay(x.MinimumSampleWeight, format)
								: null, minimumSampleWeight > rangeForIteration.MaxCapacity);
						});

						if (option == Options.AsFound)
						{
							mw.MinimWeightAsFound = MinimumWeightAtPoints.CreateMinimumWeightAtPoints(latestStep);
							if (GwpNoAsLeftNoModifications == true)
							{
								mw.MinimWeightAsLeft = MinimumWeightAtPoints.CreateMinimumWeightAtPoints(latestStep);
							}
						}
						else
						{
							mw.MinimWeightAsLeft = MinimumWeightAtPoints.CreateMinimumWeightAtPoints(latestStep);
						}
					}
				}
			}

			// The stage results are reset to Na first. They stay Na when the smallest net weight
			// is unknown or missing, or when no range-1 point exists for the required accuracy.
			if (option == Options.AsFound)
			{
				MinimumSampleWeights.AsFoundGwpMinimumWeightResult = IndicationResult.Na;
				if (GwpNoAsLeftNoModifications == true)
				{
					MinimumSampleWeights.AsLeftGwpMinimumWeightResult = IndicationResult.Na;
				}
			}
			else
			{
				MinimumSampleWeights.AsLeftGwpMinimumWeightResult = IndicationResult.Na;
			}

			var minWeightAtAccuracy = RequiredWeighingAccuracy == null ? null
																	   : points.FirstOrDefault(x => x.Accuracy.AlmostEqual(RequiredWeighingAccuracy) && x.RangeNumber == 1);
			if (!UseUnknownSmallestNetWeight && SmallestNetWeight != null && minWeightAtAccuracy != null)
			{
				MinimumWeightAtPoints minWeight = option == Options.AsFound ? minWeightAtAccuracy.MinimWeightAsFound : minWeightAtAccuracy.MinimWeightAsLeft;
				var minWeightAtSF1 = minWeight.GetMinimumWeightAtSafetyFactor(1);

				// The result is Fail when the minimum weight at safety factor 1 is at or below
				// SmallestNetWeight, and Pass otherwise, including when no value was computed. For
				// As Left, a Fail is re-checked against the warning limit.
				IndicationResult mwAt1Result = minWeightAtSF1.MinimumWeight != null && minWeightAtSF1.MinimumWeight.LessThanOrAlmostEqual(SmallestNetWeight)
					? IndicationResult.Fail
					: IndicationResult.Pass;
				if (option == Options.AsFound)
				{
					MinimumSampleWeights.AsFoundGwpMinimumWeightResult = mwAt1Result;
					if (GwpNoAsLeftNoModifications == true)
					{
						MinimumSampleWeights.AsLeftGwpMinimumWeightResult = mwAt1Result == IndicationResult.Fail
							? ValidateMinWeightAgainstWarningLimit(minWeight)
							: mwAt1Result;
					}
				}
				else
				{
					//check if the minimum weight is greater than the smallest net weight
					MinimumSampleWeights.AsLeftGwpMinimumWeightResult = mwAt1Result == IndicationResult.Fail
							? ValidateMinWeightAgainstWarningLimit(minWeight)
							: mwAt1Result;
				}
			}
		}

		/// <summary>
		/// GWP version of the minimum-weight calculation. The As Found stage is calculated with the
		/// As Found safety factors. The As Left stage, and the mirrored As Left copy when nothing
		/// was modified, use the As Left factors. The final results come from CheckSafetyFactor,
		/// which gives Na when the stage has no safety factor.
		/// </summary>
		private void CalculateGwpMinimumWeightSamples(Options option)
		{
			List<double> raas = GetRequiredWeighingAccuracies();
			List<double> safetyFactorsForGraph = GetSafetyFactors(Options.AsFound);
			List<double> safetyFactors = GetSafetyFactors(Options.AsLeft);

			if (MinimumSampleWeights == null)
			{
				MinimumSampleWeights = new MinimimWeight();
			}

			MinimumSampleWeights.SafetyFactors = SafetyFactors.CreataSafetyFactors(safetyFactors.ConvertAll(x => (double?)x));

			var points = MinimumSampleWeights.Points ?? (MinimumSampleWeights.Points = new List<MinimumWeightMeasurement>());

			//run on single range unless the instrument is Coarse
			var ranges = Device.InstrumentType == RangeType.Coarse ? Device.Ranges.Select(r => r as AccRange) : new List<AccRange> { (AccRange)Device.GetRange() };


			foreach (AccRange range in ranges)
			{
				var uncertaintyRange = RangeUncertainties.FirstOrDefault(x => x.RangeNumber == range.Number);

				double readability = (double?)range.Readability * 0.1 ?? 0;

				var format = readability.GetFormatString();

				if (uncertaintyRange != null)
				{
					var ruv = option == Options.AsFound ? uncertaintyRange.AsFound : uncertaintyRange.AsLeft;

					foreach (double accuracy in raas)
					{
						var mw = points.FirstOrDefault(x => x.Accuracy.Actual.AlmostEqual(accuracy) && x.RangeNumber == range.Number);

						if (mw == null)
						{
							mw = new MinimumWeightMeasurement
							{
								Accuracy = new NumberDisplay(accuracy, "##0.##%"),
								RangeNumber = range.Number
							};
							points.Add(mw);
						}

						//NOTE: Validations for 'nd', 'na' and '>max capacity' all use the method to_MinimumWeightDisplay

						double accuracyForIteration = accuracy;
						AccRange rangeForIteration = range;

						// A local function holds the lazy per-factor query so the As Found stage
						// can run it with two different factor lists.
						if (option == Options.AsFound)
						{
							//This is done to encapsulate both as AsFound and AsLeft use the same method
							IEnumerable<MinimumWeightAtPoint> calculateStep(List<double> safetyFactors1)
							{
								var latestStep1 = safetyFactors1.Select(x => new
								{
									Factor = x,
									MinimumSampleWeight = UncertaintyCalculations.GetMinimumSampleWeight(ruv.AlphaInDeviceUom, ruv.BetaInDeviceUom,
										x, accuracyForIteration, readability, this)
								}).Select(x =>
								{
									double minimumSampleWeight = x.MinimumSampleWeight.Item2;
									bool lessThanOrAlmostEqual = minimumSampleWeight > rangeForIteration.Readability && minimumSampleWeight <= rangeForIteration.MaxCapacity;
									return MinimumWeightAtPoint.Create(x.Factor, lessThanOrAlmostEqual
										? UncertaintyCalculations.ToMinimumWeightDisplay(x.MinimumSampleWeight, format)
										: null, minimumSampleWeight > rangeForIteration.MaxCapacity);
								});
								return latestStep1;
							}

							IEnumerable<MinimumWeightAtPoint> latestStep = calculateStep(safetyFactorsForGraph);
							mw.MinimWeightAsFound = MinimumWeightAtPoints.CreateMinimumWeightAtPoints(latestStep);
							if (GwpNoAsLeftNoModifications == true)
							{
								IEnumerable<MinimumWeightAtPoint> latestStep2 = calculateStep(safetyFactors);
								mw.MinimWeightAsLeft = MinimumWeightAtPoints.CreateMinimumWeightAtPoints(latestStep2);
							}
						}
						else
						{
							//This is done to encapsulate both as AsFound and AsLeft use the same method
							IEnumerable<MinimumWeightAtPoint> calculateStep(List<double> safetyFactors1)
							{
								// In this As Left branch the query reads the outer safetyFactors
								// list, which is the same list the single call below passes in.
								var latestStep1 = safetyFactors.Select(x => new
								{
									Factor = x,
									MinimumSampleWeight = UncertaintyCalculations.GetMinimumSampleWeight(ruv.AlphaInDeviceUom, ruv.BetaInDeviceUom,
										x, accuracyForIteration, readability, this)
								}).Select(x =>
								{
									double minimumSampleWeight = x.MinimumSampleWeight.Item2;
									bool lessThanOrAlmostEqual = minimumSampleWeight > rangeForIteration.Readability && minimumSampleWeight <= rangeForIteration.MaxCapacity;
									return MinimumWeightAtPoint.Create(x.Factor, lessThanOrAlmostEqual
										? UncertaintyCalculations.ToMinimumWeightDisplay(x.MinimumSampleWeight, format)
										: null, minimumSampleWeight > rangeForIteration.MaxCapacity);
								});
								return latestStep1;
							}

							IEnumerable<MinimumWeightAtPoint> latestStep = calculateStep(safetyFactors);
							mw.MinimWeightAsLeft = MinimumWeightAtPoints.CreateMinimumWeightAtPoints(latestStep);
						}
					}
				}
			}

			if (option == Options.AsFound)
			{
				MinimumSampleWeights.AsFoundGwpMinimumWeightResult = IndicationResult.Na;
				if (GwpNoAsLeftNoModifications == true)
				{
					MinimumSampleWeights.AsLeftGwpMinimumWeightResult = IndicationResult.Na;
				}
			}
			else
			{
				MinimumSampleWeights.AsLeftGwpMinimumWeightResult = IndicationResult.Na;
			}

			var minWeightAtAccuracy = RequiredWeighingAccuracy == null ? null : points.FirstOrDefault(x => x.Accuracy.AlmostEqual(RequiredWeighingAccuracy) && x.RangeNumber == 1);
			if (!UseUnknownSmallestNetWeight && SmallestNetWeight != null && minWeightAtAccuracy != null)
			{
				MinimumWeightAtPoints minWeight = option == Options.AsFound ? minWeightAtAccuracy.MinimWeightAsFound : minWeightAtAccuracy.MinimWeightAsLeft;
				var minWeightAtSF1 = minWeight.GetMinimumWeightAtSafetyFactor(1);

				IndicationResult mwAt1Result = (minWeightAtSF1.MinimumWeight != null && minWeightAtSF1.MinimumWeight.LessThanOrAlmostEqual(SmallestNetWeight))
						? IndicationResult.Fail
						: IndicationResult.Pass;
				if (option == Options.AsFound)
				{
					// As Found is checked against its own safety factor on the As Found minimum
					// weights. The mirrored As Left result uses the overload that looks up the As
					// Left safety factor on the whole measurement.
					MinimumSampleWeights.AsFoundGwpMinimumWeightResult = CheckSafetyFactor(mwAt1Result, minWeight, SafetyFactorAsFound);
					if (GwpNoAsLeftNoModifications == true)
					{
						MinimumSampleWeights.AsLeftGwpMinimumWeightResult = CheckSafetyFactor(mwAt1Result, minWeightAtAccuracy, SafetyFactorAsLeft);
					}
				}
				else
				{
					//check if the minimum weight is greater than the smallest net weight
					MinimumSampleWeights.AsLeftGwpMinimumWeightResult = CheckSafetyFactor(mwAt1Result, minWeight, SafetyFactorAsLeft);
				}
			}
		}

		/// <summary>
		/// A missing safety factor makes the stage Na even when the comparison at factor 1 passed.
		/// A non-Fail result is returned unchanged. A Fail is re-checked against the minimum weight
		/// at the given safety factor.
		/// </summary>
		private IndicationResult CheckSafetyFactor(IndicationResult mwAt1Result, MinimumWeightAtPoints minWeight, NumberDisplay safetyFactor)
		{
			if (safetyFactor == null)
			{
				return IndicationResult.Na;
			}

			return mwAt1Result != IndicationResult.Fail
				? mwAt1Result
				: ValidateMinWeightAgainstGwpWarningLimit(minWeight, safetyFactor);
		}

		private IndicationResult CheckSafetyFactor(IndicationResult mwAt1Result, MinimumWeightMeasurement minWeightsAtAccuracy, NumberDisplay safetyFactor)
		{
			if (safetyFactor == null)
			{
				return IndicationResult.Na;
			}

			if (mwAt1Result != IndicationResult.Fail)
			{
				return mwAt1Result;
			}

			// Looks up the warning limit in the As Found minimum weights first. If nothing exists
			// for that factor, it falls back to the As Left ones.
			var warningLimit = minWeightsAtAccuracy.MinimWeightAsFound.GetMinimumWeightAtSafetyFactor(safetyFactor)
							   ?? minWeightsAtAccuracy.MinimWeightAsLeft.GetMinimumWeightAtSafetyFactor(safetyFactor);
			return ValidateMinWeightAgainstWarningLimit(warningLimit);
		}

		/// <summary>
		/// Uses the As Left safety factor. If none is set, it uses the calculation service's
		/// default safety factor, and null if that is unavailable too.
		/// </summary>
		private IndicationResult ValidateMinWeightAgainstWarningLimit(MinimumWeightAtPoints minWeight)
		{
			var safetyFactor = SafetyFactorAsLeft ?? UncertaintyCalculations?.DefaultSafetyFactor;
			return ValidateMinWeightAgainstWarningLimit(minWeight, safetyFactor);
		}

		private IndicationResult ValidateMinWeightAgainstGwpWarningLimit(MinimumWeightAtPoints minWeight, NumberDisplay safetyFactor)
		{
			return safetyFactor == null ? IndicationResult.Na : ValidateMinWeightAgainstWarningLimit(minWeight, safetyFactor);
		}

		private IndicationResult ValidateMinWeightAgainstWarningLimit(MinimumWeightAtPoints minWeight,
			NumberDisplay safetyFactor)
		{
			var warningLimit = minWeight.GetMinimumWeightAtSafetyFactor(safetyFactor);
			return ValidateMinWeightAgainstWarningLimit(warningLimit);
		}

		/// <summary>
		/// A missing limit or missing weight compares as 1 and gives Pass. Otherwise the result is
		/// Fail when the limit is at or below SmallestNetWeight; for example, 50 against 100 fails
		/// and 150 against 100 passes.
		/// </summary>
		private IndicationResult ValidateMinWeightAgainstWarningLimit(MinimumWeightAtPoint warningLimit)
		{
			return (warningLimit?.MinimumWeight == null ? 1 : warningLimit.MinimumWeight.ActualValue.AlmostCompare(SmallestNetWeight)) <= 0
				? IndicationResult.Fail
				: IndicationResult.Pass;
		}

		/// <summary>
		/// For each percentage from percentageRanges, the load is that fraction of max capacity;
		/// for example, 0.1 × 200 kg = 20 kg. The uncertainty at that load is computed with the
		/// rounded alpha and beta of the load's range. A point whose range has no RangeUncertainty
		/// entry is skipped.
		/// </summary>
		private void CalculateUncertaintyRanges(Options option, string uncertaintyComponentsUnitOfMeasure, IPercentageRanges percentageRanges)
		{
			if (UncertaintyRanges == null)
			{
				UncertaintyRanges = new List<UncertaintyRange>();
			}

			var percentageValues = percentageRanges.GetPercentageValues(Device);

			double maxCapacity = Device.GetMaxCapacity();

			foreach (double point in percentageValues)
			{
				double currentLoadValue = maxCapacity * point;
				double currentLoadReadability = Device.GetReadability(currentLoadValue, true);
				double currentLoadValueInDeviceUom = (currentLoadReadability) * 0.1;

				int firstNonZeroDecimalCount = currentLoadValueInDeviceUom.GetFirstDecimalCount();
				if (DeviceIsMetricAndMoreThanDivisionCutOff)
				{
					currentLoadValueInDeviceUom *= 1000;
				}

				int log10 = (int)Math.Log10(currentLoadValueInDeviceUom.Truncate(16));

				var truncatedFormattedString = currentLoadReadability.GetFormatString();

				var rng = Device.GetRangeByLoad(currentLoadValue);
				var rangeUncertainty = RangeUncertainties?.FirstOrDefault(x => x.RangeNumber == rng.Number);
				if (rangeUncertainty != null)
				{
					var ruv = option == Options.AsFound ? rangeUncertainty.AsFound : rangeUncertainty.AsLeft;

					double uncertainty = rangeUncertainty.RangeNumber > 1 && Device.InstrumentType == RangeType.Coarse
											 ? UncertaintyCalculations.GetMeasurementUncertaintyCoarse(ruv.AlphaInDeviceUomRounded,
												ruv.BetaInDeviceUomRounded, currentLoadValue)
											 : UncertaintyCalculations.GetMeasurementUncertaintyFine(ruv.AlphaInDeviceUomRounded, ruv.BetaInDeviceUomRounded,
												currentLoadValue, Device.GetMinLoad(rangeUncertainty.RangeNumber));

					double uncertaintyInUom = UnitConversionInstance.WeightConverter.Convert(uncertainty, Device.UnitOfMeasure, uncertaintyComponentsUnitOfMeasure);

					string uncertaintyFormatString = uncertaintyInUom.GetSignificantDigitsFormatString(2);
					// The relative value is the truncated uncertainty divided by the load, for
					// example 0.01 / 20 = 0.0005, and is formatted to two significant digits.
					double percentUncertainty = Extensions.Truncate(uncertainty, 16) / currentLoadValue;
					string percentUncertaintyFormatString = percentUncertainty.GetSignificantDigitsPercentFormatString(2, IsAccredited && !IsWorksheet && TechnicianInfo.AccSettings.DisplayDigitGroupSeparators);

					// An entry is matched by its factor, so the As Found and As Left calls share
					// one row per percentage. Its formats are set only when the row is first
					// created.
					var uncertaintyRange = UncertaintyRanges.FirstOrDefault(x => x.Factor.Actual.AlmostEqual(point));
					if (uncertaintyRange == null)
					{
						uncertaintyRange = new UncertaintyRange
						{
							Factor = point,
							NetIndication = currentLoadValue
						};

						// Digit group separators appear only on accredited, non-worksheet
						// certificates whose technician settings enable them. The
						// uncertainty-at-smallest-net-weight percentage follows the same rule.
						uncertaintyRange.Factor.Format = point.GetPercentFormatStringWithoutSpace(true, IsAccredited && !IsWorksheet && TechnicianInfo.AccSettings.DisplayDigitGroupSeparators);
						uncertaintyRange.NetIndication.Format = truncatedFormattedString;
						UncertaintyRanges.Add(uncertaintyRange);
					}

					var uncertaintyRangeValue = new UncertaintyRangeValue
					{
						Uncertainty = uncertaintyInUom,
						UncertaintyPercent = percentUncertainty,
						UncertanityUnitOfMeasure = uncertaintyComponentsUnitOfMeasure
					};

					uncertaintyRangeValue.Uncertainty.Format = uncertaintyFormatString;
					uncertaintyRangeValue.UncertaintyPercent.Format = percentUncertaintyFormatString;

					if (option == Options.AsFound)
					{
						uncertaintyRange.AsFound = uncertaintyRangeValue;
					}
					else
					{
						uncertaintyRange.AsLeft = uncertaintyRangeValue;
					}
				}
			}
		}

		/// <summary>
		/// An unknown or missing smallest net weight replaces the whole object with an empty one,
		/// discarding the values of both stages. Otherwise the main range's unrounded alpha and
		/// beta go into the fine formula with a minimum load of 0, whatever the instrument type.
		/// </summary>
		private void CalculateUncertaintyAtSmallestNetWeight(Options option, string uncertaintyComponentsUnitOfMeasure)
		{
			if (UseUnknownSmallestNetWeight || !(SmallestNetWeight?.Actual).HasValue)
			{
				// Will not have a smallest net weight unless  Explicit SNW is check during CFG
				this.UncertaintyAtSmallestNetWeight = new UncertaintyAtSmallestNetWeight();
				return;
			}

			if (this.UncertaintyAtSmallestNetWeight == null)
			{
				this.UncertaintyAtSmallestNetWeight = new UncertaintyAtSmallestNetWeight();
			}

			var loadValue = SmallestNetWeight.ActualValue;
			var rng = Device.GetRange();
			var rangeUncertainty = RangeUncertainties?.FirstOrDefault(x => x.RangeNumber == rng.Number);
			if (rangeUncertainty != null)
			{
				var ruv = option == Options.AsFound ? rangeUncertainty.AsFound : rangeUncertainty.AsLeft;

				double uncertainty = UncertaintyCalculations.GetMeasurementUncertaintyFine(ruv.AlphaInDeviceUom, ruv.BetaInDeviceUom, loadValue, 0);
				double uncertaintyInUom = UnitConversionInstance.WeightConverter.Convert(uncertainty, Device.UnitOfMeasure, uncertaintyComponentsUnitOfMeasure);
				string uncertaintyFormatString = uncertaintyInUom.GetSignificantDigitsFormatString(2);
				// The percentage is relative to the smallest net weight itself; for example, an
				// uncertainty of 0.5 at 100 gives 0.005.
				double percentUncertainty = Extensions.Truncate(uncertainty, 16) / loadValue;
				string percentUncertaintyFormatString = percentUncertainty.GetSignificantDigitsPercentFormatString(2, IsAccredited && !IsWorksheet && TechnicianInfo.AccSettings.DisplayDigitGroupSeparators);

				var uncertaintyRangeValue = new UncertaintyAtSmallestNetWeightValue
				{
					Uncertainty = uncertaintyInUom,
					UncertaintyPercent = percentUncertainty,
					UncertanityUnitOfMeasure = uncertaintyComponentsUnitOfMeasure
				};

				uncertaintyRangeValue.Uncertainty.Format = uncertaintyFormatString;
				uncertaintyRangeValue.UncertaintyPercent.Format = percentUncertaintyFormatString;

				if (option == Options.AsFound)
				{
					this.UncertaintyAtSmallestNetWeight.AsFound = uncertaintyRangeValue;
				}
				else
				{
					this.UncertaintyAtSmallestNetWeight.AsLeft = uncertaintyRangeValue;
				}
			}
		}

		/// <summary>
		/// Each device range gets its global uncertainty bounds. From these comes a linear
		/// approximation whose Item1 is alpha and Item2 is beta. The unrounded values feed graphs,
		/// the smallest-net-weight uncertainty and minimum weight; the rounded ones feed
		/// CalculateUncertaintyRanges.
		/// </summary>
		private void CalculateRangeUncertainties(Options option, double approx, double uncertainApprox, string uncertaintyComponentsUnitOfMeasure)
		{
			if (RangeUncertainties == null)
			{
				RangeUncertainties = new List<RangeUncertainty>();
			}

			foreach (PRIRONOR.Certificates.Common.Models.Range range in Device.Ranges)
			{
				RangeUncertaintyValues currentRange = new RangeUncertaintyValues();

				// a and b are calculated and stored
				Tuple<double, double> ab = UncertaintyCalculations.GetGlobalUncertaintyOfWeighingResults(this, option, approx, uncertainApprox, range);

				currentRange.UwMin.Actual = ab.Item1;
				currentRange.UwMax.Actual = ab.Item2;

				// linear approximations of the components
				Tuple<double, double> approx2 = UncertaintyCalculations.GetLinearApproximationOfTheGlobalUncertaintyOfWeighingResultsComponents(this,
					currentRange.UwMin.Actual.Value, currentRange.UwMax.Actual.Value, approx, range);

				// Alpha's rounding precision comes from a tenth of the range readability. On
				// metric devices that value is scaled by 1000 and its base-10 logarithm, when
				// positive, adds further decimals. For example, 1 kg becomes 0.1, then 100, adding
				// 2 decimals.
				double currentLoadValue = Device.GetReadability(range, true) * 0.1;

				int firstNonZeroDecimalCount = currentLoadValue.GetFirstDecimalCount();
				if (DeviceIsMetric)
				{
					currentLoadValue *= 1000;
				}

				int log10 = (int)Math.Log10(currentLoadValue.Truncate(16));
				firstNonZeroDecimalCount += log10 > 0 ? log10 : 0;

				var formatString = currentLoadValue.GetFormatString();

				currentRange.UncertanityUnitOfMeasure = uncertaintyComponentsUnitOfMeasure;

				currentRange.AlphaInDeviceUom = approx2.Item1;
				currentRange.AlphaInDeviceUomRounded = Math.Round(approx2.Item1.Truncate(16), firstNonZeroDecimalCount + 0, MidpointRounding.AwayFromZero);
				currentRange.Alpha.Actual = UnitConversionInstance.WeightConverter.Convert(approx2.Item1, Device.UnitOfMeasure, uncertaintyComponentsUnitOfMeasure);
				currentRange.Alpha.Format = formatString;
				
				currentRange.BetaInDeviceUom = approx2.Item2;
				// Beta is rounded independently, to two decimals beyond its own first decimal
				// count, with midpoints rounded away from zero.
				currentRange.BetaInDeviceUomRounded = Math.Round(approx2.Item2.Truncate(16), approx2.Item2.GetFirstDecimalCount() + 2, MidpointRounding.AwayFromZero);
				// With the finer linearization setting, beta is kept as the raw ratio with an
				// empty unit. Otherwise it is converted and labelled as "uncertainty unit/device
				// unit".
				if (TechnicianInfo.AccSettings.FinerLinearizationUncertaintyEquation)
				{
					currentRange.Beta.Actual = approx2.Item2;
					currentRange.Beta.Format = currentRange.Beta.ActualValue.GetSignificantDigitsFormatString(3);
					currentRange.BetaUnitOfMeasure = string.Empty;
				}
				else
				{
					currentRange.Beta.Actual = UnitConversionInstance.WeightConverter.Convert(approx2.Item2, Device.UnitOfMeasure,
						uncertaintyComponentsUnitOfMeasure);
					currentRange.Beta.Format = currentRange.Beta.ActualValue.GetSignificantDigitsFormatString(3);
					currentRange.BetaUnitOfMeasure = $"{uncertaintyComponentsUnitOfMeasure}/{Device.UnitOfMeasure}";
				}

				// One RangeUncertainty row per range number. It is created on first use and its
				// stage slot is replaced on each call.
				RangeUncertainty rangeUncertaintyValue = RangeUncertainties.FirstOrDefault(x => x.RangeNumber == range.Number);
				if (rangeUncertaintyValue == null)
				{
					rangeUncertaintyValue = new RangeUncertainty
					{
						RangeNumber = range.Number
					};

					RangeUncertainties.Add(rangeUncertaintyValue);
				}

				if (option == Options.AsFound)
				{
					rangeUncertaintyValue.AsFound = currentRange;
				}
				else
				{
					rangeUncertaintyValue.AsLeft = currentRange;
				}
			}
		}

		/// <summary>
		/// Stores the approximation results for the given stage, replacing earlier values for that
		/// stage only.
		/// </summary>
		private void StoreUncertaintyPoints(Options option, double approx, double uncertainApprox, bool validationOfApprox)
		{
			if (MeasurementUncertainty == null)
			{
				MeasurementUncertainty = new MeasurementUncertainty();
			}

			var uncertaintyPointValue = new UncertaintyPoints
			{
				ApproximationOfTheErrorOfIndication = approx,
				UncertaintyOfTheApproximatedErrorOfIndication = uncertainApprox,
				ValidationOfTheApproximation = validationOfApprox
			};

			if (option == Options.AsFound)
			{
				MeasurementUncertainty.AsFound = uncertaintyPointValue;
			}
			else
			{
				MeasurementUncertainty.AsLeft = uncertaintyPointValue;
			}
		}

		/// <summary>
		/// The fixed accuracies are 0.1 % to 5 %. A different required accuracy is added and the
		/// list is sorted; for example, 0.003 gives seven entries with 0.003 between 0.002 and
		/// 0.005. A value close to an existing one is not added twice.
		/// </summary>
		public List<double> GetRequiredWeighingAccuracies()
		{
			List<double> raas = new List<double> { 0.001, 0.002, 0.005, 0.01, 0.02, 0.05 };

			if ((RequiredWeighingAccuracy?.Actual) != null && !raas.Any(x => RequiredWeighingAccuracy.Actual.AlmostEqual(x)))
			{
				raas.Add((double)RequiredWeighingAccuracy.Actual);
			}

			raas.Sort();

			return raas;
		}

		/// <summary>
		/// AsLeftOnly counts as As Left. The base factors are 1, 2, 3 and 5. Factor 10 is added
		/// unless the stage's other-safety-factor option is selected, and the stage's own factor is
		/// added when distinct. For example, As Found with factor 4 and no other option gives 1, 2,
		/// 3, 4, 5, 10.
		/// </summary>
		public List<double> GetSafetyFactors(Options option)
		{
			bool asLeft = option == Options.AsLeft || option == Options.AsLeftOnly;
			var safetyFactors = new List<double> { 1, 2, 3, 5 };

			var stageSafetyFactor = asLeft ? SafetyFactorAsLeft : SafetyFactorAsFound;

			if (asLeft ? !OtherSafetyFactorAsLeftSelected : !OtherSafetyFactorAsFoundSelected)
			{
				safetyFactors.Add(10);
			}

			if ((stageSafetyFactor?.Actual) != null && !safetyFactors.Any(x => stageSafetyFactor.Actual.AlmostEqual(x)))
			{
				safetyFactors.Add((double)stageSafetyFactor.Actual);
			}

			safetyFactors.Sort();

			return safetyFactors;
		}

		/// <summary>
		/// Serializes into a string with the serializer from SerializerFactory, then parses it into
		/// an XmlDocument. SerializerFactory must be wired first, for example by InitializeData.
		/// </summary>
		public override XmlDocument Serialize()
		{
			using (var ser = SerializerFactory.CreateSerializerFor<AccCertificate>())
			{
				var stringBuilder = new StringBuilder();
				using (var wtr = XmlWriter.Create(stringBuilder))
				{
					ser.Serialize(wtr, this);
					var xmlDocument = new XmlDocument();
					xmlDocument.LoadXml(stringBuilder.ToString());
					return xmlDocument;
				}
			}
		}

		/// <summary>
		/// Turns a resumed worksheet into a final certificate. It clears the worksheet flag and
		/// watermark and regenerates the document code without the sample or worksheet suffix; for
		/// example, accredited ACC with code 1234 becomes "ACC-1234". It also stops using the
		/// stored specification, and As Found-only weights become weights for both stages.
		/// </summary>
		public override void Resume()
		{
			base.Resume();

			IsResumed = true;
			IsWorksheet = false;
			WaterMarkText = null;
			DocumentTypeCode = CreateCertificateCode(false, false);
			Specification.ShouldUse = false;
			foreach (var weight in SelectedWeights)
			{
				if (weight.Type == EquipmentType.AsFoundWeight)
				{
					weight.Type = EquipmentType.BothWeight;
				}
			}
		}

		/// <summary>
		/// Only certificates that did not start as worksheets resume at the end.
		/// </summary>
		public override bool ShouldResumeAtEnd() => !StartedAsWorksheet;

		public override bool DisableScreensOnResume() => false;

		/// <summary>
		/// Resetting As Found clears every test in all four runs. Resetting any later stage keeps
		/// the tests and clears only their As Left readings. With Options.None, only the base reset
		/// runs.
		/// </summary>
		public override void ResetTests()
		{
			base.ResetTests();
			if (CurrentOption == Options.AsFound)
			{
				Eccentricity.Tests.Clear();
				ErrorOfIndication.Tests.Clear();
				Repeatability.Tests.Clear();
				Temperature.Tests.Clear();
			}
			else if (CurrentOption != Options.None)
			{
				Eccentricity.Tests.ForEach(t => t.Readings?.ForEach(r => r.AsLeft = null));
				ErrorOfIndication.Tests.ForEach(t => t.Readings?.ForEach(r => r.AsLeft = null));
				Repeatability.Tests.ForEach(t => t.Readings?.ForEach(r => r.AsLeft = null));
				Temperature.Tests.ForEach(t => t.Readings?.ForEach(r => r.AsLeft = null));
			}
		}

		public override void ResetAfterConfigurationChange()
		{
			base.ResetAfterConfigurationChange();
			ResetTests();
			IsResumed = false;
		}

		public override IEnumerable<Screen> RestoreCertificate()
		{
			IEnumerable<Screen> forceRemoveTest = base.RestoreCertificate();

			ResetTests();

			// The stored state is deserialized into a separate instance. Its four runs are
			// binary-cloned so this certificate does not share objects with it.
			AccCertificate restoredAccCertificate = Extensions.Deserialize(this.RestoredFrom, this.GetType()) as AccCertificate;

			this.Eccentricity = restoredAccCertificate.Eccentricity.BinaryClone();
			this.ErrorOfIndication = restoredAccCertificate.ErrorOfIndication.BinaryClone();
			this.Repeatability = restoredAccCertificate.Repeatability.BinaryClone();
			this.Temperature = restoredAccCertificate.Temperature.BinaryClone();

			// Selects screens that exist now but not in the restored certificate. The query is
			// materialised before RemoveAll runs.
			var scrnsToRemove = (from initialized in Screens.BinaryClone()
								 join restored in restoredAccCertificate.Screens
										 on new { initialized.Name, initialized.Option } equals new { restored.Name, restored.Option }
										 into screenJoin
								 from joined in screenJoin.DefaultIfEmpty()
								 where joined == null
								 select initialized.BinaryClone()).ToList();

			var allNonCurrent = forceRemoveTest.Concat(scrnsToRemove);

			// The join above compares screen names case-sensitively, while this removal matches
			// them ignoring case, together with the option.
			Screens.RemoveAll(s => scrnsToRemove.Any(r => r.Name.Equals(s.Name, System.StringComparison.InvariantCultureIgnoreCase) && r.Option == s.Option));

			// The caller receives the screens the base restore forced out plus the screens removed
			// here.
			return allNonCurrent;
		}

		public override IEnumerable<Options> GetCurrentMappedOptions()
			=> _uniqueOptionsToOptionsMapping[OptionsPerformed];

		public override bool RestoreTestFromWorksheet => IsResumedWorksheet;

		public void CreateSuperscriptSettings()
		{
			SuperScriptSettings = SuperScriptSettings.CreateSuperScriptSettings(this);
		}

		/// <summary>
		/// Replaces GraphData completely rather than updating it. It reads stored uncertainty and
		/// GWP minimum-weight results, so the summary methods must run before it. The GWP list
		/// always holds the As Found stage first and the As Left stage second.
		/// </summary>
		public void PrepareChartData()
		{
			GraphData = new GraphData
			{
				TranslatedTestPointText = TranslatableItem.Create("AxisTestPoint"),
				TranslatedToleranceText = TranslatableItem.Create("RepeatabilityToleranceArea"),
				RepeatabilityGraphDataList = ConvertToRepeatabilityGraphData(),
				EccentricityGraphData = ConvertToEccentricityGraphData(),
				UncertaintyData = ConvertToMeasurementUncertaintyGraphData(),
				ErrorOfIndicationData = ConvertToEoiGraphData()
			};
			var (normalGwpData, preTestGwpData) = ConvertToGwpGraphData();
			GwpGraphData = new List<GwpStageData>() { normalGwpData, preTestGwpData };
		}

		/// <summary>
		/// Examples: ACC, accredited with 1234, sample gives "ACC-1234-S". CTR, not accredited,
		/// gives "CTR". Any worksheet gives "ACCW", replacing everything built so far, including
		/// for CTR.
		/// </summary>
		public string CreateCertificateCode(bool isSample, bool isWorksheet)
		{
			string verificationCode = string.Empty;
			verificationCode += IsAcc ? ACCDocumentTypeCode : CTRDocumentTypeCode;
			verificationCode += IsAccredited && !isWorksheet ? CertificateCodePartSeparator + AccreditationCode : string.Empty;
			if (isSample) { verificationCode += SampleDocumentSufixCode; }
			if (isWorksheet) { verificationCode = ACCWorksheetDocumentTypeCode; }

			return verificationCode;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Strips a trailing "-S" or "W" and returns the second dash-separated part, trimmed; for
		/// example, "ACC-1234-S" and "ACC-1234W" both give "1234". A code without a separator, such
		/// as "ACC", or an empty second part gives null.
		/// </summary>
		private string GetAccreditationCode(string startingCode)
		{
			string accrCode = startingCode;
			if (startingCode.EndsWith(SampleDocumentSufixCode, StringComparison.InvariantCultureIgnoreCase))
			{
				accrCode = startingCode.Remove(startingCode.LastIndexOf(SampleDocumentSufixCode, StringComparison.InvariantCultureIgnoreCase));
			}
			if (startingCode.EndsWith(WorksheetDocumentSufixCode, StringComparison.InvariantCultureIgnoreCase))
			{
				accrCode = startingCode.Remove(startingCode.LastIndexOf(WorksheetDocumentSufixCode, StringComparison.InvariantCultureIgnoreCase));
			}

			var parts = accrCode.Split(new[] { CertificateCodePartSeparator }, StringSplitOptions.None);
			if (parts.Length < 2) { return null; }

			var accred = parts[1];
			accred = accred.EndsWith(SampleDocumentSufixCode) ? accred.Remove(accred.LastIndexOf(SampleDocumentSufixCode, StringComparison.InvariantCultureIgnoreCase)) :
				accred.EndsWith(WorksheetDocumentSufixCode) ? accred.Remove(accred.LastIndexOf(WorksheetDocumentSufixCode, StringComparison.InvariantCultureIgnoreCase)) : accred;
			if (string.IsNullOrEmpty(accred)) { return null; }

			return accred.Trim();
		}

		/// <summary>
		/// Returns an empty list when repeatability was skipped, has no tests, or the certificate
		/// is CTR. For each reading, the graph shows the distance from the mean in readability
		/// divisions; for example, mean 100.1 and reading 100.2 with readability 0.1 give 1. The
		/// mean sums the readings that have a value but divides by the total reading count.
		/// </summary>
		private List<RepeatabilityGraphData> ConvertToRepeatabilityGraphData()
		{
			var repGraphList = new List<RepeatabilityGraphData>();
			if (RepeatabilityOptions.SkipRepeatabilityTests || Repeatability.Tests == null ||
				!Repeatability.Tests.Any() || !IsAcc)
			{
				return repGraphList;
			}

			foreach (var test in Repeatability.Tests)
			{
				var repGraph = new RepeatabilityGraphData(test.RepeatabilityGraph.TestId);
				var meanAsFound = test.Readings.Where(x => x.AsFound != null).Sum(x => (double)x.AsFound.Value) / test.Readings.Count;
				var meanAsLeft = test.Readings.Where(x => x.AsLeft != null).Sum(x => (double)x.AsLeft.Value) / test.Readings.Count;
				double readability = Device.GetReadability(test.TestLoad);
				var toleranceInReadabilityUnit = (double)(test as ToleranceRepeatabilityTest)?.Tolerance / readability;
				var lastDecimalOfReadabilityInUom =
						   UnitConversionInstance.WeightConverter.Convert(readability, Device.UnitOfMeasure, WeightUnit.KilloGram);
				foreach (var reading in test.Readings)
				{
					if (reading.AsFound != null)
					{
						repGraph.TestData.Add(new RepeatabilityTestData(test.RepeatabilityGraph.TestId, nameof(Options.AsFound), TranslatableItem.Create("AsFoundLegendDescription"),
							ConvertToReadabilityScale(Math.Abs(meanAsFound - reading.AsFound.Value), test.TestLoad), toleranceInReadabilityUnit, lastDecimalOfReadabilityInUom.GetFullDecimalCount()));
					}
					if (reading.AsLeft != null && OptionsPerformed != UniqueOption.AsFoundOnly)
					{
						repGraph.TestData.Add(new RepeatabilityTestData(test.RepeatabilityGraph.TestId, nameof(Options.AsLeft), TranslatableItem.Create("AsLeftLegendDescription"),
						ConvertToReadabilityScale(Math.Abs(meanAsLeft - reading.AsLeft.Value), test.TestLoad), toleranceInReadabilityUnit, lastDecimalOfReadabilityInUom.GetFullDecimalCount()));
					}
				}
				repGraphList.Add(repGraph);
			}
			return repGraphList;
		}

		/// <summary>
		/// Each reading is plotted as its deviation from the test's first (centre) reading, in
		/// rounded readability divisions. Tare-based tests on fine instruments use zero load to
		/// find the readability. The tolerance in divisions is given only for ACC tolerance tests.
		/// Certificate type, shape and front position are set per test, so the last test's values
		/// remain.
		/// </summary>
		private EccentricityGraphData ConvertToEccentricityGraphData()
		{
			var eccGraph = new EccentricityGraphData();
			if (!Eccentricity.Tests.Any()) return eccGraph;

			bool isGwpTestWithMarkedStepsCurrentlySupported = SelectedToleranceAnnex.HasFlag(ToleranceType.Hb44) || SelectedToleranceAnnex.HasFlag(ToleranceType.Oiml);
			foreach (var test in Eccentricity.Tests)
			{
				eccGraph.CertificateType = IsAcc ? CertificateType.Acc : CertificateType.Ctr;
				eccGraph.PlatterShape = (PlatterShape)Enum.Parse(typeof(PlatterShape), test.PlatterShape);
				eccGraph.FrontOfLoadReceptor = test.LoadReceptorLoation.HasValue
					? (FrontOfLoadReceptor?)Enum.Parse(typeof(FrontOfLoadReceptor), test.LoadReceptorLoation.Value.ToString())
					: null;
				EccentricityReadingPoint centerRdgAsFound = test.Readings.First().AsFound;
				EccentricityReadingPoint centerRdgAsLeft = test.Readings.First().AsLeft;
				NumberDisplay testLoad = test.UsesTare && Device.InstrumentType == RangeType.Fine ? (NumberDisplay)0d : test.TestLoad;
				double readability = Device.GetReadability(testLoad);

				int? testPointTolerance = test is ToleranceEccentricityTest tolTest && IsAcc
					? (int)Extensions.RoundTo(tolTest.Tolerance / readability, 0)
					: (int?)null;

				double lastDecimalOfReadabilityInUom = UnitConversionInstance.WeightConverter.Convert(readability, Device.UnitOfMeasure, WeightUnit.KilloGram);
				foreach (var reading in test.Readings)
				{
					if (centerRdgAsFound != null)
					{
						eccGraph.EccentricityData.Add(new EccentricityTestData(test.EccentricityGraph.TestId, nameof(Options.AsFound), TranslatableItem.Create("AsFoundLegendDescription"),
							ConvertToReadabilityScaleAndRound((double)reading.AsFound.Value - (double)centerRdgAsFound.Value, (double)testLoad), testPointTolerance, lastDecimalOfReadabilityInUom.GetFullDecimalCount(),
							isGwpTestWithMarkedStepsCurrentlySupported));
					}
					if (centerRdgAsLeft != null && OptionsPerformed != UniqueOption.AsFoundOnly)
					{
						eccGraph.EccentricityData.Add(new EccentricityTestData(test.EccentricityGraph.TestId, nameof(Options.AsLeft), TranslatableItem.Create("AsLeftLegendDescription"),
						 ConvertToReadabilityScaleAndRound((double)reading.AsLeft.Value - (double)centerRdgAsLeft.Value, (double)testLoad), testPointTolerance, lastDecimalOfReadabilityInUom.GetFullDecimalCount(),
							 isGwpTestWithMarkedStepsCurrentlySupported));
					}
				}
			}

			return eccGraph;
		}

		/// <summary>
		/// Builds the error-of-indication graph. Expanded-uncertainty bars appear only on ACC
		/// certificates, and As Found bars additionally require As Found repeatability to have been
		/// measured. Substitution steps are not plotted. When a pre-test is performed, As Found
		/// deviations are converted into the finer-or-device uncertainty unit; otherwise each
		/// reading's own unit is used.
		/// </summary>
		private ErrorOfIndicationData ConvertToEoiGraphData()
		{
			bool anyRepeatabilityMeasurementsPerformed = !Repeatability.AsFoundRepeatabilityTestsSkipped;
			bool achieveExpandedUncertainty = IsAcc;
			var eoiData = new ErrorOfIndicationData(EoiGraph.TestId);
			var eoiDataPoints = new List<ErrorOfIndicationTestData>();

			var points = UncertaintyComponents.GetErrorOfIndicationReadingsForEoiGraph(this).ToList();
			bool markAsLabel = UseSubstitutionMethod || (Device.UsePartialCalibration != null && Device.UsePartialCalibration.PartialCalibrationSelected);
			string preTestUnitOfMeasure = UncertanityUnitOfMeasure(DeviceIsMetricAndMoreThanDivisionCutOff);
			foreach (var item in points)
			{
				//Plot most calibration points on the graph
				if (!(item.IsSubstitutionStep ?? false))
				{
					// AsFound
					if (item.AsFound != null)
					{
						var desiredUnitOfMeasure = Device.PreTestSettings.PerformPreTest
							? preTestUnitOfMeasure
							: item.AsFound.UncertanityUnitOfMeasure;
						
						double deviation = UnitConversionInstance.WeightConverter.Convert(
							(double)item.AsFound.Deviation, Device.UnitOfMeasure, desiredUnitOfMeasure);

						eoiDataPoints.Add(new ErrorOfIndicationTestData(eoiData.TestId, nameof(Options.AsFound),
							TranslatableItem.Create("AsFoundLegendDescription"), (double)item.ReadingTestLoadValue(Options.AsFound), deviation,
							anyRepeatabilityMeasurementsPerformed && achieveExpandedUncertainty ? double.Parse(item.AsFound.ExpandedUncertainty.Display) : 0,
							Device.UnitOfMeasure, desiredUnitOfMeasure, false));
					}
					//AsLeft
					if (item.AsLeft != null && OptionsPerformed != UniqueOption.AsFoundOnly)
					{
						double deviation = UnitConversionInstance.WeightConverter.Convert(
							(double)item.AsLeft.Deviation, Device.UnitOfMeasure, item.AsLeft.UncertanityUnitOfMeasure);


						eoiDataPoints.Add(new ErrorOfIndicationTestData(eoiData.TestId, nameof(Options.AsLeft),
							TranslatableItem.Create("AsLeftLegendDescription"), (double)item.ReadingTestLoadValue(Options.AsLeft), deviation,
							achieveExpandedUncertainty ? double.Parse(item.AsLeft.ExpandedUncertainty.Display) : 0,
							Device.UnitOfMeasure, item.AsLeft.UncertanityUnitOfMeasure, false));

					}
				}
			}

			// Also plot euramet and partial cal points as labels if they are not substitution steps
			eoiDataPoints.AddRange(points
				.Where(item => !(item.IsSubstitutionStep ?? false) && (item.IsEuramet || markAsLabel) && !(item.PreTestLoad ?? false))
				.Select(item => new ErrorOfIndicationTestData(eoiData.TestId, string.Empty, new TranslatableItem(),
					double.Parse(item.ReadingTestLoadValue(Options.None).Display), 0, 0, string.Empty, string.Empty, true)));

			eoiData.CalibrationPointsAxisTranslation = IsAcc
				? TranslatableItem.Create("EoiHorizontalAxisDescription")
				: TranslatableItem.Create("EoiHorizontalAxisDescriptionCtr");
			eoiData.ErrorOfIndicationAxisTranslation = TranslatableItem.Create("EoiVerticalAxisDescription");
			eoiData.ErrorOfIndicationDataPoints.AddRange(eoiDataPoints);

			// The tolerance band is converted into the first non-empty deviation unit among the
			// plotted points. Each range tolerance is added twice, as positive and negative
			// bounds.
			string deviationUnitOfMeasure = eoiDataPoints.Where(e => !string.IsNullOrWhiteSpace(e.DeviationUnitOfMeasue)).Select(e => e.DeviationUnitOfMeasue).Distinct().FirstOrDefault();
			eoiData.RangeToleranceDataPoints.AddRange(RangeTolerances.Select(x =>
						new RangeToleranceTestData(x.RangeStart, x.RangeEnd,
							UnitConversionInstance.WeightConverter.Convert(x.Tolerance, Device.UnitOfMeasure, deviationUnitOfMeasure))));
			eoiData.RangeToleranceDataPoints.AddRange(RangeTolerances.Select(x =>
						new RangeToleranceTestData(x.RangeStart, x.RangeEnd,
							-1d * UnitConversionInstance.WeightConverter.Convert(x.Tolerance, Device.UnitOfMeasure, deviationUnitOfMeasure))));
			return eoiData;
		}

		/// <summary>
		/// Returns empty data when in As Left only mode, when the GWP annex is not selected, or for
		/// the As Left stage when the customer asked for no As Left. The graph type is then chosen
		/// by a series of checks where later ones override earlier ones. For example, Pass with
		/// factor 2 gives PassGreaterThanOneSafetyFactor, and with an HB44 or SCC tolerance also
		/// selected it becomes SNWAndGwpDeterminedWithGreaterThanOneSafetyFactor.
		/// </summary>
		public GwpData ConvertToGwpGraphData(Options stage)
		{
			//there is an error in the Gwp Customer Tolerance - it is not configurable (backend limitation) - should equal AsFound
			if (OptionsPerformed == UniqueOption.AsLeftOnlyMode || !SelectedToleranceAnnex.HasFlag(ToleranceType.Gwp))
			{
				return new GwpData();
			}

			bool useAsFound = stage == Options.AsFound;
			
			bool useAsFoundEqualToAsLeft = stage == Options.AsLeft && GwpNoAsLeftNoModifications == true;
			
			if (!useAsFound && GwpNoAsLeftCustomerDemand == true)
			{
				return new GwpData();
			}
			
			var minWeightResult = useAsFound ? MinimumSampleWeights.AsFoundGwpMinimumWeightResult : MinimumSampleWeights.AsLeftGwpMinimumWeightResult;
			var safetyFactor = useAsFound ? SafetyFactorAsFound : SafetyFactorAsLeft;

			// Takes the first minimum-weight point at the required accuracy in any range. From it,
			// the stage's weights at safety factor 1 and at the stage's own factor are read. With
			// no such point, both are null.
			var (minWeight, minWeightAtSafetyFactor) = MinimumSampleWeights.Points.Where(x => x.Accuracy.AlmostEqual(RequiredWeighingAccuracy))
																  .Select(x => useAsFound ? x.MinimWeightAsFound : x.MinimWeightAsLeft)
																  .Select(x => (x?.GetMinimumWeightAtSafetyFactor(1), safetyFactor == null ? null : x?.GetMinimumWeightAtSafetyFactor(safetyFactor)))
																  .FirstOrDefault();

			bool minWeightExceedsMaxCap = minWeight != null && minWeight.ExceedsMaxCapacity;

			var gwpGraphType = GwpGraphTypes.None;
			if (minWeightResult == IndicationResult.Fail)
			{
				gwpGraphType = safetyFactor == null ? GwpGraphTypes.FailNoSafetyFactor :
					safetyFactor.ActualValue <= 1 ? GwpGraphTypes.FailLessThanEqualToOneSafetyFactor : GwpGraphTypes.FailGreaterThanOneSafetyFactor;
			}
			if (minWeightResult == IndicationResult.Pass)
			{
				gwpGraphType = safetyFactor == null ? GwpGraphTypes.PassNoSafetyFactor :
					safetyFactor.ActualValue <= 1 ? GwpGraphTypes.PassLessThanEqualToOneSafetyFactor : GwpGraphTypes.PassGreaterThanOneSafetyFactor;
			}
			if (minWeightResult == IndicationResult.Na && !minWeightExceedsMaxCap)
			{
				gwpGraphType = safetyFactor == null ? GwpGraphTypes.NoDataNoSafetyFactor :
					safetyFactor.ActualValue <= 1 ? GwpGraphTypes.NoDataLessThanEqualToOneSafetyFactor : GwpGraphTypes.NoDataGreaterThanOneSafetyFactor;
			}
			if ((RequiredWeighingAccuracy == null || safetyFactor == null) && !UseHb44AcceptanceTolerance && !UseHb44MaintenanceTolerance && !UseSccApprovalTolerance && !UseSccInServiceTolerance)
			{
				gwpGraphType = GwpGraphTypes.SNWNotDetermined;
			}
			if (RequiredWeighingAccuracy != null && safetyFactor != null && (UseHb44AcceptanceTolerance || UseHb44MaintenanceTolerance || UseSccApprovalTolerance || UseSccInServiceTolerance))
			{
				gwpGraphType = safetyFactor == null ? gwpGraphType :
					safetyFactor.ActualValue <= 1 ? GwpGraphTypes.SNWAndGwpDetermined :
					GwpGraphTypes.SNWAndGwpDeterminedWithGreaterThanOneSafetyFactor;
			}
			if (gwpGraphType == GwpGraphTypes.Pass && minWeightExceedsMaxCap)
			{
				gwpGraphType = GwpGraphTypes.ExcedesMaxCap;
			}

			var readability = Device.GetReadability(RangeOption.Range1);
			string formattedReadability = readability.ToString(Extensions.GetFullFormatString(readability));
			string reqWeighingAcc = RequiredWeighingAccuracy == null ? string.Empty : RequiredWeighingAccuracy.Display;
			string mw = minWeight?.MinimumWeight == null ? string.Empty : minWeight.MinimumWeight.Display;
			string mwAtSf = minWeightAtSafetyFactor?.MinimumWeight == null ? string.Empty : minWeightAtSafetyFactor.MinimumWeight.Display;
			// Empty when the unknown flag is set or no smallest net weight exists.
			string snw = UseUnknownSmallestNetWeight || SmallestNetWeight == null ? string.Empty : SmallestNetWeight.Display;
			// The As Found uncertainty percentage is shown for the As Found stage, and for an As
			// Left stage that mirrors As Found because nothing was modified.
			string uncertaintyPercent = !(useAsFound || useAsFoundEqualToAsLeft)
				? this.UncertaintyAtSmallestNetWeight?.AsLeft?.UncertaintyPercent?.Display
				: this.UncertaintyAtSmallestNetWeight?.AsFound?.UncertaintyPercent?.Display;
			uncertaintyPercent = uncertaintyPercent ?? string.Empty;

			var gwpData = new GwpSafetyFactorData(gwpGraphType,
				TranslatableItem.Create("GwpVerticalAxisDescription"),
				TranslatableItem.Create("GwpHorizontalAxisDescription"),
				TranslatableItem.Create("GwpCapacity"),
				TranslatableItem.Create("GwpWeighingTolerance"),
				TranslatableItem.Create("GwpCurveDescription"),
				TranslatableItem.Create("GwpSafeToWeight"),
				TranslatableItem.Create("GwpReadability"),
				TranslatableItem.Create("GwpSafetyFactorArea"),
				TranslatableItem.Create(gwpGraphType == GwpGraphTypes.FailNoSafetyFactor || gwpGraphType == GwpGraphTypes.ExcedesMaxCap ? "GwpMinimumWeightNotDetermined" : "GwpMinimumWeightDetermined"),
				TranslatableItem.Create("GwpMinimumWeightDeterminedAtSafetyFactor"),
				TranslatableItem.Create("GwpSmallestNetWeight"),
				reqWeighingAcc, formattedReadability,
				mw, mwAtSf, snw, uncertaintyPercent,
				Device.UnitOfMeasure);

			return gwpData;
		}

		public (GwpStageData GwpDataAsFound, GwpStageData GwpDataAsLeft) ConvertToGwpGraphData()
		{
			var asFound = new GwpStageData(Options.AsFound, ConvertToGwpGraphData(Options.AsFound));
			var asLeft = new GwpStageData(Options.AsLeft, ConvertToGwpGraphData(Options.AsLeft));

			return (GwpDataAsFound: asFound, GwpDataAsLeft: asLeft);
		}

		/// <summary>
		/// Returns empty data for CTR certificates or when no uncertainty ranges were calculated.
		/// Absolute points are computed at zero and at max capacity, with only capacity marked as a
		/// label, and relative points at the decade loads. The axis format comes from a tenth of
		/// range 1 readability, scaled by 1000 on metric devices.
		/// </summary>
		private MeasurementUncertainties ConvertToMeasurementUncertaintyGraphData()
		{
			if (UncertaintyRanges == null || !UncertaintyRanges.Any() || !IsAcc)
			{
				return new MeasurementUncertainties();
			}

			var maxCapacity = Device.GetMaxCapacity();

			var measurementUncertainities = new List<MeasurementUncertainity>();
			var absoluteUncertainities = GetMeasurementUncertainitiesForGraph(new[] { (double)0, maxCapacity }, true, true);
			var relativeGraphLoads = GetLoadsForRelativeUncertaintyGraph();
			var relativeUncertainities = GetMeasurementUncertainitiesForGraph(relativeGraphLoads, false, false).ToList();

			measurementUncertainities.AddRange(absoluteUncertainities);
			measurementUncertainities.AddRange(relativeUncertainities);

			measurementUncertainities.ForEach(x => x.TestId = MeasurementUncertaintyGraph.TestId);

			double maximumReadability = Device.GetReadability(RangeOption.Range1, true) * 0.1;
			if (Device.WeightSystem == WeightSystem.Metric)
			{
				maximumReadability *= 1000;
			}
			string absoluteAxisStringFormat = maximumReadability.GetFormatString();

			return new MeasurementUncertainties
			{
				TestId = MeasurementUncertaintyGraph.TestId,
				AbsoluteAxisStringFormat = absoluteAxisStringFormat,
				MeasurementUncertainities = measurementUncertainities,
				AbsoluteUncertaintyAxisTranslation = TranslatableItem.Create("AbsoluteUncertaintyAxisDescription"),
				RelativeUncertaintyAxisTranslation = TranslatableItem.Create("RelativeUncertaintyAxisDescription"),
				WeighingRangeAxisDescription = TranslatableItem.Create("WeighingRangeAxisDescription"),
				AbsoluteUncertaintyXAxisTranlation = TranslatableItem.Create("AbsoluteUncertaintyXAxisTranlation")
			};
		}

		/// <summary>
		/// Divides by the readability at that load; for example, 0.3 with readability 0.1 gives 3
		/// divisions.
		/// </summary>
		private double ConvertToReadabilityScale(double value, double loadValue)
		{
			double readability = Device.GetReadability(loadValue);
			return value / readability;
		}

		/// <summary>
		/// Rounds to whole divisions before the integer cast, so 2.6 becomes 3 rather than being
		/// cut to 2.
		/// </summary>
		private int ConvertToReadabilityScaleAndRound(double value, double loadValue)
			=> (int)ConvertToReadabilityScale(value, loadValue).RoundTo(0);

		#endregion

	}
}
