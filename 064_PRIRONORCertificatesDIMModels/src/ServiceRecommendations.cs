/*
 * Records service recommendations as enum-valued properties: component statuses use
 * GoodRepairReplaceNaOption and general follow-up actions use YesNoNaOption. Each one is tagged
 * with CollectData strings that place it in a section, a group and an item. Each status has a
 * paired Translation property that wraps the status's current value in a GenericTranslatableItem
 * on every read, so the two cannot drift apart. VisitFrequency is the only nullable value, and its
 * wrapper is null while it is unset. InitializeServiceRecommendations is the factory and applies
 * no values, so every status starts at its enum's zero value.
 */
using System;
using PRIRONOR.Certificates.Common.Models.Reporting;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DIM.Models.Specification;
using PRIRONOR.Certificates.DIM.Models.Test;
using PRIRONOR.Certificates.Common.DataModels;

namespace PRIRONOR.Certificates.DIM.Models
{
	[Serializable]
	public class ServiceRecommendations
	{
		/// <summary>
		/// The six CollectData strings come in pairs of an identifier then a display text, for
		/// section, group and item. Electrical, Mechanical and General are the groups used in this
		/// class. Each pair is written out per property, so renaming a property leaves its
		/// attribute strings unchanged.
		/// </summary>
		[CollectData("ServiceRecommendations", "Service Recommendations", "Electrical", "Electrical", "BarcodeReader", "Barcode Reader")]
		public GoodRepairReplaceNaOption BarcodeReaderStatus { get; set; }
		/// <summary>
		/// The getter builds a new wrapper from BarcodeReaderStatus on each call, and the empty
		/// setter discards any assigned value, so writing here never changes the status. The same
		/// pattern repeats for every Translation property below.
		/// </summary>
		public GenericTranslatableItem<GoodRepairReplaceNaOption> BarcodeReaderStatusTranslation { get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(BarcodeReaderStatus); } set { } }

