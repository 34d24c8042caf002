/*
 * Describes a weighing device: its id, model and alternate model, serial number, manufacturer,
 * type, unit of measure, instrument type, class, asset numbers, calibration place, terminal and
 * weighing ranges.
 */
using System;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.EP.Storage.Models.Common;

namespace PRIRONOR.Certificates.EP.Storage.Models
{
    [Serializable]
    public class WeighingDevice
    {
        public int DeviceId { get; set; }

        public string Model { get; set; }

        public string SerialNo { get; set; }

        public DeviceType Type { get; set; }

        public MassUnitOfMeasure UoM { get; set; }

        public InstrumentType InstrumentType { get; set; }

        public string AlternateModel { get; set; }

        public string Manufacturer { get; set; }

        public string Class { get; set; }

        public string AssetNo { get; set; }

        public string AlternateAssetNo { get; set; }

        public Location CalibrationPlace { get; set; }

        public TerminalDetails Terminal { get; set; }

        /// <summary>
        /// A device can have several ranges; the collection starts empty and can be replaced only
        /// during initialization.
        /// </summary>
        public Collection<WeighingDeviceRange> Ranges { get; init; } = new();
    }
}
