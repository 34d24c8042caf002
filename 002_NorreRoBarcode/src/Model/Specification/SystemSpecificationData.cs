/*
 * Serializable snapshot of a whole barcode system: its readers, software and firmware versions,
 * belt speed, sample, resolution, site data and operating conditions. The static factory walks a
 * BarcodeDevice, turning each reader into a BarcodeReaderSpecificationData and unwrapping wrapped
 * values into plain nullable enums. Both lists are new, so later edits to the device's collections
 * do not reach it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.Barcode.Model.Specification
{
    [Serializable]
    public class SystemSpecificationData
    {
        /// <summary>
        /// Readers and Conditions are each mapped and materialised with ToList, so both must be
        /// non-null, as must every Conditions entry; the four wrappers read with ?.Value give a
        /// null enum when missing instead of an error.
        /// </summary>
        public static SystemSpecificationData CreateSystemSpecificationData(BarcodeDevice systemDefinition)
        {
            return new SystemSpecificationData(
                systemDefinition.Readers.Select(BarcodeReaderSpecificationData.CreateBarcodeReaderSpecificationData).ToList(),
                systemDefinition.BCFirmwareVersion,
                systemDefinition.BeltSpeed,
                systemDefinition.BCSoftwareVersion,
                systemDefinition.SoftwareReleaseDate,
                systemDefinition.CustomApplicationSoftware,
                systemDefinition.ApplicationSoftware?.Value,
                systemDefinition.CustomBarcodeSample,
                systemDefinition.BarcodeSample?.Value,
                systemDefinition.HostOnline?.Value,
                systemDefinition.BarcodeResolution?.Value,
                systemDefinition.Location,
                systemDefinition.AssetNumber,
                systemDefinition.Conditions.Select(x => x.Value).ToList(),
                systemDefinition.OtherConditionText,
                systemDefinition.TemperatureUnitOfMeasure,
                systemDefinition.BeltSpeedUnitOfMeasure);
        }

        /// <summary>
        /// Private and empty, so other code must go through the factory.
        /// </summary>
        private SystemSpecificationData()
        {

        }
        /// <summary>
        /// Takes both lists by reference; the factory passes fresh ToList results, so nothing is
        /// shared with the device's collections.
        /// </summary>
        private SystemSpecificationData(List<BarcodeReaderSpecificationData> readers, string firmwareVersion, double? beltSpeed, string bcSoftwareVersion, DateTime? softwareReleaseDate, string customApplicationSoftware, BarcodeApplicationSoftware? applicationSoftware, string customBarcodeSample, BarcodeSample? barcodeSample, YesNoNaOption? hostOnline, BarcodeResolution? barcodeResolution, string location, string assetNumber, List<BarcodeConditionType> conditions, string otherConditionText, string temperatureUnitOfMeasure, string beltSpeedUnitOfMeasure)
        {
            Readers = readers;
            FirmwareVersion = firmwareVersion;
            BeltSpeed = beltSpeed;
            BCSoftwareVersion = bcSoftwareVersion;
            SoftwareReleaseDate = softwareReleaseDate;
            ApplicationSoftware = applicationSoftware;
            CustomApplicationSoftware = customApplicationSoftware;
            CustomBarcodeSample = customBarcodeSample;
            BarcodeSample = barcodeSample;
            HostOnline = hostOnline;
            BarcodeResolution = barcodeResolution;
            Location = location;
            AssetNumber = assetNumber;
            Conditions = conditions;
            OtherConditionText = otherConditionText;
            TemperatureUnitOfMeasure = temperatureUnitOfMeasure;
            BeltSpeedUnitOfMeasure = beltSpeedUnitOfMeasure;
        }

        public List<BarcodeReaderSpecificationData> Readers { get; set; }
        /// <summary>
        /// Filled from the device's BCFirmwareVersion, while BCSoftwareVersion keeps its name.
        /// </summary>
        public string FirmwareVersion { get; set; }
        /// <summary>
        /// Nullable, so an unset speed stays distinct from zero; its unit is the free text in
        /// BeltSpeedUnitOfMeasure.
        /// </summary>
        public double? BeltSpeed { get; set; }
        public string BCSoftwareVersion { get; set; }
        public DateTime? SoftwareReleaseDate { get; set; }
        public string CustomApplicationSoftware { get; set; }
        public BarcodeApplicationSoftware? ApplicationSoftware { get; set; }
        public string CustomBarcodeSample { get; set; }
        public BarcodeSample? BarcodeSample { get; set; }
        /// <summary>
        /// Null here means the device's HostOnline wrapper was null.
        /// </summary>
        public YesNoNaOption? HostOnline { get; set; }
        public BarcodeResolution? BarcodeResolution { get; set; }
        public string Location { get; set; }
        public string AssetNumber { get; set; }
        /// <summary>
        /// Holds the chosen condition types, with free text kept next to them in
        /// OtherConditionText.
        /// </summary>
        public List<BarcodeConditionType> Conditions { get; set; }
        public string OtherConditionText { get; set; }
        /// <summary>
        /// Temperature unit as text; no temperature value is held in this class.
        /// </summary>
        public string TemperatureUnitOfMeasure { get; set; }
        public string BeltSpeedUnitOfMeasure { get; set; }
    }
}
