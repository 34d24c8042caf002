/*
 * Records the condition assessment of a dimensioning system's parts, from support structure and
 * conveyors through the measuring surface, dimensioner, handheld barcode reader and auxiliary
 * outputs, together with the date it was performed. The static factory reads a SystemCondition,
 * unwraps each entry through Value and passes the results by position to the private constructor,
 * which copies them into the matching properties. Most ratings use the good/acceptable/poor/n-a
 * option type; levelness and vibration use their own option types.
 */
namespace NorreRo.Dimensioning.Model.Specification
{
	public class SystemConditionSpecificationData
	{
		/// <summary>
		/// The three auxiliary-output ratings come last in the constructor and factory argument
		/// lists.
		/// </summary>
		public GoodAcceptablePoorNaOption AuxiliaryOutputsEmergencyStop { get; set; }

		public GoodAcceptablePoorNaOption AuxiliaryOutputsTrafficLights { get; set; }

		public GoodAcceptablePoorNaOption AuxiliaryOutputsTrafficUninterruptedPowerSupport { get; set; }

		public GoodAcceptablePoorNaOption DimensionerAlignment { get; set; }

		public GoodAcceptablePoorNaOption DimensionerEncoder { get; set; }

		public GoodAcceptablePoorNaOption DimensionerCables { get; set; }

		public GoodAcceptablePoorNaOption DimensionerIndicatorCables { get; set; }

		public GoodAcceptablePoorNaOption DimensionerIndicatorKeypad { get; set; }

		public GoodAcceptablePoorNaOption DimensionerIndicatorScreen { get; set; }

		public GoodAcceptablePoorNaOption DimensionerWindowGlass { get; set; }

		public GoodAcceptablePoorNaOption HandheldBarcodeReaderCables { get; set; }

		public GoodAcceptablePoorNaOption HandheldBarcodeReaderDevice { get; set; }

		public GoodAcceptablePoorNaOption InboundConveyorBelt { get; set; }

		/// <summary>
		/// Levelness for the inbound, measuring and outbound sections uses
		/// GoodNeedsAdjustmentNaOption instead of the acceptable/poor scale.
		/// </summary>
		public GoodNeedsAdjustmentNaOption InboundConveyorLevelness { get; set; }

		public GoodAcceptablePoorNaOption InboundConveyorPhotoEyes { get; set; }

		public GoodAcceptablePoorNaOption InboundConveyorRollers { get; set; }

		/// <summary>
		/// As a non-nullable DateTime, this holds DateTime.MinValue on an instance made by the
		/// parameterless constructor until it is set.
		/// </summary>
		public System.DateTime LastPerformedDate { get; set; }

		public GoodAcceptablePoorNaOption MeasuringSurfaceConveyorBelt { get; set; }

		public GoodAcceptablePoorNaOption MeasuringSurfaceDimZoneOutline { get; set; }

		public GoodNeedsAdjustmentNaOption MeasuringSurfaceLevelness { get; set; }

		public GoodAcceptablePoorNaOption MeasuringSurfacePhotoEyes { get; set; }

		public GoodAcceptablePoorNaOption MeasuringSurfaceRollers { get; set; }

		public GoodAcceptablePoorNaOption MeasuringSurfaceTable { get; set; }

		/// <summary>
		/// Vibration is the only rating on the GoodModerateVigorousNaOption scale.
		/// </summary>
		public GoodModerateVigorousNaOption MeasuringSurfaceVibration { get; set; }

		public GoodAcceptablePoorNaOption OutboundConveyorBelt { get; set; }

		public GoodNeedsAdjustmentNaOption OutboundConveyorLevelness { get; set; }

		public GoodAcceptablePoorNaOption OutboundConveyorPhotoEyes { get; set; }

		public GoodAcceptablePoorNaOption OutboundConveyorRollers { get; set; }

		public GoodAcceptablePoorNaOption SupportStructureFoundation { get; set; }

		public GoodAcceptablePoorNaOption SupportStructureSupportStand { get; set; }

		/// <summary>
		/// Creates an empty instance with every property at its default value.
		/// </summary>
		private SystemConditionSpecificationData()
		{
		}

