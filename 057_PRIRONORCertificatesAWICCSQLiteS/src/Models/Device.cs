/*
 * Stored description of the weighing device: identity and asset numbers, model and type names,
 * class, manufacturer, location, maximum belt speed and the units for mass, speed and length.
 * DeviceId is the key under EF's naming convention, and MaxBeltSpeed is the only other numeric
 * field.
 */
using System.Data.Entity.ModelConfiguration;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Models
{
    public class Device
    {
        public int DeviceId { get; set; }
        public string SerialNumber { get; set; }
        public string ModelName { get; set; }
        public string DeviceType { get; set; }
        public string AWType { get; set; }
        public string AltAssetNo { get; set; }
        public string Class { get; set; }
        public string Manufacturer { get; set; }
        public string AssetNo { get; set; }
        public string AltModelName { get; set; }
        public decimal MaxBeltSpeed { get; set; }
        public string LocBuilding { get; set; }
        public string LocFloor { get; set; }
        public string LocRoom { get; set; }
        public string UomMass { get; set; }
        public string UomSpeed { get; set; }
        public string UomLength { get; set; }
    }
}
