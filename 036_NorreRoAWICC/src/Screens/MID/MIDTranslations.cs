/*
 * Supplies the English display strings for the MID options screen. Init sets a default text
 * through each property after the base class has set its own texts. Every property reads and
 * writes its text through the inherited Get and Set, keyed by a literal string equal to the
 * property name. Some texts are composite format strings with numbered placeholders that must be
 * filled before display, and most field labels end with a colon so they can sit beside an input.
 */
using NorreRo.AWICC.Master;
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.MID
{
	/// <summary>
	/// The attribute attaches the strings Awicc and MID to the class, using the attribute type from
	/// the PRIRONOR.Translations library.
	/// </summary>
	[Translation("Awicc", "MID")]
	public class MIDTranslations : MasterTranslations
	{
		/// <summary>
		/// Each assignment below goes through a property setter, so each text is stored under that
		/// property's key rather than in a field.
		/// </summary>
		protected override void Init()
		{
			// Runs first so the base texts are in place before this screen's own texts are
			// written.
			base.Init();
			// Title is not declared in this class; it is an inherited property, and because this
			// line follows base.Init, this screen title replaces whatever the base assigned.
			this.Title = "MID Options";
			this.Conformity = "Conformity";
			this.Software = "Software";
			this.MIDTests = "MID Tests";
			this.MIDVerifications = "MID Verifications";
			this.MIDTechnicianNumber = "MID Technician Number";
			this.ApprovalNumber = "Approval Number:";
			this.PostalScale = "Postal Scale";
			this.YearOfManufacture = "Year of Manufacture:";
			this.Type = "Type:";	
			this.MinimumWeight = "Minimum Weight:";
			this.MaximumWeight = "Maximum Weight:";
			this.WeighCell = "Weigh Cell:";
			this.MinWeighingCell = "Min. Weighing Cell:";
			this.TemperatureRange = "Temperature Range:";
			this.PowerSupply = "Power Supply:";
			this.Frequency = "Frequency:";
			this.TPlus = "T +:";
			this.TMinus = "T -:";
			this.SoftwareId = "Software ID";
			this.SoftwareVersion = "Software Version";
			this.HMI = "HMI:";
			this.Loadcell = "Loadcell:";
			this.XRTCCore = "XRTC/CCore4:";
			this.Xupdater = "Xupdater:";
			this.OctoCSM = "Octo CSM:";
			this.BeltSpeedOK = "Belt Speed (OK?):";
			this.PlatformDimensionOK = "Platform dimension (OK?):";
			this.Max9e = "Max. +9e:";
			this.InitialZeroSetting = "Initial Zero Setting:";
			this.AutomaticZeroSetting = "Automatic Zero Setting:";
			this.SemiAutomaticZeroSetting = "Semi Automatic Zero Setting:";
			this.DesignCheckOK = "Design Check (OK?):";
			this.AllTestPassed = "All tests passed?:";
			this.TypeplateCompleted = "Type Plate Completed?:";
			this.InstrumentSealed = "Instrument Sealed:";
			this.WeighingConveyor = "Weighing Conveyor";
			this.Static = "Static";
			this.Dynamic = "Dynamic";
			this.Overall = "Overall";
			this.Yes = "Yes";
			this.Right = "Right";
			this.Wrong = "Wrong";
			this.Hertz = "Hz";
			// Placeholder {0} takes the lane and {1} the conveyor, so formatting with 2 and 1
			// gives Lane 2/ Conveyor 1.
			this.MIDTestItemTitle = "Lane {0}/ Conveyor {1}";
			// Placeholder {0} takes the capacity value and {1} its unit, so 15 and kg end the
			// message with (15 kg).
			this.ValueGreaterThenMaxDeviceCapacity = "Value cannot be greater than max device capacity ({0} {1})";
			// Holds only the unit sign, meant to follow a temperature value rather than serve as a
			// label.
			this.CelsiusSign = "°C";
			// Tooltip text, not a label: it tells the user that this value is read-only here and
			// is edited on another screen.
			this.HMISorftwareVersionTooltip = "Can only be changed on the Electrical Components screen";
		}

		/// <summary>
		/// Every property below has the same shape: the getter returns Get with the key, and the
		/// setter passes the value and the key to Set. The key is a string literal, not nameof, so
		/// renaming a property does not change its stored key unless the literal is edited too.
		/// </summary>
		public string Conformity { get => Get("Conformity"); set => Set(value, "Conformity"); }
		
		public string Software { get => Get("Software"); set => Set(value, "Software"); }
	
		public string MIDTests { get => Get("MIDTests"); set => Set(value, "MIDTests"); }
	
		public string MIDVerifications { get => Get("MIDVerifications"); set => Set(value, "MIDVerifications"); }
	
		public string MIDTechnicianNumber { get => Get("MIDTechnicianNumber"); set => Set(value, "MIDTechnicianNumber"); }

		public string ApprovalNumber { get => Get("ApprovalNumber"); set => Set(value, "ApprovalNumber"); }

		public string MinimumWeight { get => Get("MinimumWeight"); set => Set(value, "MinimumWeight"); }

		public string TemperatureRange { get => Get("TemperatureRange"); set => Set(value, "TemperatureRange"); }

		public string PowerSupply { get => Get("PowerSupply"); set => Set(value, "PowerSupply"); }

		public string Frequency { get => Get("Frequency"); set => Set(value, "Frequency"); }

		public string TPlus { get => Get("TPlus"); set => Set(value, "TPlus"); }

		public string TMinus { get => Get("TMinus"); set => Set(value, "TMinus"); }

		public string PostalScale { get => Get("PostalScale"); set => Set(value, "PostalScale"); }

		public string YearOfManufacture { get => Get("YearOfManufacture"); set => Set(value, "YearOfManufacture"); }

		public string Type { get => Get("Type"); set => Set(value, "Type"); }

		public string MaximumWeight { get => Get("MaximumWeight"); set => Set(value, "MaximumWeight"); }

		public string WeighCell { get => Get("WeighCell"); set => Set(value, "WeighCell"); }

		public string MinWeighingCell { get => Get("MinWeighingCell"); set => Set(value, "MinWeighingCell"); }

		public string SoftwareId { get => Get("SoftwareId"); set => Set(value, "SoftwareId"); }

		public string SoftwareVersion { get => Get("SoftwareVersion"); set => Set(value, "SoftwareVersion"); }

		public string HMI { get => Get("HMI"); set => Set(value, "HMI"); }

		public string Loadcell { get => Get("Loadcell"); set => Set(value, "Loadcell"); }

		public string XRTCCore { get => Get("XRTCCore"); set => Set(value, "XRTCCore"); }

		public string Xupdater { get => Get("Xupdater"); set => Set(value, "Xupdater"); }

		public string OctoCSM { get => Get("OctoCSM"); set => Set(value, "OctoCSM"); }

		public string BeltSpeedOK { get => Get("BeltSpeedOK"); set => Set(value, "BeltSpeedOK"); }

		public string PlatformDimensionOK { get => Get("PlatformDimensionOK"); set => Set(value, "PlatformDimensionOK"); }

		public string Max9e { get => Get("Max9e"); set => Set(value, "Max9e"); }

		public string InitialZeroSetting { get => Get("InitialZeroSetting"); set => Set(value, "InitialZeroSetting"); }

		public string AutomaticZeroSetting { get => Get("AutomaticZeroSetting"); set => Set(value, "AutomaticZeroSetting"); }

		public string SemiAutomaticZeroSetting { get => Get("SemiAutomaticZeroSetting"); set => Set(value, "SemiAutomaticZeroSetting"); }

		public string DesignCheckOK { get => Get("DesignCheckOK"); set => Set(value, "DesignCheckOK"); }

		public string AllTestPassed { get => Get("AllTestPassed"); set => Set(value, "AllTestPassed"); }

		public string TypeplateCompleted { get => Get("TypeplateCompleted"); set => Set(value, "TypeplateCompleted"); }

		public string InstrumentSealed { get => Get("InstrumentSealed"); set => Set(value, "InstrumentSealed"); }

		public string WeighingConveyor { get => Get("WeighingConveyor"); set => Set(value, "WeighingConveyor"); }

		public string Static { get => Get("Static"); set => Set(value, "Static"); }

		public string Dynamic { get => Get("Dynamic"); set => Set(value, "Dynamic"); }

		public string Overall { get => Get("Overall"); set => Set(value, "Overall"); }

		/// <summary>
		/// The text read here still contains {0} and {1}, so it must be formatted before it is
		/// shown.
		/// </summary>
		public string MIDTestItemTitle { get => Get("MIDTestItemTitle"); set => Set(value, "MIDTestItemTitle"); }

		public string Yes { get => Get("Yes"); set => Set(value, "Yes"); }

		public string Right { get => Get("Right"); set => Set(value, "Right"); }

		public string Wrong { get => Get("Wrong"); set => Set(value, "Wrong"); }

		public string Hertz { get => Get("Hertz"); set => Set(value, "Hertz"); }

		/// <summary>
		/// Like the title format, this text needs both placeholders filled, first the value and
		/// then the unit.
		/// </summary>
		public string ValueGreaterThenMaxDeviceCapacity { get => Get("ValueGreaterThenMaxDeviceCapacity"); set => Set(value, "ValueGreaterThenMaxDeviceCapacity"); }

		public string CelsiusSign { get => Get("CelsiusSign"); set => Set(value, "CelsiusSign"); }

		public string HMISorftwareVersionTooltip { get => Get("HMISorftwareVersionTooltip"); set => Set(value, "HMISorftwareVersionTooltip"); }
	}
}
