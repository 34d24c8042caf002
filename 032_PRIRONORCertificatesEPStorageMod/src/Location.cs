/*
 * Identifies a calibration place by its building, floor and room.
 */
using System;

namespace PRIRONOR.Certificates.EP.Storage.Models
{
    [Serializable]
    public class Location
    {
        public string Building { get; set; }

        public string Floor { get; set; }

        public string Room { get; set; }
    }
}
