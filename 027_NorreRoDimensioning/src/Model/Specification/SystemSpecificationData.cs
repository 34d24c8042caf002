/*
 * Captures a dimensioning system's definition for a specification: identification, software and
 * firmware versions, conveyor speed, seal and feature settings, environment conditions, and the
 * extra heads and devices attached. The static factory turns each setting object into its
 * TranslationKey and each extra head or device into its own specification record. The private
 * constructor then copies everything into lists and properties. Both constructors are private, so
 * callers obtain instances through the factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.DataModels;

namespace NorreRo.Dimensioning.Model.Specification
{
	[Serializable]
	public class SystemSpecificationData
	{
		/// <summary>
		/// The constructor fills this with a fresh List, so later changes to the source collections
		/// do not show here.
		/// </summary>
		public List<AdditionalDeviceSpecificationData> AdditionalDevices { get; set; }

		public List<DeviceSpecificationData> AdditionalHeads { get; set; }

		public string ApprovalNumber { get; set; }

		public string AssetNumber { get; set; }

		public double? ConveyorSpeed { get; set; }

		public List<ConditionOption> EnvironmentConditions { get; set; }

		public string FirmwareVersion { get; set; }

		/// <summary>
		/// The YesNoNaOption? properties and PackageSplitting are null when the matching setting on
		/// the source system is null, because the factory reads them with ?.TranslationKey.
		/// </summary>
		public YesNoNaOption? HostOnline { get; set; }

		public string OtherEnvironmentConditionDescription { get; set; }

		public PackageSplittingOption? PackageSplitting { get; set; }

		public string SealedEventCounter { get; set; }

		public YesNoNaOption? SideBySideDetection { get; set; }

		public DateTime? SoftwareReleaseDate { get; set; }

		public string SoftwareVersion { get; set; }

		public YesNoNaOption? SortingOutput { get; set; }

		public string SystemName { get; set; }

		public YesNoNaOption? SystemSealedOnArrival { get; set; }

		public YesNoNaOption? SystemSealedOnDeparture { get; set; }

		public string TemperatureUnitOfMeasure { get; set; }

		private SystemSpecificationData()
		{
		}

		private SystemSpecificationData(string assetNumber, string systemName, string approvalNumber, IEnumerable<DeviceSpecificationData> additionalHeads, IEnumerable<AdditionalDeviceSpecificationData> additionalDevices, string softwareVersion, DateTime? softwareReleaseDate, string firmwareVersion, double? conveyorSpeed, string sealedEventCounter, YesNoNaOption? hostOnline, YesNoNaOption? systemSealedOnArrival, YesNoNaOption? systemSealedOnDeparture, PackageSplittingOption? packageSplitting, YesNoNaOption? sortingOutput, YesNoNaOption? sideBySideDetection, IEnumerable<ConditionOption> environmentConditions, string otherEnvironmentConditionDescription, string temperatureUnitOfMeasure)
		{
			// The List constructor enumerates the incoming sequences here, and that is when the
			// factory's lazy Select calls actually create the head and device records; a null
			// sequence throws ArgumentNullException.
			AdditionalDevices = new List<AdditionalDeviceSpecificationData>(additionalDevices);
			AdditionalHeads = new List<DeviceSpecificationData>(additionalHeads);
			ApprovalNumber = approvalNumber;
			SoftwareVersion = softwareVersion;
			SoftwareReleaseDate = softwareReleaseDate;
			FirmwareVersion = firmwareVersion;
			ConveyorSpeed = conveyorSpeed;
			SealedEventCounter = sealedEventCounter;
			HostOnline = hostOnline;
			SystemSealedOnArrival = systemSealedOnArrival;
			PackageSplitting = packageSplitting;
			SortingOutput = sortingOutput;
			SideBySideDetection = sideBySideDetection;
			// Environment conditions are copied the same way, so an empty source gives an empty
			// list, not null.
			EnvironmentConditions = new List<ConditionOption>(environmentConditions);
			OtherEnvironmentConditionDescription = otherEnvironmentConditionDescription;
			TemperatureUnitOfMeasure = temperatureUnitOfMeasure;
			SystemSealedOnDeparture = systemSealedOnDeparture;
			SystemName = systemName;
			AssetNumber = assetNumber;
		}

		public static SystemSpecificationData CreateSystemSpecificationData(DimensioningSystem systemDefinition)
		{
			// For example, a system with two additional heads and no additional devices yields
			// AdditionalHeads with two DeviceSpecificationData entries and an empty
			// AdditionalDevices list. Arguments are positional and several share a type, so their
			// order must follow the constructor's parameters.
			return new SystemSpecificationData(systemDefinition.AssetNumber, systemDefinition.SystemName, systemDefinition.ApprovalNumber,
				systemDefinition.AdditionalDimensioningHeads.Select(DeviceSpecificationData.CreateDeviceSpecificationData),
				systemDefinition.AdditionalDevices.Select(AdditionalDeviceSpecificationData.CreateAdditionalDeviceSpecificationData),
				systemDefinition.SoftwareVersion, systemDefinition.SoftwareReleaseDate, systemDefinition.FirmwareVersion,
				systemDefinition.ConveyorSpeed, systemDefinition.SealedEventCounter, systemDefinition.HostOnline?.TranslationKey, systemDefinition.SystemSealedOnArrival?.TranslationKey, systemDefinition.SystemSealedOnDeparture?.TranslationKey,systemDefinition.PackageSplitting?.TranslationKey,
				systemDefinition.SortingOutput?.TranslationKey, systemDefinition.SideBySideDetection?.TranslationKey,
				systemDefinition.EnvironmentCondition.Select(x => x.TranslationKey), systemDefinition.OtherEnvironmentConditionDescription, systemDefinition.TemperatureUnitOfMeasure);
		}
	}
}
