/*
 * Stores condition ratings for each part of the system, grouped by the section, group and item
 * pairs in their CollectData attributes. Every rating is a nullable enum, so null means no rating
 * has been given. Most ratings use GoodAcceptablePoorNaOption; levelness uses
 * GoodNeedsAdjustmentNaOption and vibration uses GoodModerateVigorousNaOption.
 * InitializeSystemCondition creates an instance and passes it to ApplySpecification, which copies
 * all thirty values, LastPerformedDate included, from a SystemConditionSpecificationData. With a
 * null specification, the factory returns an instance whose values are all null.
 */
using System;
using PRIRONOR.Certificates.Common.Models.Reporting;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DIM.Models.Specification;
using PRIRONOR.Certificates.DIM.Models.Test;

namespace PRIRONOR.Certificates.DIM.Models
{
	[Serializable]
	public class SystemCondition
	{
		/// <summary>
		/// The first string pair names the section shared by every property here, the second names
		/// the group, such as Auxiliary Outputs, and the third names the item within that group.
		/// </summary>
		[CollectData("SystemCondition", "System Condition", "AuxiliaryOutputs", "Auxiliary Outputs", "EmergencyStops", "Emergency Stops")]
		public GoodAcceptablePoorNaOption? AuxiliaryOutputsEmergencyStop { get; set; }

		[CollectData("SystemCondition", "System Condition", "AuxiliaryOutputs", "Auxiliary Outputs", "TraficLights", "Traffic Lingths")]
		public GoodAcceptablePoorNaOption? AuxiliaryOutputsTrafficLights { get; set; }

		[CollectData("SystemCondition", "System Condition", "AuxiliaryOutputs", "Auxiliary Outputs", "UninterruptedPowerSupport", "Uninterrupted Pwr. Sup.")]
		public GoodAcceptablePoorNaOption? AuxiliaryOutputsTrafficUninterruptedPowerSupport { get; set; }

		[CollectData("SystemCondition", "System Condition", "Dimensioner", "Dimensioner", "Alignment", "Alignment")]
		public GoodAcceptablePoorNaOption? DimensionerAlignment { get; set; }

		[CollectData("SystemCondition", "System Condition", "Dimensioner", "Dimensioner", "Encoder", "Encoder")]
		public GoodAcceptablePoorNaOption? DimensionerEncoder { get; set; }

		/// <summary>
		/// Cables also appears as an item under the Dimensioner Indicator and Handheld Barcode
		/// Reader groups, so an item key alone does not single out one property; the group key is
		/// needed with it.
		/// </summary>
		[CollectData("SystemCondition", "System Condition", "Dimensioner", "Dimensioner", "Cables", "Cables")]
		public GoodAcceptablePoorNaOption? DimensionerCables { get; set; }

		[CollectData("SystemCondition", "System Condition", "DimensionerIndicator", "Dimensioner Indicator", "Cables", "Cables")]
		public GoodAcceptablePoorNaOption? DimensionerIndicatorCables { get; set; }

		[CollectData("SystemCondition", "System Condition", "DimensionerIndicator", "Dimensioner Indicator", "Keypad", "Keypad")]
		public GoodAcceptablePoorNaOption? DimensionerIndicatorKeypad { get; set; }

		[CollectData("SystemCondition", "System Condition", "DimensionerIndicator", "Dimensioner Indicator", "ScreenDisplay", "Screen / Display")]
		public GoodAcceptablePoorNaOption? DimensionerIndicatorScreen { get; set; }

		[CollectData("SystemCondition", "System Condition", "Dimensioner", "Dimensioner", "WindowGlass", "Window Glass")]
		public GoodAcceptablePoorNaOption? DimensionerWindowGlass { get; set; }

		[CollectData("SystemCondition", "System Condition", "HandheldBarcodeReader", "Handheld Barcode Reader", "Cables", "Cables")]
		public GoodAcceptablePoorNaOption? HandheldBarcodeReaderCables { get; set; }

		[CollectData("SystemCondition", "System Condition", "HandheldBarcodeReader", "Handheld Barcode Reader", "Device", "Device")]
		public GoodAcceptablePoorNaOption? HandheldBarcodeReaderDevice { get; set; }

