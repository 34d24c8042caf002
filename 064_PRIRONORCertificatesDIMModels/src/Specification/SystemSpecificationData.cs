/*
 * Serializable record of a dimensioning system's definition for the certificate specification. It
 * covers identity and software fields, yes/no/na answers, package splitting, environment
 * conditions, and lists of additional heads and devices. The factory copies scalar fields
 * directly. It unwraps each option wrapper with ?.Value, so an unset answer stays null. It maps
 * every head and device through the factories of DeviceSpecificationData and
 * AdditionalDeviceSpecificationData.
 */
using PRIRONOR.Certificates.Common.DataModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.DIM.Models.Specification
{
    [Serializable]
    public class SystemSpecificationData
    {
        public SystemSpecificationData()
        {
        }

        /// <summary>
        /// Both device lists are null on a default instance; only the factory fills them.
        /// </summary>
        public List<AdditionalDeviceSpecificationData> AdditionalDevices { get; set; }

        public List<DeviceSpecificationData> AdditionalHeads { get; set; }

        public string ApprovalNumber { get; set; }

        public string AssetNumber { get; set; }

        public double? ConveyorSpeed { get; set; }

        /// <summary>
        /// Holds each condition's Value in the order the definition lists them.
        /// </summary>
        public List<ConditionOption> EnvironmentConditions { get; set; }

        public string FirmwareVersion { get; set; }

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

        public static SystemSpecificationData CreateSystemSpecificationData(DimensioningSystem systemDefinition)
        {
            // Heads and devices are converted one by one with Select; a null entry becomes an
            // empty record, not null. Unlike the single answers, the condition list and its
            // entries are read without ?. before Value is taken.
            if (systemDefinition != null) return new SystemSpecificationData
            {
                AssetNumber = systemDefinition.AssetNumber,
                SystemName = systemDefinition.SystemName,
                ApprovalNumber = systemDefinition.ApprovalNumber,
                AdditionalHeads = systemDefinition.AdditionalDimensioningHeads.Select(DeviceSpecificationData.CreateDeviceSpecificationData).ToList(),
                AdditionalDevices = systemDefinition.AdditionalDevices.Select(AdditionalDeviceSpecificationData.CreateAdditionalDeviceSpecificationData).ToList(),
                SoftwareVersion = systemDefinition.SoftwareVersion,
                SoftwareReleaseDate = systemDefinition.SoftwareReleaseDate,
                FirmwareVersion = systemDefinition.FirmwareVersion,
                ConveyorSpeed = systemDefinition.ConveyorSpeed,
                SealedEventCounter = systemDefinition.SealedEventCounter,
                HostOnline = systemDefinition.HostOnline?.Value,
                SystemSealedOnArrival = systemDefinition.SystemSealedOnArrival?.Value,
                SystemSealedOnDeparture = systemDefinition.SystemSealedOnDeparture?.Value,
                PackageSplitting = systemDefinition.PackageSplitting?.Value,
                SortingOutput = systemDefinition.SortingOutput?.Value,
                SideBySideDetection = systemDefinition.SideBySideDetection?.Value,
                EnvironmentConditions = systemDefinition.EnvironmentCondition.Select(x => x.Value).ToList(),
                OtherEnvironmentConditionDescription = systemDefinition.OtherEnvironmentConditionDescription,
                TemperatureUnitOfMeasure = systemDefinition.TemperatureUnitOfMeasure
            };
            // A null definition gives an empty instance whose lists and answers are all null.
            return new SystemSpecificationData();
        }
    }
}
