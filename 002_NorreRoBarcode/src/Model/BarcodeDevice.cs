/*
 * Extends the certificate device with barcode system details: configuration, readers, software and
 * firmware, belt speed, sample, resolution, site conditions and temperature. CreateBarcodeDevice
 * is the public way in; its constructor lets the base copy the device and then sets the
 * configuration, empty reader and condition lists, and the location. ApplySpecification later
 * overwrites these details from a stored system specification and rebuilds each reader from its
 * own stored data.
 */
using NorreRo.Barcode.Model.Specification;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.Barcode.Model
{
    public class BarcodeDevice : CertificateDevice
    {
        public static BarcodeDevice CreateBarcodeDevice(Device device)
        {
            return new BarcodeDevice(device);
        }

        protected BarcodeDevice() { }

        protected BarcodeDevice(Device device) : base(device)
        {
            InitializeDeviceDetails(device);
        }

        public BarcodeConfiguration Configuration { get; set; }
        public List<BarcodeReader> Readers { get; set; }
        public string BCFirmwareVersion { get; set; }
        public double? BeltSpeed { get; set; }
        public string BCSoftwareVersion { get; set; }
        public DateTime? SoftwareReleaseDate { get; set; }
        public string CustomApplicationSoftware { get; set; }
        public GenericTranslatableItem<BarcodeApplicationSoftware> ApplicationSoftware { get; set; }

        public string CustomBarcodeSample { get; set; }
        public GenericTranslatableItem<BarcodeSample> BarcodeSample { get; set; }
        public GenericTranslatableItem<YesNoNaOption> HostOnline { get; set; }
        public GenericTranslatableItem<BarcodeResolution> BarcodeResolution { get; set; }
        public string Location { get; set; }
        [System.Xml.Serialization.XmlArrayItem("Condition")]
        public List<GenericTranslatableItem<BarcodeConditionType>> Conditions { get; set; }
        public string OtherConditionText { get; set; }

        public double? ApproximateTemperature { get; set; }
        public string TemperatureUnitOfMeasure { get; set; }
        public string BeltSpeedUnitOfMeasure { get; set; }


        /// <summary>
        /// Returns unchanged when the specification or its system part is null. Otherwise every
        /// field below is overwritten, so a null in the stored data clears the current value.
        /// </summary>
        public void ApplySpecification(BarcodeSpecificationData specification)
        {
            if (specification == null || specification.SystemSpecification == null)
                return;
            CustomApplicationSoftware = specification.SystemSpecification.CustomApplicationSoftware;
            // A null stored value becomes a null item; otherwise the value is cast to the enum and
            // wrapped. BarcodeSample, BarcodeResolution and HostOnline follow the same pattern.
            ApplicationSoftware = specification.SystemSpecification.ApplicationSoftware == null
                ? null
                : GenericTranslatableItem<BarcodeApplicationSoftware>.Create(
                    (BarcodeApplicationSoftware)specification.SystemSpecification.ApplicationSoftware);
            AssetNumber = specification.SystemSpecification.AssetNumber;
            BCSoftwareVersion = specification.SystemSpecification.BCSoftwareVersion;
            CustomBarcodeSample = specification.SystemSpecification.CustomBarcodeSample;
            BarcodeSample = specification.SystemSpecification.BarcodeSample == null
                ? null
                : GenericTranslatableItem<BarcodeSample>.Create(
                    (BarcodeSample)specification.SystemSpecification.BarcodeSample);
            BeltSpeed = specification.SystemSpecification.BeltSpeed;
            BCFirmwareVersion = specification.SystemSpecification.FirmwareVersion;
            Location = specification.SystemSpecification.Location;
            OtherConditionText = specification.SystemSpecification.OtherConditionText;
            BarcodeResolution = specification.SystemSpecification.BarcodeResolution == null
                ? null
                : GenericTranslatableItem<BarcodeResolution>.Create(
                    (BarcodeResolution)specification.SystemSpecification.BarcodeResolution);
            // The list is replaced rather than merged; the stored Conditions must be non-null for
            // Select to run.
            Conditions = new List<GenericTranslatableItem<BarcodeConditionType>>(
                specification.SystemSpecification.Conditions.Select(
                    each => GenericTranslatableItem<BarcodeConditionType>.Create(each)));
            HostOnline = specification.SystemSpecification.HostOnline == null
                ? null
                : GenericTranslatableItem<YesNoNaOption>.Create((YesNoNaOption) specification.SystemSpecification.HostOnline);

            // Readers must already exist, as InitializeDeviceDetails makes it, because it is
            // cleared in place. The stored readers are then recreated in their stored order, each
            // as an empty reader with its specification applied.
            Readers.Clear();
            foreach (var reader in specification.SystemSpecification.Readers)
            {
                var r = BarcodeReader.CreateEmptyBarcodeReader();
                r.ApplySpecification(reader);
                Readers.Add(r);
            }
            SoftwareReleaseDate = specification.SystemSpecification.SoftwareReleaseDate;

            TemperatureUnitOfMeasure = specification.SystemSpecification.TemperatureUnitOfMeasure;
            BeltSpeedUnitOfMeasure = specification.SystemSpecification.BeltSpeedUnitOfMeasure;
        }

        /// <summary>
        /// Configuration is never null after this, because a device without barcode configuration
        /// gets the empty placeholder. Readers and conditions start empty, and only Location is
        /// copied from the device.
        /// </summary>
        protected void InitializeDeviceDetails(Device device)
        {
            Configuration = device.BarcodeConfiguration == null
                ? BarcodeConfiguration.CreateEmptyConfiguration()
                : BarcodeConfiguration.CreateConfiguration(device.BarcodeConfiguration);
            Readers = new List<BarcodeReader>();
            Conditions = new List<GenericTranslatableItem<BarcodeConditionType>>();
            Location = device.Location;
        }
    }
}