		/// <summary>
		/// The Inbound Conveyor(s) and Outbound Conveyor(s) groups hold the same four items
		/// (PhotoEyes, Belt, Levelness and Rollers), with matching types in the same order.
		/// </summary>
		[CollectData("SystemCondition", "System Condition", "InboundConveyor", "Inbound Conveyor(s)", "PhotoEyes", "Photo Eyes")]
		public GoodAcceptablePoorNaOption? InboundConveyorPhotoEyes { get; set; }

		[CollectData("SystemCondition", "System Condition", "InboundConveyor", "Inbound Conveyor(s)", "Belt", "Belt")]
		public GoodAcceptablePoorNaOption? InboundConveyorBelt { get; set; }

		/// <summary>
		/// Levelness takes GoodNeedsAdjustmentNaOption rather than the rating used by its sibling
		/// items, so code that treats every value here as one enum type must allow for it.
		/// </summary>
		[CollectData("SystemCondition", "System Condition", "InboundConveyor", "Inbound Conveyor(s)", "Levelness", "Levelness")]
		public GoodNeedsAdjustmentNaOption? InboundConveyorLevelness { get; set; }

		[CollectData("SystemCondition", "System Condition", "InboundConveyor", "Inbound Conveyor(s)", "Rollers", "Rollers")]
		public GoodAcceptablePoorNaOption? InboundConveyorRollers { get; set; }

		/// <summary>
		/// LastPerformedDate has no CollectData attribute, unlike every other property here, yet
		/// ApplySpecification still copies it from the specification.
		/// </summary>
		public DateTime? LastPerformedDate { get; set; }

		[CollectData("SystemCondition", "System Condition", "MeasuringSurface", "Measuring Surface", "PhotoEyes", "Photo Eyes")]
		public GoodAcceptablePoorNaOption? MeasuringSurfacePhotoEyes { get; set; }

		[CollectData("SystemCondition", "System Condition", "MeasuringSurface", "Measuring Surface", "ConveyorBelt", "Conveyor Belt")]
		public GoodAcceptablePoorNaOption? MeasuringSurfaceConveyorBelt { get; set; }

		[CollectData("SystemCondition", "System Condition", "MeasuringSurface", "Measuring Surface", "DimZoneOutline", "DIM Zone Outline")]
		public GoodAcceptablePoorNaOption? MeasuringSurfaceDimZoneOutline { get; set; }

		[CollectData("SystemCondition", "System Condition", "MeasuringSurface", "Measuring Surface", "Levelness", "Levelness")]
		public GoodNeedsAdjustmentNaOption? MeasuringSurfaceLevelness { get; set; }

		[CollectData("SystemCondition", "System Condition", "MeasuringSurface", "Measuring Surface", "Rollers", "Rollers")]
		public GoodAcceptablePoorNaOption? MeasuringSurfaceRollers { get; set; }

		[CollectData("SystemCondition", "System Condition", "MeasuringSurface", "Measuring Surface", "Table", "Table")]
		public GoodAcceptablePoorNaOption? MeasuringSurfaceTable { get; set; }

		/// <summary>
		/// Vibration is the only item rated with GoodModerateVigorousNaOption, so its values do not
		/// line up with the good, acceptable and poor ratings.
		/// </summary>
		[CollectData("SystemCondition", "System Condition", "MeasuringSurface", "Measuring Surface", "Vibration", "Vibration")]
		public GoodModerateVigorousNaOption? MeasuringSurfaceVibration { get; set; }

		[CollectData("SystemCondition", "System Condition", "OutboundConveyor", "Outbound Conveyor(s)", "PhotoEyes", "Photo Eyes")]
		public GoodAcceptablePoorNaOption? OutboundConveyorPhotoEyes { get; set; }

		[CollectData("SystemCondition", "System Condition", "OutboundConveyor", "Outbound Conveyor(s)", "Belt", "Belt")]
		public GoodAcceptablePoorNaOption? OutboundConveyorBelt { get; set; }

		[CollectData("SystemCondition", "System Condition", "OutboundConveyor", "Outbound Conveyor(s)", "Levelness", "Levelness")]
		public GoodNeedsAdjustmentNaOption? OutboundConveyorLevelness { get; set; }