		/// <summary>
		/// Takes thirty values grouped in reverse of the property declaration order. Most
		/// parameters share the GoodAcceptablePoorNaOption type, so passing two of them in swapped
		/// positions still compiles and silently stores a rating under the wrong part. Any new
		/// property must therefore be added here and in the factory call at the same position.
		/// </summary>
		private SystemConditionSpecificationData(GoodAcceptablePoorNaOption supportStructureSupportStand, GoodAcceptablePoorNaOption supportStructureFoundation, GoodAcceptablePoorNaOption outboundConveyorRollers, GoodNeedsAdjustmentNaOption outboundConveyorLevelness, GoodAcceptablePoorNaOption outboundConveyorBelt, GoodAcceptablePoorNaOption outboundConveyorPhotoEyes, GoodModerateVigorousNaOption measuringSurfaceVibration, GoodAcceptablePoorNaOption measuringSurfaceTable, GoodAcceptablePoorNaOption measuringSurfaceRollers, GoodNeedsAdjustmentNaOption measuringSurfaceLevelness, GoodAcceptablePoorNaOption measuringSurfaceDimZoneOutline, GoodAcceptablePoorNaOption measuringSurfaceConveyorBelt, GoodAcceptablePoorNaOption measuringSurfacePhotoEyes, System.DateTime lastPerformedDate, GoodAcceptablePoorNaOption inboundConveyorRollers, GoodNeedsAdjustmentNaOption inboundConveyorLevelness, GoodAcceptablePoorNaOption inboundConveyorBelt, GoodAcceptablePoorNaOption inboundConveyorPhotoEyes, GoodAcceptablePoorNaOption handheldBarcodeReaderDevice, GoodAcceptablePoorNaOption handheldBarcodeReaderCables, GoodAcceptablePoorNaOption dimensionerWindowGlass, GoodAcceptablePoorNaOption dimensionerIndicatorScreen, GoodAcceptablePoorNaOption dimensionerIndicatorKeypad, GoodAcceptablePoorNaOption dimensionerIndicatorCables, GoodAcceptablePoorNaOption dimensionerCables, GoodAcceptablePoorNaOption dimensionerEncoder, GoodAcceptablePoorNaOption dimensionerAlignment, GoodAcceptablePoorNaOption auxiliaryOutputsTrafficUninterruptedPowerSupport, GoodAcceptablePoorNaOption auxiliaryOutputsTrafficLights, GoodAcceptablePoorNaOption auxiliaryOutputsEmergencyStop)
		{
			// Each parameter is stored in the property of the same name, with no validation or
			// conversion.
			SupportStructureSupportStand = supportStructureSupportStand;
			SupportStructureFoundation = supportStructureFoundation;
			OutboundConveyorRollers = outboundConveyorRollers;
			OutboundConveyorLevelness = outboundConveyorLevelness;
			OutboundConveyorBelt = outboundConveyorBelt;
			OutboundConveyorPhotoEyes = outboundConveyorPhotoEyes;
			MeasuringSurfaceVibration = measuringSurfaceVibration;
			MeasuringSurfaceTable = measuringSurfaceTable;
			MeasuringSurfaceRollers = measuringSurfaceRollers;
			MeasuringSurfaceLevelness = measuringSurfaceLevelness;
			MeasuringSurfaceDimZoneOutline = measuringSurfaceDimZoneOutline;
			MeasuringSurfaceConveyorBelt = measuringSurfaceConveyorBelt;
			MeasuringSurfacePhotoEyes = measuringSurfacePhotoEyes;
			// LastPerformedDate sits between the measuring-surface and inbound-conveyor values in
			// the parameter list and is the only argument that is not a rating.
			LastPerformedDate = lastPerformedDate;
			InboundConveyorRollers = inboundConveyorRollers;
			InboundConveyorLevelness = inboundConveyorLevelness;
			InboundConveyorBelt = inboundConveyorBelt;
			InboundConveyorPhotoEyes = inboundConveyorPhotoEyes;
			HandheldBarcodeReaderDevice = handheldBarcodeReaderDevice;
			HandheldBarcodeReaderCables = handheldBarcodeReaderCables;
			DimensionerWindowGlass = dimensionerWindowGlass;
			DimensionerIndicatorScreen = dimensionerIndicatorScreen;
			DimensionerIndicatorKeypad = dimensionerIndicatorKeypad;
			DimensionerIndicatorCables = dimensionerIndicatorCables;
			DimensionerCables = dimensionerCables;
			DimensionerEncoder = dimensionerEncoder;
			DimensionerAlignment = dimensionerAlignment;
			AuxiliaryOutputsTrafficUninterruptedPowerSupport = auxiliaryOutputsTrafficUninterruptedPowerSupport;
			AuxiliaryOutputsTrafficLights = auxiliaryOutputsTrafficLights;
			// The order of these assignments has no effect; only the parameter positions matter.
			AuxiliaryOutputsEmergencyStop = auxiliaryOutputsEmergencyStop;
		}

		/// <summary>
		/// A null SystemCondition yields null rather than an exception. Otherwise each of the
		/// thirty entries is read through its Value and passed in the constructor's parameter
		/// order.
		/// </summary>
		public static SystemConditionSpecificationData CreateConditionSpecificationData(SystemCondition test)
		{
			if (test == null)
			{
				return null;
			}

			// In the positional mapping, the first argument,
			// test.SupportStructureSupportStand.Value, lands in SupportStructureSupportStand, and
			// the fourteenth, test.LastPerformedDate.Value, lands in LastPerformedDate; this list
			// must stay aligned one for one with the constructor's parameters.
			return new SystemConditionSpecificationData(test.SupportStructureSupportStand.Value,
				test.SupportStructureFoundation.Value,
				test.OutboundConveyorRollers.Value,
				test.OutboundConveyorLevelness.Value,
				test.OutboundConveyorBelt.Value,
				test.OutboundConveyorPhotoEyes.Value,
				test.MeasuringSurfaceVibration.Value,
				test.MeasuringSurfaceTable.Value,
				test.MeasuringSurfaceRollers.Value,
				test.MeasuringSurfaceLevelness.Value,
				test.MeasuringSurfaceDimZoneOutline.Value,
				test.MeasuringSurfaceConveyorBelt.Value,
				test.MeasuringSurfacePhotoEyes.Value,
				test.LastPerformedDate.Value,
				test.InboundConveyorRollers.Value,
				test.InboundConveyorLevelness.Value,
				test.InboundConveyorBelt.Value,
				test.InboundConveyorPhotoEyes.Value,
				test.HandheldBarcodeReaderDevice.Value,
				test.HandheldBarcodeReaderCables.Value,
				test.DimensionerWindowGlass.Value,
				test.DimensionerIndicatorScreen.Value,
				test.DimensionerIndicatorKeypad.Value,
				test.DimensionerIndicatorCables.Value,
				test.DimensionerCables.Value,
				test.DimensionerEncoder.Value,
				test.DimensionerAlignment.Value,
				test.AuxiliaryOutputsTrafficUninterruptedPowerSupport.Value,
				test.AuxiliaryOutputsTrafficLights.Value,
				test.AuxiliaryOutputsEmergencyStop.Value);
		}
	}
}