		[CollectData("ServiceRecommendations", "Service Recommendations", "Electrical", "Electrical", "Cables", "Cables")]
		public GoodRepairReplaceNaOption CablesStatus { get; set; }
		public GenericTranslatableItem<GoodRepairReplaceNaOption> CablesStatusTranslation { get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(CablesStatus); } set { } }

		/// <summary>
		/// Mechanical items share the section pair with the Electrical ones and differ only in the
		/// group pair of the attribute.
		/// </summary>
		[CollectData("ServiceRecommendations", "Service Recommendations", "Mechanical", "Mechanical", "ConveyorBelt", "Conveyor Belt")]
		public GoodRepairReplaceNaOption ConveyorBeltStatus { get; set; }
		public GenericTranslatableItem<GoodRepairReplaceNaOption> ConveyorBeltStatusTranslation { get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(ConveyorBeltStatus); } set { } }
		
		/// <summary>
		/// The item key Rollers differs from the property name ConveyorRollersStatus, so the
		/// attribute strings, not the property name, carry the item identifier.
		/// </summary>
		[CollectData("ServiceRecommendations", "Service Recommendations", "Mechanical", "Mechanical", "Rollers", "Rollers")]
		public GoodRepairReplaceNaOption ConveyorRollersStatus { get; set; }
		public GenericTranslatableItem<GoodRepairReplaceNaOption> ConveyorRollersStatusTranslation { get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(ConveyorRollersStatus); } set { } }

		[CollectData("ServiceRecommendations", "Service Recommendations", "Electrical", "Electrical", "Dimensioner", "Dimensioner")]
		public GoodRepairReplaceNaOption DimensionerStatus { get; set; }
		public GenericTranslatableItem<GoodRepairReplaceNaOption> DimensionerStatusTranslation { get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(DimensionerStatus); } set { } }

		[CollectData("ServiceRecommendations", "Service Recommendations", "Electrical", "Electrical", "EmergencyStops", "Emergency Stops")]
		public GoodRepairReplaceNaOption EmergencyStopsStatus { get; set; }
		public GenericTranslatableItem<GoodRepairReplaceNaOption> EmergencyStopsStatusTranslation { get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(EmergencyStopsStatus); } set { } }

		/// <summary>
		/// General items answer whether an action is recommended, using YesNoNaOption rather than
		/// rating a component. Their wrappers use the YesNoNaOption form of
		/// GenericTranslatableItem.
		/// </summary>
		[CollectData("ServiceRecommendations", "Service Recommendations", "General", "General", "IncreasePmVisitFrequency", "Increase PM Visit Frequency")]
		public YesNoNaOption IncreasePmVisitsFrequency { get; set; }
		public GenericTranslatableItem<YesNoNaOption> IncreasePmVisitsFrequencyTranslation { get { return GenericTranslatableItem<YesNoNaOption>.Create(IncreasePmVisitsFrequency); } set { } }

		[CollectData("ServiceRecommendations", "Service Recommendations", "Electrical", "Electrical", "Indicator", "Indicator")]
		public GoodRepairReplaceNaOption IndicatorStatus { get; set; }
		public GenericTranslatableItem<GoodRepairReplaceNaOption> IndicatorStatusTranslation { get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(IndicatorStatus); } set { } }
		
		[CollectData("ServiceRecommendations", "Service Recommendations", "Mechanical", "Mechanical", "MeasuringSurface", "Measuring Surface")]
		public GoodRepairReplaceNaOption MeasuringSurfaceStatus { get; set; }
		public GenericTranslatableItem<GoodRepairReplaceNaOption> MeasuringSurfaceStatusTranslation { get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(MeasuringSurfaceStatus); } set { } }

		[CollectData("ServiceRecommendations", "Service Recommendations", "Electrical", "Electrical", "Camera", "Camera")]
		public GoodRepairReplaceNaOption CameraStatus { get; set; }
		public GenericTranslatableItem<GoodRepairReplaceNaOption> CameraStatusTranslation { get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(CameraStatus); } set { } }

		[CollectData("ServiceRecommendations", "Service Recommendations", "General", "General", "PerformComprehensivePm", "Perform Comprehensive PM")]
		public YesNoNaOption PerformComprehensivePm { get; set; }
		public GenericTranslatableItem<YesNoNaOption> PerformComprehensivePmTranslation { get { return GenericTranslatableItem<YesNoNaOption>.Create(PerformComprehensivePm); } set { } }

		[CollectData("ServiceRecommendations", "Service Recommendations", "General", "General", "PerformMidReCalibration", "Perform MID Re-Calibration")]
		public YesNoNaOption PerformMidReCertification { get; set; }
		public GenericTranslatableItem<YesNoNaOption> PerformMidReCertificationTranslation { get { return GenericTranslatableItem<YesNoNaOption>.Create(PerformMidReCertification); } set { } }

		[CollectData("ServiceRecommendations", "Service Recommendations", "General", "General", "PerformSoftwareUpdate", "Perform Software Update")]
		public YesNoNaOption PerformSoftwareUpdate { get; set; }
		public GenericTranslatableItem<YesNoNaOption> PerformSoftwareUpdateTranslation { get { return GenericTranslatableItem<YesNoNaOption>.Create(PerformSoftwareUpdate); } set { } }

		[CollectData("ServiceRecommendations", "Service Recommendations", "General", "General", "PerformSystemCalibration", "Perform System Calibration")]
		public YesNoNaOption PerformSystemCalibration { get; set; }
		public GenericTranslatableItem<YesNoNaOption> PerformSystemCalibrationTranslation { get { return GenericTranslatableItem<YesNoNaOption>.Create(PerformSystemCalibration); } set { } }

		[CollectData("ServiceRecommendations", "Service Recommendations", "Electrical", "Electrical", "PhotoEyes", "Photo Eyes")]
		public GoodRepairReplaceNaOption PhotoEyeStatus { get; set; }
		public GenericTranslatableItem<GoodRepairReplaceNaOption> PhotoEyeStatusTranslation { get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(PhotoEyeStatus); } set { } }

		[CollectData("ServiceRecommendations", "Service Recommendations", "Electrical", "Electrical", "Scale", "Scale")]
		public GoodRepairReplaceNaOption ScaleStatus { get; set; }
		public GenericTranslatableItem<GoodRepairReplaceNaOption> ScaleStatusTranslation { get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(ScaleStatus); } set { } }

		[CollectData("ServiceRecommendations", "Service Recommendations", "Mechanical", "Mechanical", "SupportStructure", "Support Structure")]
		public GoodRepairReplaceNaOption SupportStructureStatus { get; set; }
		public GenericTranslatableItem<GoodRepairReplaceNaOption> SupportStructureStatusTranslation { get { return GenericTranslatableItem<GoodRepairReplaceNaOption>.Create(SupportStructureStatus); } set { } }

		/// <summary>
		/// VisitFrequency carries no CollectData attribute and is nullable, so a new instance has
		/// no frequency rather than an enum default.
		/// </summary>
		public VisitFrequencyOption? VisitFrequency { get; set; }
		/// <summary>
		/// The null check guards the cast: when VisitFrequency is unset the wrapper is null;
		/// otherwise the cast unwraps the nullable and Create receives a plain
		/// VisitFrequencyOption. The empty setter again ignores assignments.
		/// </summary>
		public GenericTranslatableItem<VisitFrequencyOption> VisitFrequencyTranslation { get { return (VisitFrequency != null) ? GenericTranslatableItem<VisitFrequencyOption>.Create((VisitFrequencyOption)VisitFrequency) : null; } set { } }

		/// <summary>
		/// Returns a bare instance with no specification applied; callers that need particular
		/// values must set the properties afterwards.
		/// </summary>
		public static ServiceRecommendations InitializeServiceRecommendations()
		{
			return new ServiceRecommendations();
		}
	}
}
