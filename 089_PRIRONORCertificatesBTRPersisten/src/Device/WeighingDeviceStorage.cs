/*
 * Serializable description of one device on a certificate. It holds identity fields, ranges, unit
 * of measure, instrument type, calibration place and the tests run on the device.
 * BtrCertificateStorage.Devices holds a list of these, and the nested TestsDetailsStorage carries
 * weight sets, conditions and test points.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.Device
{
    using PRIRONOR.Certificates.BTR.Persistence.Models.Test;
    using PRIRONOR.Certificates.BTR.Persistence.Models.WeightSets;
    using System;
    using System.Collections.ObjectModel;

    [Serializable]
    public class WeighingDeviceStorage
    {
        /// <summary>
        /// Starts empty and can only be replaced in an object initializer.
        /// </summary>
        public Collection<WeighingDeviceRangeStorage> Ranges { get; init; } =
            new Collection<WeighingDeviceRangeStorage>();

        /// <summary>
        /// Indicates the ID in the database for this object, if it exists.
        /// </summary>
        public int DeviceId { get; set; }

        /// <summary>
        /// Indicates whether the device is primary or alternate
        /// </summary>
        public Boolean IsPrimary { get; set; }
        public string? Model { get; set; }
        public string? SerialNo { get; set; }
        /// <summary>
        /// When not set, Type defaults to the zero member Other and InstrumentType to
        /// MultiInterval.
        /// </summary>
        public DeviceType Type { get; set; }

        /// <summary>
        /// A WeightReference records its own UoM, which may differ from this one.
        /// </summary>
        public MassUnitOfMeasure UoM { get; set; }

        public InstrumentType InstrumentType { get; set; }

        public string? AlternateModel { get; set; }
        public string? Manufacturer { get; set; }
        public string? Class { get; set; }
        public string? AssetNo { get; set; }
        public string? AlternateAssetNo { get; set; }

        public LocationStorage? CalibrationPlace { get; set; }

        public TestsDetailsStorage? Tests { get; set; }
    }
}