		[CollectData("SystemCondition", "System Condition", "OutboundConveyor", "Outbound Conveyor(s)", "Rollers", "Rollers")]
		public GoodAcceptablePoorNaOption? OutboundConveyorRollers { get; set; }

		[CollectData("SystemCondition", "System Condition", "SupportStructure", "SupportStructure", "Foundation", "Foundation")]
		public GoodAcceptablePoorNaOption? SupportStructureFoundation { get; set; }

		[CollectData("SystemCondition", "System Condition", "SupportStructure", "SupportStructure", "SupportStand", "Support Stand")]
		public GoodAcceptablePoorNaOption? SupportStructureSupportStand { get; set; }

		/// <summary>
		/// Filling happens in ApplySpecification, so a property added to the class must be copied
		/// there for this factory to set it.
		/// </summary>
		public static SystemCondition InitializeSystemCondition(SystemConditionSpecificationData specification)
		{
			// The object starts with every rating null and no date before the specification is
			// applied.
			var retVal = new SystemCondition();
			retVal.ApplySpecification(specification);

			return retVal;
		}

		/// <summary>
		/// Copies each specification value over the current one without merging, so a null in the
		/// specification clears a rating already set. Values are assigned independently, so their
		/// order does not matter. The method can be called again on an existing instance to reset
		/// it from another specification.
		/// </summary>
		public void ApplySpecification(SystemConditionSpecificationData specification)
		{
			// A null specification returns early and leaves the current ratings untouched rather
			// than clearing them.
			if (specification == null) { return; }

			// Property names on both sides match one to one, so the specification type must expose
			// a value of the same type for each property, including the nullable enums.
			AuxiliaryOutputsEmergencyStop = specification.AuxiliaryOutputsEmergencyStop;
			AuxiliaryOutputsTrafficLights = specification.AuxiliaryOutputsTrafficLights;
			AuxiliaryOutputsTrafficUninterruptedPowerSupport = specification.AuxiliaryOutputsTrafficUninterruptedPowerSupport;
			DimensionerAlignment = specification.DimensionerAlignment;
			DimensionerEncoder = specification.DimensionerEncoder;
			DimensionerCables = specification.DimensionerCables;
			DimensionerIndicatorCables = specification.DimensionerIndicatorCables;
			DimensionerIndicatorKeypad = specification.DimensionerIndicatorKeypad;
			DimensionerIndicatorScreen = specification.DimensionerIndicatorScreen;
			DimensionerWindowGlass = specification.DimensionerWindowGlass;
			HandheldBarcodeReaderCables = specification.HandheldBarcodeReaderCables;
			HandheldBarcodeReaderDevice = specification.HandheldBarcodeReaderDevice;
			InboundConveyorPhotoEyes = specification.InboundConveyorPhotoEyes;
			InboundConveyorBelt = specification.InboundConveyorBelt;
			InboundConveyorLevelness = specification.InboundConveyorLevelness;
			InboundConveyorRollers = specification.InboundConveyorRollers;
			OutboundConveyorPhotoEyes = specification.OutboundConveyorPhotoEyes;
			OutboundConveyorBelt = specification.OutboundConveyorBelt;
			OutboundConveyorLevelness = specification.OutboundConveyorLevelness;
			OutboundConveyorRollers = specification.OutboundConveyorRollers;
			LastPerformedDate = specification.LastPerformedDate;
			MeasuringSurfacePhotoEyes = specification.MeasuringSurfacePhotoEyes;
			MeasuringSurfaceConveyorBelt = specification.MeasuringSurfaceConveyorBelt;
			MeasuringSurfaceDimZoneOutline = specification.MeasuringSurfaceDimZoneOutline;
			MeasuringSurfaceLevelness = specification.MeasuringSurfaceLevelness;
			MeasuringSurfaceRollers = specification.MeasuringSurfaceRollers;
			MeasuringSurfaceTable = specification.MeasuringSurfaceTable;
			MeasuringSurfaceVibration = specification.MeasuringSurfaceVibration;
			SupportStructureFoundation = specification.SupportStructureFoundation;
			SupportStructureSupportStand = specification.SupportStructureSupportStand;
		}
	}
}
