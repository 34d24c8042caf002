/*
 * Serializable building, floor and room that TccSpecData stores as DeviceLocation.
 */
using System;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Certificate.SpecData.Models
{
    [Serializable]
    public class DeviceLocationSpecData
    {
        public string Building { get; set; }
        public string Floor { get; set; }
        public string Room { get; set; }
    }
}
