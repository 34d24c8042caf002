/*
 * Optional building, floor and room strings used as a device's calibration place.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.Device
{
    using System;

    [Serializable]
    public class LocationStorage
    {
        public string? Building { get; set; }

        public string? Floor { get; set; }

        public string? Room { get; set; }
    }
}
